// Stand-in for the Unity player's engine loop (not a Unity type): scenes built by registered
// builders, the frame loop on simulated time, the lifecycle messages, coroutines, Invoke, destroys,
// Instantiate, and the blank content that stands where scenes and prefabs would be.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Simulated seconds per frame (Time.deltaTime).</summary>
        public const float FrameTime = 0.1f;

        sealed class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
        }

        static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> _prefab_builders = new Dictionary<string, Func<GameObject>>();
        static readonly List<GameObject> _roots = new List<GameObject>();
        static readonly List<Component> _all = new List<Component>();
        static readonly List<Coroutine> _routines = new List<Coroutine>();
        static readonly List<Invocation> _invokes = new List<Invocation>();
        static readonly List<Object> _doomed = new List<Object>();
        static readonly List<MonoBehaviour> _pending = new List<MonoBehaviour>();
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int _loading;
        static string _next_scene;
        static AsyncOperation _next_op;

        /// <summary>Frames run so far.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>Simulated seconds since the start (Time.time).</summary>
        public static double Now { get; private set; }

        /// <summary>Set by Application.Quit: Run stops.</summary>
        public static bool Quitting { get; internal set; }

        /// <summary>The scene built last.</summary>
        public static string SceneName { get; private set; }

        public static void RegisterScene(string name, Action builder) { _builders[name] = builder; }

        /// <summary>
        /// A builder of the prefab at the Resources path: Resources.Load makes the asset with it
        /// (once) instead of a blank object. It returns the prefab's root.
        /// </summary>
        public static void RegisterPrefab(string path, Func<GameObject> builder) { _prefab_builders[path] = builder; }

        /// <summary>
        /// The prefab asset of the path made by its registered builder, or null when none is
        /// registered. Its components stay asleep, as an asset's do; its clones wake.
        /// </summary>
        internal static GameObject BuildPrefab(string path)
        {
            Func<GameObject> builder;
            if (!_prefab_builders.TryGetValue(path, out builder)) { return null; }
            GameObject root;
            _loading++;
            try { root = builder(); }
            finally { _loading--; }
            root._is_asset = true;
            RemoveRoot(root);
            _pending.RemoveAll(mb => InAsset(mb.transform));
            return root;
        }

        /// <summary>Swaps to the scene now: destroys the roots not kept by DontDestroyOnLoad, then builds it.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in _roots.ToArray())
            {
                if (!root._keep_on_load) { DestroyNow(root); }
            }
            Action builder;
            if (!_builders.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            SceneName = name;
            _loading++;
            try { builder(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { _loading--; }
            WakePending();
        }

        /// <summary>SceneManager's load: the swap happens at the end of the frame.</summary>
        internal static AsyncOperation RequestScene(string name)
        {
            _next_scene = name;
            _next_op = new AsyncOperation();
            return _next_op;
        }

        /// <summary>Runs frames for the simulated seconds (stops early on Application.Quit).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !Quitting; i++) { Step(); }
        }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, Invoke, tweens, destroys, scene swap.</summary>
        public static void Step()
        {
            FrameCount++;
            Now = FrameCount * (double)FrameTime;
            Component[] all = _all.ToArray();
            foreach (Component c in all)
            {
                if (c is MonoBehaviour mb && mb._live && !mb._started && !mb._destroyed)
                {
                    mb._started = true;
                    if (Call(mb, "Start") is IEnumerator routine) { StartRoutine(mb, routine); }
                }
            }
            Message(all, "Update");
            Networking.WebRequests.Poll(FrameCount);
            RunRoutines();
            Message(all, "LateUpdate");
            RunInvokes();
            DG.Tweening.DOTween.Step(FrameTime);
            foreach (Object o in _doomed.ToArray()) { DestroyNow(o); }
            _doomed.Clear();
            if (_next_scene != null)
            {
                string name = _next_scene;
                AsyncOperation op = _next_op;
                _next_scene = null;
                LoadScene(name);
                op.isDone = true;
            }
        }

        /// <summary>Forgets every object, routine, invoke, tween, request, loaded prefab and scene or prefab builder (for tests).</summary>
        public static void Reset()
        {
            foreach (Component c in _all) { c._destroyed = true; }
            foreach (GameObject go in _roots) { MarkDestroyed(go); }
            _builders.Clear();
            _prefab_builders.Clear();
            Resources.ClearCache();
            _roots.Clear();
            _all.Clear();
            _routines.Clear();
            _invokes.Clear();
            _doomed.Clear();
            _pending.Clear();
            _loading = 0;
            _next_scene = null;
            FrameCount = 0;
            Now = 0;
            Quitting = false;
            SceneName = null;
            DG.Tweening.DOTween.Clear();
            Networking.WebRequests.Clear();
        }

        static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Transform child in go.transform._children) { MarkDestroyed(child.gameObject); }
        }

        // ---- objects and paths ----

        /// <summary>The scene's root objects, DontDestroyOnLoad ones included.</summary>
        public static GameObject[] RootObjects() { return _roots.ToArray(); }

        internal static void AddRoot(GameObject go) { if (!go._is_asset) { _roots.Add(go); } }
        internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }

        /// <summary>
        /// The object at the path (names from a scene root joined by '/'; "name[i]" is the i-th
        /// of same-named siblings counted from 0, as PathOf writes it), or null.
        /// </summary>
        public static Transform Resolve(string path)
        {
            Transform t = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                t = Pick(t == null ? RootTransforms() : t._children, part);
                if (t == null) { return null; }
            }
            return t;
        }

        static List<Transform> RootTransforms()
        {
            var list = new List<Transform>();
            foreach (GameObject go in _roots) { list.Add(go.transform); }
            return list;
        }

        static Transform Pick(List<Transform> siblings, string part)
        {
            foreach (Transform t in siblings)
            {
                if (t.gameObject.name == part) { return t; }
            }
            int open = part.LastIndexOf('[');
            int index;
            if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
            {
                string name = part.Substring(0, open);
                foreach (Transform t in siblings)
                {
                    if (t.gameObject.name == name && index-- == 0) { return t; }
                }
            }
            return null;
        }

        /// <summary>The path Resolve takes back to this object.</summary>
        public static string PathOf(Transform t)
        {
            var parts = new List<string>();
            for (; t != null; t = t._parent)
            {
                int index = 0;
                foreach (Transform s in t._parent == null ? RootTransforms() : t._parent._children)
                {
                    if (s == t) { break; }
                    if (s.gameObject.name == t.gameObject.name) { index++; }
                }
                parts.Insert(0, index == 0 ? t.gameObject.name : t.gameObject.name + "[" + index + "]");
            }
            return string.Join("/", parts);
        }

        /// <summary>A new blank object under the parent (scene content that is not written).</summary>
        internal static Transform MakeBlank(string name, Transform parent)
        {
            var go = new GameObject(name);
            go._blank = true;
            go.transform.SetParent(parent);
            return go.transform;
        }

        /// <summary>The components of the type on active objects.</summary>
        internal static List<Component> FindAll(Type type)
        {
            return _all.FindAll(c => !c._destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) { return; }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go._keep_on_load = true;
        }

        // ---- lifecycle ----

        /// <summary>
        /// A new component: its serialized fields set at once, active or not, and woken at once
        /// when its object is active; while a scene or a clone is being made it waits, so that
        /// every serialized field of the new objects is set first.
        /// </summary>
        internal static void Attached(Component c)
        {
            _all.Add(c);
            var mb = c as MonoBehaviour;
            if (mb == null) { return; }
            if (_loading > 0) { _pending.Add(mb); return; }
            Fill(mb);
            if (c.gameObject.activeInHierarchy) { Wake(mb); }
        }

        /// <summary>Awake (the first time) and OnEnable, as the object is active in the hierarchy.</summary>
        static void Wake(MonoBehaviour mb)
        {
            if (_loading > 0) { return; }
            if (!mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake");
            }
            if (!mb._live && mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._live = true;
                Call(mb, "OnEnable");
            }
        }

        /// <summary>
        /// Wakes what was built while a scene (or a clone) was being made: the serialized fields
        /// of all of it are set first, active or not, as in a loaded scene; then Awake and
        /// OnEnable run in order on what is active.
        /// </summary>
        static void WakePending()
        {
            if (_loading > 0 || _pending.Count == 0) { return; }
            _loading++;
            for (int i = 0; i < _pending.Count; i++) { Fill(_pending[i]); }
            _loading--;
            MonoBehaviour[] list = _pending.ToArray();
            _pending.Clear();
            foreach (MonoBehaviour mb in list)
            {
                if (!mb._destroyed && mb.gameObject.activeInHierarchy) { Wake(mb); }
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was && !now) { Disable(go); }
            else if (!was && now) { Enable(go); }
        }

        static void Enable(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!go.activeInHierarchy) { return; }
                if (c is MonoBehaviour mb && !mb._destroyed) { Wake(mb); }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child.gameObject.activeInHierarchy) { Enable(child.gameObject); }
            }
        }

        /// <summary>OnDisable down the tree; coroutines of a deactivated object stop, as in Unity.</summary>
        static void Disable(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopRoutines(mb, null);
                    if (mb._live)
                    {
                        mb._live = false;
                        Call(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform._children.ToArray()) { Disable(child.gameObject); }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb._awoken || mb._destroyed) { return; }
            if (mb.enabled && !mb._live && mb.gameObject.activeInHierarchy)
            {
                mb._live = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.enabled && mb._live)
            {
                mb._live = false;
                Call(mb, "OnDisable");
            }
        }

        // ---- messages ----

        /// <summary>The instance method of the name with the parameter count, private ones and base classes' included.</summary>
        public static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) { return found; }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            _methods[key] = found;
            return found;
        }

        /// <summary>Calls a parameterless message; an exception is printed and the loop goes on, as in Unity's console.</summary>
        static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null) { return null; }
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        static void Message(Component[] all, string name)
        {
            foreach (Component c in all)
            {
                if (c is MonoBehaviour mb && mb._live && mb._started && !mb._destroyed) { Call(mb, name); }
            }
        }

        // ---- coroutines ----

        /// <summary>Runs the routine to its first yield at once; the frame loop resumes it.</summary>
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { Owner = owner };
            co.Stack.Push(routine);
            _routines.Add(co);
            Resume(co);
            return co;
        }

        /// <summary>Stops the owner's routine (all of them when null).</summary>
        internal static void StopRoutines(MonoBehaviour owner, Coroutine routine)
        {
            foreach (Coroutine co in _routines)
            {
                if (co.Owner == owner && (routine == null || co == routine)) { co.Done = true; }
            }
        }

        static void RunRoutines()
        {
            foreach (Coroutine co in _routines.ToArray())
            {
                if (co.Done) { continue; }
                if (co.Owner == null) { co.Done = true; continue; }
                if (FrameCount < co.WaitFrame || Now < co.WaitTime - 1e-6) { continue; }
                if (co.WaitOn is Coroutine inner && !inner.Done) { continue; }
                if (co.WaitOn is AsyncOperation op && !op.isDone) { continue; }
                co.WaitOn = null;
                Resume(co);
            }
            _routines.RemoveAll(c => c.Done);
        }

        /// <summary>Runs the routine to its next yield: nested routines run at once, the rest waits.</summary>
        static void Resume(Coroutine co)
        {
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return;
                }
                if (!more)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) { co.Done = true; }
                    continue;
                }
                object current = top.Current;
                co.WaitFrame = FrameCount + 1;
                co.WaitTime = 0;
                if (current is WaitForSeconds wait) { co.WaitTime = Now + wait.Seconds; }
                else if (current is Coroutine || current is AsyncOperation) { co.WaitOn = current; }
                else if (current is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            _invokes.Add(new Invocation { Target = target, Method = method, Due = Now + time });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            _invokes.RemoveAll(i => i.Target == target && i.Method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in _invokes.ToArray())
            {
                if (!_invokes.Contains(inv) || Now < inv.Due - 1e-6) { continue; }
                _invokes.Remove(inv);
                if (inv.Target == null) { continue; }
                if (FindMethod(inv.Target.GetType(), inv.Method, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.Target.GetType().Name + "." + inv.Method + " couldn't be called.");
                    continue;
                }
                Call(inv.Target, inv.Method);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) { _doomed.Add(obj); }
        }

        /// <summary>OnDisable and OnDestroy, then the object (with its children) or component is gone.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) { return; }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) { Disable(go); }
                Transform parent = go.transform._parent;
                if (parent != null) { parent._children.Remove(go.transform); }
                else { _roots.Remove(go); }
                Tear(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopRoutines(mb, null);
                    if (mb._live)
                    {
                        mb._live = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb._awoken) { Call(mb, "OnDestroy"); }
                }
                c._destroyed = true;
                c.gameObject._components.Remove(c);
                _all.Remove(c);
            }
            else { obj._destroyed = true; }
        }

        static void Tear(GameObject go)
        {
            foreach (Transform child in go.transform._children.ToArray()) { Tear(child.gameObject); }
            foreach (Component c in go._components)
            {
                if (c is MonoBehaviour mb)
                {
                    StopRoutines(mb, null);
                    if (mb._awoken) { Call(mb, "OnDestroy"); }
                }
                c._destroyed = true;
                _all.Remove(c);
            }
            go._destroyed = true;
        }

        // ---- blank content: serialized fields ----

        /// <summary>
        /// Serialized fields: public or [SerializeField], not static, readonly or [NonSerialized]
        /// (every such field of the engine's own components).
        /// </summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] found;
            if (_fields.TryGetValue(type, out found)) { return found; }
            bool engine = IsEngineType(type);
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) { continue; }
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) { list.Add(f); }
                }
            }
            found = list.ToArray();
            _fields[type] = found;
            return found;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        /// <summary>Whether the object carries a component of the game's own.</summary>
        internal static bool HasScript(GameObject go)
        {
            return go._components.Exists(c => !c._destroyed && !IsEngineType(c.GetType()));
        }

        /// <summary>
        /// Fills the game's serialized fields still null when the component is added. A GameObject
        /// or Transform gets the owner's child named after the field. A component gets, in turn:
        /// the component on the child named after the field; the one on the owner or its nearest
        /// ancestor; for one of the game's singletons (a type with a static field of its own type)
        /// the scene's existing one; else a new blank child named after the field carrying it.
        /// Assets are blank objects; arrays and lists are empty, as Unity serializes them.
        /// </summary>
        static void Fill(MonoBehaviour mb)
        {
            if (mb._filled || IsEngineType(mb.GetType())) { return; }
            mb._filled = true;
            foreach (FieldInfo f in SerializedFields(mb.GetType()))
            {
                Type t = f.FieldType;
                if (mb._destroyed || f.GetValue(mb) != null) { continue; }
                if (t.IsArray) { f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0)); }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(mb, Activator.CreateInstance(t)); }
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    object value = Blank(mb, f.Name, t);
                    if (value != null) { f.SetValue(mb, value); }
                }
            }
        }

        static object Blank(MonoBehaviour owner, string name, Type t)
        {
            if (t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t))
            {
                Transform child = owner.transform.FindChild(name) ?? MakeBlank(name, owner.transform);
                return t == typeof(GameObject) ? (object)child.gameObject : child;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) { return null; }
                Transform named = owner.transform.FindChild(name);
                if (named != null) { return named.gameObject.GetComponent(t); }
                for (Transform up = owner.transform; up != null; up = up._parent)
                {
                    Component mine = up.gameObject.Find(t);
                    if (mine != null) { return mine; }
                }
                if (!IsEngineType(t) && IsSingleton(t))
                {
                    Component existing = _all.Find(c => !c._destroyed && t.IsInstanceOfType(c) && !InAsset(c.transform));
                    if (existing != null) { return existing; }
                }
                return MakeBlank(name, owner.transform).gameObject.AddComponent(t);
            }
            if (!t.IsAbstract && t != typeof(TextAsset) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var asset = (Object)Activator.CreateInstance(t);
                asset.name = name;
                return asset;
            }
            return null;
        }

        static bool InAsset(Transform t)
        {
            while (t._parent != null) { t = t._parent; }
            return t.gameObject._is_asset;
        }

        static bool IsSingleton(Type t)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (FieldInfo f in t.GetFields(flags))
            {
                if (f.FieldType == t) { return true; }
            }
            foreach (PropertyInfo p in t.GetProperties(flags))
            {
                if (p.PropertyType == t) { return true; }
            }
            return false;
        }

        // ---- Instantiate ----

        /// <summary>
        /// A copy of the object's tree (a root of the scene), its components' serialized fields
        /// copied as Unity does: shallow, with references into the copied tree pointed at the copies.
        /// </summary>
        internal static Object Clone(Object original)
        {
            if (ReferenceEquals(original, null) || original._destroyed) { throw new ArgumentException("The Object you want to instantiate is null."); }
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) { throw new NotSupportedException("Instantiate of a " + original.GetType().Name); }
            var map = new Dictionary<Object, Object>();
            _loading++;
            try
            {
                CopyNode(go, map).name = go.name + "(Clone)";
                foreach (var kv in map)
                {
                    if (kv.Key is Component c) { CopyFields(c, (Component)kv.Value, map); }
                }
            }
            finally { _loading--; }
            WakePending();
            return map[original];
        }

        static GameObject CopyNode(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name);
            dst._active_self = src._active_self;
            dst._blank = src._blank;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) { continue; }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._game_object = dst;
                dst._components.Add(copy);
                map[c] = copy;
                Attached(copy);
            }
            foreach (Transform child in src.transform._children)
            {
                CopyNode(child.gameObject, map).transform.SetParent(dst.transform);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) { ((Behaviour)dst)._enabled = sb._enabled; }
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object o) { return map.TryGetValue(o, out mapped) ? mapped : o; }
            if (value is Events.UnityEventBase) { return Activator.CreateInstance(value.GetType()); }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) { copy.SetValue(Remap(copy.GetValue(i), map), i); }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) { copy.Add(Remap(item, map)); }
                return copy;
            }
            return value;
        }
    }
}
