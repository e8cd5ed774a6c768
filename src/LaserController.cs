/*
 * Drives a stationary trigger-volume laser through warning, attack and end stages timed by its
 * inspector fields. SetConfig reaches OnSetConfig, which resets the stage to Warnning, clears the
 * hit lists and plays the cast sound. Trigger enter and exit keep m_RangeSprites as the valid
 * targets inside the volume. During the Attack stage each of them is damaged once per activation,
 * tracked by m_FinishAttackSprites, so a target that leaves and re-enters is not hit again. After
 * the end delay OnUnload asks the scene to remove the laser.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 激光射体，不会移动，目前设计的是treigger触发
/// </summary>
public class LaserController : SkillBaseController
{
    // 预警时间
    public float m_WarningTime;
    // 攻击保持时间
    public float m_AttackContinueTime;
    // 攻击结束延迟
    public float m_AttackEndTime;

    // 范围
    private List<BaseSprite> m_RangeSprites = new List<BaseSprite>();
    /// <summary>
    /// Sprites already damaged in this activation; only replaced at the next OnSetConfig.
    /// </summary>
    private List<BaseSprite> m_FinishAttackSprites = new List<BaseSprite>();

    /// <summary>
    /// Time spent in the current stage, reset to zero at each stage change.
    /// </summary>
    private float m_CurTime;
    private EnumLaserStage m_CurStage;

    public override void OnAwake()
    {
        base.OnAwake();
        // Needs a Collider on the same object; forcing isTrigger makes contacts arrive through
        // OnTriggerEnter and OnTriggerExit.
        gameObject.GetComponent<Collider>().isTrigger = true;
    }
    protected override void OnSetConfig(EnumSpriteType _type, SkillDataConfig _config)
    {
        base.OnSetConfig(_type, _config);
        // New lists give each activation an empty set of targets and hits.
        m_RangeSprites = new List<BaseSprite>();
        m_FinishAttackSprites = new List<BaseSprite>();
        m_CurStage = EnumLaserStage.Warnning;
        m_CurTime = 0;
        // 播放音效
        BaseManager<GlobalPoolManager>.Instance.CreatAudioObject(Config.SkillAudioName, 10f);
    }
    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);
        if (!gameObject.activeSelf)
        {
            return;
        }
        // While paused, stage time does not advance and no damage is dealt.
        if ((GameManager.Instance.CurScene as GameScene).m_GamePause)
        {
            return;
        }

        OnUpdateStage(_time);
    }
    private void OnUpdateStage(float _time)
    {
        switch (m_CurStage)
        {
            case EnumLaserStage.None:
                break;
            case EnumLaserStage.Warnning:
                // Time is added only while below the limit, so the switch happens on the update
                // after it is reached. With 0.5 warning and 0.2 steps, time reads 0.2, 0.4 and
                // 0.6, and the stage changes on the fourth update.
                if (m_CurTime < m_WarningTime)
                {
                    m_CurTime += _time;
                }
                else
                {
                    m_CurTime = 0;
                    m_CurStage = EnumLaserStage.Attack;
                }
                break;
            case EnumLaserStage.Attack:
                
                // This runs on every attack update, so targets that enter during the attack window
                // are also hit, each at most once.
                for(int i=0;i< m_RangeSprites.Count;i++)
                {
                    if (!m_FinishAttackSprites.Contains(m_RangeSprites[i]))
                    {
                        m_FinishAttackSprites.Add(m_RangeSprites[i]);
                        m_RangeSprites[i].Damage(Config.AttackValue);
                        BaseManager<GlobalPoolManager>.Instance.CreatAudioObject(Config.BeHitAudioName, 5f);
                        if (!string.IsNullOrEmpty(Config.BeHitFxAssetName))
                        {
                            // The hit effect is spawned only when a name is configured, and it is
                            // placed at the target's position.
                            BaseManager<GlobalPoolManager>.Instance.CreatObject(ResourcesPath.FxPath + Config.BeHitFxAssetName, null, 5f, true).transform.position = m_RangeSprites[i].Tran.position;
                        }
                       
                    }
                }

                if (m_CurTime < m_AttackContinueTime)
                {
                    m_CurTime += _time;
                }
                else
                {
                    m_CurTime = 0;
                    m_CurStage = EnumLaserStage.AttackEnd;
                }
                break;
            case EnumLaserStage.AttackEnd:
                if (m_CurTime < m_AttackEndTime)
                {
                    m_CurTime += _time;
                }
                else
                {
                    OnUnload();
                }
                break;

        }
    }
    private void OnTriggerEnter(Collider other)
    {
        bool _isdamage = false;
        // Only Player-layer colliders that carry a BaseRender and can still be damaged are
        // considered.
        if (other.gameObject.layer == (int)EnumGameLayer.Player)
        {
            BaseRender _render = other.GetComponent<BaseRender>();
            if (_render == null)
            {
                return;
            }
            // 判断是否死亡
            if (!_render.Sprite.CanBeDamage())
            {
                return;
            }
            //判断是否已经进行过攻击
            if (m_FinishAttackSprites.Contains(_render.Sprite))
            {
                return;
            }
            // 满足技能攻击对象
            if (LauncherType == EnumSpriteType.Hero || LauncherType == EnumSpriteType.Follow)
            {
                if (_render.SpriteType == EnumSpriteType.Monster)
                {
                    _isdamage = true;
                }
            }
            if (LauncherType == EnumSpriteType.Monster&& _render.SpriteType != EnumSpriteType.Monster)
            {
                _isdamage = true;
            }
            if (_isdamage)
            {
                m_RangeSprites.Add(_render.Sprite);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == (int)EnumGameLayer.Player)
        {
            BaseRender _render = other.GetComponent<BaseRender>();
            if (_render == null)
            {
                return;
            }
            // Colliders that never qualified on entry are ignored on exit.
            if (!m_RangeSprites.Contains(_render.Sprite))
            {
                return;
            }
            m_RangeSprites.Remove(_render.Sprite);
        }
    }
}
