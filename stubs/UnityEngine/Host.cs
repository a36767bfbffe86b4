// Stand-in for the part of Unity's player that runs the game: the frame loop (Start, fixed steps
// with physics, Update, coroutines, invokes, LateUpdate, rendering, end of frame, destroys, scene
// loads) and Time. The public members are the host part that a test or the example drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs each frame in a fixed order on a constant FrameTime: queued Awake and OnEnable, then
    /// Start, then zero or more fixed steps with physics and fixed-step coroutines, then mouse
    /// messages, Update and its coroutines, invokes, LateUpdate, OnRenderImage on the main camera,
    /// and end-of-frame coroutines, and last the queued destroys and a queued scene load. Destroy,
    /// and LoadScene called inside a frame, only queue their work, and the end of the frame carries
    /// it out.
    /// </summary>
    public static class Host
    {
        internal class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static double time;
        internal static int frame, fixedSteps;
        internal static bool inStep, inFixed, inEndOfFrame;
        static double fixedAccumulator;
        static string pendingScene;
        internal static string activeScene = "";

        /// <summary>Seconds of one frame, unscaled.</summary>
        public static float FrameTime = 1 / 60f;
        /// <summary>Where Debug.Log, print and errors are written.</summary>
        public static TextWriter LogWriter = Console.Out;
        /// <summary>Errors logged and exceptions thrown by the game since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Starts afresh: no objects, time 0, a scene of the given name, the given
        /// persistent data folder (created) and random seed.</summary>
        public static void Reset(string persistentDataPath, string sceneName = "Scene", int seed = 0)
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingAwake.Clear(); toDestroy.Clear();
            scenes.Clear(); resources.Clear(); Errors.Clear(); Physics2D.contacts.Clear(); RenderTexture.held.Clear();
            time = fixedAccumulator = 0; frame = fixedSteps = 0; pendingScene = null; inStep = false;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; FrameTime = 1 / 60f;
            Screen.SetResolution(1920, 1080, true);
            activeScene = sceneName;
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Load();
            Random.InitState(seed);
            Input.Reset(); SceneManager.Reset(); RemoteSettings.Reset(); Advertisements.Advertisement.Reset();
        }

        /// <summary>Builds a new object outside every scene, to be cloned by Instantiate.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { isPrefabRoot = true };
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;
        /// <summary>Sets a serialized field (public or [SerializeField]) as a scene file does.</summary>
        public static void SetField(Object target, string field, object value) =>
            Object.SerializedFields(target.GetType()).First(f => f.Name == field).SetValue(target, value);

        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }
        public static void StepSeconds(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-3));
        /// <summary>Steps until the condition holds, at most maxFrames; returns whether it held.</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
            return condition();
        }

        static void Frame()
        {
            inStep = true;
            frame++;
            FlushPending();
            Input.BeginFrame();
            float dt = FrameTime * Time.timeScale;
            time += dt;
            Time.frameDelta = dt;
            RemoteSettings.Fetch();
            foreach (var mb in Behaviours(false)) if (!mb.started && mb.awoken) { mb.started = true; Call(mb, "Start"); }
            fixedAccumulator += dt;
            // Unity limits how many fixed steps one frame can run through Time.maximumDeltaTime;
            // this stub has no such limit and runs every step the accumulated time allows.
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                inFixed = true;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                fixedSteps++;
                Resume(1);
                inFixed = false;
            }
            Input.SendMouseMessages();
            Broadcast("Update");
            Resume(0);
            foreach (var i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (time < i.due || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            Broadcast("LateUpdate");
            var cam = Camera.main;
            if (cam != null)
                foreach (var mb in cam.gameObject.components.OfType<MonoBehaviour>().Where(m => m.enabled && m.started).ToList())
                    Call(mb, "OnRenderImage", new RenderTexture(Screen.width, Screen.height), null);
            inEndOfFrame = true;
            Resume(2);
            inEndOfFrame = false;
            ProcessDestroys();
            LoadPending();
            inStep = false;
        }

        /// <summary>Runs a host action (a UI click) as Unity does, inside a frame: a scene load it
        /// asks for happens when it is done.</summary>
        internal static void InFrame(Action action)
        {
            if (inStep) { action(); return; }
            inStep = true;
            try { action(); } finally { inStep = false; }
            LoadPending();
        }

        static void LoadPending()
        {
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadNow(s); }
        }

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => g.Live).ToList();

        static List<MonoBehaviour> Behaviours(bool startedOnly) =>
            LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(m => m.enabled && (!startedOnly || m.started)).ToList();

        static void Broadcast(string message)
        {
            foreach (var mb in Behaviours(true)) if (!mb.destroyed && mb.go.activeInHierarchy) Call(mb, message);
        }

        /// <summary>Sends a message to every behaviour of the object, enabled or not, as Unity's
        /// physics and mouse messages do.</summary>
        internal static void Send(GameObject go, string message, object arg)
        {
            if (go == null || !go.Live) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Call(mb, message, arg == null ? new object[0] : new[] { arg });
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null || mb.destroyed) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static void Added(Component c)
        {
            if (c.go.IsPrefab) return;
            if (inStep) Wake(c.go); else pendingAwake.Add(c);
        }

        static void FlushPending()
        {
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var c in list) if (!c.destroyed && c.go.Live) Wake(c.go);
        }

        /// <summary>Awake and OnEnable for the not yet awoken behaviours of an active object and its
        /// active children.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.Live) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.awoken || mb.destroyed) continue;
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.enabled) Call(mb, "OnEnable");
            }
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        internal static void Advance(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || c.done) { c.done = true; return; }
            var y = c.routine.Current;
            c.waitFor = y as Coroutine;
            c.resumeTime = y is WaitForSeconds w ? time + w.seconds : 0;
            c.phase = y is WaitForFixedUpdate ? 1 : y is WaitForEndOfFrame ? 2 : 0;
            c.readyFrame = c.phase == 2 && !inEndOfFrame ? frame : frame + 1;
            c.readyFixed = fixedSteps + 1;
        }

        static void Resume(int phase)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (c.phase != phase) continue;
                bool ready = phase == 1 ? fixedSteps >= c.readyFixed
                    : frame >= c.readyFrame && time >= c.resumeTime - 1e-9 && (c.waitFor == null || c.waitFor.done);
                if (ready) Advance(c);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                go.transform.AttachTo(null);
                go.destroyed = true;
                objects.Remove(go);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                return;
            }
            var comp = (Component)o;
            // Only OnDestroy is sent here. Unity first sends OnDisable to an enabled behaviour
            // that is being destroyed, which this stub never does.
            if (comp is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
            comp.destroyed = true;
            if (!(comp is Transform)) comp.go.components.Remove(comp);
        }

        internal static void LoadScene(string name)
        {
            if (inStep) pendingScene = name; else LoadNow(name);
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.isPrefabRoot).ToList()) DestroyNow(go);
            ProcessDestroys();
            var old = new Scene(activeScene);
            activeScene = name;
            SceneManager.RaiseUnloaded(old);
            build();
            FlushPending();
            ProcessDestroys();   // still the end of the frame: what Awake destroyed never starts
        }
    }

    public static class Time
    {
        internal static float frameDelta;
        public static float deltaTime => Host.inFixed ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Unlike Unity, where Time.time read inside FixedUpdate gives Time.fixedTime, this always
        /// gives the frame's time, also during fixed steps.
        /// </summary>
        public static float time => (float)Host.time;
        public static float timeScale { get; set; } = 1;
    }
}
