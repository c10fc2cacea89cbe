// The start: `dotnet run --project example [-- --editor] [script]`. Builds the scenes, loads Bootstrap (which loads
// Main), then runs the commands of the script file (or stdin), one a line: wait SECONDS, click NAME, drag DX,
// key escape, state. Blank lines and `#` comments are skipped.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    const int Seed = 6;

    public static int Main(string[] args)
    {
        string script = null;
        foreach (string arg in args)
        {
            if (arg == "--editor") Application.isEditor = true;
            else script = arg;
        }

        UnityEngine.Random.InitState(Seed); // a fixed seed: a script plays the same race each run
        Scenes.Register();
        Engine.LoadScene(Scenes.Bootstrap);

        using TextReader input = script != null ? new StreamReader(script) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Host.Execute(line); }
            catch (FormatException) { Console.WriteLine("[host] bad number in: " + line); }
        }
        return 0;
    }
}
