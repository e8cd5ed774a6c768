/*
 * Holds a character's objects, a float property table and a dead flag. SetInitData takes the
 * objects and data from the prefab's BaseRender. Damage lowers HP and, at zero or below, marks the
 * sprite dead, calls OnDead and tells GameManager's current scene; after that, further damage is
 * ignored. Subclasses fill in the virtual hooks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色基类：Tran 是预制物体根节点（不旋转），Entity 是转向的子节点
/// </summary>
public class BaseSprite
{
    #region 属性
    public string ID;

    public EnumSpriteType SpriteType;

    public GameObject Obj;

    public Transform Tran;

    public Transform Entity;

    public SpriteData SelfData;

    protected Animator m_Anim;

    private Dictionary<EnumPropertyType, float> m_PropertyDic = new Dictionary<EnumPropertyType, float>();

    private bool m_IsDead;
    #endregion

    #region 加载/卸载
    public void SetInitData(EnumSpriteType _type, BaseRender _render)
    {
        SpriteType = _type;
        Obj = _render.gameObject;
        Tran = _render.transform;
        // Transform.Find with a plain name looks only at direct children, so the prefab needs a
        // child named Entity for GetCurForward and Move to work.
        Entity = Tran.Find("Entity");
        SelfData = _render.SelfData;
    }

    public void Load()
    {
        OnLoad();
    }

    protected virtual void OnLoad()
    {
    }

    public void Release()
    {
        OnRelease();
    }

    protected virtual void OnRelease()
    {
    }
    #endregion

    #region 更新
    public virtual void OnUpdate(float _time)
    {
    }

    public virtual void OnFixUpdate(float _time)
    {
    }

    public virtual void OnLateUpdate(float _time)
    {
    }
    #endregion

    #region 属性方法
    public void AddProperty(EnumPropertyType _type, float _value)
    {
        // An unset property reads as 0, so a first AddProperty(HP, 100) stores 100, and a later
        // AddProperty(HP, -30) leaves 70.
        m_PropertyDic[_type] = GetProperty(_type) + _value;
    }

    public float GetProperty(EnumPropertyType _type)
    {
        float value;
        return m_PropertyDic.TryGetValue(_type, out value) ? value : 0;
    }
    #endregion

    #region 伤害/死亡
    public void Damage(int _damage)
    {
        if (IsDead())
        {
            return;
        }
        AddProperty(EnumPropertyType.HP, -_damage);
        OnDamage(_damage);
        // OnDamage runs before this check and so sees the lowered HP; HP 10 and damage 12 leave
        // -2, and the sprite dies.
        if (GetProperty(EnumPropertyType.HP) <= 0)
        {
            OnDie();
        }
    }

    public void KillSelf()
    {
        if (!IsDead())
        {
            OnDie();
        }
    }

    private void OnDie()
    {
        // Set before OnDead and the scene notice, so any Damage or KillSelf reached from them does
        // nothing.
        m_IsDead = true;
        OnDead();
        GameManager.Instance.CurScene.SpriteNotify(this, EnumSceneNotifyType.Dead, null);
    }

    protected virtual void OnDamage(int _dmage)
    {
    }

    protected virtual void OnDead()
    {
    }

    public bool IsDead()
    {
        return m_IsDead;
    }

    public virtual bool CanBeDamage()
    {
        return !IsDead();
    }
    #endregion

    #region 移动/动画
    public Vector3 GetCurForward()
    {
        return Entity.forward;
    }

    /// <summary>
    /// 朝向移动方向，位移由控制器完成
    /// </summary>
    public void Move(Vector3 _dir)
    {
        if (_dir != Vector3.zero)
        {
            Entity.forward = _dir;
        }
    }

    public void SetAnimTrigger(string _name, bool _reset)
    {
        if (m_Anim == null)
        {
            return;
        }
        if (_reset)
        {
            m_Anim.ResetTrigger(_name);
        }
        else
        {
            m_Anim.SetTrigger(_name);
        }
    }
    #endregion
}
