/*
 * Defines the enter, update and exit contract for state-machine states and the monster states
 * built on it: chase (Idle), attack, and a dead state that adds nothing. MonsterBaseFSMState
 * caches the monster on entry. The concrete states read the player from the current GameScene on
 * each update and ask the monster's MonsterController to switch state when the distance crosses
 * the monster's attack range. Idle and Attack use opposite tests, so a monster moves between them
 * as the distance rises above that range or falls back to it.
 */
using UnityEngine;

public abstract class FSMBaseState
{
    public EnumFSMStateType FSMType;

    /// <summary>
    /// 进入状态调用
    /// </summary>
    /// <param name="_sprite"></param>
    public abstract void OnEnterState(BaseSprite _sprite);

    /// <summary>
    /// 状态更新调用
    /// </summary>
    /// <param name="_sprite"></param>
    /// <param name="_time"></param>
    public abstract void OnUpdateState(BaseSprite _sprite, float _time);

    /// <summary>
    /// 状态退出调用
    /// </summary>
    /// <param name="_sprite"></param>
    public abstract void OnExitState(BaseSprite _sprite);
}

public class MonsterBaseFSMState : FSMBaseState
{
    protected MonsterSprite m_Monster;

    public override void OnEnterState(BaseSprite _sprite)
    {
        // Later updates and OnChangeFSM use this cast; a sprite that is not a MonsterSprite leaves
        // it null.
        m_Monster = _sprite as MonsterSprite;
    }

    public override void OnUpdateState(BaseSprite _sprite, float _time)
    {

    }

    public override void OnExitState(BaseSprite _sprite)
    {

    }

    protected void OnChangeFSM(EnumFSMStateType _type)
    {
        (m_Monster.GetController() as MonsterController).OnChangeFSM(_type);
    }
}

/// <summary>
/// 怪物攻击状态
/// </summary>
public class MonsterFSM_Attack : MonsterBaseFSMState
{
    public override void OnUpdateState(BaseSprite _sprite, float _time)
    {
        base.OnUpdateState(_sprite, _time);

        GameScene game = GameManager.Instance.CurScene as GameScene;

        // Within range or exactly on it (range 5, distance 5) the monster stays in this state; any
        // farther distance hands it back to Idle.
        if (Vector3.Distance(m_Monster.Tran.position, game.m_Player.Tran.position) <= m_Monster.GetAttackRange())
        {
            Vector3 targetpos = game.m_Player.Tran.position;

            // Flattening the target height keeps the monster turning only about the vertical axis.
            targetpos.y = m_Monster.Tran.position.y;

            Vector3 dir = (targetpos - m_Monster.Tran.position).normalized;

            m_Monster.Entity.forward = dir;

            m_Monster.UseSkill();
        }
        else
        {
            OnChangeFSM(EnumFSMStateType.Idle);
        }
    }
}

public class MonsterFSM_Dead : MonsterBaseFSMState
{

}

/// <summary>
/// 怪物空闲状态-追踪状态
/// </summary>
public class MonsterFSM_Idle : MonsterBaseFSMState
{
    public override void OnUpdateState(BaseSprite _sprite, float _time)
    {
        base.OnUpdateState(_sprite, _time);

        GameScene game = GameManager.Instance.CurScene as GameScene;

        if (Vector3.Distance(m_Monster.Tran.position, game.m_Player.Tran.position) > m_Monster.GetAttackRange())
        {
            Vector3 targetpos = game.m_Player.Tran.position;

            targetpos.y = m_Monster.Tran.position.y;

            Vector3 dir = (targetpos - m_Monster.Tran.position).normalized;

            // The step is speed times frame time: a speed of 3 at 0.02 s moves 0.06 units.
            m_Monster.Tran.Translate(dir * m_Monster.GetDefaultMoveSpeed() * _time);

            m_Monster.Entity.forward = Vector3.Lerp(m_Monster.Entity.forward, dir, 0.1f);
        }
        else
        {
            OnChangeFSM(EnumFSMStateType.Attack);
        }
    }
}
