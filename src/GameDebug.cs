/*
 * Thin static wrappers that forward messages to Unity's Debug log at info, error and warning
 * levels.
 */
using UnityEngine;

/// <summary>
/// 用于调试的输出工具
/// </summary>
public class GameDebug
{
    public static void Log(string _content)
    {
        Debug.Log(_content);
    }

    public static void Error(string _content)
    {
        Debug.LogError(_content);
    }

    public static void Warning(string _content)
    {
        Debug.LogWarning(_content);
    }
}
