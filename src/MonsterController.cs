/*
 * Runs a monster through a cached set of state objects. Setting the unit enters Idle. OnChangeFSM
 * builds each state once from the monster's GetFSM, exits the current state and enters the new
 * one. OnUpdate ticks the current state unless the monster is dead or the game is paused.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物控制通用类
/// </summary>
public class MonsterController : UnitBaseController
{
    // 状态机
    private Dictionary<EnumFSMStateType, FSMBaseState> m_FSMDic = new Dictionary<EnumFSMStateType, FSMBaseState>();
    private FSMBaseState m_CurFSM;

    private MonsterSprite m_Monster
    {
        get
        {
            return m_Unit as MonsterSprite;
        }
    }
    protected override void OnSetUnit(BaseSprite _sprite)
    {
        base.OnSetUnit(_sprite);
        OnChangeFSM(EnumFSMStateType.Idle);
    }

    //--------------------------状态机-----------------------
    public void OnChangeFSM(EnumFSMStateType _type)
    {
        // Switching to the current type is ignored, so the state is not exited and re-entered.
        if(m_CurFSM !=null&&_type == m_CurFSM.FSMType)
        {
            return;
        }
        // States are created once per type and cached. A missing config logs an error and keeps
        // the current state.
        if (!m_FSMDic.ContainsKey(_type))
        {
            FSMBaseState _state = m_Monster.GetFSM(_type);
            if (_state == null)
            {
                GameDebug.Error("怪物: " + m_Monster.Tran.name + "未配置该类型FSM数据: " + _type.ToString());
                return;
            }
            else
            {
                // The type is stored on the state so the same-type check above can compare against
                // it.
                _state.FSMType = _type;
            }
            m_FSMDic.Add(_type, _state);
        }
        if (m_CurFSM != null)
        {
            m_CurFSM.OnExitState(m_Monster);
        }
        m_CurFSM = m_FSMDic[_type];
        m_CurFSM.OnEnterState(m_Monster);
    }
    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);
        if (m_Monster.IsDead())
        {
            return;
        }
        if ((GameManager.Instance.CurScene as GameScene).m_GamePause)
        {
            return;
        }
        // If no Idle state could be built, no state exists yet and the tick is skipped.
        m_CurFSM?.OnUpdateState(m_Monster, _time);
    }
}
