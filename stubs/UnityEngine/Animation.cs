// Stand-in for the Unity engine's legacy animation (Animation, AnimationState, AnimationClip, WrapMode,
// TrackedReference) and Animator: nothing moves, but clips play in simulated time (Animation.Update advances each
// playing state by Time.deltaTime x speed), stop at their end (or loop) and call their animation events on the
// GameObject with SendMessage. Clips come from AddClip, the default `clip`, or the host's global registry
// (AnimationClip.Register); a clip name nobody registered plays for 0.5 s with no events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class TrackedReference { }

    public class AnimationClip : Object
    {
        public const float DefaultLength = 0.5f;
        static readonly Dictionary<string, AnimationClip> registry = new Dictionary<string, AnimationClip>();
        internal readonly List<(float time, string method)> events = new List<(float time, string method)>();

        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

        // The host's side: a clip asset by name, with its length, looping and animation events (method called at time).
        public static AnimationClip Register(string name, float length, bool loop, params (float time, string method)[] events)
        {
            var clip = new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
            if (events != null) clip.events.AddRange(events.OrderBy(e => e.time));
            registry[name] = clip;
            return clip;
        }
        public static AnimationClip Registered(string name) { return name != null && registry.TryGetValue(name, out var c) ? c : null; }
        public void AddEvent(float time, string method) { events.Add((time, method)); events.Sort((a, b) => a.time.CompareTo(b.time)); }

        internal static AnimationClip Default(string name) { return new AnimationClip { name = name, length = DefaultLength }; }
    }

    public class AnimationState : TrackedReference
    {
        internal float t;
        internal int serial;
        bool on;

        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

        public AnimationClip clip { get; }
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time { get { return t; } set { t = value; serial++; } }
        public float normalizedTime { get { return length > 0 ? t / length : 0f; } set { time = value * length; } }
        public bool enabled { get { return on; } set { on = value; serial++; } }
        internal bool Loops { get { var w = wrapMode != WrapMode.Default ? wrapMode : clip != null ? clip.wrapMode : WrapMode.Default; return w == WrapMode.Loop || w == WrapMode.PingPong; } }
        internal bool ClampForever { get { return (wrapMode != WrapMode.Default ? wrapMode : clip != null ? clip.wrapMode : WrapMode.Default) == WrapMode.ClampForever; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] Dictionary<string, AnimationState> stateMap;
        Dictionary<string, AnimationState> States { get { return stateMap ?? (stateMap = new Dictionary<string, AnimationState>()); } }

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// An unknown name gets a new state here, taken from the registry or the default, whereas
        /// Unity's indexer gives null for a name with no clip.
        /// </summary>
        public AnimationState this[string name] { get { return State(name); } }
        public IEnumerator GetEnumerator() { return States.Values.ToList().GetEnumerator(); }
        public int GetClipCount() { return States.Count; }

        AnimationState State(string name)
        {
            if (name == null) return null;
            if (!States.TryGetValue(name, out var s))
            {
                var c = clip != null && clip.name == name ? clip : AnimationClip.Registered(name) ?? AnimationClip.Default(name);
                States[name] = s = new AnimationState(c, name) { wrapMode = wrapMode };
            }
            return s;
        }

        public void AddClip(AnimationClip c, string newName)
        {
            if (c == null || newName == null) return;
            if (States.TryGetValue(newName, out var s) && ReferenceEquals(s.clip, c)) return;
            States[newName] = new AnimationState(c, newName) { wrapMode = wrapMode };
        }
        public void RemoveClip(string name) { if (name != null) States.Remove(name); }

        public bool isPlaying { get { return States.Values.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { return name != null && States.TryGetValue(name, out var s) && s.enabled; }

        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>
        /// Returns true for any non-null name, even one with no clip, where Unity returns false
        /// when the animation cannot be played.
        /// </summary>
        public bool Play(string name)
        {
            var s = State(name);
            if (s == null) return false;
            // Every other playing state is stopped and rewound whatever its layer, where Unity's
            // default PlayMode.StopSameLayer stops only those on the same layer; layer and weight
            // change nothing in this stub.
            foreach (var other in States.Values) if (other != s && other.enabled) Halt(other);
            if (!s.enabled) s.enabled = true;
            return true;
        }
        /// <summary>
        /// Switches at once like Play, whereas Unity's CrossFade fades the clip in over a fade
        /// length (0.3 s by default) while the others fade out.
        /// </summary>
        public bool CrossFade(string name) { return Play(name); }

        public void Stop() { foreach (var s in States.Values.ToArray()) Halt(s); }
        public void Stop(string name) { if (name != null && States.TryGetValue(name, out var s)) Halt(s); }
        public void Rewind() { foreach (var s in States.Values) s.time = 0; }
        public void Rewind(string name) { if (name != null && States.TryGetValue(name, out var s)) s.time = 0; }
        static void Halt(AnimationState s) { s.enabled = false; s.time = 0; }

        void OnEnable() { if (playAutomatically && clip != null && !isPlaying) Play(); }

        void Update()
        {
            foreach (var s in States.Values.ToArray()) if (s.enabled) Advance(s, Time.deltaTime * s.speed);
        }

        void Advance(AnimationState s, float step)
        {
            float len = s.length, t0 = s.t, t1 = t0 + step;
            int serial = s.serial;
            var fire = new List<string>();
            if (step >= 0)
            {
                if (t1 < len) { Collect(s, fire, e => e >= t0 && e < t1, false); s.t = t1; }
                else if (s.Loops && len > 0)
                {
                    Collect(s, fire, e => e >= t0 && e <= len, false);
                    float rest = t1 - len;
                    for (int n = 0; rest >= len && n < 1000; n++, rest -= len) Collect(s, fire, e => e >= 0 && e < len, false);
                    rest %= len;
                    Collect(s, fire, e => e >= 0 && e < rest, false);
                    s.t = rest;
                }
                else
                {
                    Collect(s, fire, e => e >= t0 && e <= len, false);
                    if (s.ClampForever) s.t = len; else { s.t = 0; s.enabled = false; }
                }
            }
            else
            {
                if (t1 > 0) { Collect(s, fire, e => e <= t0 && e > t1, true); s.t = t1; }
                else if (s.Loops && len > 0)
                {
                    Collect(s, fire, e => e <= t0 && e >= 0, true);
                    float rest = len + t1;
                    for (int n = 0; rest <= 0 && n < 1000; n++, rest += len) Collect(s, fire, e => e <= len && e > 0, true);
                    if (rest <= 0) rest = len;
                    Collect(s, fire, e => e <= len && e > rest, true);
                    s.t = rest;
                }
                else
                {
                    Collect(s, fire, e => e <= t0 && e >= 0, true);
                    if (s.ClampForever) s.t = 0; else { s.t = 0; s.enabled = false; }
                }
            }
            serial = s.serial;
            foreach (var method in fire)
            {
                if (gameObject == null || destroyed) return;
                gameObject.SendMessage(method);
                if (s.serial != serial) return;
            }
        }

        static void Collect(AnimationState s, List<string> fire, Func<float, bool> when, bool reverse)
        {
            if (s.clip == null || s.clip.events.Count == 0) return;
            var list = s.clip.events.Where(e => when(e.time));
            fire.AddRange((reverse ? list.Reverse() : list).Select(e => e.method));
        }
    }

    public class Animator : Behaviour
    {
        public string currentStateName { get; private set; }
        public float speed { get; set; } = 1f;
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// Only the name is recorded: layer and normalizedTime are ignored and no state machine
        /// runs, whereas Unity's Animator starts that state at the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { currentStateName = stateName; }
    }
}
