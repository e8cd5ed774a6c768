/*
 * Drives two effects on the main camera, which it reads from GameManager on every access: a timed
 * earthquake shake and a follow held inside the scene's bounds. SetShakeCamera raises the shake
 * filter's Speed and starts a countdown. OnUpdate lowers that countdown by the frame time until it
 * reaches zero, and then StopShakeCamera clears the flag, the timer and the Speed. SetCameraTarget
 * stores a transform, and each LateUpdate moves the camera to that target's x and z, clamped, at a
 * fixed height.
 */
using UnityEngine;

public class CameraFxManager : BaseManager<CameraFxManager>
{
    #region 属性

    public Camera m_Camera
    {
        get
        {
            return GameManager.Instance.MainCamera;
        }
    }

    private CameraFilterPack_FX_EarthQuake m_ShakeCamera;
    /// <summary>
    /// 抖动剩余时间
    /// </summary>
    private float m_CurShakeCameraTime;
    /// <summary>
    /// 是否正在抖动
    /// </summary>
    private bool m_IsCanShakeCamrea = false;

    /// <summary>
    /// Null means no follow: the follow step returns at once and the camera stays where it is.
    /// </summary>
    private Transform m_Target = null;
    #endregion

    #region  方法API
    public override void OnAwake()
    {
        base.OnAwake();
        // The filter is fetched only here, so OnAwake must run before any shake call.
        m_ShakeCamera = m_Camera.GetComponent<CameraFilterPack_FX_EarthQuake>();
    }

    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);
        if (m_IsCanShakeCamrea)
        {
            // Example: a 0.5 s shake at 0.2 s frames counts 0.3, 0.1 and then -0.1, and the stop
            // happens on the fourth frame, once the timer is no longer above zero.
            if (m_CurShakeCameraTime > 0)
            {
                m_CurShakeCameraTime -= _time;
            }
            else
            {
                StopShakeCamera();
            }
        }
    }
    public override void OnLateUpdate(float _time)
    {
        base.OnLateUpdate(_time);
        // Following in LateUpdate places the camera after this frame's Update-phase movement of
        // the target.
        OnUpdateCameraTargetFollor();
    }

    /// <summary>
    /// 设置地震
    /// </summary>
    /// <param name="_time"></param>
    public void SetShakeCamera(float _time)
    {
        m_CurShakeCameraTime = _time;
        m_IsCanShakeCamrea = true;
        // A Speed of 50 shows the quake; the stop path sets it back to 0 instead of disabling the
        // component.
        m_ShakeCamera.Speed = 50;
    }

    /// <summary>
    /// 停止地震效果
    /// </summary>
    public void StopShakeCamera()
    {
        m_IsCanShakeCamrea = false;
        m_CurShakeCameraTime = 0;
        m_ShakeCamera.Speed = 0;
    }

    /// <summary>
    /// 设置摄像机目标
    /// </summary>
    /// <param name="_target"></param>
    public void SetCameraTarget(Transform _target)
    {
        this.m_Target = _target;
        // Snaps the camera at once instead of waiting for the next LateUpdate.
        OnUpdateCameraTargetFollor();
    }
    /// <summary>
    /// 更新摄像机
    /// </summary>
    private void OnUpdateCameraTargetFollor()
    {
        if (m_Target == null)
        {
            return;
        }
        Vector3 targetpos = m_Target.position;
        // Height comes from the default camera offset, not from the target, so the camera keeps
        // one y.
        targetpos.y = GameDefaultData.CameraOffset.y;
        // The current scene must be a GameScene, because the cast gives null for any other scene
        // type.
        Bounds scenerange = (GameManager.Instance.CurScene as GameScene).GetSceneRange();
        // x and z are clamped separately. Example: a range from -10 to 10 on x with the target at
        // x 14 puts the camera at x 10.
        if (targetpos.x < scenerange.min.x)
        {
            targetpos.x = scenerange.min.x;
        }
        else if (targetpos.x > scenerange.max.x)
        {
            targetpos.x = scenerange.max.x;
        }
        if (targetpos.z < scenerange.min.z)
        {
            targetpos.z = scenerange.min.z;
        }
        else if (targetpos.z > scenerange.max.z)
        {
            targetpos.z = scenerange.max.z;
        }

        m_Camera.transform.position = targetpos;
    }
    #endregion
}
