// Stand-in for the Unity player loop: object registry, messages by reflection, Instantiate/Destroy,
// coroutines, Invoke, time and the frame loop that the start and the tests step by simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> LogSink = Console.WriteLine;

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
        internal static readonly Dictionary<string, List<GameObject>> byTag = new Dictionary<string, List<GameObject>>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<Action> pendingOps = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static Dictionary<FieldInfo, object> gameStatics;
        static bool assetMode;
        static int cloning;
        static float fixedClock;

        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        /// <summary>A fresh world, as a new run of the player: objects, scenes, resources, time, input, the game's statics.</summary>
        public static void Reset()
        {
            gameObjects.Clear(); byName.Clear(); byTag.Clear(); behaviours.Clear();
            coroutines.Clear(); invokes.Clear(); destroys.Clear(); pendingOps.Clear();
            assetMode = false; cloning = 0; fixedClock = 0;
            Time.Reset(); Input.SetTouches(); SceneManager.Reset(); Resources.Reset(); Physics2D.Reset(); Physics.colliders.Clear(); Camera.all.Clear();
            PlayerPrefs.Load();
            if (gameStatics == null)
                gameStatics = Assembly.Load("Assembly-CSharp").GetTypes().Where(t => !t.ContainsGenericParameters)
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
            foreach (var kv in gameStatics) kv.Key.SetValue(null, kv.Value);
        }

        sealed class Scope : IDisposable { public void Dispose() => assetMode = false; }
        public static IDisposable AssetScope() { assetMode = true; return new Scope(); }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static void Step(float dt)
        {
            Time.Advance(dt);
            CallStarts();
            fixedClock += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedClock >= Time.fixedDeltaTime - 1e-5f && Time.timeScale > 0)
            {
                fixedClock -= Time.fixedDeltaTime;
                // During FixedUpdate, Time.time here stays the frame's time, not the fixed-step
                // time that Unity reports inside FixedUpdate.
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            CallStarts();
            // Unlike Unity, no LateUpdate is broadcast here, so LateUpdate methods never run.
            Broadcast("Update");
            foreach (var op in pendingOps.ToList()) { pendingOps.Remove(op); op(); }
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Ends the game: every live object is destroyed (OnDisable, OnDestroy) and the save is kept.</summary>
        public static void Quit()
        {
            // Unlike Unity, OnApplicationQuit is not sent before the objects are destroyed.
            foreach (var go in gameObjects.Where(g => g.tf.parentTf is null && IsLive(g)).ToList()) DestroyNow(go);
            PlayerPrefs.Save();
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in behaviours.ToList()) if (!b.destroyed && IsLive(b.go)) Call(b, "OnApplicationPause", paused);
        }

        internal static SceneData NewObjectScene() => assetMode ? null : SceneManager.building ?? SceneManager.Active();
        internal static bool IsLive(GameObject go) => go.scene != null && go.scene.loaded && !go.scene.building && !go.destroyed;

        internal static void Index(Dictionary<string, List<GameObject>> index, string old, string now, GameObject go)
        {
            if (old != null && index.TryGetValue(old, out var l)) l.Remove(go);
            if (now == null) return;
            if (!index.TryGetValue(now, out var list)) index[now] = list = new List<GameObject>();
            list.Add(go);
        }

        internal static GameObject Lookup(Dictionary<string, List<GameObject>> index, string key) =>
            index.TryGetValue(key, out var l) ? l.FirstOrDefault(g => IsLive(g) && g.activeInHierarchy) : null;

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Send(GameObject go, string name, params object[] args)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList()) if (!c.destroyed) Call(c, name, args);
        }

        static void Broadcast(string name)
        {
            foreach (var b in behaviours.ToList())
                if (b.started && b.isEnabled && !b.destroyed && b.go.activeInHierarchy && IsLive(b.go)) Call(b, name);
        }

        static void CallStarts()
        {
            foreach (var b in behaviours.ToList())
                if (!b.started && b.awoken && b.isEnabled && !b.destroyed && b.go.activeInHierarchy && IsLive(b.go))
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        internal static void Added(Component c)
        {
            InitSerialized(c);
            if (c is Behaviour b) behaviours.Add(b);
            if (c is Collider2D col) Physics2D.colliders.Add(col);
            if (c is Collider col3) Physics.colliders.Add(col3);
            if (c is Camera cam) Camera.all.Add(cam);
            if (cloning == 0 && c is Behaviour be && IsLive(c.go) && c.go.activeInHierarchy) Wake(be);
        }

        // As Unity's serializer does, a script's serialized strings, arrays, lists and events are never null.
        static void InitSerialized(Component c)
        {
            for (var t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, a null field of any other [Serializable] class type is left
                    // null here instead of being given a new instance.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || typeof(Events.UnityEventBase).IsAssignableFrom(ft))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.isEnabled && !b.onEnableCalled && !b.destroyed && b.go.activeInHierarchy) { b.onEnableCalled = true; Call(b, "OnEnable"); }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList())
                if (!b.destroyed && go.activeInHierarchy) Wake(b);
            foreach (var child in go.tf.children.ToList()) if (child.go.active && go.activeInHierarchy) Activate(child.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                if (b is MonoBehaviour mb) StopCoroutines(mb, c => true);
                if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
            }
            foreach (var child in go.tf.children.ToList()) if (child.go.active) Deactivate(child.go);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (!IsLive(go)) return;
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!IsLive(b.go) || !b.go.activeInHierarchy) return;
            if (b.isEnabled) Wake(b);
            else if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
        }

        internal static void MoveToScene(GameObject go, SceneData scene)
        {
            go.scene = scene;
            foreach (var c in go.tf.children) MoveToScene(c.go, scene);
        }

        internal static void WakeScene(SceneData scene)
        {
            foreach (var go in gameObjects.Where(g => g.scene == scene && g.tf.parentTf is null && g.active).ToList()) Activate(go);
        }

        internal static Component SwapRectTransform(GameObject go)
        {
            var old = go.tf;
            var rt = new RectTransform { go = go, lp = old.lp, lr = old.lr, ls = old.ls, parentTf = old.parentTf };
            rt.children.AddRange(old.children);
            foreach (var c in rt.children) c.parentTf = rt;
            if (old.parentTf != null) old.parentTf.children[old.parentTf.children.IndexOf(old)] = rt;
            go.components[0] = go.tf = rt;
            return rt;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
            var map = new Dictionary<Object, Object>();
            var scene = parent != null ? parent.go.scene : NewObjectScene();
            cloning++;
            GameObject Copy(GameObject s, Transform p)
            {
                var d = new GameObject(s.name, s.tf is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
                { tag = s.tag, active = s.active, scene = scene };
                map[s] = d; map[s.tf] = d.tf;
                d.tf.lp = s.tf.lp; d.tf.lr = s.tf.lr; d.tf.ls = s.tf.ls;
                if (s.tf is RectTransform sr) ((RectTransform)d.tf).sizeDelta = sr.sizeDelta;
                if (p != null) { d.tf.parentTf = p; p.children.Add(d.tf); }
                foreach (var c in s.components.Skip(1))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = d; d.components.Add(n); map[c] = n;
                    Added(n);
                }
                foreach (var child in s.tf.children.ToList()) Copy(child.go, d.tf);
                return d;
            }
            var root = Copy(src, null);
            root.name = src.name + "(Clone)";
            foreach (var kv in map.ToList())
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
            if (parent != null) { root.tf.parentTf = parent; parent.children.Add(root.tf); }
            if (position.HasValue) root.tf.position = position.Value;
            if (rotation.HasValue) root.tf.rotation = rotation.Value;
            cloning--;
            if (IsLive(root) && root.activeInHierarchy) Activate(root);
            return map[original];
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).isEnabled = sb.isEnabled;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (stub || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly))
                        f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        internal static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) copy.Add(Remap(e, map));
                    return copy;
                case Events.UnityEventBase ev: return ev.Remapped(map);
                // A serialized field that holds a plain [Serializable] class instance is returned
                // as it is, so the clone shares that instance with the original, whereas Unity's
                // Instantiate gives the clone its own copy.
                default: return v;
            }
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj) destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    if (IsLive(go) && go.activeInHierarchy) Deactivate(go);
                    go.tf.parentTf?.children.Remove(go.tf);
                    go.tf.parentTf = null;
                    Obliterate(go);
                    break;
                // Unity refuses to destroy a Transform and logs an error, but here destroying a
                // Transform destroys its whole GameObject.
                case Transform tr: DestroyNow(tr.go); break;
                case Component c:
                    if (c is Behaviour b && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
                    Gone(c);
                    c.go.components.Remove(c);
                    break;
                default: obj.destroyed = true; break;
            }
        }

        static void Obliterate(GameObject go)
        {
            foreach (var c in go.components.ToList()) Gone(c);
            foreach (var child in go.tf.children.ToList()) Obliterate(child.go);
            go.destroyed = true;
            Index(byName, go.name, null, go);
            Index(byTag, go.tag, null, go);
            gameObjects.Remove(go);
        }

        static void Gone(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken && IsLive(c.go)) Call(b, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); invokes.RemoveAll(i => i.owner == mb); }
            c.destroyed = true;
            if (c is Collider2D col) Physics2D.colliders.Remove(col);
            if (c is Collider col3) Physics.colliders.Remove(col3);
            if (c is Camera cam) Camera.all.Remove(cam);
        }

        // ---- Coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + (method ?? routine?.GetType().Name) + "' couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, method = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && !c.done && which(c)).ToList()) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case AsyncOperation op: return op.isDone;
                case Coroutine co: return co.done;
                default: return Time.frameCount > c.frame;
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = top.Current;
                c.frame = Time.frameCount;
                if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int frame;
        internal float resumeAt;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
        /// <summary>
        /// Unlike Unity, deltaTime is not capped by a maximum delta time, so a large dt passes
        /// straight through and can run many fixed steps in one frame.
        /// </summary>
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.LogSink?.Invoke(message?.ToString() ?? "Null");
        public static void LogError(object message) => Log("[Error] " + message);
        public static void LogException(Exception e) => Log("[Exception] " + e);
    }
}
