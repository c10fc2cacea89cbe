using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine world with its own PlayerPrefs file.
/// </summary>
public abstract class World : IDisposable
{
    readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected World()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", m_Prefs);
        Engine.Reset();
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(m_Prefs);
    }
}
