using UnityEngine;


/// <summary>
/// Serializable so SceneDataConfig lists can be edited in the inspector.
/// </summary>
[System.Serializable]

/// <summary>
/// 关卡基础数据
/// </summary>
public class SceneBaseData 
{
    // 场景类型
    public EnumSceneType Type;
    // 场景名称
    public string SceneName;
    // 场景脚本名称
    public string SceneScriptName;
}
