// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, with Unity's rules
// for parenting, world and local poses, Euler angles and lookup by path.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        private Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        #region Hierarchy
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// There is no check against making a transform its own parent or the child of one of its
        /// descendants. Unity refuses that with an error; here the call would link a cycle into the
        /// hierarchy.
        /// </summary>
        public void SetParent(Transform _parent, bool _worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = _parent;
            if (_parent != null)
            {
                _parent.m_Children.Add(this);
            }
            if (_worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            World.OnActiveChanged(gameObject, was);
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int _index)
        {
            return m_Children[_index];
        }

        public int GetSiblingIndex()
        {
            // A root object always reports index 0, and SetAsLastSibling leaves a root where it
            // is. In Unity, root objects have their own order in the scene, which both calls read
            // and change.
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Add(this);
            }
        }

        /// <summary>
        /// Finds a descendant by a path of names ("a/b"), inactive ones too.
        /// </summary>
        public Transform Find(string _path)
        {
            Transform cur = this;
            foreach (string part in _path.Split('/'))
            {
                cur = cur.m_Children.Find(c => c.gameObject.name == part);
                if (cur == null)
                {
                    return null;
                }
            }
            return cur;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
        #endregion

        #region Pose
        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 _point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, _point);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 _point)
        {
            Vector3 p = m_Parent == null ? _point : m_Parent.InverseTransformPoint(_point);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        /// <summary>
        /// Moves by the vector, read in this transform's own space unless told otherwise.
        /// </summary>
        public void Translate(Vector3 _move, Space _space = Space.Self)
        {
            position += _space == Space.Self ? rotation * _move : _move;
        }

        public void Rotate(Vector3 _euler, Space _space = Space.Self)
        {
            Quaternion q = Quaternion.Euler(_euler);
            if (_space == Space.Self)
            {
                localRotation = localRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }
        #endregion
    }

    /// <summary>
    /// A UI node. There is no layout here: the anchored position is the local position.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// This is only a setter here. In Unity, anchoredPosition3D can also be read.
        /// </summary>
        public Vector3 anchoredPosition3D
        {
            set { localPosition = value; }
        }
    }
}
