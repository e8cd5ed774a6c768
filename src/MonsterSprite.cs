/*
 * An enemy unit that drives itself through a MonsterController and picks its state objects by name
 * from its config. A boss announces itself with a sound, the boss HP screen and target messages,
 * and sends BossDead when it dies. Every ordinary monster listens for BossDead and kills itself,
 * so a boss death clears the field. Ordinary monsters show a head-mounted HP bar instead, which is
 * refreshed on damage and destroyed on death or release.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 怪物的最基础类，需要自己控制自己的行为
/// </summary>
public class MonsterSprite : FightSprite
{
    public bool m_IsBoss;

    private Transform m_HeadPoint;

    private MonsterHPUI m_HPUI;

    public MonsterController m_MonsterController
    {
        get
        {
            return m_Controller as MonsterController;
        }
    }

    protected override void OnLoad()
    {
        base.OnLoad();

        m_HeadPoint = Entity.Find("HeadPoint");

        m_Controller = Obj.GetOrAddComponent<MonsterController>();

        m_Controller.SetUnit(this);

        // GameScene.OnCreatMonster sets m_IsBoss before calling SetInitData.
        if (m_IsBoss)
        {
            BaseManager<GlobalPoolManager>.Instance.CreatAudioObject("BossAppearAudio", 10);

            BaseManager<UIManager>.Instance.OnOpenUI(EnumUIType.BossUI);

            BaseManager<MessageManager>.Instance.SenderNotification("SetBossTarget", Tran);

            BaseManager<MessageManager>.Instance.SenderNotification("BossRefreshHP", null, new float[] { GetProperty(EnumPropertyType.HP), GetProperty(EnumPropertyType.HPMax) });
        }
        else
        {
            BaseManager<MessageManager>.Instance.AddNotification("BossDead", BossDeadCB);

            GameObject hp = BaseManager<GlobalPoolManager>.Instance.CreatObject("Prefabs/UI/MonsterHPUI", m_HeadPoint);

            // Zeroed so the bar sits exactly on the HeadPoint it is parented to.
            hp.transform.localPosition = Vector3.zero;

            m_HPUI = hp.GetComponent<MonsterHPUI>();

            m_HPUI.UpdateHP(GetProperty(EnumPropertyType.HP), GetProperty(EnumPropertyType.HPMax));
        }
    }

    /// <summary>
    /// Each call creates a new state object by reflection from the first config entry of the
    /// requested type, so the name must be a full type name in this assembly. It returns null when
    /// no entry matches or no such type exists.
    /// </summary>
    public FSMBaseState GetFSM(EnumFSMStateType _type)
    {
        List<UnitFSMConfig> data = (SelfData as UnitDataConfig).FSMList;

        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].Type == _type)
            {
                return Assembly.GetExecutingAssembly().CreateInstance(data[i].FSMScriptName) as FSMBaseState;
            }
        }

        return null;
    }

    public float GetAttackRange()
    {
        UnitDataConfig data = SelfData as UnitDataConfig;

        return data.AttackRange;
    }

    protected override void OnUseSkill()
    {
        base.OnUseSkill();

        CreatSkill.CreatSkillObj(this, m_CurSkill.Config, m_ShotPoint.position, Entity.eulerAngles);
    }

    protected override void OnDamage(int _dmage)
    {
        base.OnDamage(_dmage);

        if (m_IsBoss)
        {
            BaseManager<MessageManager>.Instance.SenderNotification("BossRefreshHP", null, new float[] { GetProperty(EnumPropertyType.HP), GetProperty(EnumPropertyType.HPMax) });
        }
        else
        {
            // Bosses report HP by message to the boss screen; ordinary monsters update their bar
            // only while it exists.
            if (m_HPUI != null)
            {
                m_HPUI.UpdateHP(GetProperty(EnumPropertyType.HP), GetProperty(EnumPropertyType.HPMax));
            }
        }
    }

    protected override void OnDead()
    {
        base.OnDead();

        if (m_IsBoss)
        {
            BaseManager<MessageManager>.Instance.SenderNotification("BossDead");

            BaseManager<MessageManager>.Instance.SenderNotification("SetBossTarget", null);
        }

        BaseManager<CameraFxManager>.Instance.SetShakeCamera(0.5f);

        if (m_HPUI != null) { GameObject.Destroy(m_HPUI.gameObject); }
        m_HPUI = null;

        // The Dead state adds nothing on update, so the monster stops chasing and attacking.
        m_MonsterController.OnChangeFSM(EnumFSMStateType.Dead);

        Obj.SetActive(false);
    }

    protected override void OnRelease()
    {
        base.OnRelease();

        if (m_HPUI != null) 
        {
            GameObject.Destroy(m_HPUI.gameObject);

            m_HPUI = null;
        }

        if (m_IsBoss)
        {
            // A dead boss's BossUI closes itself once it has slid out (BossUI.OnBossDeadCB).
            if (!IsDead() && BaseManager<UIManager>.Instance.OnGetUI<BossUI>(EnumUIType.BossUI) != null)
            {
                BaseManager<UIManager>.Instance.OnCloseUI(EnumUIType.BossUI);
            }
        }
        else
        {
            // Balances the BossDead subscription that only ordinary monsters add in OnLoad.
            BaseManager<MessageManager>.Instance.RemoveNotification("BossDead", BossDeadCB);
        }
    }

    private void BossDeadCB(Notification _event)
    {
        KillSelf();
    }
}
