// Stand-in for CodeStage Anti-Cheat Toolkit (not the real library): plain obscured values, prefs on the PlayerPrefs store, a detector the host can trigger.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// This stub keeps the value in plain memory, unlike the real ObscuredInt, which stores it
    /// encrypted.
    /// </summary>
    [Serializable]
    public struct ObscuredInt
    {
        int value;
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
        public static implicit operator int(ObscuredInt v) { return v.value; }
        public override string ToString() { return value.ToString(); }
    }

    [Serializable]
    public sealed class ObscuredString
    {
        string value;
        public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString { value = v }; }
        public static implicit operator string(ObscuredString v) { return v?.value; }
        public override string ToString() { return value; }
    }

    /// <summary>
    /// Values go unencrypted straight into PlayerPrefs here, unlike the real ObscuredPrefs, which
    /// stores them encrypted.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static Action onAlterationDetected;
        static ObscuredPrefs() { Host.Resetting += () => onAlterationDetected = null; }

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        static Action callback;
        static ObscuredCheatingDetector() { Host.Resetting += () => callback = null; }

        public static void StartDetection(Action detectionCallback) { callback = detectionCallback; }

        // Stand-in host hook: an obscured value was found altered. Reports once, then detection stops.
        public static void ReportDetection()
        {
            Action c = callback;
            callback = null;
            c?.Invoke();
        }
    }
}
