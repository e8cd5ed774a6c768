/*
 * Keeps at most one open instance of each UI type. OnOpenUI maps the type to a Resources prefab
 * path, creates the prefab through the global pool under the UI canvas, records its BaseUI and
 * calls Load. OnCloseUI calls Release, destroys the object and forgets it, so the next open builds
 * a new instance. Static helpers add a ButtonScript to a button when it has none and set its
 * handler or its active flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIManager : BaseManager<UIManager>
{
    private Dictionary<EnumUIType, BaseUI> AllUIDic = new Dictionary<EnumUIType, BaseUI>();



    public void OnOpenUI(EnumUIType _type)
    {
        // Opening a type that is already open does nothing, and Load is not called a second time.
        if (AllUIDic.ContainsKey(_type))
        {
            return;
        }
        // Created with the pool's default arguments, so it is a managed object with a permanent
        // lifetime.
        GameObject objUI = GlobalPoolManager.Instance.CreatObject(OnGetUIPath(_type), GameManager.Instance.UICanvas);
        BaseUI baseUI = objUI.GetComponent<BaseUI>();
        AllUIDic.Add(_type, baseUI);
        baseUI.Load();
    }

    public T OnGetUI<T>(EnumUIType _type) where T :BaseUI
    {
        if (AllUIDic.ContainsKey(_type))
        {
            return AllUIDic[_type] as T;
        }
        return null;
    }

    public void OnCloseUI(EnumUIType _type)
    {
        if (!AllUIDic.ContainsKey(_type))
        {
            return;
        }
        AllUIDic[_type].Release();
        // The object is destroyed instead of being returned to the pool with Unload.
        MonoBehaviour.Destroy(AllUIDic[_type].gameObject);
        AllUIDic.Remove(_type);
    }

    private string OnGetUIPath(EnumUIType _type)
    {
        switch (_type)
        {
            case EnumUIType.GameUI:
                return "Prefabs/UI/GameUI";
            case EnumUIType.BossUI:
                return "Prefabs/UI/BossUI";
            case EnumUIType.PauseUI:
                return "Prefabs/UI/PauseUI";
            case EnumUIType.SettlementUI:
                return "Prefabs/UI/SettlementUI";
            case EnumUIType.ReadyUI:
                return "Prefabs/UI/ReadyUI";
            case EnumUIType.FailUI:
                return "Prefabs/UI/FailUI";
            default:
                // An unmapped type gives a null path.
                return null;
        }
    }

    public static void SetButtonEventHandler(GameObject button, EnumButtonEvent buttonEvent, UnityAction handler, OnTouchButtonHandler _parameterhandler = null)
    {
        ButtonScript btnScript = button.GetComponent<ButtonScript>();
        if (btnScript == null)
        {
            // A ButtonScript is added only when absent, so repeated calls reuse one component.
            btnScript = button.gameObject.AddComponent<ButtonScript>();
        }

        btnScript.SetButtonScriptHandler(buttonEvent, handler, _parameterhandler, null, null);
    }


    /// <summary>
    /// 设置按键启用状态
    /// </summary>
    /// <param name="_btn"></param>
    /// <param name="_isactive"></param>
    public static void SetButtonEventActiveState(GameObject _btn, bool _isactive)
    {
        // The button must already have a ButtonScript, such as one added by SetButtonEventHandler.
        _btn.GetComponent<ButtonScript>().m_IsActive = _isactive;
    }

}
