// Stand-in for the Unity player (not the real library): the object registry, lifecycle, frame loop, coroutines, Instantiate copies, scenes and prefabs, driven by the start and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Host
    {
        public static event Action Resetting;
        public static bool QuitRequested { get; internal set; }
        internal static readonly List<GameObject> gos = new List<GameObject>(), heldList = new List<GameObject>();
        internal static readonly List<Component> starting = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<(Object o, double at)> delayed = new List<(Object, double)>();
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        internal static readonly SortedDictionary<int, (string name, Action build)> scenes = new SortedDictionary<int, (string, Action)>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
        internal static int scene = -1;
        static int hold, assetMode, pendingScene = -1;
        static bool inFrame;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static double fixedAcc;

        static Host() => BuiltinLayers();
        static void BuiltinLayers()
        {
            layers.Clear();
            foreach (var (n, i) in new[] { ("Default", 0), ("TransparentFX", 1), ("Ignore Raycast", 2), ("Water", 4), ("UI", 5) }) layers[n] = i;
        }

        public static void Reset(string prefsPath = null)
        {
            hold = assetMode = 0; inFrame = false;
            foreach (var g in gos.ToArray()) { g.held = false; if (!g.dead && g.transform.parent == null) Kill(g); }
            gos.Clear(); heldList.Clear(); starting.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); delayed.Clear();
            scenes.Clear(); prefabs.Clear(); assets.Clear(); pendingOps.Clear(); BuiltinLayers();
            scene = pendingScene = -1; fixedAcc = 0; QuitRequested = false;
            // Seeds Random with 0 on every reset, so each run draws the same sequence; the Unity
            // player seeds Random differently on each launch.
            Time.Reset(); ResetInput(); Random.InitState(0);
            PlayerPrefs.Load(prefsPath ?? "PlayerPrefs.txt");
            Resetting?.Invoke();
        }
        public static void SetLayer(int index, string name) => layers[name] = index;
        public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);
        public static void RegisterPrefab(string name, Func<GameObject> build) { prefabs[name] = build; assets.Remove(name); }

        public static void Build(Action build)
        {
            hold++;
            try { build(); }
            finally { if (--hold == 0) Flush(); }
        }
        static void Flush()
        {
            var l = heldList.ToArray();
            heldList.Clear();
            foreach (var g in l) g.held = false;
            foreach (var g in l) foreach (var c in g.comps.ToArray()) SyncComp(c);
        }

        public static void Frame(float dt = 1f / 60f)
        {
            inFrame = true;
            try
            {
                BeginInput();
                Time.frameCount++;
                Time.deltaTime = dt * Time.timeScale;
                Time.timeD += Time.deltaTime;
                RunStarts();
                float fdt = Time.fixedDeltaTime, keep = Time.deltaTime;
                // Unlike Unity, this loop is not capped by Time.maximumDeltaTime, and deltaTime
                // above is not clamped either, so a long dt runs every fixed step it owes:
                // Frame(0.1f) at timeScale 1 with fixedDeltaTime 0.02 runs five FixedUpdate and
                // Simulate steps, and the 1e-7 slack keeps float rounding from dropping the fifth
                // one.
                for (fixedAcc += keep; fixedAcc >= fdt - 1e-7; fixedAcc -= fdt)
                {
                    Time.deltaTime = fdt;
                    Broadcast("FixedUpdate");
                    Physics.Simulate(fdt);
                    Resume(0);
                }
                Time.deltaTime = keep;
                RunStarts();
                Broadcast("Update");
                Resume(1);
                RunInvokes();
                Broadcast("LateUpdate");
                Resume(2);
                if (pendingScene >= 0) DoLoad(pendingScene);
                foreach (var d in delayed.Where(d => Time.timeD + 1e-9 >= d.at).ToArray()) { delayed.Remove(d); doomed.Add(d.o); }
                while (doomed.Count > 0) { var l = doomed.ToArray(); doomed.Clear(); foreach (var o in l) Kill(o); }
                gos.RemoveAll(g => g.dead); routines.RemoveAll(r => r.done); invokes.RemoveAll(i => !i.owner); starting.RemoveAll(c => c.dead);
            }
            finally { EndInput(); inFrame = false; }
        }
        public static void Run(float seconds)
        {
            double end = Time.timeD + seconds - 1e-6;
            for (int i = 0, n = (int)Math.Ceiling(seconds * 60 - 1e-3); !QuitRequested && (Time.timeScale > 0 ? Time.timeD < end : i < n); i++) Frame();
        }

        internal static void Register(GameObject g)
        {
            gos.Add(g);
            if (assetMode > 0) g.asset = true;
            if (hold > 0) { g.held = true; heldList.Add(g); }
        }
        internal static IEnumerable<T> Live<T>() where T : class
        {
            foreach (var g in gos.ToArray())
                if (!g.dead && !g.asset && g.activeInHierarchy)
                {
                    if (g is T t) yield return t;
                    foreach (var c in g.comps.ToArray()) if (c is T x && !c.dead) yield return x;
                }
        }

        internal static void Sync(GameObject g, Component only = null)
        {
            if (g.dead || g.asset || g.held) return;
            if (only != null) SyncComp(only);
            else foreach (var x in g.transform.Tree(true).ToArray()) foreach (var c in x.comps.ToArray()) SyncComp(c);
        }
        static void SyncComp(Component c)
        {
            var g = c.go;
            if (c.dead || g.dead || g.asset || g.held) return;
            if (!c.awoken && g.activeInHierarchy)
            {
                c.awoken = true; starting.Add(c);
                Message(c, "Awake");
                if (c.dead) return;
            }
            bool act = g.activeInHierarchy, on = c.awoken && act && c.On;
            if (on && !c.live) { c.live = true; Message(c, "OnEnable"); }
            else if (!on && c.live) { c.live = false; Message(c, "OnDisable"); }
            if (!act && c is MonoBehaviour) StopRoutines(r => r.owner == c);
        }
        static void RunStarts()
        {
            for (Component[] l; (l = starting.Where(c => c.live && !c.started && !c.dead).ToArray()).Length > 0;)
                foreach (var c in l) if (c.live && !c.started && !c.dead) { c.started = true; Message(c, "Start"); }
            starting.RemoveAll(c => c.started || c.dead);
        }
        static void Broadcast(string name)
        {
            foreach (var g in gos.ToArray())
                if (!g.dead && !g.asset && !g.held && g.activeInHierarchy)
                    foreach (var c in g.comps.ToArray()) if (c.live && c.started && !c.dead) Message(c, name);
        }

        internal static void Kill(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                var tree = g.transform.Tree(true).ToArray();
                foreach (var x in tree) foreach (var c in x.comps.ToArray()) if (c.live) { c.live = false; Message(c, "OnDisable"); }
                foreach (var x in tree) foreach (var c in x.comps.ToArray()) if (c.awoken && !c.dead) Message(c, "OnDestroy");
                g.transform.parent_?.children.Remove(g.transform);
                foreach (var x in tree) { x.dead = true; foreach (var c in x.comps) c.dead = true; }
            }
            else if (o is Transform) Debug.LogError($"Destroying the transform component is not permitted: '{o.name}'.");
            else if (o is Component c)
            {
                if (c.live) { c.live = false; Message(c, "OnDisable"); }
                if (c.awoken) Message(c, "OnDestroy");
                c.dead = true; c.go.comps.Remove(c);
            }
            else o.dead = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static MethodInfo FindMethod(Type t, string name, params object[] args)
        {
            if (!methods.TryGetValue((t, name), out var ms))
            {
                var l = new List<MethodInfo>();
                for (var x = t; x != null; x = x.BaseType)
                    l.AddRange(x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethodDefinition));
                methods[(t, name)] = ms = l.ToArray();
            }
            foreach (var m in ms)
            {
                var p = m.GetParameters();
                if (p.Length != args.Length) continue;
                int i = 0;
                while (i < p.Length && (args[i] == null ? !p[i].ParameterType.IsValueType : p[i].ParameterType.IsInstanceOfType(args[i]))) i++;
                if (i == p.Length) return m;
            }
            return null;
        }
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m?.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        public static bool Message(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args);
            if (m == null) return false;
            // Any message whose method returns an IEnumerator is started as a coroutine here,
            // including Awake, Update and LateUpdate; Unity accepts coroutines only for some
            // messages such as Start and logs an error for an Update written as one.
            if (Call(target, m, args) is IEnumerator e && target is MonoBehaviour mb) StartRoutine(mb, e, null);
            return true;
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string method)
        {
            if (!mb || !mb.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb?.name}' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = mb, it = e, method = method };
            routines.Add(r);
            Step(r);
            return r;
        }
        static void Step(Coroutine r)
        {
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more || r.done)
            {
                r.done = true;
                foreach (var w in routines.ToArray()) if (w.wait == r && !w.done) Step(w);
                return;
            }
            r.wait = r.it.Current; r.frame = Time.frameCount;
            if (r.wait is WaitForSeconds s) r.until = Time.timeD + s.seconds;
            else if (r.wait is IEnumerator n) r.wait = StartRoutine(r.owner, n, null);
        }
        internal static void StopRoutines(Predicate<Coroutine> p) { foreach (var r in routines) if (!r.done && p(r)) r.done = true; }
        static void Resume(int phase)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.done) continue;
                if (!r.owner || !r.owner.go.activeInHierarchy) { r.done = true; continue; }
                bool ready = r.wait switch
                {
                    WaitForFixedUpdate _ => phase == 0,
                    WaitForEndOfFrame _ => phase == 2,
                    Coroutine n => phase == 1 && n.done,
                    AsyncOperation a => phase == 1 && a.isDone,
                    WaitForSeconds _ => phase == 1 && Time.frameCount > r.frame && Time.timeD + 1e-9 >= r.until,
                    _ => phase == 1 && Time.frameCount > r.frame
                };
                if (ready) Step(r);
            }
        }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || !i.owner || Time.timeD + 1e-9 < i.due || !i.owner.go.activeInHierarchy) continue;
                invokes.Remove(i);
                if (!Message(i.owner, i.method)) Debug.LogError($"Trying to Invoke method: {i.owner.GetType().Name}.{i.method} couldn't be called.");
            }
        }

        internal static AsyncOperation LoadScene(string name)
        {
            foreach (var kv in scenes) if (kv.Value.name == name) return LoadScene(kv.Key);
            Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            return new AsyncOperation();
        }
        internal static AsyncOperation LoadScene(int index)
        {
            var op = new AsyncOperation();
            if (!scenes.ContainsKey(index)) { Debug.LogError($"Scene with build index {index} couldn't be loaded because it has not been added to the build settings."); return op; }
            pendingOps.Add(op);
            // Inside a frame, the load runs after LateUpdate of that same frame, so the new
            // scene's objects wake there and start in the next Frame. Outside a frame, it loads at
            // once. Unity completes a LoadScene in the next frame instead.
            if (inFrame) pendingScene = index; else DoLoad(index);
            return op;
        }
        static void DoLoad(int index)
        {
            pendingScene = -1;
            foreach (var g in gos.ToArray()) if (!g.dead && !g.asset && !g.keep && g.transform.parent == null) Kill(g);
            scene = index;
            Build(scenes[index].build);
            foreach (var op in pendingOps) op.isDone = true;
            pendingOps.Clear();
        }

        internal static GameObject Prefab(string name)
        {
            if (name == null) return null;
            if (assets.TryGetValue(name, out var g) && g) return g;
            if (!prefabs.TryGetValue(name, out var build)) return null;
            assetMode++;
            try { g = build(); }
            finally { assetMode--; }
            g.name = name.Substring(name.LastIndexOf('/') + 1);
            return assets[name] = g;
        }

        internal static Object Clone(Object orig, Vector3? pos, Quaternion rot)
        {
            if (!orig) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var src = orig as GameObject ?? (orig as Component)?.go;
            if (src == null)
            {
                var o = (Object)New(orig.GetType());
                map[orig] = o; Fields(orig, o, map);
                o.name = orig.name + "(Clone)";
                return o;
            }
            hold++;
            try
            {
                var root = Tree(src, map);
                foreach (var kv in map.ToArray()) if (kv.Key is Component) Fields(kv.Key, kv.Value, map);
                root.name = src.name + "(Clone)";
                if (pos != null) { root.transform.position = pos.Value; root.transform.rotation = rot; }
            }
            finally { if (--hold == 0) Flush(); }
            return (Object)map[orig];
        }
        static GameObject Tree(GameObject s, Dictionary<object, object> map)
        {
            var d = new GameObject(s.name) { tag = s.tag, layer = s.layer, self = s.self };
            map[s] = d;
            foreach (var c in s.comps)
            {
                var n = c.GetType() == typeof(Transform) ? d.transform : d.Add(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                map[c] = n;
            }
            Transform st = s.transform, dt = d.transform;
            dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
            foreach (var ch in st.children) { var dc = Tree(ch.go, map).transform; dc.parent_ = dt; dt.children.Add(dc); }
            return d;
        }
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Type[] engineTypes = { typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
        static FieldInfo[] FieldsOf(Type t)
        {
            if (!fieldCache.TryGetValue(t, out var fs))
            {
                var l = new List<FieldInfo>();
                for (var x = t; x != null && !engineTypes.Contains(x); x = x.BaseType)
                    l.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fieldCache[t] = fs = l.ToArray();
            }
            return fs;
        }
        internal static void Defaults(object o, int depth = 0)
        {
            foreach (var f in FieldsOf(o.GetType()))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(o) != null) continue;
                var t = f.FieldType;
                bool plain = !t.IsValueType && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && Plain(t);
                object v = t == typeof(string) ? "" : t.IsArray && Ser(t.GetElementType()) ? Array.CreateInstance(t.GetElementType(), 0) : IsList(t) && Ser(t.GetGenericArguments()[0]) ? Activator.CreateInstance(t) : plain && depth < 7 ? New(t) : null;
                if (v == null) continue;
                f.SetValue(o, v);
                if (plain) Defaults(v, depth + 1);
            }
        }
        static void Fields(object s, object d, Dictionary<object, object> map)
        {
            foreach (var f in FieldsOf(s.GetType()))
            {
                var v = f.GetValue(s);
                if (v == null || v is Object || v is string || v is Delegate || v is Array || IsList(v.GetType()) || v.GetType().IsValueType || Plain(v.GetType())) f.SetValue(d, Copy(v, map));
            }
        }
        static bool Ser(Type e) => e.IsPrimitive || e.IsEnum || e == typeof(string) || typeof(Object).IsAssignableFrom(e) || e.Namespace == "UnityEngine" && e.IsValueType || Plain(e);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool Plain(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true && t.Namespace != "UnityEngine";
        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (!t.IsValueType && map.TryGetValue(v, out var m)) return m;
            if (v is Delegate dg)
                return Delegate.Combine(dg.GetInvocationList().Select(x => x.Target is Object o && map.TryGetValue(o, out var n) ? Delegate.CreateDelegate(x.GetType(), n, x.Method) : x).ToArray());
            if (v is Array a && a.Rank == 1)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = r;
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
                return r;
            }
            if (IsList(t))
            {
                var l = (IList)Activator.CreateInstance(t);
                map[v] = l;
                foreach (var e in (IList)v) l.Add(Copy(e, map));
                return l;
            }
            if (v is Object || !Plain(t)) return v;
            var c = New(t);
            if (!t.IsValueType) map[v] = c;
            Fields(v, c, map);
            return c;
        }
    }
}
