/// <summary>
/// 场景类型
/// </summary>
public enum EnumSceneType
{
    GameScene,
}

/// <summary>
/// 界面类型
/// </summary>
public enum EnumUIType
{
    ReadyUI,
    GameUI,
    BossUI,
    PauseUI,
    SettlementUI,
    FailUI,
}

/// <summary>
/// 按钮事件
/// </summary>
public enum EnumButtonEvent
{
    OnClick,
    OnDragStart,
    OnDrag,
    OnDragEnd,
}

/// <summary>
/// 角色类型
/// </summary>
public enum EnumSpriteType
{
    Hero,
    Follow,
    Monster,
}

/// <summary>
/// 属性类型
/// </summary>
public enum EnumPropertyType
{
    HP,
    HPMax,
}

/// <summary>
/// 状态机类型
/// </summary>
public enum EnumFSMStateType
{
    Idle,
    Attack,
    Dead,
}

/// <summary>
/// 技能类型
/// </summary>
public enum EnumSkillType
{
    Buddle,
    Laser,
}

/// <summary>
/// 子弹类型
/// </summary>
public enum EnumSkillBuddleType
{
    Line,
    Track,
    DelayTrack,
}

/// <summary>
/// 激光阶段
/// </summary>
public enum EnumLaserStage
{
    None,
    Warnning,
    Attack,
    AttackEnd,
}

/// <summary>
/// 场景通知类型
/// </summary>
public enum EnumSceneNotifyType
{
    Dead,
}

/// <summary>
/// 层
/// </summary>
public enum EnumGameLayer
{
    Player = 8,
}
