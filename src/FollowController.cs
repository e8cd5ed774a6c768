/*
 * Moves a follower along the path its target has taken rather than straight at the target. Each
 * fixed step drops the recorded points the follower has reached and records the target's position
 * if it changed since the last record. It then steps toward the oldest point at the unit's default
 * speed, snapping onto it when the step would overshoot. SetFollowTarget and RefreshTarget clear
 * the recorded path.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 跟随物体
/// </summary>
public class FollowController : UnitBaseController
{
    private List<Vector3> PosList = new List<Vector3>();
    public Transform m_FollowTarget;

    private FollowSprite m_Follow
    {
        get
        {
            return m_Unit as FollowSprite;
        }
    }

    private Vector3 m_TargetDir = Vector3.zero;

    public void SetFollowTarget(Transform _target)
    {
        m_FollowTarget = _target;
        PosList.Clear();
    }
    public override void OnFixUpdate(float _time)
    {
        base.OnFixUpdate(_time);
        OnFollowMove(_time);
    }
    private void OnFollowMove(float _time)
    {
        if(m_FollowTarget != null)
        {
            // Points within 0.01 units count as reached, and the loop can clear several in one
            // step.
            while (PosList.Count > 0 && Vector3.Distance(m_Follow.Tran.position, PosList[0]) < 0.01f)
            {
                PosList.RemoveAt(0);
            }
            if (PosList.Count > 0)
            {
                // If the target has not moved since the last recorded point, the follower neither
                // moves nor turns this step.
                if (m_FollowTarget.position != PosList[PosList.Count - 1])
                {
                    PosList.Add(m_FollowTarget.position);
                }
                else
                {
                    return;
                }
                Vector3 _dir = (PosList[0] - m_Follow.Tran.position).normalized;
                // 下一帧位置
                Vector3 _nextFramePos = m_Follow.Tran.position + _dir * m_Follow.GetDefaultMoveSpeed() * _time;
                float _offsetdis= Vector3.Distance(m_Follow.Tran.position, _nextFramePos);
                // Example: speed 2 and step 0.02 give a 0.04 move, so a point 0.03 away is snapped
                // to instead of passed.
                if (Vector3.Distance(m_Follow.Tran.position, PosList[0])< _offsetdis)
                {
                    m_Follow.Tran.position = PosList[0];
                }
                else
                {
                    m_Follow.Tran.Translate(_dir * m_Follow.GetDefaultMoveSpeed() * _time);
                }
                // 朝向插值，防止当前物体相对于目标物体转动时方向突然改变
                m_Follow.Entity.forward = Vector3.Lerp(m_Follow.Entity.forward, _dir, 0.5f);
            }
            else
            {
                // With an empty path the target's position is recorded, and movement starts on the
                // next step.
                PosList.Add(m_FollowTarget.position);
            }
        }
    }

    public void RefreshTarget(Transform _target)
    {
        SetFollowTarget(_target);
    }
 
    
}
