// Stand-in for the Unity engine (UnityEngine): time, input, screen, log, camera, physics,
// animator, audio and render components. Nothing is drawn or heard: each keeps the state a
// screen or speaker would show, and audio that plays is written to the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>Settable here only by the host (stand-in only).</summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>
    /// Input as the host sets it: axes held until changed, the left mouse button and the pointer.
    /// </summary>
    public static class Input
    {
        private static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static bool s_Down;
        private static bool s_Held;
        public static Vector3 mousePosition;

        public static float GetAxisRaw(string _axis)
        {
            return s_Axes.TryGetValue(_axis, out float v) ? v : 0;
        }

        public static bool GetMouseButtonDown(int _button)
        {
            return _button == 0 && s_Down;
        }

        public static bool GetMouseButton(int _button)
        {
            return _button == 0 && s_Held;
        }

        /// <summary>Stand-in only: holds an axis at a value.</summary>
        public static void SetAxis(string _axis, float _value)
        {
            s_Axes[_axis] = _value;
        }

        /// <summary>Stand-in only: presses or releases the left button at a screen point.</summary>
        public static void SetMouse(bool _held, Vector3 _position)
        {
            s_Down = _held && !s_Held;
            s_Held = _held;
            mousePosition = _position;
        }

        internal static void EndFrame()
        {
            s_Down = false;
        }

        internal static void Reset()
        {
            s_Axes.Clear();
            s_Down = s_Held = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }

        public static void LogWarning(object _message)
        {
            Console.WriteLine("Warning: " + _message);
        }

        public static void LogError(object _message)
        {
            Console.WriteLine("Error: " + _message);
        }

        public static void LogException(Exception _e)
        {
            Console.WriteLine("Exception: " + _e);
        }
    }

    /// <summary>
    /// A perspective camera with a vertical field of view; its aspect follows the screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 WorldToViewportPoint(Vector3 _position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (_position - transform.position);
            float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            return new Vector3(0.5f + local.x / (half * aspect) * 0.5f, 0.5f + local.y / half * 0.5f, local.z);
        }
    }

    #region Physics
    public class Collider : Component
    {
        public bool isTrigger;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The world box around the turned and scaled collider box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
                }
                return b;
            }
        }
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// An impulse on a body of mass 1.
        /// </summary>
        public void AddForce(Vector3 _force, ForceMode _mode)
        {
            velocity += _force;
        }

        internal void Step(float _time)
        {
            if (isKinematic)
            {
                return;
            }
            velocity += new Vector3(0, -9.81f, 0) * _time;
            transform.position += velocity * _time;
        }
    }
    #endregion

    #region Animation
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public float floatParameter;
        public bool hasFloat;
    }

    /// <summary>
    /// Keeps the triggers set on it, and plays the clip events its prefab gives it: each time it
    /// is enabled, an event's function is sent to the object when its time has passed.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<AnimationEvent> events = new List<AnimationEvent>();
        private HashSet<string> m_Triggers = new HashSet<string>();
        private float m_Time;
        private int m_Next;

        public void SetTrigger(string _name)
        {
            m_Triggers.Add(_name);
            LastTrigger = _name;
        }

        public void ResetTrigger(string _name)
        {
            m_Triggers.Remove(_name);
        }

        /// <summary>Stand-in only: the last trigger set, what the screen would animate.</summary>
        public string LastTrigger { get; private set; }

        private void OnEnable()
        {
            m_Time = 0;
            m_Next = 0;
        }

        private void Update()
        {
            m_Time += Time.deltaTime;
            while (m_Next < events.Count && events[m_Next].time <= m_Time + 1e-4f)
            {
                AnimationEvent e = events[m_Next++];
                gameObject.SendMessage(e.functionName, e.hasFloat ? e.floatParameter : null);
            }
        }
    }
    #endregion

    #region Audio and render
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[audio] " + (clip == null ? "(no clip)" : clip.name) + (loop ? " (loop)" : ""));
        }

        private void OnDisable()
        {
            isPlaying = false;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1;
        public float endWidth = 1;
        private Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public void SetPosition(int _index, Vector3 _position)
        {
            m_Positions[_index] = _position;
        }

        public Vector3 GetPosition(int _index)
        {
            return m_Positions[_index];
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
    #endregion
}
