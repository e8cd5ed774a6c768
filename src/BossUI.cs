/*
 * Drives a boss health bar panel. On load it fades in and slides from its hidden to its shown
 * anchored position, then follows HP through messages. Each HP update sets the main fill at once,
 * and a second light fill catches up over 0.3 s when health drops, so the lost portion stays
 * visible briefly. A boss death message slides and fades the panel back out, then asks the UI
 * manager to close it. Message handlers are added in OnLoad and removed in Release.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BossUI : BaseUI
{
    //ui动效播放相关
    private Vector3 m_ActivePos = new Vector3(0, 749f, 0);
    private Vector3 m_DefaultPos = new Vector3(0, 971f, 0);
    private Image m_HP;
    private Image m_Light;
    private DG.Tweening.Tween m_HPTween;
    private RectTransform m_Entity;
    private CanvasGroup m_EntityCanvasGroup;
    private const float m_UIAnimTime = 0.5f;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BossUI;
    }

    public override void OnAwake()
    {
        base.OnAwake();
        m_Entity = transform.Find("Entity").GetComponent<RectTransform>();
        m_Entity.anchoredPosition = m_DefaultPos;

        m_EntityCanvasGroup = m_Entity.GetComponent<CanvasGroup>();
        m_EntityCanvasGroup.alpha = 0;

        m_HP = m_Entity.Find("HP").GetComponent<Image>();
        m_Light = m_Entity.Find("Light").GetComponent<Image>();
        m_HPTween = null;
    }

    protected override void OnLoad()
    {
        base.OnLoad();
        BaseManager<MessageManager>.Instance.AddNotification("BossRefreshHP", RefreshHPCB);
        BaseManager<MessageManager>.Instance.AddNotification("BossDead", OnBossDeadCB);
        OnInit();
    }

    private void OnInit()
    {
        m_EntityCanvasGroup.DOFade(1, m_UIAnimTime).SetEase(Ease.Linear);
        m_Entity.DOAnchorPos(m_ActivePos, m_UIAnimTime).SetEase(Ease.Linear);
    }

    public override void Release()
    {
        base.Release();
        BaseManager<MessageManager>.Instance.RemoveNotification("BossRefreshHP", RefreshHPCB);
        BaseManager<MessageManager>.Instance.RemoveNotification("BossDead", OnBossDeadCB);
    }

    private void RefreshHPCB(Notification _event) {
        // Content must be a float array holding current HP, then max HP.
        float[] _hps = (float[])_event.Content;
        OnUpdateHP(_hps[0], _hps[1]);
    }

    private void OnUpdateHP(float _curhp, float _maxhp) {
        // Example: 300 of 1200 gives 0.25; a max of zero gives an infinite or NaN rate.
        float _hprate = _curhp / _maxhp;

        m_HP.fillAmount = _hprate;

        // The running light tween is killed first so two tweens never animate the same fill.
        if (m_HPTween != null) { m_HPTween.Kill(); }

        if (_hprate < m_Light.fillAmount)
        {
            m_HPTween = m_Light.DOFillAmount(_hprate, 0.3f).SetEase(Ease.Linear).OnComplete(() => m_HPTween = null);
        }
        else {
            m_Light.fillAmount = _hprate;
        }
    }

    private void OnBossDeadCB(Notification _event) {
        m_Entity.DOAnchorPos(m_DefaultPos, m_UIAnimTime).SetEase(Ease.Linear);
        m_EntityCanvasGroup.DOFade(0, m_UIAnimTime).SetEase(Ease.Linear).
            OnComplete(()=> BaseManager<UIManager>.Instance.OnCloseUI(EnumUIType.BossUI));
    }
}
