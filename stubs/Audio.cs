// Plain stand-in for the Unity engine, not Unity: sounds that play for their clip's length (no samples).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float spatialBlend;
        public bool playOnAwake = true;
        float _volume = 1;
        float startTime = float.NaN;

        // The host hears what starts here.
        public static event Action<AudioSource> played;

        public float volume { get => _volume; set => _volume = Mathf.Clamp(value, 0, 1); }

        public bool isPlaying => clip && Time.time < startTime + clip.length;

        public void Play()
        {
            startTime = Time.time;
            played?.Invoke(this);
        }

        public void Stop() => startTime = float.NaN;
    }
}
