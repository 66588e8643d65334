// Stand-in for UnityEngine.Transform and RectTransform: the parent/child tree of GameObjects, with
// position, scale and size kept as plain data (nothing is laid out or drawn). Find(path) makes the
// missing children as blank objects, standing in for the scene's content.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } }

        /// <summary>
        /// The number of children. A blank object (one the engine made) without a script of the
        /// game, read while it has no children, first gets one blank child, "Item": the template
        /// row that callers clone with GetChild(0) (a script such as ListControl makes its own rows).
        /// </summary>
        public int childCount
        {
            get
            {
                if (_children.Count == 0 && IsBlankList()) { Engine.MakeBlank("Item", this); }
                return _children.Count;
            }
        }

        /// <summary>A blank list parent (see childCount) makes the missing blank rows up to the index.</summary>
        public Transform GetChild(int index)
        {
            while (index >= _children.Count && IsBlankList()) { Engine.MakeBlank("Item", this); }
            if (index < 0 || index >= _children.Count) { throw new UnityException("Transform child out of bounds"); }
            return _children[index];
        }

        bool IsBlankList() { return gameObject._blank && !Engine.HasScript(gameObject); }

        /// <summary>Moves the object under the parent (null: a scene root), as the last child.</summary>
        public void SetParent(Transform parent)
        {
            if (parent == _parent) { return; }
            for (Transform t = parent; t != null; t = t._parent)
            {
                if (t == this) { return; }
            }
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) { _parent._children.Remove(this); }
            else { Engine.RemoveRoot(gameObject); }
            _parent = parent;
            if (parent != null) { parent._children.Add(this); }
            else { Engine.AddRoot(gameObject); }
            Engine.ActiveChanged(gameObject, was);
        }

        /// <summary>The child at the path ("a/b/c"); missing children are made as blank objects.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) { continue; }
                t = t.FindChild(part) ?? Engine.MakeBlank(part, t);
            }
            return t;
        }

        /// <summary>The first direct child with the name, or null.</summary>
        internal Transform FindChild(string name)
        {
            foreach (Transform child in _children)
            {
                if (child.gameObject.name == name) { return child; }
            }
            return null;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
