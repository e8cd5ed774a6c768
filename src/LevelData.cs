/*
 * Level asset data: a scene asset name, the scene bounds and a list of spawn groups. Each group
 * holds several monster entries, and each entry has a boss flag, a unit config and a spawn index.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 关卡信息
/// </summary>
[CreateAssetMenu(menuName = "My Game Data/Creat LevelConfig")]
public class LevelDataConfig : ScriptableObject
{
    //关卡名称
    public string SceneAssetName;

    public List<LevelMonsterConfig> MonsterConfigs = new List<LevelMonsterConfig>();

    // 边界数据
    public Bounds SceneBound;
}
[System.Serializable]
/// <summary>
/// 一个节点对应多个怪物
/// </summary>
public class LevelMonsterConfig
{
    public List<LevelMonsterBaseData> MonsterConfig = new List<LevelMonsterBaseData>();
}
[System.Serializable]
/// <summary>
/// 关卡怪物原始数据
/// </summary>
public class LevelMonsterBaseData
{
    // 是否boss
    public bool IsBoss;
    /// <summary>
    /// Config of the unit to create for this entry.
    /// </summary>
    public UnitDataConfig UnitConfig;

    // 指定创建位置
    public int CreatIndex = -1;
}
