// Stand-in for UnityEngine (the Unity engine, a host program): the host API and the frame loop - object
// lifecycle messages, coroutines, Invoke, triggers, deferred Destroy, scene loading and Instantiate cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Component> ticking = new List<Component>(), startQueue = new List<Component>();
        static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly List<AsyncOperation> unloadOps = new List<AsyncOperation>();
        internal static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pendingLoads = new List<(string, LoadSceneMode, AsyncOperation)>();
        internal static SceneData active;
        static SceneData building;
        static Dictionary<(int, int), (Collider a, Collider b)> contacts = new Dictionary<(int, int), (Collider, Collider)>();

        public static event Action<float, float> FrameTick;
        public static event Action WorldReset;

        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double due; }

        // ---------------------------------------------------------------- host API
        public static void Reset()
        {
            // Like quitting: every root gets OnDisable / OnDestroy, so subscriptions unwind.
            for (int i = objects.Count - 1; i >= 0; i--) { var g = objects[i]; if (!g.destroyed && g._transform._parent == null) DestroyNow(g); }
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); components.Clear(); ticking.Clear(); startQueue.Clear(); colliders.Clear();
            coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); unloadOps.Clear();
            builders.Clear(); scenes.Clear(); pendingLoads.Clear(); contacts.Clear();
            active = building = null;
            Time.Reset(); Input.Reset(); SetScreen(1080, 1920);
            Application.isEditor = false;
            PlayerPrefs.Reload();
            WorldReset?.Invoke();
        }

        public static void RegisterScene(string name, Action build) => builders.Add((name, build));
        public static void LoadScene(string name) => LoadNow(name, LoadSceneMode.Single, null);
        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / Time.Step); i > 0; i--) Step(); }
        public static GameObject CreatePrefab(string name) => new GameObject(name) { sceneData = null, isPrefab = true };
        public static void SetPointer(Vector3 position, bool down) => Input.SetPointer(position, down);
        public static void PressKey(KeyCode key) => Input.PressKey(key);
        internal static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void Step()
        {
            Time.Advance();
            Input.NewFrame();
            RunDestroys(true); // scenes unloaded between frames go before new loads
            var loads = pendingLoads.ToArray(); pendingLoads.Clear();
            foreach (var l in loads) LoadNow(l.name, l.mode, l.op);
            while (startQueue.Count > 0) // objects made in a Start get theirs in the same frame
            {
                var starts = startQueue.ToArray(); startQueue.Clear();
                foreach (var c in starts) if (c.on && !c.started && !c.destroyed) { c.started = true; Send(c, c.msgs.Start); }
            }
            // FixedUpdate runs exactly once per Step while timeScale is above zero; Unity calls it
            // zero or more times per frame, once for each Time.fixedDeltaTime of elapsed game
            // time.
            if (Time.timeScale > 0) Tick(m => m.FixedUpdate);
            Triggers();
            Tick(m => m.Update);
            if (FrameTick != null)
                foreach (Action<float, float> h in FrameTick.GetInvocationList())
                    try { h(Time.deltaTime, Time.unscaledDeltaTime); } catch (Exception e) { Debug.LogException(e); }
            RunCoroutines(false);
            RunInvokes();
            Tick(m => m.LateUpdate);
            RunCoroutines(true);
            RunDestroys(false);
        }

        static void Tick(Func<Msgs, MethodInfo> pick)
        {
            foreach (var c in ticking.ToArray())
            {
                var m = pick(c.msgs);
                if (m != null && c.on && c.started && !c.destroyed) Send(c, m);
            }
        }

        // ---------------------------------------------------------------- messages
        internal sealed class Msgs
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerExit;
            static readonly Dictionary<Type, Msgs> cache = new Dictionary<Type, Msgs>();
            public static Msgs For(Type t)
            {
                if (cache.TryGetValue(t, out var m)) return m;
                return cache[t] = new Msgs
                {
                    Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
                    Update = FindMethod(t, "Update", 0), FixedUpdate = FindMethod(t, "FixedUpdate", 0), LateUpdate = FindMethod(t, "LateUpdate", 0),
                    OnDisable = FindMethod(t, "OnDisable", 0), OnDestroy = FindMethod(t, "OnDestroy", 0),
                    OnTriggerEnter = FindMethod(t, "OnTriggerEnter", 1), OnTriggerExit = FindMethod(t, "OnTriggerExit", 1),
                };
            }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        // The most-derived declaration of any visibility, as Unity finds messages.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var found)) return found;
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(all).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.ContainsGenericParameters);
            return methods[(type, name, argc)] = found;
        }

        internal static void Send(object target, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            // The returned value is dropped, so a message written as an iterator (Unity runs an
            // IEnumerator Start as a coroutine) never executes its body here.
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }
        internal static void Send(Object target, string message) => Send(target, FindMethod(target.GetType(), message, 0));

        // ---------------------------------------------------------------- lifecycle
        internal static void Attach(GameObject g, Component c)
        {
            c.go = g; c.msgs = Msgs.For(c.GetType());
            g.comps.Add(c); components.Add(c);
            if (c.msgs.Update != null || c.msgs.FixedUpdate != null || c.msgs.LateUpdate != null) ticking.Add(c);
            if (c is Collider col) colliders.Add(col);
        }

        internal static bool Live(GameObject g)
        {
            if (g.destroyed) return false;
            var r = g.Root;
            return !r.isPrefab && r.sceneData != null && r.sceneData.loaded;
        }
        internal static bool Running(GameObject g) => g.activeInHierarchy && Live(g);
        internal static bool CanWake(GameObject g) => Running(g) && (building == null || g.Root.sceneData != building);

        internal static void Transition(GameObject g, bool was)
        {
            bool now = Running(g);
            if (was && !now) Sleep(g);
            else if (!was && now && CanWake(g)) WakeTree(g);
        }

        internal static void WakeComponent(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, c.msgs.Awake); }
            if (!c.on && !c.destroyed && (c is not Behaviour b || b._enabled) && c.go.activeInHierarchy)
            {
                c.on = true;
                Send(c, c.msgs.OnEnable);
                if (!c.started) startQueue.Add(c);
            }
        }
        static void WakeOwn(GameObject g) { foreach (var c in g.comps.ToArray()) if (!c.destroyed && CanWake(g)) WakeComponent(c); }
        static void WakeTree(GameObject g)
        {
            if (!g._active) return;
            WakeOwn(g);
            foreach (var ch in g._transform.children.ToArray()) WakeTree(ch.go);
        }
        static void Sleep(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c.on) { c.on = false; Send(c, c.msgs.OnDisable); }
                if (c is MonoBehaviour mb) StopAll(mb);
            }
            foreach (var ch in g._transform.children.ToArray()) Sleep(ch.go);
        }
        static void StopAll(MonoBehaviour mb) { foreach (var co in coroutines) if (co.owner == mb) co.done = true; }

        internal static RectTransform MakeRect(GameObject g)
        {
            var old = g._transform;
            var rt = new RectTransform { go = g, msgs = Msgs.For(typeof(RectTransform)), awoken = old.awoken, on = old.on, started = old.started };
            rt.CopyLocal(old);
            rt._parent = old._parent;
            if (rt._parent is not null) rt._parent.children[rt._parent.children.IndexOf(old)] = rt;
            foreach (var ch in old.children) { ch._parent = rt; rt.children.Add(ch); }
            g.comps[g.comps.IndexOf(old)] = rt;
            components.Add(rt);
            old.destroyed = true;
            g._transform = rt;
            return rt;
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject g:
                    var all = new List<GameObject>();
                    void Collect(GameObject x) { all.Add(x); foreach (var ch in x._transform.children) Collect(ch.go); }
                    Collect(g);
                    foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c.on) { c.on = false; Send(c, c.msgs.OnDisable); }
                    foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c.awoken && !c.destroyed) Send(c, c.msgs.OnDestroy);
                    foreach (var x in all) { foreach (var c in x.comps) Forget(c); x.destroyed = true; }
                    g._transform._parent?.children.Remove(g._transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c.on) { c.on = false; Send(c, c.msgs.OnDisable); }
                    if (c.awoken) Send(c, c.msgs.OnDestroy);
                    Forget(c);
                    c.go.comps.Remove(c);
                    break;
                default:
                    o.destroyed = true;
                    if (o is ScriptableObject) { Send(o, "OnDisable"); Send(o, "OnDestroy"); }
                    break;
            }
        }
        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopAll(mb); invokes.RemoveAll(i => i.owner == mb); }
        }

        // Live objects in active GameObjects, in creation order (first only when asked).
        internal static List<Object> FindAll(Type type, bool first = false)
        {
            var found = new List<Object>();
            if (type == typeof(GameObject)) { foreach (var g in objects) if (Running(g)) { found.Add(g); if (first) break; } return found; }
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c) && Running(c.go)) { found.Add(c); if (first) break; }
            return found;
        }

        // ---------------------------------------------------------------- frame phases
        internal static void StepCoroutine(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = cur;
                co.yieldFrame = Time.frameCount;
                if (cur is WaitForSeconds w) co.until = Time.timeD + w.seconds;
                return;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray()) if (!co.done && co.Ready(endOfFrame)) StepCoroutine(co);
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (Time.timeD < i.due - 1e-5 || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                var m = FindMethod(i.owner.GetType(), i.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Send(i.owner, m);
            }
        }

        static void RunDestroys(bool unloadsOnly)
        {
            Predicate<(Object obj, double due)> isDue = d => unloadsOnly ? d.due == double.MinValue : Time.timeD >= d.due - 1e-5;
            for (int pass = 0; pass < 8; pass++)
            {
                var due = destroyQueue.FindAll(isDue);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(isDue);
                foreach (var d in due) DestroyNow(d.obj);
            }
            foreach (var op in unloadOps) op.Complete();
            unloadOps.Clear();
            objects.RemoveAll(g => g.destroyed); components.RemoveAll(c => c.destroyed);
            ticking.RemoveAll(c => c.destroyed); colliders.RemoveAll(c => c.destroyed);
        }

        static bool Eligible(Collider c) => !c.destroyed && c.on && c.enabled;
        /// <summary>
        /// Contacts here come from overlapping world axis-aligned boxes, checked once per frame
        /// even when timeScale is 0, and boxes that only touch do not count. Unity tests the actual
        /// collider shapes in its physics step and sends trigger messages only when one collider is
        /// a trigger and a Rigidbody is involved; this code checks neither.
        /// </summary>
        static void Triggers()
        {
            var boxes = new List<(Collider c, Vector3 min, Vector3 max)>();
            foreach (var c in colliders) if (Eligible(c)) { c.WorldBox(out var min, out var max); boxes.Add((c, min, max)); }
            boxes.Sort((a, b) => a.min.z.CompareTo(b.min.z));
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count && boxes[j].min.z < boxes[i].max.z; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (a.c.go == b.c.go || a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y) continue;
                    now[a.c.id < b.c.id ? (a.c.id, b.c.id) : (b.c.id, a.c.id)] = (a.c, b.c);
                }
            var exits = contacts.Where(kv => !now.ContainsKey(kv.Key)).Select(kv => kv.Value).ToList();
            var enters = now.Where(kv => !contacts.ContainsKey(kv.Key)).Select(kv => kv.Value).ToList();
            contacts = now;
            foreach (var (a, b) in exits) if (Eligible(a) && Eligible(b)) { SendTrigger(a, b, false); SendTrigger(b, a, false); }
            foreach (var (a, b) in enters) if (Eligible(a) && Eligible(b)) { SendTrigger(a, b, true); SendTrigger(b, a, true); }
        }
        static void SendTrigger(Collider self, Collider other, bool enter)
        {
            foreach (var c in self.go.comps.ToArray())
                if (!c.destroyed) Send(c, enter ? c.msgs.OnTriggerEnter : c.msgs.OnTriggerExit, other);
        }

        // ---------------------------------------------------------------- scenes
        internal static SceneData SceneForNewObjects()
        {
            if (building != null) return building;
            if (active == null) scenes.Add(active = new SceneData { name = "", buildIndex = -1 }); // Unity's untitled scene
            return active;
        }
        internal static List<GameObject> Roots(SceneData s) =>
            objects.Where(g => s != null && !g.destroyed && g._transform._parent is null && g.sceneData == s).ToList();

        static void LoadNow(string name, LoadSceneMode mode, AsyncOperation op)
        {
            int index = builders.FindIndex(b => b.name == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToArray()) { Forget(s); foreach (var r in Roots(s)) DestroyNow(r); }
            var sd = new SceneData { name = name, buildIndex = index };
            scenes.Add(sd);
            if (mode == LoadSceneMode.Single || active == null) active = sd;
            building = sd;
            try { builders[index].build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = null; }
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.Root.sceneData == sd && CanWake(g)) WakeOwn(g);
            op?.Complete();
        }
        static void Forget(SceneData s)
        {
            s.loaded = false;
            scenes.Remove(s);
            if (active == s) active = scenes.FirstOrDefault();
        }
        internal static void Unload(SceneData s, AsyncOperation op)
        {
            Forget(s);
            foreach (var r in Roots(s)) destroyQueue.Add((r, double.MinValue));
            unloadOps.Add(op);
        }

        // ---------------------------------------------------------------- Instantiate
        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src is null)
            {
                var o = original.CloneObject();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(src, map, null);
            foreach (var kv in map.ToArray()) if (kv.Key is Component c && c is not Transform) CopyFields(c, kv.Value, map, 0);
            root._name = src._name + "(Clone)";
            var t = root._transform;
            if (worldStays) { t.lp = src._transform.position; t.lr = src._transform.rotation; t.ls = src._transform.lossyScale; }
            if (parent is not null) t.SetParent(parent, worldStays);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            if (CanWake(root)) WakeTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, Transform parent)
        {
            var g = new GameObject(src._name, src._transform is RectTransform) { _active = src._active, _tag = src._tag };
            map[src] = g; map[src._transform] = g._transform;
            g._transform.CopyLocal(src._transform);
            if (parent is not null) { g._transform._parent = parent; parent.children.Add(g._transform); }
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)New(c.GetType());
                Attach(g, n);
                map[c] = n;
            }
            foreach (var ch in src._transform.children) CloneTree(ch.go, map, g._transform);
            return g;
        }

        // Unity's serialization rules: public and [SerializeField] fields of serializable types (not [NonSerialized],
        // static, const or readonly), walking base types; references into the cloned hierarchy are remapped.
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            var type = src.GetType();
            if (!fieldCache.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerialized(f)) list.Add(f);
                fieldCache[type] = fields = list.ToArray();
            }
            foreach (var f in fields) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            bool marked = f.IsDefined(typeof(SerializeField), false);
            // A readonly field marked [SerializeField] passes this test and is copied on
            // Instantiate; Unity does not serialize readonly fields.
            return (marked || (f.IsPublic && !f.IsInitOnly)) && IsSerializableType(f.FieldType);
        }
        static bool IsSerializableType(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("UnityEngine");
        }
        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                // Null stays null here; Unity's serializer turns a null field of a [Serializable]
                // custom class into a new instance.
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)New(v.GetType());
                    foreach (var e in l) list.Add(CopyValue(e, map, depth));
                    return list;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 10 || !IsSerializableType(t) || (t.IsValueType && !HasRefs(t))) return v;
            var copy = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
        static readonly Dictionary<Type, bool> refsCache = new Dictionary<Type, bool>();
        static bool HasRefs(Type t)
        {
            if (refsCache.TryGetValue(t, out var r)) return r;
            refsCache[t] = false;
            r = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                 .Any(f => !f.FieldType.IsValueType || (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && HasRefs(f.FieldType)));
            return refsCache[t] = r;
        }
    }
}
