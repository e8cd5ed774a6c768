/*
 * Failure screen. On load it starts a pooled audio object and binds a click on the mask. Clicks
 * are ignored until AnimEnd sets m_CanClick. After that, a click sends GamePause with false and
 * then RePlayGame, closes this UI, and hides the audio object if it is still active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FailUI : BaseUI
{
    private Transform m_Mask;
    private bool m_CanClick;
    private GameObject m_BGM;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.FailUI;
    }

    public override void OnAwake()
    {
        base.OnAwake();
        m_Mask = transform.Find("Mask");
    }

    protected override void OnLoad()
    {
        base.OnLoad();
        //获取音效物体
        m_BGM = BaseManager<GlobalPoolManager>.Instance.CreatAudioObject("FailUIBGM", 6f);
        //按钮事件绑定
        UIManager.SetButtonEventHandler(m_Mask.gameObject, EnumButtonEvent.OnClick, OnMaskClickCB);
    }

    private void OnMaskClickCB()
    {
        if (!m_CanClick) { return; }
        OnCLoseUI();
        BaseManager<MessageManager>.Instance.SenderNotification("RePlayGame");
        BaseManager<UIManager>.Instance.OnCloseUI(EnumUIType.FailUI);
        if (m_BGM != null && m_BGM.activeSelf)
        {
            m_BGM.SetActive(false);
        }
    }

    private void OnCLoseUI() {
        BaseManager<MessageManager>.Instance.SenderNotification("GamePause", null, false);
    }

    public void AnimEnd() {
        m_CanClick = true;
    }
}
