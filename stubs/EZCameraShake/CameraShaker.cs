// Stands in for EZ Camera Shake: a shake jitters the shaker's object around its resting local
// position, rising over fadeIn seconds and dying away over fadeOut seconds.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public readonly string Name;
        public readonly float Magnitude, FadeInTime, FadeOutTime;
        internal float time;

        public CameraShakeInstance(string name, float magnitude, float fadeInTime, float fadeOutTime)
        {
            Name = name;
            Magnitude = magnitude;
            FadeInTime = fadeInTime;
            FadeOutTime = fadeOutTime;
        }

        internal float Amount =>
            time < FadeInTime ? Magnitude * time / FadeInTime
            : Magnitude * Mathf.Clamp01(1f - (time - FadeInTime) / FadeOutTime);

        internal bool Done => time >= FadeInTime + FadeOutTime;
    }

    public static class CameraShakePresets
    {
        /// <summary>A short knock, as from a hard landing.</summary>
        public static CameraShakeInstance Bump => new CameraShakeInstance("bump", 0.25f, 0.1f, 0.75f);
    }

    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        Vector3 rest;

        void Awake()
        {
            Instance = this;
        }

        public CameraShakeInstance Shake(CameraShakeInstance shake)
        {
            if (shakes.Count == 0)
                rest = transform.localPosition;
            shakes.Add(shake);
            // EZ Camera Shake writes nothing to the log when a shake starts; this stub does.
            Debug.Log("[shake] " + name + ": " + shake.Name);
            return shake;
        }

        void Update()
        {
            if (shakes.Count == 0)
                return;
            float amount = 0f;
            foreach (CameraShakeInstance s in shakes)
            {
                s.time += Time.deltaTime;
                amount += s.Amount;
            }
            shakes.RemoveAll(s => s.Done);
            // Only position moves, by a fresh random offset each frame; EZ Camera Shake also turns
            // the object, using Perlin noise.
            transform.localPosition = shakes.Count == 0 ? rest
                : rest + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), Random.Range(-amount, amount));
        }
    }
}
