using System.IO;
using UnityEngine;

// Starts the game as play/ does: a clean engine, the start's scenes and prefabs, a fresh prefs file.
public static class Sandbox
{
    public static string TempPrefs()
    {
        var path = Path.Combine(Path.GetTempPath(), "simple-sandbox-tests.prefs");
        File.Delete(path);
        return path;
    }
}
