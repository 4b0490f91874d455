using System;
using System.IO;
using UnityEngine;

/// <summary>Shared start of the engine tests: a clean engine, a fresh save folder, a fixed random seed.</summary>
public static class TestEnv
{
    /// <summary>Resets the engine, points the saves at a new empty folder (returned) and seeds Random.</summary>
    public static string Fresh()
    {
        EngineHost.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        EngineHost.SetPersistentDataPath(dir);
        UnityEngine.Random.InitState(1);
        return dir;
    }

    /// <summary>
    /// An inactive root: components added under it get their serialized fields set before Awake,
    /// as a loaded scene's do; SetActive(true) then wakes them.
    /// </summary>
    public static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
