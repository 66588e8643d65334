// Stand-in for UnityEngine.Object, Component, Behaviour and MonoBehaviour: the base objects of the
// stand-in engine, with Unity's "destroyed equals null", coroutines and Invoke (run by Engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int _next_id;
        readonly int _id = ++_next_id;
        string _name;
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        /// <summary>
        /// Plain reference equality: a destroyed object's Equals(null) is false here, while Unity's
        /// Equals treats a destroyed object as equal to null, just as == does.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return _id; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a._destroyed;
            bool bn = ReferenceEquals(b, null) || b._destroyed;
            if (an || bn) { return an && bn; }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Component c in Engine.FindAll(typeof(T))) { list.Add((T)(Object)c); }
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject _game_object;

        public GameObject gameObject { get { return _game_object; } }
        public Transform transform { get { return _game_object == null ? null : _game_object.transform; } }

        public override string name
        {
            get { return _game_object == null ? base.name : _game_object.name; }
            set { if (_game_object != null) { _game_object.name = value; } else { base.name = value; } }
        }

        /// <summary>
        /// This goes through GameObject.GetComponent, which adds a blank component when none is
        /// found, so it does not give null as Unity does.
        /// </summary>
        public T GetComponent<T>() { return _game_object.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        /// <summary>Switching it runs OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) { return; }
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // lifecycle state kept by Engine
        internal bool _awoken;
        internal bool _live;
        internal bool _started;
        internal bool _filled;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopRoutines(this, routine); }
        public void StopAllCoroutines() { Engine.StopRoutines(this, null); }

        /// <summary>Calls the method after the simulated seconds.</summary>
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
    }
}
