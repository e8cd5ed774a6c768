/*
 * Asset listing scene entries, each with a type, scene name and script name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡信息
/// </summary>
[CreateAssetMenu(menuName = "My Game Data/Creat Scene Config")]
public class SceneDataConfig : ScriptableObject
{
    public List<SceneBaseData> SceneConfig;
}
