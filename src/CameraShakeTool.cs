/*
 * Passes the given time to the camera effects manager's shake request.
 */
using UnityEngine;

/* 控制相机震动 */
public class CameraShakeTool : BaseMonoScript {

    public void CameraShake(float _time) {
        BaseManager<CameraFxManager>.Instance.SetShakeCamera(_time);
    }

}
