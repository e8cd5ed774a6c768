/*
 * Unit asset data: speed, attack range, death effect and sound, icons, states and skills. FSMList
 * pairs each state type with a script name, and SkillConfigList holds the unit's skill assets.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 角色单位数据
/// </summary>
[CreateAssetMenuAttribute(menuName = "My Game Data/Creat UnityData")]
public class UnitDataConfig : SpriteData
{
    // 角色类型
    public EnumSpriteType SpriteType;
    // 移动速度
    public float DefaultMoveSpeed = 2.0f;
    // 攻击范围，只针对于怪物单位
    public float AttackRange;

    // 死亡特效资源
    public string DeadFxAssetName;
    // 死亡音效
    public string DeadAudioName;
    // 图标名称
    public Sprite AirIco;
    // 技能图标
    public Sprite AirFunctionIco;

    // 数据配置构成状态机
    public List<UnitFSMConfig> FSMList = new List<UnitFSMConfig>();

    // 技能配置
    public List<SkillDataConfig> SkillConfigList = new List<SkillDataConfig>();
   

}
/// <summary>
/// 状态机配置信息
/// </summary>
[System.Serializable]
public class UnitFSMConfig
{
    public EnumFSMStateType Type;
    /// <summary>
    /// Script name that goes with this state type.
    /// </summary>
    public string FSMScriptName;
}
