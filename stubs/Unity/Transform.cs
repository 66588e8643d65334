// Stand-in for UnityEngine.Transform and RectTransform: the parent/child tree of GameObjects, with
// positions and sizes kept as plain data (nothing is laid out or drawn). Find(path) makes the
// missing children as blank objects, standing in for the scene's content.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        [System.NonSerialized] bool _template_made;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localEulerAngles;

        public Vector3 position { get { return localPosition; } set { localPosition = value; } }
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) { t = t._parent; }
                return t;
            }
        }

        /// <summary>
        /// The number of children. A blank object (one the engine made) read as a list parent while
        /// it has no children first gets one blank child, "Item": the template row that callers
        /// clone with GetChild(0).
        /// </summary>
        public int childCount
        {
            get
            {
                if (_children.Count == 0 && !_template_made && gameObject._blank)
                {
                    _template_made = true;
                    Engine.MakeBlank("Item", this);
                }
                return _children.Count;
            }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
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

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= _children.Count) { throw new UnityException("Transform child out of bounds"); }
            return _children[index];
        }

        /// <summary>The child at the path ("a/b/c"); missing children are made as blank objects.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) { continue; }
                Transform next = t.FindChild(part);
                t = next ?? Engine.MakeBlank(part, t);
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

        public int GetSiblingIndex() { return _parent == null ? 0 : _parent._children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) { return; }
            List<Transform> list = _parent._children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t._parent)
            {
                if (t == parent) { return true; }
            }
            return false;
        }

        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
