/*
 * The hero unit: it takes the camera's focus, reports HP under ID 0, and calls UseSkill every
 * update until it dies or the GameSettlement message removes control. m_CanController also gates
 * escort attacks, so settlement silences the whole team.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerSprite : FightSprite
{
    private PlayerController m_PlayerController
    {
        get
        {
            return m_Controller as PlayerController;
        }
    }

    public bool m_CanController = true;

    protected override void OnLoad()
    {
        base.OnLoad();

        m_Controller = Obj.GetOrAddComponent<PlayerController>();

        m_Controller.SetUnit(this);

        // The camera target is cleared again both on death and on release.
        BaseManager<CameraFxManager>.Instance.SetCameraTarget(Tran);

        BaseManager<MessageManager>.Instance.SenderNotification("FriendlyRefreshHP", 0, new float[] { GetProperty(EnumPropertyType.HP), GetProperty(EnumPropertyType.HPMax) });
        BaseManager<MessageManager>.Instance.AddNotification("GameSettlement", OnSettlement);
        // Reset on every load, so a new run regains control after a settlement.
        m_CanController = true;
    }

    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);

        if (IsDead()) return;

        if (!m_CanController) return;

        UseSkill();
    }

    protected override void OnUseSkill()
    {
        base.OnUseSkill();

        CreatSkill.CreatSkillObj(this, m_CurSkill.Config, m_ShotPoint.position, Entity.eulerAngles);
    }

    protected override void OnDamage(int _dmage)
    {
        base.OnDamage(_dmage);

        // Each hit shakes the camera and resends current and maximum HP under ID 0.
        BaseManager<CameraFxManager>.Instance.SetShakeCamera(0.5f);

        BaseManager<MessageManager>.Instance.SenderNotification("FriendlyRefreshHP", 0, new float[] { GetProperty(EnumPropertyType.HP), GetProperty(EnumPropertyType.HPMax) });
    }

    protected override void OnDead()
    {
        base.OnDead();

        // Only the visual child is hidden; the root object stays active.
        Entity.gameObject.SetActive(false);

        BaseManager<CameraFxManager>.Instance.SetCameraTarget(null);
    }

    protected override void OnRelease()
    {
        base.OnRelease();

        BaseManager<MessageManager>.Instance.RemoveNotification("GameSettlement", OnSettlement);

        BaseManager<CameraFxManager>.Instance.SetCameraTarget(null);
    }

    private void OnSettlement(Notification _event)
    {
        m_CanController = false;
    }
}
