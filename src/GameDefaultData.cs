using UnityEngine;
/// <summary>
///  游戏默认数据设置
/// </summary>
public class GameDefaultData
{
    // 加载资源关卡文件名
    public const string SceneConfigAssetName = "SceneDataConfig";

    // 默认摄像机偏移值
    public static Vector3 CameraOffset = new Vector3(-0.1173f, 9.4f, -3.9f);

    // 默认角色Y轴偏移值
    public const float DefaultYOffset = 3.537743f;

    // 默认跟随距离
    public const float DefaultFollowDis = 0.18f;
}
