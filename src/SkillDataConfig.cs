/*
 * Skill asset data. When the skill is created, SkillType Buddle spawns volleys of bubbles and any
 * other type spawns a laser at the shot point; CreatConfig describes the volleys.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能数据，ScriptableObject继承自ScriptableObject类，默认数据配置类
/// </summary>
[CreateAssetMenu(menuName = "My Game Data/Creat SkillData")]
public class SkillDataConfig : ScriptableObject
{
    // 冷却
    public float CD;
    // 技能名称
    public string SkillAssetName;
    // 伤害
    public int AttackValue;
    // 技能类型
    public EnumSkillType SkillType;
    // 子弹速度
    public float SkillFlySpeed;
    // 技能释放子弹类型
    public EnumSkillBuddleType SkillBuddleType;
    // 创建子弹掌管理配置，只针对射击类型
    public SkillCreatConfig CreatConfig;
    // 受击特效名称
    public string BeHitFxAssetName;
    // 受击音效名称
    public string BeHitAudioName;
    // 施法声音
    public string SkillAudioName;


    public float PublicCD;
}
/// <summary>
/// Describes CreatNum volleys of SideNum + 1 bubbles each, spaced SideIntervalDis apart and turned
/// from MinAngle toward MaxAngle. ShotIntervalList needs at least CreatNum delays, one waited
/// before each volley.
/// </summary>
[System.Serializable]
public class SkillCreatConfig
{
    // 子弹创建数目
    public int CreatNum;
    // 一侧创建数量
    public int SideNum;
    // 每个子弹之间间隔半径
    public float SideIntervalDis;
    // 最小角度
    public float MinAngle;
    // 最大角度
    public float MaxAngle;
    // 使用自身角度
    public bool UseSelfAngle;
    // 子弹发射延迟
    public List<float> ShotIntervalList = new List<float>();
}
