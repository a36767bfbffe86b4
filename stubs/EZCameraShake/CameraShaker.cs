// Stand-in for the EZ Camera Shake asset's CameraShaker: each ShakeOnce moves the object's local
// position by a noisy offset that fades in and out, and the rest position comes back when done.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        class Shake { public float magnitude, roughness, fadeIn, fadeOut, t; }
        readonly List<Shake> shakes = new List<Shake>();
        Vector3 rest;

        void Awake() { Instance = this; }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            if (shakes.Count == 0) rest = transform.localPosition;
            shakes.Add(new Shake { magnitude = magnitude, roughness = roughness, fadeIn = fadeInTime, fadeOut = fadeOutTime });
        }

        void Update()
        {
            if (shakes.Count == 0) return;
            Vector3 offset = Vector3.zero;
            foreach (var s in shakes)
            {
                s.t += Time.deltaTime;
                float fade = s.t < s.fadeIn ? s.t / s.fadeIn : 1 - (s.t - s.fadeIn) / s.fadeOut;
                float phase = s.t * s.roughness * 10;
                offset += new Vector3(Mathf.Sin(phase * 1.3f), Mathf.Cos(phase * 1.7f), 0) * s.magnitude * 0.25f * Mathf.Clamp01(fade);
            }
            shakes.RemoveAll(s => s.t >= s.fadeIn + s.fadeOut);
            transform.localPosition = shakes.Count == 0 ? rest : rest + offset;
        }
    }
}
