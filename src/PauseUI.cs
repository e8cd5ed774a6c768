/*
 * Pause screen that sends GamePause with true when it loads. Its replay button sends GamePause
 * with false, then RePlayGame, then asks the UI manager to close this screen.
 */
using UnityEngine;
using UnityEngine.Events;

public class PauseUI : BaseUI
{
    Transform m_RePlayBtn;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.PauseUI;
    }
    public override void OnAwake()
    {
        base.OnAwake();

        m_RePlayBtn = transform.Find("RePlayBtn");
    }
    protected override void OnLoad()
    {
        base.OnLoad();

        // The click handler is bound on each load, not once in OnAwake.
        UIManager.SetButtonEventHandler(m_RePlayBtn.gameObject, EnumButtonEvent.OnClick, OnRePlayBtnClickCB, null);

        //出现的时候，游戏暂停
        BaseManager<MessageManager>.Instance.SenderNotification("GamePause", null, true);
    }
    void OnRePlayBtnClickCB()
    {
        OnCLoseUI();

        BaseManager<MessageManager>.Instance.SenderNotification("RePlayGame", null);

        BaseManager<UIManager>.Instance.OnCloseUI(EnumUIType.PauseUI);
    }

    void OnCLoseUI()
    {
        BaseManager<MessageManager>.Instance.SenderNotification("GamePause", null, false);
    }
}
