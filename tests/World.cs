using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine world with its own PlayerPrefs file, the shipped remote
/// settings and the game's static fields as they were at start (static events included).
/// </summary>
public abstract class World : IDisposable
{
    static readonly List<(FieldInfo Field, object Value)> s_Statics = new List<(FieldInfo, object)>();
    protected static readonly string Root = FindRoot();
    readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    static World()
    {
        foreach (Type type in typeof(GameConfiguration).Assembly.GetTypes())
            if (!type.ContainsGenericParameters)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        s_Statics.Add((field, field.GetValue(null)));
    }

    protected World()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", m_Prefs);
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", Path.Combine(Root, "stubs", "remote-settings.json"));
        Engine.Reset();
        foreach (var (field, value) in s_Statics) field.SetValue(null, value);
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Loads the game as the start does and runs its first second (after i_BeforeFirstFrame, if given).</summary>
    protected static void Boot(bool i_IsEditor = false, Action i_BeforeFirstFrame = null)
    {
        Application.isEditor = i_IsEditor;
        Scenes.Register();
        Engine.LoadScene(Scenes.Bootstrap);
        i_BeforeFirstFrame?.Invoke();
        Engine.Run(1f);
    }

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(m_Prefs);
    }
}
