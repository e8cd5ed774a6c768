/*
 * Base for spawned skill objects. SetConfig stores the launcher type and config, runs the subclass
 * setup with Config already set, and then registers the object with the current scene. OnUnload
 * asks the scene to remove it.
 */
using UnityEngine;

/// <summary>
/// 技能控制父类
/// </summary>
public class SkillBaseController : BaseMonoScript
{
    // 发射者类型
    [HideInInspector]
    public EnumSpriteType LauncherType;
    // 技能配置
    [HideInInspector]
    public SkillDataConfig Config;

    public void SetConfig(EnumSpriteType _type, SkillDataConfig _config)
    {
        LauncherType = _type;
        Config = _config;
        OnSetConfig(_type, _config);
        (GameManager.Instance.CurScene as GameScene).CreatSkill(this);
    }

    protected virtual void OnSetConfig(EnumSpriteType _type, SkillDataConfig _config)
    {

    }

    protected void OnUnload()
    {
        (GameManager.Instance.CurScene as GameScene).RemoveSkill(this);
    }
}
