/*
 * Ties enabling to GameManager's update list: OnEnable registers the component and OnDisable
 * removes it, while the IUpdate methods are empty virtual hooks for subclasses.
 */
using UnityEngine;

/// <summary>
/// 脚本基类：启用时注册到 GameManager 更新，关闭时移除，所以池里关闭的物体不再更新
/// </summary>
public class BaseMonoScript : MonoBehaviour, IUpdate
{
    #region Unity MonoBehaviour
    /// <summary>
    /// Overrides must call the base method, or the component is never registered, or never removed.
    /// </summary>
    protected virtual void OnEnable()
    {
        GameManager.Instance.RegisterUpdateObj(this);
    }

    protected virtual void OnDisable()
    {
        GameManager.Instance.RemoveUpdateObj(this);
    }
    #endregion

    #region IUpdate
    public virtual void OnAwake()
    {
    }

    public virtual void Enable()
    {
    }

    public virtual void OnStart()
    {
    }

    public virtual void OnUpdate(float _time)
    {
    }

    public virtual void OnFixUpdate(float _time)
    {
    }

    public virtual void OnLateUpdate(float _time)
    {
    }

    public virtual void Destroy()
    {
    }
    #endregion
}
