/*
 * Shared combat unit behaviour: it builds SkillData entries from the unit config on load and seeds
 * HP and HPMax from the sprite data. Each unpaused update advances skill timers and tries to pick
 * a skill at random. Subclasses decide when to call UseSkill, which runs their OnUseSkill hook,
 * fires the chosen skill, plays its sound and clears the selection so a new pick can follow. A
 * shared public cooldown delays the next pick whenever the picked skill differs from the last one
 * used. Death spawns explosion effects and sounds at the unit's position.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightSprite : BaseSprite
{
    protected List<SkillData> m_SkillList = new List<SkillData>();

    /// <summary>
    /// 是否可以造成伤害
    /// </summary>
    public bool m_CanDamage = true;

    protected UnitBaseController m_Controller;

    protected SkillData m_CurSkill;

    protected SkillData m_PreSkill;

    public Transform m_ShotPoint;

    private float m_PublicCD;

    protected override void OnLoad()
    {
        base.OnLoad();

        m_ShotPoint = Entity.Find("ShotPoint");

        m_Anim = Entity.GetComponent<Animator>();

        Entity.gameObject.SetActive(true);

        UnitDataConfig config = SelfData as UnitDataConfig;

        for (int i = 0; i < config.SkillConfigList.Count; i++)
        {
            m_SkillList.Add(new SkillData(config.SkillConfigList[i]));
        }

        InitProperty();
    }

    public override bool CanBeDamage()
    {
        // Dead units are never damageable, whatever m_CanDamage holds.
        if (IsDead()) return false;

        return m_CanDamage;
    }

    private void InitProperty()
    {
        AddProperty(EnumPropertyType.HP, SelfData.HP);

        AddProperty(EnumPropertyType.HPMax, SelfData.HP);
    }

    public override void OnFixUpdate(float _time)
    {
        base.OnFixUpdate(_time);
    }

    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);

        GameScene game = GameManager.Instance.CurScene as GameScene;

        bool pause = game.m_GamePause;

        if (pause)
        {
            return;
        }

        // Skills whose IsCD is false are advanced here; only those whose IsCD is true are offered
        // in OnSelectSkill. A pause returns before this point, so all skill timers freeze.
        for (int i = 0; i < m_SkillList.Count; i++)
        {
            if (!m_SkillList[i].IsCD)
            {
                m_SkillList[i].UpdateSkill(_time);
            }
        }

        if (m_PublicCD > 0)
        {
            m_PublicCD -= _time;
        }

        OnSelectSkill();
    }

    public override void OnLateUpdate(float _time)
    {
        base.OnLateUpdate(_time);
    }


    private void OnSelectSkill()
    {
        // A selected skill is held until UseSkill consumes it; no new pick happens in the
        // meantime.
        if (m_CurSkill != null)
        {
            return;
        }

        if (m_PublicCD > 0)
        {
            return;
        }

        List<SkillData> skilllist = new List<SkillData>();

        for (int i = 0; i < m_SkillList.Count; i++)
        {
            if (m_SkillList[i].IsCD)
            {
                skilllist.Add(m_SkillList[i]);
            }
        }

        if (skilllist.Count <= 0)
        {
            return;
        }

        int index = Random.Range(0, skilllist.Count);

        SetSkill(skilllist[index]);

        // Picking the skill used last starts no public cooldown; a switch from skill A to skill B
        // sets it to B's PublicCD, which then blocks the pick after B is used.
        if (m_PreSkill != m_CurSkill)
        {
            m_PublicCD = m_CurSkill.Config.PublicCD;
        }
    }

    public void UseSkill()
    {
        if (m_CurSkill == null)
        {
            return;
        }

        OnUseSkill();

        m_CurSkill.UseSkill();

        BaseManager<GlobalPoolManager>.Instance.CreatAudioObject(m_CurSkill.Config.SkillAudioName, 5);

        // Clearing the selection after use lets the next OnUpdate pick again.
        m_PreSkill = m_CurSkill;

        SetSkill(null);
    }

    protected void SetSkill(SkillData _data)
    {
        m_CurSkill = _data;
    }

    protected virtual void OnUseSkill()
    {

    }

    public float GetDefaultMoveSpeed()
    {
        UnitDataConfig data = SelfData as UnitDataConfig;

        return data.DefaultMoveSpeed;
    }

    public UnitBaseController GetController()
    {
        return m_Controller;
    }

    protected override void OnDamage(int _dmage)
    {
        base.OnDamage(_dmage);

        SetAnimTrigger("Trigger", false);
    }

    protected override void OnDead()
    {
        base.OnDead();

        GameObject obj = BaseManager<GlobalPoolManager>.Instance.CreatObject("Prefabs/Fx/AircraftBomb", null, 5);

        obj.transform.position = Tran.position;

        BaseManager<GlobalPoolManager>.Instance.CreatAudioObject("Grenade_Bomb", 5);

        UnitDataConfig unit = SelfData as UnitDataConfig;

        // The extra death effect is spawned only when the config names one, and it takes the
        // unit's facing.
        if (!string.IsNullOrEmpty(unit.DeadFxAssetName))
        {
            GameObject audio = BaseManager<GlobalPoolManager>.Instance.CreatObject("Prefabs/Fx/" + unit.DeadFxAssetName, null, 5);

            audio.transform.position = Tran.position;

            audio.transform.eulerAngles = Entity.eulerAngles;
        }

        BaseManager<GlobalPoolManager>.Instance.CreatAudioObject(unit.DeadAudioName, 10);
    }
}
