/*
 * Main in-game HUD. It tracks seven health bars: index 0 is the player and 1 to 6 are followers.
 * Each bar has an instant fill, a lagging light fill and an icon that turns grey at zero HP, all
 * fed by FriendlyRefreshHP messages. SetBossTarget plays a warning animation and stores the boss
 * transform. On each update, while that boss is active and off screen, an arrow near the screen
 * edge is rotated toward it from the player. The pause button opens the pause UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Random = UnityEngine.Random;

public class GameUI : BaseUI
{
    /// <summary>
    /// Resolved from the current scene on every access, so the current scene has to be a GameScene.
    /// </summary>
    private PlayerSprite m_Player { get { return (GameManager.Instance.CurScene as GameScene).m_Player; } }

    private Tween[] m_HPTweens;
    private Image[] m_HPs;
    private Image[] m_Lights;
    private Image[] m_AirIco;
    private Transform m_PauseBtn;
    private RectTransform m_BossTips;
    private Transform m_BossTarget;
    private Animator m_BossWarnningAnim;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.GameUI;
    }

    public override void OnAwake()
    {
        base.OnAwake();

        // All per-bar arrays share indices 0 to 6; a tween slot holds a light fill animation that
        // is still running, or null.
        m_HPTweens = new Tween[7];

        m_HPs = new Image[7];
        m_HPs[0] = transform.Find("TopGroup/PlayerHP/HPGroup/HP").GetComponent<Image>();
        m_HPs[1] = transform.Find("TopGroup/FollowHP_1/HPGroup/HP").GetComponent<Image>();
        m_HPs[2] = transform.Find("TopGroup/FollowHP_2/HPGroup/HP").GetComponent<Image>();
        m_HPs[3] = transform.Find("TopGroup/FollowHP_3/HPGroup/HP").GetComponent<Image>();
        m_HPs[4] = transform.Find("TopGroup/FollowHP_4/HPGroup/HP").GetComponent<Image>();
        m_HPs[5] = transform.Find("TopGroup/FollowHP_5/HPGroup/HP").GetComponent<Image>();
        m_HPs[6] = transform.Find("TopGroup/FollowHP_6/HPGroup/HP").GetComponent<Image>();

        m_Lights = new Image[7];
        m_Lights[0] = transform.Find("TopGroup/PlayerHP/HPGroup/Light").GetComponent<Image>();
        m_Lights[1] = transform.Find("TopGroup/FollowHP_1/HPGroup/Light").GetComponent<Image>();
        m_Lights[2] = transform.Find("TopGroup/FollowHP_2/HPGroup/Light").GetComponent<Image>();
        m_Lights[3] = transform.Find("TopGroup/FollowHP_3/HPGroup/Light").GetComponent<Image>();
        m_Lights[4] = transform.Find("TopGroup/FollowHP_4/HPGroup/Light").GetComponent<Image>();
        m_Lights[5] = transform.Find("TopGroup/FollowHP_5/HPGroup/Light").GetComponent<Image>();
        m_Lights[6] = transform.Find("TopGroup/FollowHP_6/HPGroup/Light").GetComponent<Image>();

        m_AirIco = new Image[7];
        m_AirIco[0] = transform.Find("TopGroup/PlayerHP/Ico").GetComponent<Image>();
        m_AirIco[1] = transform.Find("TopGroup/FollowHP_1/Ico").GetComponent<Image>();
        m_AirIco[2] = transform.Find("TopGroup/FollowHP_2/Ico").GetComponent<Image>();
        m_AirIco[3] = transform.Find("TopGroup/FollowHP_3/Ico").GetComponent<Image>();
        m_AirIco[4] = transform.Find("TopGroup/FollowHP_4/Ico").GetComponent<Image>();
        m_AirIco[5] = transform.Find("TopGroup/FollowHP_5/Ico").GetComponent<Image>();
        m_AirIco[6] = transform.Find("TopGroup/FollowHP_6/Ico").GetComponent<Image>();

        m_PauseBtn = transform.Find("TopGroup/PauseBtn");

        m_BossTips = transform.Find("BossTips").GetComponent<RectTransform>();

        m_BossWarnningAnim = transform.Find("BossWarnning").GetComponent<Animator>();
    }

    protected override void OnLoad()
    {
        base.OnLoad();
        BaseManager<MessageManager>.Instance.AddNotification("SetBossTarget", OnBossAppearCB);
        BaseManager<MessageManager>.Instance.AddNotification("FriendlyRefreshHP", OnRefreshHP);
        // Second handler on the same message name: the first plays the warning, this one stores
        // the target.
        BaseManager<MessageManager>.Instance.AddNotification("SetBossTarget", SetBossCB);

        UIManager.SetButtonEventHandler(m_PauseBtn.gameObject, EnumButtonEvent.OnClick, OnPuaseBtnClickCB);
    }

    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);
        // Recomputed on every update so the arrow tracks boss and player movement.
        OnUpdateBossTis();
    }

    public override void Release()
    {
        base.Release();
        BaseManager<MessageManager>.Instance.RemoveNotification("SetBossTarget", OnBossAppearCB);
        BaseManager<MessageManager>.Instance.RemoveNotification("FriendlyRefreshHP", OnRefreshHP);
        BaseManager<MessageManager>.Instance.RemoveNotification("SetBossTarget", SetBossCB);
    }

    private void OnRefreshHP(Notification _event)
    {
        // Sender carries the bar index and Content a float array of current then max HP; an index
        // outside 0 to 6 throws.
        int _index = (int)_event.Sender;
        float[] _hps = (float[])_event.Content;
        OnUpdateHP(_index, _hps[0], _hps[1]);
    }

    private void OnUpdateHP(int _index, float _curhp, float _maxhp) {
        // Example: 50 of 200 gives 0.25.
        float _hprate = _curhp / _maxhp;
        m_HPs[_index].fillAmount = _hprate;

        // Killing the running tween first keeps a single animation per light fill.
        if (m_HPTweens[_index] != null) { m_HPTweens[_index].Kill(); }

        // Zero or negative HP greys the icon; any positive value restores white.
        if (_curhp <= 0) {
            m_AirIco[_index].color = Color.gray;
        }
        else {
            m_AirIco[_index].color = Color.white;
        }

        // The light fill only animates downward: a drop from 0.8 to 0.5 eases over 0.3 s and
        // leaves the lost part visible, while a rise snaps up together with the main fill.
        if (_hprate < m_Lights[_index].fillAmount)
        {
            m_HPTweens[_index] = m_Lights[_index].DOFillAmount(_hprate, 0.3f).SetEase(Ease.Linear).OnComplete(() => m_HPTweens[_index] = null);
        }
        else
        {
            m_Lights[_index].fillAmount = _hprate;
        }
    }

    private void OnPuaseBtnClickCB() {
        BaseManager<UIManager>.Instance.OnOpenUI(EnumUIType.PauseUI);
    }

    private void SetBossCB(Notification _event) {
        Transform _tran = (Transform)_event.Sender;
        m_BossTarget = _tran;
    }

    private void OnUpdateBossTis() {
        // The arrow is hidden when no boss is stored or its object is inactive.
        if (m_BossTarget == null || (m_BossTarget != null && !m_BossTarget.gameObject.activeSelf))
        {
            m_BossTips.gameObject.SetActive(false);
            return;
        }

        // Viewport coordinates span 0 to 1 across the visible screen, so a point strictly inside
        // counts as on screen and needs no arrow.
        Vector3 _viewpos = GameManager.Instance.MainCamera.WorldToViewportPoint(m_BossTarget.position);
        if (_viewpos.x > 0 && _viewpos.x < 1 && _viewpos.y > 0 && _viewpos.y < 1)
        {
            m_BossTips.gameObject.SetActive(false);
            return;
        }

        CalculateCrossPoint();
        m_BossTips.gameObject.SetActive(true);     
    }

    private void CalculateCrossPoint() {
        // Flattens boss and player positions onto the ground plane, takes the offset, then maps
        // world x and z to screen x and y.
        Vector3 _direction = new Vector3(m_BossTarget.position.x, 0, m_BossTarget.position.z) - new Vector3(m_Player.Tran.position.x, 0, m_Player.Tran.position.z);
        _direction = new Vector3(_direction.x, _direction.z, 0);
        // Vector3.Angle is unsigned, so the z sign of the cross product supplies direction: a boss
        // straight to the right gives cross (0,0,-1) and an angle of -90, a clockwise turn.
        float _angle = Vector3.Angle(new Vector3(0, 1, 0), _direction);
        Vector3 _cross = Vector3.Cross(new Vector3(0, 1, 0), _direction);
        _angle *= Mathf.Sign(Vector3.Dot(_cross, new Vector3(0, 0, 1)));

        // Usable area is the screen minus 300 vertically and 150 horizontally; a 1080 by 1920
        // screen gives width 930 and height 1620.
        float _height = Screen.height - 300;
        float _width = Screen.width - 150;

        m_BossTips.transform.eulerAngles = new Vector3(0, 0, _angle);

        // The offset is stretched to the larger size minus 10, then each axis is clamped to
        // half-size minus 15 to pin the arrow to the border. Example: width 930, height 1620,
        // heading right gives (1610,0), which is clamped to x = 450.
        _direction = _direction.normalized * (_width > _height ? _width - 10 : _height - 10);
        _direction.x = Mathf.Clamp(_direction.x, -_width / 2 + 15, _width / 2 - 15);
        _direction.y = Mathf.Clamp(_direction.y, -_height / 2 + 15, _height / 2 - 15);

        m_BossTips.anchoredPosition3D = _direction;
    }

    private void OnBossAppearCB(Notification _event) {
        // A null sender plays no warning; SetBossCB stores the null target as is, which hides the
        // arrow on the next update.
        if (_event.Sender == null) { return; }
        m_BossWarnningAnim.SetTrigger("Trigger");
    }
}
