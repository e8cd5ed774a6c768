/*
 * Base for unit controllers. SetUnit stores the controlled sprite and then calls OnSetUnit, so
 * subclasses react with m_Unit already set.
 */
using UnityEngine;

/// <summary>
/// 所有角色的角色功能父类
/// </summary>
public class UnitBaseController : BaseMonoScript
{
    // 当前控制角色
    public BaseSprite m_Unit;

    public void SetUnit(BaseSprite _sprite)
    {
        m_Unit = _sprite;
        OnSetUnit(_sprite);
    }

    protected virtual void OnSetUnit(BaseSprite _sprite)
    {

    }

}
