using UnityEngine;

/// <summary>
/// 存放游戏中用到所有的音效名称
/// </summary>
public class GameAudio
{
}
