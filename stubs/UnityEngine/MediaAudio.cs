// Stand-in for Unity's audio and animator (not the real library): sources keep a record of what they played, animators store parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        static AudioListener() => Host.Resetting += () => volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<(AudioSource Source, AudioClip Clip)> Played = new List<(AudioSource, AudioClip)>();
        static AudioSource() => Host.Resetting += () => Played.Clear();

        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;

        /// <summary>
        /// No sound is produced; Play and PlayOneShot only add the source and clip to Played, and a
        /// null clip adds nothing.
        /// </summary>
        public void Play() { if (clip != null) Played.Add((this, clip)); }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { if (clip != null) Played.Add((this, clip)); }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> values;
        float Get(string name) => values != null && values.TryGetValue(name, out var v) ? v : 0f;
        void Set(string name, float v) => (values ??= new Dictionary<string, float>())[name] = v;

        public bool GetBool(string name) => Get(name) != 0;
        public int GetInteger(string name) => (int)Get(name);
        public float GetFloat(string name) => Get(name);
        public void SetBool(string name, bool value) => Set(name, value ? 1 : 0);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetFloat(string name, float value) => Set(name, value);
    }
}
