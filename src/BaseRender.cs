/*
 * Links a prefab's root object to its BaseSprite, type and data.
 */
using UnityEngine;

/// <summary>
/// 角色预制物体根节点上的绘制脚本，碰撞时由它找到角色
/// </summary>
public class BaseRender : MonoBehaviour
{
    public BaseSprite Sprite;

    public EnumSpriteType SpriteType;

    public SpriteData SelfData;
}
