// Stand-in for the Unity engine's player loop: the registry of live objects, the MonoBehaviour
// lifecycle in the engine's order, coroutines, Invoke, SendMessage, Destroy, Instantiate's deep copy,
// blank placeholders for missing scene content, and scene loading from the host's scene table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StubEngine
{
    public static class Engine
    {
        // Scene table: scene name -> builder, Resources path -> prefab builder or asset type.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        public static readonly Dictionary<string, Type> Assets = new Dictionary<string, Type>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static event Action Tick;
        public static event Action Booting;
        public static event Action<string> SceneLoaded;
        public static int FrameCount { get; private set; }
        // On (GAME_REALTIME=1, or set by a test), each frame also lasts its 0.02 s on the wall clock,
        // as on a device, for the code that times play with System.DateTime.
        public static bool RealTime = Environment.GetEnvironmentVariable("GAME_REALTIME") == "1";
        private static readonly System.Diagnostics.Stopwatch wall = System.Diagnostics.Stopwatch.StartNew();
        private static double frameDue;
        public static string ActiveScene { get; private set; } = "";

        internal sealed class Invocation
        {
            internal readonly string method;
            internal double at;
            internal readonly float rate;
            internal Invocation(string method, double at, float rate) { this.method = method; this.at = at; this.rate = rate; }
        }

        private static readonly List<GameObject> live = new List<GameObject>();
        private static List<GameObject> building;
        private static bool buildingAsset;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Action> posted = new List<Action>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<KeyValuePair<double, Object>> timedDestroy = new List<KeyValuePair<double, Object>>();
        private static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static string pendingScene;
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // ---- start and frames -------------------------------------------------------------------

        // Clears every object and clock, then loads the first scene.
        public static void Boot(string scene)
        {
            foreach (var g in live.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            live.Clear(); coroutines.Clear(); posted.Clear(); toDestroy.Clear(); timedDestroy.Clear();
            prefabCache.Clear(); loads.Clear(); Exceptions.Clear();
            pendingScene = null; FrameCount = 0;
            Time.Reset();
            Input.Reset();
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Booting?.Invoke();
            LoadNow(scene);
        }

        public static void Post(Action a) { lock (posted) posted.Add(a); }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / 0.02f);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            FrameCount++;
            Time.Advance();
            Action[] actions;
            lock (posted) { actions = posted.ToArray(); posted.Clear(); }
            foreach (var a in actions) Safe(a);
            foreach (var op in loads.ToArray()) op.Step();
            RunStarts();
            // This runs at most one fixed step per frame, and none when deltaTime is 0. Unity
            // instead runs as many FixedUpdate steps as the elapsed time holds, which can be none
            // or several in one frame.
            if (Time.deltaTime > 0f)
            {
                ForEachBehaviour(mb => Call(mb, "FixedUpdate"));
                ForEachComponent(c => c.EngineFixedUpdate());
            }
            ForEachBehaviour(mb => Call(mb, "Update"));
            ForEachComponent(c => c.EngineUpdate());
            RunInvokes();
            RunCoroutines(false);
            ForEachBehaviour(mb => Call(mb, "LateUpdate"));
            if (Tick != null) Safe(() => Tick());
            RunCoroutines(true);
            EndOfFrame();
            Input.EndFrame();
            if (RealTime) Pace();
        }

        private static void Pace()
        {
            double now = wall.Elapsed.TotalSeconds;
            frameDue = now - frameDue > 0.5 ? now : frameDue + 0.02;
            if (frameDue > now) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(frameDue - now));
        }

        private static void EndOfFrame()
        {
            foreach (var kv in timedDestroy.ToArray())
                if (Time.timeAsDouble >= kv.Key - 1e-6) { timedDestroy.Remove(kv); DestroyNow(kv.Value); }
            foreach (var o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadNow(s);
            }
        }

        private static void RunStarts()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var pending = new List<MonoBehaviour>();
                foreach (var g in live.ToArray())
                    if (g.activeInHierarchy)
                        foreach (var c in g.components.ToArray())
                            if (c is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabled && !mb.destroyed) pending.Add(mb);
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                {
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    object r = Call(mb, "Start");
                    if (r is IEnumerator e) StartCoroutine(mb, e);
                }
            }
        }

        private static void ForEachBehaviour(Action<MonoBehaviour> act)
        {
            foreach (var g in live.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed && g.activeInHierarchy) act(mb);
            }
        }

        private static void ForEachComponent(Action<Component> act)
        {
            foreach (var g in live.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour || c.destroyed || !g.activeInHierarchy) continue;
                    if (c is Behaviour b && !b.enabled) continue;
                    Safe(() => act(c));
                }
            }
        }

        // ---- messages ---------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (cand.Name == name && cand.GetParameters().Length <= 1) { m = cand; break; }
            methods[key] = m;
            return m;
        }

        private static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (Exception e) { Report(e); }
            return null;
        }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (Exception e) { Report(e); }
        }

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && FindMethod(mb.GetType(), name) != null) { received = true; Call(mb, name, value); }
            // This is logged whatever the options are, because Component.SendMessage drops its
            // options argument before calling here. Unity logs a missing receiver only with
            // SendMessageOptions.RequireReceiver and stays silent with DontRequireReceiver.
            if (!received) Debug.LogError("SendMessage: no script on " + go.name + " has a method " + name);
        }

        // ---- lifecycle --------------------------------------------------------------------------

        internal static void Register(GameObject g)
        {
            if (buildingAsset) return;
            g.live = true;
            live.Add(g);
            building?.Add(g);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.go.live || building != null || !c.go.activeInHierarchy) return;
            if (c is MonoBehaviour mb) Wake(mb);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static Dictionary<GameObject, bool> ActiveSnapshot(GameObject g)
        {
            var d = new Dictionary<GameObject, bool>();
            Walk(g, x => d[x] = x.activeInHierarchy);
            return d;
        }

        internal static void ApplyActiveChange(GameObject g, Dictionary<GameObject, bool> before)
        {
            if (!g.live || building != null) return;
            Walk(g, x =>
            {
                bool was = before.TryGetValue(x, out var b) && b, now = x.activeInHierarchy;
                if (was == now) return;
                foreach (var c in x.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (now) Wake(mb);
                    else
                    {
                        if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
                        foreach (var co in mb.coroutines) co.stopped = true;
                    }
                }
            });
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.go.live || building != null || !b.go.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else if (mb.awoken) Call(mb, "OnDisable");
        }

        private static void Walk(GameObject g, Action<GameObject> act)
        {
            act(g);
            foreach (var c in g.transform.children.ToArray()) Walk(c.gameObject, act);
        }

        // ---- destroy ----------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (ReferenceEquals(o, null)) return;
            if (t > 0f) timedDestroy.Add(new KeyValuePair<double, Object>(Time.timeAsDouble + t, o));
            else if (!toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Walk(g, all.Add);
                foreach (var x in all)
                    foreach (var c in x.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && mb.enabled && x.activeInHierarchy && x.live) Call(mb, "OnDisable");
                foreach (var x in all)
                {
                    foreach (var c in x.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && x.live) Call(mb, "OnDestroy");
                        c.destroyed = true;
                    }
                    x.destroyed = true;
                    live.Remove(x);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is skipped without any message. Unity also refuses to
                // destroy a Transform, but it logs an error saying so.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.awoken && c.go.live)
                {
                    if (mb.enabled && c.go.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- coroutines and invokes -------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on " + owner.name + ": its object is inactive, so the coroutine does not run");
                return null;
            }
            var c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.stopped || c.owner.destroyed) { Finish(c); return; }
                var top = c.stack.Peek();
                bool moved = false;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(c); return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waitingFor = Wait.For(y);
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.coroutines.Remove(c);
            coroutines.Remove(c);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.stopped || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                var w = (Wait)c.waitingFor;
                if (w.endOfFrame == endOfFrame && w.Ready()) Step(c);
            }
        }

        private sealed class Wait
        {
            internal int frame = FrameCount;
            internal bool endOfFrame;
            internal double until = -1;
            internal Coroutine other;
            internal AsyncOperation op;
            internal CustomYieldInstruction custom;

            internal static Wait For(object y)
            {
                var w = new Wait();
                if (y is WaitForSeconds s) w.until = Time.timeAsDouble + s.seconds;
                else if (y is WaitForEndOfFrame) w.endOfFrame = true;
                else if (y is Coroutine co) w.other = co;
                else if (y is AsyncOperation op) w.op = op;
                else if (y is CustomYieldInstruction cy) w.custom = cy;
                return w;
            }

            internal bool Ready()
            {
                if (until >= 0) return Time.timeAsDouble >= until - 1e-6;
                if (other != null) return other.done;
                if (op != null) return op.isDone;
                if (custom != null) return !custom.keepWaiting;
                return endOfFrame || FrameCount > frame;
            }
        }

        private static void RunInvokes()
        {
            foreach (var g in live.ToArray())
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.invokes.Count == 0) continue;
                    foreach (var inv in mb.invokes.ToArray())
                    {
                        if (mb.destroyed || !mb.invokes.Contains(inv) || Time.timeAsDouble < inv.at - 1e-6) continue;
                        if (inv.rate > 0f) inv.at += inv.rate; else mb.invokes.Remove(inv);
                        Call(mb, inv.method);
                    }
                }
        }

        // ---- finding ----------------------------------------------------------------------------

        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int i = path.IndexOf('/');
                var rootObj = Find(path.Substring(0, i));
                return rootObj.transform.Find(path.Substring(i + 1)).gameObject;
            }
            foreach (var g in live) if (g.name == name && g.activeInHierarchy && !g.destroyed) return g;
            // A name that matches no active object gives a new blank object with that name instead
            // of null. Unity's GameObject.Find returns null when nothing matches.
            return Placeholder(name, true);
        }

        internal static GameObject FindWithTag(string tag)
        {
            // An undefined tag gives null here, like any tag with no active object. Unity's
            // FindWithTag throws for a tag that is not defined in the project.
            foreach (var g in live) if (g.tag == tag && g.activeInHierarchy && !g.destroyed) return g;
            return null;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (var g in live)
            {
                if (!g.activeInHierarchy || g.destroyed) continue;
                foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        // Components of a type in the loaded scenes (the host's and the tests' way to reach them).
        public static List<T> FindAll<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (var g in live.ToArray())
                if (!g.destroyed && (includeInactive || g.activeInHierarchy))
                    foreach (var c in g.components) if (!c.destroyed && c is T t) list.Add(t);
            return list;
        }

        // Raises an engine message (a contact, an animation event) on every script of an object.
        public static void Raise(GameObject g, string message, object arg = null)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, message, arg);
        }

        // ---- placeholders -----------------------------------------------------------------------

        internal static GameObject Placeholder(string name, bool liveObject)
        {
            bool wasAsset = buildingAsset;
            buildingAsset = !liveObject;
            var g = new GameObject(name);
            buildingAsset = wasAsset;
            g.placeholder = true;
            return g;
        }

        private static readonly Assembly stubAssembly = typeof(Engine).Assembly;

        // Gives null serialized fields of project components a blank object of their type, named
        // after the field (a child of the component's object), "" for strings, empty arrays/lists.
        private static void FillPlaceholders(Component c, int depth)
        {
            for (var t = c.GetType(); t != null && t.Assembly != stubAssembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object v = f.GetValue(c);
                    var ft = f.FieldType;
                    if (ft == typeof(string)) { if (v == null) f.SetValue(c, ""); continue; }
                    if (ft.IsArray && v == null) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && v == null) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
                    if (!typeof(Object).IsAssignableFrom(ft) || (v is Object o && o != null) || ft.IsAbstract || depth > 2) continue;
                    f.SetValue(c, Blank(ft, f.Name, c.gameObject, depth));
                }
        }

        private static Object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var g = Placeholder(name, owner.live);
                g.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return g;
                if (typeof(Transform).IsAssignableFrom(type)) return g.transform;
                var comp = g.AddComponent(type);
                if (comp.GetType().Assembly != stubAssembly) FillPlaceholders(comp, depth + 1);
                return comp;
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        private static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsLiteral
                && !f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        // ---- scenes and prefabs -----------------------------------------------------------------

        internal static void RequestScene(string name) { pendingScene = name; }

        private static void LoadNow(string name)
        {
            // The current scene's objects are destroyed before the builder is looked up. An
            // unknown scene name therefore leaves only the kept objects. Unity logs the error and
            // keeps the current scene loaded.
            foreach (var g in live.ToArray()) if (!g.keep && g.transform.parent == null) DestroyNow(g);
            foreach (var o in toDestroy.ToArray()) if (o.destroyed) toDestroy.Remove(o);
            ActiveScene = name;
            Debug.Log("[scene] " + name);
            building = new List<GameObject>();
            var made = building;
            try
            {
                if (Scenes.TryGetValue(name, out var build)) build();
                else Debug.LogError("Scene '" + name + "' is not in the scene table");
            }
            finally { building = null; }
            foreach (var g in made.ToArray())
                foreach (var c in g.components.ToArray())
                    if (!g.placeholder && c.GetType().Assembly != stubAssembly) FillPlaceholders(c, 0);
            foreach (var g in made)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed && !mb.awoken) Wake(mb);
            SceneLoaded?.Invoke(name);
        }

        internal static Object LoadResource(string path, Type type)
        {
            if (Prefabs.TryGetValue(path, out var build))
            {
                if (!prefabCache.TryGetValue(path, out var prefab) || prefab.destroyed)
                {
                    bool was = buildingAsset;
                    buildingAsset = true;
                    try { prefab = build(); } finally { buildingAsset = was; }
                    Walk(prefab, g =>
                    {
                        foreach (var c in g.components.ToArray())
                            if (!g.placeholder && c.GetType().Assembly != stubAssembly) FillPlaceholders(c, 0);
                    });
                    prefabCache[path] = prefab;
                }
                return type == typeof(GameObject) || type == typeof(Object) ? prefab : prefab.GetComponent(type);
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (Assets.TryGetValue(path, out var assetType)) type = assetType;
            // A path outside the prefab table still gives a blank object or an asset of the asked
            // type. Unity's Resources.Load returns null for a path with nothing behind it.
            if (type == typeof(GameObject) || type == typeof(Object)) return Placeholder(name, false);
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // ---- Instantiate ------------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("Instantiate was given null instead of an object to copy");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            GameObject clone = CloneTree(src, map, made);
            foreach (var kv in map)
                if (kv.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Object)kv.Value, map);
            clone.name = src.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (building == null)
                foreach (var g in made)
                    if (g.activeInHierarchy && g.live)
                        foreach (var c in g.components.ToArray())
                            if (c is MonoBehaviour mb && !mb.destroyed && !mb.awoken) Wake(mb);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var before = building;
            building = new List<GameObject>(); // no lifecycle until the whole copy is made
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, placeholder = src.placeholder };
            building = before;
            if (before != null) before.Add(g);
            made.Add(g);
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g;
            var st = (RectTransform)src.transform;
            var gt = (RectTransform)g.transform;
            map[st] = gt;
            gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
            gt.sizeDelta = st.sizeDelta; gt.pivot = st.pivot; gt.anchorMin = st.anchorMin; gt.anchorMax = st.anchorMax;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                if (child.destroyed) continue;
                var cg = CloneTree(child.gameObject, map, made);
                cg.transform.SetParent(gt, false);
            }
            return g;
        }

        private static readonly HashSet<Type> engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform)
        };

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                bool stub = t.Assembly == stubAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (!stub && !Serialized(f))) continue;
                    object v = f.GetValue(from);
                    // Listeners added by code are not part of the copy, as in the engine; the scene's bindings are.
                    if (v is UnityEngine.Events.IInstantiateCopy e) v = e.CopyFor(o => (Object)Remap(o, map));
                    f.SetValue(to, Remap(v, map));
                }
            }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }
    }
}
