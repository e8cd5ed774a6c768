using UnityEngine;

/// <summary>
/// 游戏标签
/// </summary>
public class GameTags
{

}
