/*
 * String keys for messages passed between game systems; each value equals its constant's name.
 */
using UnityEngine;

/// <summary>
/// 消息类型
/// </summary>
public class MessageTypeName
{
    public const string FriendlyRefreshHP = "FriendlyRefreshHP";



    public const string BossRefreshHP = "BossRefreshHP";

    public const string BossDead = "BossDead";

    public const string RePlayGame = "RePlayGame";

    public const string GameSettlement = "GameSettlement";

    public const string GamePause = "GamePause";

    public const string SetBossTarget = "SetBossTarget";

    public const string FightGame = "FightGame";
}
