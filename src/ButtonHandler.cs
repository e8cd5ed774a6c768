/*
 * Holds at most one touch callback for a button. SetHander clears any earlier subscribers before
 * adding the new one. HandlerCallback forwards the button script and optional pointer data only
 * when a callback is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonHandler {

    //声明一个委托  
    private event OnTouchButtonHandler eventOnTouchButtonHandler;

    //卸载调用
    public void DestroyHandler()
    {
        if (eventOnTouchButtonHandler != null)
        {
            eventOnTouchButtonHandler -= eventOnTouchButtonHandler;
            eventOnTouchButtonHandler = null;
        }
    }
    //设定调用Hander  
    public void SetHander(OnTouchButtonHandler handler)
    {
        DestroyHandler();
        eventOnTouchButtonHandler += handler;
    }

    public void HandlerCallback(ButtonScript buttonScript, PointerEventData _eventdata = null) {
        if(eventOnTouchButtonHandler != null)
        {
            eventOnTouchButtonHandler(buttonScript, _eventdata);
        }
    }
}
