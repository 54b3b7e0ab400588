// Stand-ins for Unity's sound, animation and particle types. Nothing is heard or drawn: AudioSource
// remembers and logs what it plays, Animator and Animation keep the parameters, triggers and clip
// names set on them and log what they play, ParticleSystem plays and stops. WWW reads a local file.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        float startedAt;
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float time { get { return playing ? Time.time - startedAt : 0; } set { startedAt = Time.time - value; } }

        /// <summary>True while the clip runs: until its length has passed, or until stopped when looping.</summary>
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }

        /// <summary>The last clip this source played, as a person would have heard it.</summary>
        public AudioClip lastPlayed { get; private set; }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            Heard(clip);
        }
        /// <summary>
        /// The delay is ignored and the clip starts at once, while Unity waits the given number of
        /// samples first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1); }
        public void PlayOneShot(AudioClip shot, float volumeScale) { Heard(shot); }

        void Heard(AudioClip played)
        {
            if (played == null) return;
            lastPlayed = played;
            Debug.Log("[sound] " + played.name + (mute || volume <= 0 ? " (muted)" : ""));
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1;
        public Avatar avatar { get; set; }

        /// <summary>The last state played or trigger set.</summary>
        public string lastPlayed { get; private set; }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            lastPlayed = name;
            Debug.Log("[anim] " + this.name + ": " + name);
        }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0; }
        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            lastPlayed = stateName;
            Debug.Log("[anim] " + name + ": " + stateName);
        }
        /// <summary>
        /// The state switches at once and the duration is ignored, while Unity blends into the
        /// state over that time.
        /// </summary>
        public void CrossFade(string stateName, float duration) { Play(stateName); }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1;
    }

    public class Animation : Behaviour
    {
        float startedAt;

        public AnimationClip clip { get; set; }

        /// <summary>The name of the clip played last.</summary>
        public string lastPlayed { get; private set; }

        public bool isPlaying { get { return lastPlayed != null && Time.time - startedAt < (clip == null ? 1 : clip.length); } }
        public bool IsPlaying(string name) { return lastPlayed == name && isPlaying; }

        public bool Play() { return Play(clip == null ? name : clip.name); }
        public bool Play(string animation)
        {
            lastPlayed = animation;
            startedAt = Time.time;
            Debug.Log("[anim] " + name + ": " + animation);
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { lastPlayed = null; }
        public void Stop(string animation) { if (lastPlayed == animation) lastPlayed = null; }

        /// <summary>Puts the animation back at its first frame.</summary>
        public void Rewind()
        {
            startedAt = Time.time;
        }
    }

    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            playing = true;
            Debug.Log("[particles] " + name);
        }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { }
    }

    /// <summary>Reads a local file or file:// address at once.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }

        public bool isDone { get { return true; } }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }
}

namespace UnityEngine.Audio
{

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// This stub accepts and stores any name and always returns true. Unity returns false for a
        /// parameter that the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
