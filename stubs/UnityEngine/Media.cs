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

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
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
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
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
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
        public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1); }
        public void PlayOneShot(AudioClip shot, float volumeScale) { Heard(shot); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("[sound] " + (clip == null ? "none" : clip.name)); }

        void Heard(AudioClip played)
        {
            if (played == null) return;
            lastPlayed = played;
            Debug.Log("[sound] " + played.name + (mute || volume <= 0 ? " (muted)" : ""));
        }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
        public bool IsName(string name) { return false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1;
        public Avatar avatar { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }

        /// <summary>The last state played or trigger set.</summary>
        public string lastPlayed { get; private set; }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            lastPlayed = name;
            Debug.Log("[anim] " + this.name + ": " + name);
        }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public bool IsTriggerSet(string name) { return triggers.Contains(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            lastPlayed = stateName;
            Debug.Log("[anim] " + name + ": " + stateName);
        }
        public void CrossFade(string stateName, float duration) { Play(stateName); }
        public void Rebind() { parameters.Clear(); triggers.Clear(); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1;
    }

    public class AnimationState
    {
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public float normalizedTime { get; set; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        float startedAt;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        /// <summary>The name of the clip played last.</summary>
        public string lastPlayed { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState();
                return s;
            }
        }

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
            foreach (var s in states.Values) s.time = 0;
        }
        public void Sample() { }
    }

    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }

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
        public void Emit(int count) { Debug.Log("[particles] " + name + " x" + count); }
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
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
