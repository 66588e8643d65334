// Stand-in for UnityEngine.GameObject: a named node with components, an active flag and a
// RectTransform. GetComponent<T> on an object without a T adds one (the blank content that stands
// for the scene's and prefabs' components).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active_self = true;
        internal bool _is_asset;
        internal bool _keep_on_load;
        internal bool _blank;
        readonly RectTransform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new RectTransform();
            _transform._game_object = this;
            _components.Add(_transform);
            Engine.AddRoot(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) { AddComponent(t); }
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active_self; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_active_self || _destroyed) { return false; }
                Transform parent = _transform._parent;
                return parent == null ? !_is_asset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_active_self == value || _destroyed) { return; }
            bool was = activeInHierarchy;
            _active_self = value;
            Engine.ActiveChanged(this, was);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) { return _transform; }
            var c = (Component)Activator.CreateInstance(type, true);
            c._game_object = this;
            _components.Add(c);
            Engine.Attached(c);
            return c;
        }

        /// <summary>The first component of the type, without adding one.</summary>
        internal Component Find(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c)) { return c; }
            }
            return null;
        }

        /// <summary>The component of the type; a blank one is added when there is none.</summary>
        public Component GetComponent(Type type)
        {
            Component c = Find(type);
            if (c == null && !_destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component))
            {
                c = AddComponent(type);
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) { list.Add(t); }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) { return; }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go._transform._children.ToArray()) { Collect(child.gameObject, includeInactive, list); }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                T[] found = t.gameObject.GetComponents<T>();
                if (found.Length > 0) { return found[0]; }
            }
            return default(T);
        }

        /// <summary>Calls the method on every component that has it, as Unity's SendMessage.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            int called = 0;
            foreach (Component c in _components.ToArray())
            {
                if (c is MonoBehaviour mb && Engine.CallMessage(mb, methodName, value)) { called++; }
            }
            if (called == 0 && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>The active object with this name (or path from a root), or null.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                Transform t = Engine.Resolve(name, false);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            foreach (GameObject root in Engine.RootObjects())
            {
                GameObject found = FindActive(root, name);
                if (found != null) { return found; }
            }
            return null;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeInHierarchy) { return null; }
            if (go.name == name) { return go; }
            foreach (Transform child in go._transform._children.ToArray())
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null) { return found; }
            }
            return null;
        }
    }
}
