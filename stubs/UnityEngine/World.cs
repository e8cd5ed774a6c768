// Stand-in for the Unity engine (UnityEngine): the player loop. It keeps the live objects, sends
// the script messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy, OnTriggerEnter/Exit), runs coroutines, the physics step, scene loads and destroys.
// World itself is stand-in only: the host calls Frame/Run to drive it and Reset between tests.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class World
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<Component> s_Components = new List<Component>();
        internal static List<Object> s_PendingDestroy = new List<Object>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static bool s_BuildingPrefab;
        internal static string s_PendingScene;
        internal static AsyncOperation s_SceneOperation;
        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
        private static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static float s_FixedTime;

        #region Stand-in only: driving the world
        /// <summary>
        /// Stand-in only: the root objects of the scene, in creation order.
        /// </summary>
        public static List<GameObject> Roots()
        {
            return s_Objects.FindAll(o => o.transform.parent == null);
        }

        /// <summary>
        /// Stand-in only: one frame of deltaTime seconds.
        /// </summary>
        public static void Frame(float _deltaTime = 0.02f)
        {
            Time.frameCount++;
            Time.deltaTime = _deltaTime;
            Time.time += _deltaTime;
            LoadPendingScene();
            s_FixedTime += _deltaTime;
            // Every whole fixed step in the accumulated time runs in this frame, with no cap like
            // Unity's maximumDeltaTime. The 1e-5 slack lets a frame exactly as long as
            // fixedDeltaTime run its step despite float rounding.
            while (s_FixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                Send("FixedUpdate");
                PhysicsStep();
            }
            Send("Update");
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && co.Ready() && s_Coroutines.Contains(co))
                {
                    Guard(co.Step);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            Send("LateUpdate");
            DestroyPending();
            Input.EndFrame();
        }

        /// <summary>
        /// Stand-in only: frames until the given game time has passed.
        /// </summary>
        public static void Run(float _seconds)
        {
            float end = Time.time + _seconds - 1e-4f;
            while (Time.time < end)
            {
                Frame();
            }
        }

        /// <summary>
        /// Stand-in only: forgets every object without messages, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject obj in s_Objects)
            {
                obj.m_Destroyed = true;
                obj.m_Components.ForEach(c => c.m_Destroyed = true);
            }
            s_Objects.Clear();
            s_Components.Clear();
            s_PendingDestroy.Clear();
            s_Coroutines.Clear();
            s_Touching.Clear();
            s_PendingScene = null;
            s_FixedTime = 0;
            SceneManager.sceneLoaded = null;
            Resources.s_Cache.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Input.Reset();
            Screen.width = 1080;
            Screen.height = 1920;
            Random.InitState(0);
        }
        #endregion

        #region Messages
        internal static void Guard(Action _action)
        {
            try
            {
                _action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        private static MethodInfo Find(Type _type, string _method)
        {
            if (!s_Methods.TryGetValue((_type, _method), out MethodInfo info))
            {
                for (Type t = _type; t != null && info == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == _method && m.GetParameters().Length <= 1)
                        {
                            info = m;
                        }
                    }
                }
                s_Methods[(_type, _method)] = info;
            }
            return info;
        }

        /// <summary>
        /// Calls a message on one component, if its type (or a base type) declares it.
        /// </summary>
        internal static void Call(Component _comp, string _method, object _value)
        {
            MethodInfo info = Find(_comp.GetType(), _method);
            if (info != null)
            {
                object[] args = info.GetParameters().Length == 0 ? null : new object[] { _value };
                Guard(() => info.Invoke(_comp, args));
            }
        }

        private static void Send(string _method)
        {
            foreach (Component comp in s_Components.ToArray())
            {
                Behaviour b = comp as Behaviour;
                if (b == null || b.m_Destroyed || !b.m_Awake || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!b.m_Started)
                {
                    b.m_Started = true;
                    // Start runs for each behaviour just before its first message in this same
                    // pass over the components. So one behaviour's Start can come after another's
                    // Update in the same frame. Unity instead runs every pending Start before that
                    // frame's updates begin.
                    Call(b, "Start", null);
                }
                Call(b, _method, null);
            }
        }

        /// <summary>
        /// Awake (once), then OnEnable: for a component on an active object.
        /// </summary>
        internal static void Wake(Component _comp)
        {
            if (!_comp.m_Awake)
            {
                _comp.m_Awake = true;
                Call(_comp, "Awake", null);
            }
            if (_comp is Behaviour && !_comp.m_Destroyed)
            {
                Call(_comp, "OnEnable", null);
            }
        }

        internal static void OnActiveChanged(GameObject _obj, bool _was)
        {
            bool now = _obj.activeInHierarchy;
            if (_was != now)
            {
                Spread(_obj, now);
            }
        }

        private static void Spread(GameObject _obj, bool _active)
        {
            foreach (Component comp in _obj.m_Components.ToArray())
            {
                if (_active)
                {
                    Wake(comp);
                }
                else if (comp is Behaviour && comp.m_Awake)
                {
                    Call(comp, "OnDisable", null);
                }
            }
            if (!_active)
            {
                s_Coroutines.RemoveAll(c => c.m_Owner.gameObject == _obj);
            }
            foreach (Transform child in _obj.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    Spread(child.gameObject, _active);
                }
            }
        }

        internal static void Collect<T>(GameObject _obj, List<T> _list)
        {
            if (!_obj.activeInHierarchy)
            {
                return;
            }
            foreach (Component comp in _obj.m_Components)
            {
                if (comp is T && !comp.m_Destroyed)
                {
                    _list.Add((T)(object)comp);
                }
            }
            foreach (Transform child in _obj.transform.m_Children)
            {
                Collect(child.gameObject, _list);
            }
        }
        #endregion

        #region Destroy and scenes
        private static void DestroyPending()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object obj = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object _obj)
        {
            if (_obj.m_Destroyed)
            {
                return;
            }
            if (_obj is GameObject)
            {
                GameObject go = (GameObject)_obj;
                if (go.activeInHierarchy)
                {
                    Spread(go, false);
                }
                Kill(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.m_Children.Remove(go.transform);
                }
            }
            else
            {
                Component comp = (Component)_obj;
                if (comp is Behaviour && comp.m_Awake && comp.gameObject.activeInHierarchy)
                {
                    Call(comp, "OnDisable", null);
                }
                if (comp.m_Awake)
                {
                    Call(comp, "OnDestroy", null);
                }
                comp.m_Destroyed = true;
                comp.gameObject.m_Components.Remove(comp);
                s_Components.Remove(comp);
            }
        }

        private static void Kill(GameObject _obj)
        {
            foreach (Component comp in _obj.m_Components.ToArray())
            {
                if (comp.m_Awake)
                {
                    Call(comp, "OnDestroy", null);
                }
                comp.m_Destroyed = true;
                s_Components.Remove(comp);
            }
            _obj.m_Destroyed = true;
            s_Objects.Remove(_obj);
            s_Coroutines.RemoveAll(c => c.m_Owner.gameObject == _obj);
            foreach (Transform child in _obj.transform.m_Children.ToArray())
            {
                Kill(child.gameObject);
            }
        }

        private static void LoadPendingScene()
        {
            if (s_PendingScene == null)
            {
                return;
            }
            string name = s_PendingScene;
            s_PendingScene = null;
            foreach (GameObject root in Roots())
            {
                if (!root.m_KeepOnLoad)
                {
                    DestroyNow(root);
                }
            }
            SceneManager.sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);
            s_SceneOperation.isDone = true;
        }
        #endregion

        #region Physics
        /// <summary>
        /// Moves free rigidbodies, then sends OnTriggerEnter/OnTriggerExit to both sides of each
        /// pair of boxes, one a trigger, that starts or stops overlapping.
        /// </summary>
        private static void PhysicsStep()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Component comp in s_Components.ToArray())
            {
                if (comp is Rigidbody && comp.gameObject.activeInHierarchy)
                {
                    ((Rigidbody)comp).Step(Time.fixedDeltaTime);
                }
                if (comp is Collider && comp.gameObject.activeInHierarchy)
                {
                    colliders.Add((Collider)comp);
                }
            }
            Bounds[] boxes = colliders.ConvertAll(c => c.bounds).ToArray();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Only one side of a pair needs to be a trigger; unlike Unity, neither side
                    // needs a Rigidbody. Only the colliders' bounds boxes are tested, so any shape
                    // or rotation touches exactly as its bounds do.
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Overlap(boxes[i], boxes[j]))
                    {
                        touching.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!s_Touching.Contains((a, b)) && !s_Touching.Contains((b, a)))
                {
                    Contact(a, b, "OnTriggerEnter");
                }
            }
            foreach ((Collider a, Collider b) in s_Touching)
            {
                if (!touching.Contains((a, b)) && !touching.Contains((b, a)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Contact(a, b, "OnTriggerExit");
                }
            }
            s_Touching = touching;
        }

        private static void Contact(Collider _a, Collider _b, string _message)
        {
            if (_a.gameObject.activeInHierarchy && _b.gameObject.activeInHierarchy)
            {
                _a.gameObject.SendMessage(_message, _b);
            }
            if (_a.gameObject.activeInHierarchy && _b.gameObject.activeInHierarchy)
            {
                _b.gameObject.SendMessage(_message, _a);
            }
        }

        private static bool Overlap(Bounds _a, Bounds _b)
        {
            return _a.min.x <= _b.max.x && _a.max.x >= _b.min.x && _a.min.y <= _b.max.y &&
                _a.max.y >= _b.min.y && _a.min.z <= _b.max.z && _a.max.z >= _b.min.z;
        }
        #endregion
    }
}
