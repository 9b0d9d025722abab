// Stand-in for Unity's built-in components and assets the scripts use: Camera (orthographic), AudioSource,
// AudioClip, SpriteRenderer, LineRenderer, Sprite, Material and Animator (states, parameters, clip events).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public bool orthographic = true;
        public float orthographicSize = 5;

        public static Camera main => all.FirstOrDefault(c => c.isEnabled && !c.destroyed && c.CompareTag("MainCamera") && c.gameObject.activeInHierarchy && Engine.IsLive(c.gameObject));

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// Unlike Unity, the camera's rotation and viewport rect are ignored here, and x and y
        /// scale by 2 * orthographicSize / Screen.height units per pixel out from the screen
        /// centre.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(string name) { this.name = name; }
        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        [NonSerialized] float started = -1;
        public bool isPlaying => started >= 0 && (loop || clip != null && Time.unscaledTime - started < clip.length);
        public void Play() => started = Time.unscaledTime;
        public void Stop() => started = -1;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Behaviour
    {
        public Vector3[] positions = new Vector3[2];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>Records the state each layer plays and its parameters; a placeholder clip event may be
    /// carried by a state (the art's animation events are missing).</summary>
    public class Animator : Behaviour
    {
        readonly List<(string state, float time, string function)> clipEvents = new List<(string, float, string)>();
        [NonSerialized] readonly Dictionary<int, (string state, float time)> layers = new Dictionary<int, (string, float)>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void AddClipEvent(string state, float time, string function) => clipEvents.Add((state, time, function));
        /// <summary>
        /// Unlike Unity, normalizedTime is ignored here, so every state starts at time zero.
        /// </summary>
        public void Play(string stateName, int layer = 0, float normalizedTime = 0) => layers[Math.Max(layer, 0)] = (stateName, 0);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        /// <summary>
        /// Unlike Unity, a state's time here only grows from its last Play, with no looping, speed
        /// or transitions, so each clip event fires at most once per Play.
        /// </summary>
        void Update()
        {
            foreach (var layer in layers.Keys.ToList())
            {
                var (state, t) = layers[layer];
                float now = t + Time.deltaTime;
                layers[layer] = (state, now);
                foreach (var e in clipEvents.Where(e => e.state == state && t < e.time && now >= e.time)) SendMessage(e.function);
            }
        }
    }
}
