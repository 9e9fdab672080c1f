// Stand-in for the Unity engine's player loop. Engine is the only surface that Unity has not:
// the host registers scene builders, picks the data folder, steps frames and delivers input.
// Lifecycle messages are sent by method name, as Unity does (private methods too).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long in unscaled time, unlike Unity, where frame time
        /// follows the real clock.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal const int DontDestroyScene = -1;
        /// <summary>Everything the game logged and the stand-ins recorded, in order.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Exceptions thrown by the game's scripts (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool Echo = true;
        public static string DataPath = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static bool QuitRequested;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
        static readonly List<GameObject> pendingAwake = new List<GameObject>();
        static int deferDepth;
        internal static bool BuildingPrefab;
        internal static int LoadingSceneIndex;
        internal static int ActiveSceneIndex;
        internal static long stamp;
        static bool inFrame;

        /// <summary>A fresh world: no objects, time at zero, preferences read again from DataPath.</summary>
        public static void Reset(string dataPath = null)
        {
            // the old world ends as the application quits: its scripts get OnDestroy
            foreach (var c in components.ToArray()) if (c.awoken && !c.destroyed) Message(c, "OnDestroy");
            // Only OnDestroy is sent before this, unlike quitting in Unity, which first sends
            // OnApplicationQuit and OnDisable; here objects are just marked destroyed.
            foreach (var go in objects.ToArray()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); pendingAwake.Clear();
            Logs.Clear(); Exceptions.Clear();
            deferDepth = 0; BuildingPrefab = false; QuitRequested = false; inFrame = false;
            if (dataPath != null) DataPath = dataPath;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload(); SceneManager.Reset(); Physics.Reset();
            Screen.Reset(); Application.Reset(); QualitySettings.Reset(); RenderSettings.Reset();
            GSSAndroidInApp.AndroidInAppPurchases.Forget(); UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Forget();
        }

        public static void Record(string line)
        {
            Logs.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        /// <summary>Builds objects in code as a scene file would: no Awake until the block ends.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { EndDefer(); }
        }
        /// <summary>Makes a prefab asset: its objects are outside the scene and never run until copied.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            bool was = BuildingPrefab; BuildingPrefab = true;
            try { var go = new GameObject(name); build?.Invoke(go); return go; }
            finally { BuildingPrefab = was; }
        }

        internal static void Register(GameObject go) => objects.Add(go);
        /// <summary>Every live component, transforms included, in the order they were made.</summary>
        internal static List<Component> Components() => components;
        internal static void Track(Component c) => components.Add(c);
        internal static void Untrack(Component c) => components.Remove(c);
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

        // ---------- lifecycle ----------
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methodCache.TryGetValue((t, name, args), out var m)) return m;
            for (var x = t; x != null && x != typeof(Object) && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args && !mi.ContainsGenericParameters);
            return methodCache[(t, name, args)] = m;
        }
        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }
        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Record("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }
        /// <summary>Sends a message by name to one component; true when it has the method.</summary>
        internal static bool Message(Component c, string name, params object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null) return false;
            Call(c, m, args);
            return true;
        }

        internal static void OnAdded(Component c)
        {
            Deserialize(c, 0);
            if (c.gameObject.isAsset) return;
            components.Add(c);
            if (deferDepth > 0) { if (!pendingAwake.Contains(c.gameObject)) pendingAwake.Add(c.gameObject); return; }
            if (c.gameObject.activeInHierarchy) AwakeComponent(c);
        }
        static void AwakeComponent(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Message(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.enableSent && c.gameObject.activeInHierarchy) { c.enableSent = true; Message(c, "OnEnable"); }
        }
        static void EndDefer()
        {
            if (--deferDepth > 0) return;
            var list = pendingAwake.ToList(); pendingAwake.Clear();
            foreach (var go in list)
                foreach (var c in go.components.ToArray()) AwakeComponent(c);
        }
        internal static List<(GameObject, bool)> ActiveStates(GameObject go) =>
            go.Descendants(true).Select(g => (g, g.activeInHierarchy)).ToList();
        internal static void ApplyActivation(List<(GameObject go, bool was)> before)
        {
            foreach (var (go, was) in before)
            {
                bool now = go.activeInHierarchy;
                if (now == was) continue;
                if (now)
                {
                    if (deferDepth > 0) { if (!pendingAwake.Contains(go)) pendingAwake.Add(go); continue; }
                    foreach (var c in go.components.ToArray()) AwakeComponent(c);
                }
                else
                {
                    Physics.Forget(go);
                    foreach (var c in go.components.ToArray())
                    {
                        if (c.enableSent) { c.enableSent = false; Message(c, "OnDisable"); }
                        if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvokes(mb, null); }
                    }
                }
            }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.enabled)
            {
                if (!b.awoken) { if (deferDepth == 0) AwakeComponent(b); }
                else if (!b.enableSent) { b.enableSent = true; Message(b, "OnEnable"); }
            }
            else if (b.enableSent) { b.enableSent = false; Message(b, "OnDisable"); }
        }
        static bool Runs(Component c) => !c.destroyed && c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = components.Where(c => !c.started && Runs(c)).ToList();
                if (todo.Count == 0) return;
                foreach (var c in todo)
                {
                    if (c.started || !Runs(c)) continue;
                    c.started = true;
                    var m = FindMethod(c.GetType(), "Start", 0);
                    if (m == null) continue;
                    var r = Call(c, m);
                    if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
                }
            }
        }
        static void Broadcast(string name, params object[] args)
        {
            foreach (var c in components.ToArray())
                if (Runs(c) && c.started) Message(c, name, args);
        }

        // ---------- the frame ----------
        /// <summary>One frame of 1/60 s: Start, FixedUpdate steps with physics, Update, Invokes,
        /// coroutines, LateUpdate, rendering callbacks, OnGUI, end of frame, destroys, scene loads.</summary>
        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.BeginFrame(FrameTime);
                RunStarts();
                Time.fixedAccumulator += Time.deltaTime;
                while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
                {
                    Time.fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true; Time.fixedTimeD += Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    Physics.Simulate();
                    Time.inFixedStep = false;
                }
                RunStarts();
                Broadcast("Update");
                RunInvokes();
                ResumeCoroutines(Wait.Frame);
                foreach (var an in components.OfType<Animator>().Where(Runs).ToArray())
                {
                    an.Tick(Time.deltaTime);
                    // OnAnimatorIK goes to the animator's scripts on every tick, with layer 0 when
                    // they take an argument, unlike Unity, which calls it only for layers that
                    // have IK Pass enabled.
                    foreach (var c in an.gameObject.components.ToArray()) if (c is MonoBehaviour && Runs(c) && !Message(c, "OnAnimatorIK", 0)) Message(c, "OnAnimatorIK");
                }
                Broadcast("LateUpdate");
                foreach (var cam in components.OfType<Camera>().Where(Runs).ToArray())
                {
                    // OnPreRender and OnPostRender follow each other with nothing drawn between
                    // them, since no rendering happens here, unlike Unity, which renders the
                    // camera between the two.
                    foreach (var c in cam.gameObject.components.ToArray()) if (Runs(c)) Message(c, "OnPreRender");
                    foreach (var c in cam.gameObject.components.ToArray()) if (Runs(c)) Message(c, "OnPostRender");
                }
                // OnGUI runs once per frame with a Repaint event only, unlike Unity, which also
                // calls it for Layout and for each input event.
                Event.current = new Event { type = EventType.Repaint };
                Broadcast("OnGUI");
                GUI.EndFrame();
                ResumeCoroutines(Wait.EndOfFrame);
                RunDestroys();
                SceneManager.EndFrame();
            }
            finally { inFrame = false; Input.EndFrame(); }
        }
        /// <summary>Runs frames for this many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }
        internal static bool InFrame => inFrame;

        // ---------- invokes ----------
        class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float repeat; public long stamp; }
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            if (FindMethod(mb.GetType(), method, 0) == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called."); return; }
            invokes.Add(new InvokeEntry { owner = mb, method = method, due = Time.timeD + time, repeat = repeat, stamp = ++stamp });
        }
        internal static void CancelInvokes(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.owner == (object)mb && (method == null || i.method == method));
        static void RunInvokes()
        {
            long phase = ++stamp;
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.stamp > phase || Time.timeD < inv.due - 1e-6) continue;
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                Message(inv.owner, inv.method);
            }
        }

        // ---------- coroutines ----------
        internal enum Wait { Frame, EndOfFrame }
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { c.finished = true; coroutines.Remove(c); }
        }
        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); Finish(co); return; }
            if (co.finished) return;
            if (!more) { Finish(co); return; }
            co.stamp = ++stamp; co.frame = Time.frameCount;
            co.kind = Wait.Frame; co.timeAt = 0; co.realtime = false;
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.timeAt = Time.timeD + w.seconds; break;
                case WaitForSecondsRealtime w: co.timeAt = Time.realtimeD + w.waitTime; co.realtime = true; break;
                case WaitForEndOfFrame _: co.kind = Wait.EndOfFrame; break;
            }
        }
        static void Finish(Coroutine co) { co.finished = true; coroutines.Remove(co); }
        static void ResumeCoroutines(Wait kind)
        {
            long phase = ++stamp;
            foreach (var co in coroutines.ToArray())
            {
                if (co.finished || co.stamp > phase || co.kind != kind) continue;
                if (!co.owner) { Finish(co); continue; }
                if (kind == Wait.Frame && co.frame >= Time.frameCount && co.timeAt == 0) continue;
                if (co.timeAt > 0 && (co.realtime ? Time.realtimeD : Time.timeD) < co.timeAt - 1e-6) continue;
                Advance(co);
            }
        }

        // ---------- messages ----------
        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                var m = (value != null ? FindMethod(c.GetType(), name, 1) : null) ?? FindMethod(c.GetType(), name, 0) ?? FindMethod(c.GetType(), name, 1);
                if (m == null) continue;
                any = true;
                Call(c, m, value);
            }
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---------- destroy ----------
        internal static void ScheduleDestroy(Object obj, float t)
        {
            // Outside Step a zero-delay destroy happens at once, unlike Unity, where Destroy
            // always takes effect after the current Update loop; inside a frame it waits for
            // RunDestroys at the frame's end, as in Unity.
            if (!inFrame && t <= 0) { DestroyNow(obj); return; }
            destroyQueue.Add((obj, Time.timeD + t));
        }
        static void RunDestroys()
        {
            foreach (var d in destroyQueue.ToArray())
                if (Time.timeD >= d.time - 1e-6) { destroyQueue.Remove(d); if (d.obj) DestroyNow(d.obj); }
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var g in go.Descendants(true).Reverse().ToList())
                {
                    foreach (var c in g.components.ToArray()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.enableSent) { c.enableSent = false; Message(c, "OnDisable"); }
            if (c.awoken) Message(c, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvokes(mb, null); }
            c.destroyed = true;
            components.Remove(c);
        }

        // ---------- scenes ----------
        internal static void SwitchScene(int index, Action build)
        {
            foreach (var go in objects.Where(g => g.transform.parentT == null && g.sceneIndex != DontDestroyScene && !g.destroyed).ToList())
                DestroyNow(go);
            destroyQueue.RemoveAll(d => !d.obj);
            ActiveSceneIndex = index;
            LoadingSceneIndex = index;
            Build(build);
        }

        // ---------- serialization ----------
        /// <summary>As Unity's serializer does for a new script: serialized fields of serializable
        /// types (events, lists, arrays, strings, [Serializable] classes) are never null.</summary>
        static void Deserialize(object obj, int depth)
        {
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(obj) != null) continue;
                var t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    v = Activator.CreateInstance(t);
                    Deserialize(v, depth + 1);
                }
                if (v != null) f.SetValue(obj, v);
            }
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Action<GameObject> place)
        {
            if (original is null || !original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            GameObject root;
            bool wasPrefab = BuildingPrefab; BuildingPrefab = false;
            int sceneWas = LoadingSceneIndex; LoadingSceneIndex = ActiveSceneIndex;
            try
            {
                root = CopyTree(srcGo, null, map);
                root.name = srcGo.name + "(Clone)";
                foreach (var kv in map.ToList()) if (kv.Value is Component c) Remap(c, map, 0);
                place?.Invoke(root);
                foreach (var go in root.Descendants(true)) if (!pendingAwake.Contains(go)) pendingAwake.Add(go);
            }
            finally { BuildingPrefab = wasPrefab; LoadingSceneIndex = sceneWas; }
            EndDefer();
            return (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            go.selfActive = src.selfActive;
            map[src] = go;
            foreach (var c in src.components.Where(c => !c.destroyed))
            {
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = go; copy.awoken = copy.started = copy.enableSent = false; copy.destroyed = false;
                if (copy is Transform t)
                {
                    t.GetType().GetField("children", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                        .SetValue(t, new List<Transform>());
                    t.parentT = null;
                    go.transform = t;
                    if (parent != null) { t.parentT = parent; parent.children.Add(t); }
                }
                go.components.Add(copy);
                map[c] = copy;
            }
            components.AddRange(go.components);
            foreach (var ch in src.transform.children.ToArray()) CopyTree(ch.gameObject, go.transform, map);
            return go;
        }
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var x = t; x != null && x != typeof(object); x = x.BaseType)
                list.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(fi => !fi.IsInitOnly && !(x == typeof(Component) || x == typeof(Object))));
            return fieldCache[t] = list.ToArray();
        }
        static void Remap(object obj, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(obj.GetType()))
                f.SetValue(obj, RemapValue(f.GetValue(obj), f.FieldType, map, depth));
        }
        static object RemapValue(object v, Type type, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 6) return v;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : v;
            if (v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Array arr)
            {
                var et = arr.GetType().GetElementType();
                if (et.IsPrimitive || et.IsEnum || et == typeof(string)) return arr.Clone();
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), et, map, depth + 1), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                var et = v.GetType().GetGenericArguments()[0];
                foreach (var item in list) copy.Add(RemapValue(item, et, map, depth + 1));
                return copy;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneRemapped(map);
            if (v is Delegate) return v;
            var vt = v.GetType();
            if (vt.IsDefined(typeof(SerializableAttribute), false) && (vt.IsClass || !vt.Namespace?.StartsWith("UnityEngine") == true))
            {
                var copy = vt.IsClass ? typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null) : v;
                foreach (var f in Fields(vt)) f.SetValue(copy, RemapValue(f.GetValue(copy), f.FieldType, map, depth + 1));
                return copy;
            }
            return v;
        }
    }

    public static partial class Time
    {
        internal static double timeD, realtimeD, fixedTimeD, fixedAccumulator;
        internal static bool inFixedStep;
        static float scale = 1, dt;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
        public static float time => (float)(inFixedStep ? fixedTimeD : timeD);
        public static float deltaTime => inFixedStep ? fixedDeltaTime : dt;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        internal static void Reset() { timeD = realtimeD = fixedTimeD = fixedAccumulator = 0; scale = 1; dt = 0; frameCount = 0; fixedDeltaTime = 0.02f; inFixedStep = false; }
        internal static void BeginFrame(float step)
        {
            frameCount++;
            // realtimeD advances by the fixed frame step, not by the wall clock, unlike Unity's
            // realtimeSinceStartup, which follows real elapsed time.
            dt = step * scale;
            timeD += dt; realtimeD += step;
        }
    }

    public partial class YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal IEnumerator routine; internal string methodName;
        internal bool finished, realtime; internal long stamp; internal int frame; internal double timeAt;
        internal Engine.Wait kind;
    }
    public sealed partial class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public partial class WaitForSecondsRealtime : YieldInstruction { public float waitTime; public WaitForSecondsRealtime(float time) { waitTime = time; } }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
}
