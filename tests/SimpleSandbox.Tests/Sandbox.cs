using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as play/ does: a clean engine with a fresh prefs file, the start's scenes and
// prefabs (Game.Register), then a scene; commands go through play/'s own Commands.
public static class Sandbox
{
    public static string TempPrefs()
    {
        var path = Path.Combine(Path.GetTempPath(), "simple-sandbox-tests-" + Environment.ProcessId + ".prefs");
        File.Delete(path);
        return path;
    }

    // scene 0 splash, 1 menu, 2.. the maps of Game.Maps; prefs set before the scene loads
    public static void Start(int scene, Action prefs = null)
    {
        Host.Reset(TempPrefs());
        prefs?.Invoke();
        Game.Register();
        SceneManager.LoadScene(scene);
        Host.Run(0.1f);
    }

    // runs play/ command lines and returns what they printed
    public static string Play(params string[] lines)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { foreach (var line in lines) Commands.Run(line); }
        finally { Console.SetOut(old); }
        return output.ToString();
    }

    public static GameObject Find(string name) => Commands.Find(name);
}
