// Stand-in for Unity's player services (not the real library): Time, Application, scenes, Resources, PlayerPrefs in a text file, Debug to the console, UnityEvents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        public static float time => (float)timeD;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
        public static int renderedFrameCount => frameCount;
        internal static void Reset()
        {
            timeD = 0; deltaTime = 0;
            fixedDeltaTime = 0.02f; timeScale = 1; frameCount = 0;
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => Host.QuitRequested = true;
        /// <summary>
        /// Only prints the URL; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
        public static string loadedLevelName => Host.scenes.TryGetValue(Host.scene, out var s) ? s.name : "";
        public static void LoadLevel(int index) => Host.LoadScene(index);
        public static void LoadLevel(string name) => Host.LoadScene(name);
        public static AsyncOperation LoadLevelAsync(string name) => Host.LoadScene(name);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var g = Host.Prefab(path);
            return g is T t ? t : g != null ? g.GetComponent<T>() : null;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> d = new Dictionary<string, object>();
        static string path;
        static Dictionary<string, object> D { get { if (path == null) Load("PlayerPrefs.txt"); return d; } }
        internal static void Load(string file)
        {
            path = file; d.Clear();
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                d[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }
        /// <summary>
        /// Each set rewrites the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit, and this stub has neither Save nor DeleteKey.
        /// </summary>
        static void Set(string key, object v) { D[key] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        static void Save() => File.WriteAllLines(path ?? "PlayerPrefs.txt", D.Select(kv =>
            (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
    }

    public static class Debug
    {
        /// <summary>
        /// Line breaks become " | " so each entry fills one console line; Unity's console keeps
        /// them.
        /// </summary>
        static void Out(string s) => Console.Out.WriteLine(s.Replace("\r", "").Replace("\n", " | "));
        public static void Log(object message) => Out(message?.ToString() ?? "Null");
        public static void LogError(object message) => Out("Error: " + message);
        public static void LogException(Exception exception) => Out("Exception: " + exception);
        /// <summary>
        /// DrawLine and DrawRay draw nothing here; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0, bool depthTest = true) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) => Host.LoadScene(index);
        public static void LoadScene(string name) => Host.LoadScene(name);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        /// <summary>
        /// This non-generic event has no AddListener, unlike Unity's, so nothing shown fills calls
        /// and Invoke runs no listeners.
        /// </summary>
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}
