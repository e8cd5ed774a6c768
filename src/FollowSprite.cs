/*
 * An escort unit that follows the player or another escort and reports its HP under its numeric
 * ID. It calls UseSkill every update while both it and the player are alive and the player still
 * has control. A config HP of zero or less turns it into an empty slot that cannot be damaged.
 */
using UnityEngine;
using DG.Tweening;

public class FollowSprite : FightSprite
{
    private Transform m_Slot;
    private Transform m_Render;

    private FollowController m_FollowController
    {
        get
        {
            return m_Controller as FollowController;
        }
    }

    protected override void OnLoad()
    {
        base.OnLoad();

        m_Slot = Entity.Find("Slot");

        m_Slot.gameObject.SetActive(false);

        m_Render = Entity.Find("Render");

        m_Render.gameObject.SetActive(true);

        m_Controller = Obj.GetOrAddComponent<FollowController>();

        m_Controller.SetUnit(this);

        GameScene game = GameManager.Instance.CurScene as GameScene;

        var follows = game.m_FollowList;

        Transform target = null;

        // With two or more escorts listed, the target is the second-to-last entry; otherwise the
        // escort follows the player directly.
        if (follows.Count > 1)
        {
            target = follows[follows.Count - 2].Tran;
        }
        else
        {
            target = game.m_Player.Tran;
        }

        m_FollowController.SetFollowTarget(target);

        Vector3 offsetdir = target.forward;

        // Spawns DefaultFollowDis units behind the target along its facing.
        Tran.position = target.position + offsetdir * (-1) * GameDefaultData.DefaultFollowDis;

        BaseManager<MessageManager>.Instance.SenderNotification("FriendlyRefreshHP", int.Parse(ID), new float[] { GetProperty(EnumPropertyType.HP), GetProperty(EnumPropertyType.HPMax) });

        // Showing the Slot instead of the Render marks an empty escort position, the same look
        // that OnDead gives a killed escort.
        if ((SelfData as UnitDataConfig).HP <= 0)
        {
            m_CanDamage = false;

            m_Render.gameObject.SetActive(false);

            m_Slot.gameObject.SetActive(true);
        }
    }

    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);

        if (IsDead()) return;

        if ((GameManager.Instance.CurScene as GameScene).m_Player.IsDead()) return;

        if ((GameManager.Instance.CurScene as GameScene).m_Player.m_CanController == false) return;

        UseSkill();
    }

    protected override void OnDamage(int _dmage)
    {
        base.OnDamage(_dmage);


        // Each hit resends current and maximum HP under this escort's ID, matching the message
        // sent on load.
        BaseManager<MessageManager>.Instance.SenderNotification("FriendlyRefreshHP", int.Parse(ID), new float[] { GetProperty(EnumPropertyType.HP), GetProperty(EnumPropertyType.HPMax) });
    }

    protected override void OnUseSkill()
    {
        base.OnUseSkill();

        CreatSkill.CreatSkillObj(this, m_CurSkill.Config, m_ShotPoint.position, Entity.eulerAngles);
    }

    protected override void OnDead()
    {
        base.OnDead();

        m_Render.gameObject.SetActive(false);

        m_Slot.gameObject.SetActive(true);
    }
}
