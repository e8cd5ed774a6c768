/*
 * Runs the settlement screen. Loading it registers the next-level button and sends GamePause with
 * true. Clicking the button sends RePlayGame, closes the screen and sends GamePause with false, in
 * that order. Clicks are ignored until AppearAnimEnd sets m_CanClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 结算主界面
/// </summary>
public class SettlementUI : BaseUI
{
    #region variable

    /// <summary>
    /// 下一关按钮
    /// </summary>
    private Transform m_NextLevelBtn;

    /// <summary>
    /// 是否能点击
    /// </summary>
    private bool m_CanClick;
    
    #endregion

    public override EnumUIType GetUIType()
    {
        return EnumUIType.SettlementUI;
    }


    #region Framework
    public override void OnAwake()
    {
        base.OnAwake();

        m_NextLevelBtn = transform.Find("NextLevelBtn");
    }

    protected override void OnLoad()
    {
        base.OnLoad();

        UIManager.SetButtonEventHandler(m_NextLevelBtn.gameObject, EnumButtonEvent.OnClick, OnNextLevelBtnClickCB);
        BaseManager<MessageManager>.Instance.SenderNotification("GamePause", null, true);
    }
    #endregion

    /// <summary>
    /// 下一关按钮点击事件
    /// </summary>
    private void OnNextLevelBtnClickCB()
    {
        // m_CanClick starts false, and nothing in this class sets it back, so only clicks before
        // the first AppearAnimEnd call are dropped.
        if (!m_CanClick)
            return;

        BaseManager<MessageManager>.Instance.SenderNotification("RePlayGame", null);
        BaseManager<UIManager>.Instance.OnCloseUI(EnumUIType.SettlementUI);
        BaseManager<MessageManager>.Instance.SenderNotification("GamePause", null, false);
    }

    /// <summary>
    /// 弹出动画结束回调
    /// </summary>
    public void AppearAnimEnd()
    {
        m_CanClick = true;
    }
}
