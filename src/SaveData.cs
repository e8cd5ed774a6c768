/*
 * Asset holding the player's unit data and the follower units' data. UnitData's copy constructor
 * copies the level values and shares the same config reference.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 临时保存游戏中角色数据
/// </summary>
[CreateAssetMenu(menuName = "My Game Data/Creat Save Data")]
public class SaveData : ScriptableObject
{
    // 玩家数据
    public UnitData m_PlayerData;
    // 从机数据
    public List<UnitData> m_FollowDatas = new List<UnitData>();
}
//角色保存数据
[System.Serializable]
public class UnitData 
{
    // 当前等级
    public int Level;
    public int StartLevel;
    // 配置数据
    public UnitDataConfig Config;

    /// <summary>
    /// Copies Level and StartLevel; Config still points to the same asset.
    /// </summary>
    public UnitData(UnitData _data)
    {
        Level = _data.Level;
        StartLevel = _data.StartLevel;
        Config = _data.Config;
    }
}
