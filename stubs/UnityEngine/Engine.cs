// Stand-in for the Unity engine's player loop: scenes built by the host, the frame loop in Unity's order
// (Start, Update, coroutines, LateUpdate, OnGUI, end of frame, destroy), messages called by name, simulated time,
// and the application events. The host (host/) drives it; the game never calls Engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static string persistentDataPath { get; internal set; } = "data";
        public static string dataPath { get; internal set; } = "Assets";
        /// <summary>
        /// This value is only stored: the host sets each frame's length through Frame or Run, so
        /// nothing is capped, unlike in Unity.
        /// </summary>
        public static int targetFrameRate { get; set; } = 30;
        /// <summary>
        /// This always reports LinuxPlayer, whatever machine runs it, while Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }
        /// <summary>
        /// Progress grows by dt / AsyncLoadSeconds in each simulated frame, and the scene loads at
        /// the end of the frame that brings it to 1. In Unity, progress follows the real loading
        /// work.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation { level = index };
            Engine.loads.Add(op);
            return op;
        }
        /// <summary>
        /// This only sets the flag that stops Run, and OnApplicationQuit is sent only when the host
        /// calls Engine.Quit. In Unity, the call ends the player.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Engine
    {
        static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int? pendingLevel;
        internal static float levelLoadTime;
        internal static bool quitRequested;
        static int building;
        internal static bool buildingAsset;

        /// <summary>Seconds a LoadLevelAsync takes in simulated time.</summary>
        public static float AsyncLoadSeconds = 1.5f;
        /// <summary>Exceptions thrown by the game's messages and coroutines (logged, as Unity does, and kept here).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get { return quitRequested; } }

        public static void Reset(string persistentDataPath, string dataPath, int screenWidth, int screenHeight, int seed)
        {
            foreach (var go in live.ToArray()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            live.Clear(); coroutines.Clear(); toDestroy.Clear(); loads.Clear(); scenes.Clear(); Errors.Clear();
            pendingLevel = null; quitRequested = false; building = 0;
            Time.time = 0; Time.frameCount = 0; Time.deltaTime = 1f / 30f; levelLoadTime = 0;
            Application.loadedLevel = -1;
            Application.persistentDataPath = persistentDataPath;
            Application.dataPath = dataPath;
            Directory.CreateDirectory(persistentDataPath);
            Screen.SetSize(screenWidth, screenHeight);
            Random.InitState(seed);
            Resources.Clear();
            Input.Clear();
            PlayerPrefs.Reload();
            Social.Clear();
        }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        public static void LoadScene(int index)
        {
            foreach (var go in live.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Application.loadedLevel = index;
            levelLoadTime = Time.time;
            if (scenes.TryGetValue(index, out var build)) Build(build);
        }

        /// <summary>Builds objects as a scene file holds them: Awake and OnEnable run once all of them exist.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0)
                foreach (var go in live.ToArray())
                    if (go.transform.parent == null) Awaken(go);
        }

        /// <summary>Builds an asset such as a prefab: its objects are not in the scene and wake only as copies.</summary>
        public static void BuildAsset(Action build)
        {
            buildingAsset = true;
            try { build(); }
            finally { buildingAsset = false; }
        }

        public static IEnumerable<GameObject> Live() { return live.Where(g => !g.destroyed).ToArray(); }

        /// <summary>One frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            foreach (var b in Behaviours())
                if (!b.started && Runs(b)) { b.started = true; StartMessage(b); }
            foreach (var b in Behaviours()) if (Runs(b) && b.started) Send(b, "Update");
            RunCoroutines(false);
            foreach (var b in Behaviours()) if (Runs(b) && b.started) Send(b, "LateUpdate");
            // OnGUI runs once per frame here, while Unity may call it several times a frame, once
            // for each GUI event such as layout and repaint.
            foreach (var b in Behaviours()) if (Runs(b) && b.started) Send(b, "OnGUI");
            RunCoroutines(true);
            foreach (var o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            foreach (var op in loads.ToArray())
            {
                op.progress = Math.Min(1f, op.progress + dt / AsyncLoadSeconds);
                if (op.progress >= 1f) { loads.Remove(op); pendingLevel = op.level; op.isDone = true; }
            }
            if (pendingLevel.HasValue) { int level = pendingLevel.Value; pendingLevel = null; LoadScene(level); }
            Input.EndFrame();
            PlayerPrefs.Flush();
        }

        /// <summary>Runs frames for the given simulated seconds; frames grow up to maxFrame over long waits.</summary>
        public static void Run(float seconds, float maxFrame = 1f)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f && !quitRequested)
            {
                float left = end - Time.time;
                float dt = left > 60 ? Math.Min(maxFrame, left / 60) : 1f / 30f;
                Frame(Math.Min(Math.Max(dt, 1f / 30f), Math.Max(left, 1e-4f)));
            }
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void Focus(bool focused) { Broadcast("OnApplicationFocus", focused); }
        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Flush();
        }
        static void Broadcast(string message, object arg)
        {
            foreach (var b in Behaviours()) if (Runs(b)) Send(b, message, arg);
            PlayerPrefs.Flush();
        }

        static bool Runs(Behaviour b) { return !b.destroyed && b.enabledFlag && b.go.activeInHierarchy; }
        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in live.ToArray())
                if (!go.destroyed && go.activeInHierarchy) list.AddRange(go.components.OfType<Behaviour>());
            return list;
        }
        static void StartMessage(Behaviour b)
        {
            var m = FindMethod(b.GetType(), "Start");
            if (m == null) return;
            var r = Invoke(b, m, null);
            if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, null);
        }

        internal static void Register(GameObject go) { live.Add(go); }

        internal static object CreateInstance(Type t)
        {
            var ctor = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null) return RuntimeHelpers.GetUninitializedObject(t);
            return ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
        }

        internal static void Added(Component c)
        {
            if (building == 0 && !c.go.isAsset && c.go.activeInHierarchy) Wake(c);
        }
        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Send(c, "Awake");
            if (c is Behaviour b && b.enabledFlag && !c.destroyed && c.go.activeInHierarchy) Send(c, "OnEnable");
        }
        internal static void Awaken(GameObject go)
        {
            if (building > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform) Awaken(child.gameObject);
        }
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building > 0) return;
            foreach (var c in go.components.ToArray())
            {
                if (nowActive) { if (!c.awoken) Wake(c); else if (c is Behaviour b && b.enabledFlag) Send(c, "OnEnable"); }
                else
                {
                    if (c is Behaviour b && b.enabledFlag && c.awoken) Send(c, "OnDisable");
                    foreach (var co in coroutines) if (co.owner == c) co.done = true;
                }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelfFlag) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) DestroyComponent(c, active);
                go.transform.SetParentRaw(null);
                go.destroyed = true;
                live.Remove(go);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is ignored silently here. Unity also refuses, but it logs
                // an error.
                if (c is Transform) return;
                DestroyComponent(c, c.go.activeInHierarchy);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (active && c.awoken && c is Behaviour b && b.enabledFlag) Send(c, "OnDisable");
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            foreach (var co in coroutines) if (co.owner == c) co.done = true;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out var m)) return m;
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return methods[(type, name)] = m;
            }
        }

        /// <summary>Calls a message method by name, as Unity does: any access level, none or one argument.</summary>
        internal static void Send(Component c, string name, object arg = null)
        {
            var m = FindMethod(c.GetType(), name);
            if (m != null) Invoke(c, m, arg);
        }
        static object Invoke(Component c, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); return null; }
        }
        static void Fail(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
            Console.Error.WriteLine(e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, name);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines) if (co.owner == owner && (name == null || co.methodName == name)) co.done = true;
        }
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines) if (co.owner == owner && co.stack.Contains(routine)) co.done = true;
        }
        internal static IEnumerator InvokeLater(MonoBehaviour owner, string method, float time)
        {
            yield return new WaitForSeconds(time);
            Send(owner, method);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) continue;
                if ((co.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
                if (co.lastFrame == Time.frameCount && !endOfFrame) continue;
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }
        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-4f;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return true;
            }
        }
        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Fail(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = cur;
                if (cur is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }
}
