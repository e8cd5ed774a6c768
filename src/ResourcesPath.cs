/*
 * Resource folder prefixes and asset names used when loading. The folder values end with a slash,
 * so an asset name can be appended directly, as in SkillPrefabsAssetPath plus a skill name.
 * ResourcesAssetName holds bare names for single assets such as music, sounds, effects and UI
 * items.
 */
using UnityEngine;

/// <summary>
/// 资源目录配置类
/// </summary>
public class ResourcesPath
{
    public const string UIPrefabPath="Prefabs/UI/";

    /// <summary>
    /// Lies under the ConfigDataPath folder.
    /// </summary>
    public const string GameLevelConfig= "Data/Config/GameLevels/";

    public const string ConfigDataPath = "Data/Config/";

    // data
    public const string FollowConfigData = "Data/Config/FollowUnitConfig/";

    public const string ScenePrefabPath = "Prefabs/Scenes/";
    /// <summary>
    /// This is a prefab name, not a folder.
    /// </summary>
    public const string AudioPrefabName = "AudioTool";

    /// <summary>
    /// 音频资源路径
    /// </summary>
    public const string AudioPath = "Audio/";
    /// <summary>
    /// 图片路径
    /// </summary>
    public const string PictureAssetPath = "Picture/";

    /// <summary>
    /// 碎块资源路径
    /// </summary>
    public const string FractureAssetPath = "Prefabs/Fracture/";
    /// <summary>
    /// 特效预制物体
    /// </summary>
    public const string FxPath = "Prefabs/Fx/";

    /// <summary>
    /// 角色预制物体资源
    /// </summary>
    public const string RolePrefabPath = "Prefabs/Role/";

    // 关卡场景
    public const string LevelScenePrefabsAssetPath = "Prefabs/LevelScene/";

    // 气泡
    public const string BuddlePrefabsAssetPath = "Prefabs/Buddle/";


    // 技能预制物
    public const string SkillPrefabsAssetPath = "Prefabs/Skill/";

    /// <summary>
    /// Unlike the other folders, it has no Prefabs or Data root.
    /// </summary>
    public const string ReadyUIPath = "ReadyUI/";
}
/// <summary>
/// 资源配置文件名称
/// </summary>
public class ResourcesAssetName
{
    /// <summary>
    /// A bare asset name, with no folder.
    /// </summary>
    public const string PlayerConfigAssetName = "PlayerDataConfig";
    public const string AircraftBombFxAssetName = "AircraftBomb";
    public const string AircraftBombAudioName = "Grenade_Bomb";
    public const string GAMEBGM = "GameBGM"; 
    public const string MonsterHPUI = "MonsterHPUI";

    public const string ReadyUIAirItem = "AirItem";
    public const string ReadyUIFollowAirItem = "FollowAirItem";


    // button 对应音效
    public const string FightBtnAudioName= "FightBtnAudio";
    public const string ReadyUIBGM="ReadyUIBGM";

    public const string VictoryAudioName="VictoryAudio";

    public const string SetAirAudioName="SetAirAudio";

    public const string SelectFx = "SelectFx";

    public const string BossAppearAudioName= "BossAppearAudio";

    public const string FailUIBGM = "FailUIBGM";
}
