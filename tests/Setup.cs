using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in holds one scene at a time, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
    /// <summary>Points the game at this machine and keeps PlayerPrefs in a fresh directory.</summary>
    [ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Directory.SetCurrentDirectory(dir);
    }

    /// <summary>Loads an empty scene, so a test starts with no objects.</summary>
    public static void EmptyScene()
    {
        Host.Register(99, () => { });
        SceneManager.LoadScene(99);
        Host.Frame();
    }
}
