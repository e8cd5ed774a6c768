// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and scripts.
// Not Unity itself: a plain world that keeps Unity's rules for activation, messages and destroy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_Destroyed;

        public static bool operator ==(Object _a, Object _b)
        {
            bool anull = ReferenceEquals(_a, null) || _a.m_Destroyed;
            bool bnull = ReferenceEquals(_b, null) || _b.m_Destroyed;
            if (anull || bnull)
            {
                return anull && bnull;
            }
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        /// <summary>
        /// Builds a fresh copy of a prefab object under the parent, keeping its local pose.
        /// </summary>
        public static Object Instantiate(Object _original, Transform _parent)
        {
            // Only GameObjects can be cloned here: passing a Component throws
            // InvalidCastException, whereas Unity clones the component's object and returns the
            // copied component.
            return Cloner.Clone((GameObject)_original, _parent);
        }

        /// <summary>
        /// Destroys at the end of the frame, as Unity does.
        /// </summary>
        public static void Destroy(Object _obj)
        {
            if (_obj != null)
            {
                World.s_PendingDestroy.Add(_obj);
            }
        }

        public static void DontDestroyOnLoad(Object _obj)
        {
            GameObject go = _obj is Component ? ((Component)_obj).gameObject : (GameObject)_obj;
            // Marks the root of the hierarchy whatever object is passed, unlike Unity, which
            // applies this only to root objects and warns otherwise; an Object that is neither a
            // GameObject nor a Component throws InvalidCastException here, while Unity accepts it.
            go.transform.root.gameObject.m_KeepOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefab;
        internal bool m_KeepOnLoad;
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string _name, params Type[] _components)
        {
            name = _name;
            m_IsPrefab = World.s_BuildingPrefab;
            bool rect = Array.IndexOf(_components, typeof(RectTransform)) >= 0;
            Transform tran = rect ? new RectTransform() : new Transform();
            tran.gameObject = this;
            m_Components.Add(tran);
            if (!m_IsPrefab)
            {
                World.s_Objects.Add(this);
            }
            foreach (Type type in _components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return !m_IsPrefab && !m_Destroyed && m_ActiveSelf &&
                    (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool _value)
        {
            if (m_ActiveSelf == _value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = _value;
            World.OnActiveChanged(this, was);
        }

        public Component AddComponent(Type _type)
        {
            Component comp = (Component)Activator.CreateInstance(_type);
            comp.gameObject = this;
            m_Components.Add(comp);
            if (!m_IsPrefab)
            {
                World.s_Components.Add(comp);
                if (activeInHierarchy)
                {
                    World.Wake(comp);
                }
            }
            return comp;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type _type)
        {
            foreach (Component comp in m_Components)
            {
                if (_type.IsInstanceOfType(comp) && !comp.m_Destroyed)
                {
                    return comp;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return m_Components.FindAll(c => c is T && !c.m_Destroyed).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            World.Collect(this, list);
            return list.ToArray();
        }

        /// <summary>
        /// Calls the named method on every script of this object, passing the value when the
        /// method takes one.
        /// </summary>
        public void SendMessage(string _method, object _value = null)
        {
            foreach (Component comp in m_Components.ToArray())
            {
                if (comp is MonoBehaviour)
                {
                    World.Call(comp, _method, _value);
                }
            }
        }
    }

    public class Component : Object
    {
        private GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            internal set { m_GameObject = value; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        internal bool m_Awake;
        internal bool m_Started;

        public new string name
        {
            get { return m_GameObject.name; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type _type)
        {
            return m_GameObject.GetComponent(_type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }
    }

    /// <summary>
    /// Has no enabled flag here, unlike Unity's Behaviour, so a script cannot be switched off apart
    /// from its GameObject.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs to the first yield at once; the rest runs in the frames that follow.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            // Starts even when the owner's GameObject is inactive, unlike Unity, which refuses
            // with an error.
            Coroutine co = new Coroutine(this, _routine);
            co.Step();
            if (!co.m_Done)
            {
                World.s_Coroutines.Add(co);
            }
            return co;
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type _type)
        {
            return (ScriptableObject)Activator.CreateInstance(_type);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float _seconds)
        {
            m_Seconds = _seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal bool m_Done;
        private IEnumerator m_Routine;
        private int m_Frame;
        private float m_Until;

        internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            m_Owner = _owner;
            m_Routine = _routine;
        }

        /// <summary>
        /// Not before the next frame: then at once after null, when the game time has passed after
        /// WaitForSeconds, when done after an AsyncOperation.
        /// </summary>
        internal bool Ready()
        {
            object wait = m_Routine.Current;
            // Any yielded value other than WaitForSeconds or AsyncOperation, a yielded Coroutine
            // included, resumes on the next frame, unlike Unity, which waits until a yielded
            // Coroutine has finished.
            return Time.frameCount > m_Frame && (wait is WaitForSeconds ? Time.time >= m_Until - 1e-4f :
                !(wait is AsyncOperation) || ((AsyncOperation)wait).isDone);
        }

        internal void Step()
        {
            m_Done = !m_Routine.MoveNext();
            m_Frame = Time.frameCount;
            if (m_Routine.Current is WaitForSeconds)
            {
                m_Until = Time.time + ((WaitForSeconds)m_Routine.Current).m_Seconds;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
    }
}
