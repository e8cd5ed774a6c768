using UnityEngine;

/// <summary>
/// 游戏逻辑中心
/// </summary>
public class Game : BaseMonoScript
{
    public Camera m_Camera;

   
    /// <summary>
    /// 游戏入口父 MaonBehaviour Aweak时调用
    /// </summary>
    public override void OnAwake()
    {
        base.OnAwake();

        // PlayerController reads this camera when it moves.
        GameManager.Instance.MainCamera = m_Camera;
    }
}
