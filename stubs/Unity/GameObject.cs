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

        public GameObject(string name)
        {
            this.name = name;
            _transform = new RectTransform();
            _transform._game_object = this;
            _components.Add(_transform);
            Engine.AddRoot(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active_self; } }

        /// <summary>Active itself and all its parents, and in the scene (not a prefab asset).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!_active_self || _destroyed) { return false; }
                Transform parent = _transform._parent;
                return ReferenceEquals(parent, null) ? !_is_asset : parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Runs OnEnable/OnDisable (and a first Awake) down the tree when that changes.</summary>
        public void SetActive(bool value)
        {
            if (_active_self == value || _destroyed) { return; }
            bool was = activeInHierarchy;
            _active_self = value;
            Engine.ActiveChanged(this, was);
        }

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

        /// <summary>The components of the type it has (none is added).</summary>
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) { list.Add(t); }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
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

        /// <summary>The active object with this name (or path from a root), or null.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                Transform t = Engine.Resolve(name);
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
