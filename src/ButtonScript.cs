/*
 * Receives Unity's pointer click and drag callbacks and, unless m_IsActive is false, runs the
 * UnityAction and then the ButtonHandler registered for that event. The last event's data is kept,
 * so DragSelf can move the object to where the pointer was.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 按钮回调委托
/// </summary>
public delegate void OnTouchButtonHandler(ButtonScript _button, PointerEventData _eventdata);

/// <summary>
/// 按钮脚本：每种事件一个 ButtonHandler 和一个 UnityAction，m_IsActive 为 false 时不响应
/// </summary>
public class ButtonScript : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool m_IsActive = true;

    private Dictionary<EnumButtonEvent, ButtonHandler> m_HandlerDic = new Dictionary<EnumButtonEvent, ButtonHandler>();

    private Dictionary<EnumButtonEvent, UnityAction> m_ActionDic = new Dictionary<EnumButtonEvent, UnityAction>();

    private PointerEventData m_EventData;

    /// <summary>
    /// 设置事件回调；最后两个参数调用方都传 null
    /// </summary>
    public void SetButtonScriptHandler(EnumButtonEvent _event, UnityAction _action, OnTouchButtonHandler _handler, object _param, object _paramex)
    {
        // One ButtonHandler per event, made on the first call and reused by later ones.
        if (!m_HandlerDic.ContainsKey(_event))
        {
            m_HandlerDic.Add(_event, new ButtonHandler());
        }
        m_HandlerDic[_event].SetHander(_handler);
        // Stored even when null, which clears an earlier action; a null action is skipped when the
        // event fires.
        m_ActionDic[_event] = _action;
    }

    private void OnButtonEvent(EnumButtonEvent _event, PointerEventData _eventdata)
    {
        if (!m_IsActive)
        {
            return;
        }
        // Stored before the callbacks run, so a DragSelf they call uses this event's position; an
        // event ignored while inactive leaves the old data.
        m_EventData = _eventdata;
        UnityAction action;
        if (m_ActionDic.TryGetValue(_event, out action) && action != null)
        {
            action();
        }
        ButtonHandler handler;
        if (m_HandlerDic.TryGetValue(_event, out handler))
        {
            handler.HandlerCallback(this, _eventdata);
        }
    }

    public void OnPointerClick(PointerEventData _eventData)
    {
        OnButtonEvent(EnumButtonEvent.OnClick, _eventData);
    }

    public void OnBeginDrag(PointerEventData _eventData)
    {
        OnButtonEvent(EnumButtonEvent.OnDragStart, _eventData);
    }

    public void OnDrag(PointerEventData _eventData)
    {
        OnButtonEvent(EnumButtonEvent.OnDrag, _eventData);
    }

    public void OnEndDrag(PointerEventData _eventData)
    {
        OnButtonEvent(EnumButtonEvent.OnDragEnd, _eventData);
    }

    /// <summary>
    /// 物体跟随手指；两个参数调用方都传 null
    /// </summary>
    public void DragSelf(object _param, object _paramex)
    {
        // The pointer's screen position becomes the world x and y while z is kept, so a pointer at
        // (300, 500) gives (300, 500, z). An event must have arrived first, because m_EventData
        // starts null.
        transform.position = new Vector3(m_EventData.position.x, m_EventData.position.y, transform.position.z);
    }
}
