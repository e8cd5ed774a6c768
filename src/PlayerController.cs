/*
 * Steers the player from keyboard axes or a mouse drag and moves it forward on every fixed step.
 * Update turns the entity toward the keyboard direction and tilts its child named Render.
 * LateUpdate turns the entity toward the drag direction measured from the last press. FixedUpdate
 * moves it along its current forward, killing it once the next position is 5 or more units from
 * the scene range centre. All three stop while the unit is dead, not controllable or the game is
 * paused.
 */
using UnityEngine;

/// <summary>
/// 玩家控制器
/// </summary>
public class PlayerController : UnitBaseController
{
    private bool m_IsMove;
    private Vector3 m_CurDir = Vector3.zero;

    private Vector3 m_CurMouse = Vector3.zero;

    private PlayerSprite m_Player
    {
        get
        {
            return m_Unit as PlayerSprite;
        }
    }
    private bool CanUpdate()
    {
        // Tran is checked first, before anything else touches the player.
        if(m_Player.Tran==null||m_Player.IsDead())
        {
            return false;
        }
        if (!m_Player.m_CanController)
        {
            return false;
        }
        if ((GameManager.Instance.CurScene as GameScene).m_GamePause)
        {
            return false;
        }
        return true;
    }

    public override void OnFixUpdate(float _time)
    {
        base.OnFixUpdate(_time);
        if (!CanUpdate())
        {
            return;
        }
        OnUpdateController(_time);
    }

    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);

        if (!CanUpdate())
        {
            return;
        }
        OnCheckKey();
        OnCheckTouch();
    }

    //---------------滑动/按键移动

    /// <summary>
    /// 键盘移动
    /// </summary>
    private void OnCheckKey()
    {
        float h = Input.GetAxisRaw("Horizontal");
        float v = Input.GetAxisRaw("Vertical");
        // A 0.1 dead zone on the raw axes.
        if (Mathf.Abs(h) > 0.1f || Mathf.Abs(v) > 0.1f)
        {
            m_IsMove = true;
            // Atan2(h, v) measures from forward toward right; h=1, v=0 gives 90 degrees.
            float z = Mathf.Atan2(h, v);
            m_Player.Entity.rotation = Quaternion.Euler(new Vector3(0, z * Mathf.Rad2Deg, 0));
            //计算横移角度 0-180 计算角度+-45度       90- 270 车轮 -45 度    
            int _dir = z >= 0 && z <= 180 ? -45 : 45;
            // 模型转动
            Quaternion _initquat = m_Player.Entity.Find("Render").rotation;
            // Moves 10% of the way toward a roll of plus or minus 45 degrees each frame, so the
            // tilt eases in while the yaw is kept.
            m_Player.Entity.Find("Render").rotation = Quaternion.Lerp(_initquat, Quaternion.Euler(new Vector3(0, _initquat.eulerAngles.y, _dir)), 0.1f);
            // 记录当前方向
            m_CurDir = m_Unit.GetCurForward();
        }
        else
        {
            // 模型转动
            Quaternion _initquat = m_Player.Entity.Find("Render").rotation;
            // With no input the roll eases back to zero the same way.
            m_Player.Entity.Find("Render").rotation = Quaternion.Lerp(_initquat, Quaternion.Euler(new Vector3(0, _initquat.eulerAngles.y, 0)), 0.1f);

            m_IsMove = false;
        }
        
    }

    //---------------滑动
    private void OnCheckTouch()
    {
        // Only the press position is stored; while the button is held, the drag direction is
        // measured from it.
        if (Input.GetMouseButtonDown(0))
        {
            m_CurMouse = Input.mousePosition;
        }
    }

    // 默认摄像机转动后更新
    public override void OnLateUpdate(float _time)
    {
        base.OnLateUpdate(_time);
        if (!CanUpdate())
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            // Normalised, so only the drag direction matters; a drag straight to the right gives
            // x=1, y=0 and a yaw of 90 degrees.
            Vector3 _down = (Input.mousePosition - m_CurMouse).normalized;
            if (Mathf.Abs(_down.x) > 0.1f || Mathf.Abs(_down.y) > 0.1f)
            {
                m_IsMove = true;
                float z= Mathf.Atan2(_down.x, _down.y);
                //计算横移角度
                m_Player.Entity.rotation = Quaternion.Euler(new Vector3(0, z * Mathf.Rad2Deg, 0));
                // 记录当前方向
                m_CurDir = m_Unit.GetCurForward();
            }
        }
    }

    //----------------工具方法
    // 角色移动
    private void OnUpdateController(float _time)
    {
        m_Player.Move(m_Player.GetCurForward());
        // Predicted position one step ahead, used for the range check.
        Vector3 _worcampos = m_Player.Tran.position + m_Player.GetCurForward() * m_Player.GetDefaultMoveSpeed() * _time;
        GameManager.Instance.MainCamera.WorldToViewportPoint(_worcampos);
        Vector3 _center = (GameManager.Instance.CurScene as GameScene).GetSceneRange().center;
        // The heights are matched so that only horizontal distance counts.
        _center.y = _worcampos.y;
        // Example: a centre at the origin and a predicted position at (3, y, 4) give a distance of
        // 5, so the player is killed instead of moved.
        if (Vector3.Distance(_center, _worcampos)>= 5)
        {
            m_Player.KillSelf();
        }
        else
        {
            m_Player.Tran.Translate(m_Player.GetCurForward() * m_Player.GetDefaultMoveSpeed() * _time);
        }
    }
}
