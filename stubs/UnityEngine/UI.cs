// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// images, the scroll view, pointer events and the handler interfaces. UI world space is screen
// pixels. PointerInput is stand-in only: the host calls it to click and drag as a finger would.
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 _arg0, T1 _arg1);
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
        [SerializeField]
        private float m_FillAmount = 1;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    /// <summary>
    /// A drag on the view moves its content by the pointer's delta, on the axes it scrolls.
    /// </summary>
    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool vertical = true;

        public void OnBeginDrag(PointerEventData _eventData)
        {
        }

        public void OnDrag(PointerEventData _eventData)
        {
            Vector2 d = _eventData.delta;
            content.anchoredPosition += new Vector2(d.x, vertical ? d.y : 0);
        }

        public void OnEndDrag(PointerEventData _eventData)
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerEnter;
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData _eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData _eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData _eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData _eventData);
    }

    /// <summary>
    /// Stand-in only: the event system's dispatch. An event goes to the first object, from the one
    /// under the pointer up through its parents, with an active handler for it.
    /// </summary>
    public static class PointerInput
    {
        public static T Handler<T>(GameObject _target) where T : class, IEventSystemHandler
        {
            for (Transform t = _target.transform; t != null; t = t.parent)
            {
                foreach (Component comp in t.gameObject.m_Components)
                {
                    if (comp is T && t.gameObject.activeInHierarchy)
                    {
                        return comp as T;
                    }
                }
            }
            return null;
        }

        public static void Click(GameObject _target)
        {
            PointerEventData data = new PointerEventData { pointerEnter = _target, position = _target.transform.position };
            World.Guard(() => Handler<IPointerClickHandler>(_target)?.OnPointerClick(data));
        }

        /// <summary>
        /// Begins a drag on the first object, drags over the others in turn and ends on the last.
        /// </summary>
        public static void Drag(GameObject _from, params GameObject[] _over)
        {
            PointerEventData data = new PointerEventData { pointerEnter = _from, position = _from.transform.position };
            IDragHandler drag = Handler<IDragHandler>(_from);
            IEndDragHandler endDrag = Handler<IEndDragHandler>(_from);
            World.Guard(() => Handler<IBeginDragHandler>(_from)?.OnBeginDrag(data));
            foreach (GameObject to in _over)
            {
                Vector2 end = to.transform.position;
                data.pointerEnter = to;
                data.delta = end - data.position;
                data.position = end;
                World.Guard(() => drag?.OnDrag(data));
            }
            data.delta = Vector2.zero;
            World.Guard(() => endDrag?.OnEndDrag(data));
        }
    }
}
