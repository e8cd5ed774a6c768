/*
 * Keeps a scene's sprites and passes each update, fixed update and late update on to them in the
 * order they were added. Load runs OnLoad and registers the scene with GameManager, and Release
 * only unregisters it. OnAddSprite and OnRemoveSprite keep the list and call the sprite's Load or
 * Release, and SpriteNotify hands a sprite's report to OnSceneNotifyHandle.
 */
using System.Collections.Generic;

/// <summary>
/// 场景基类：不是 MonoBehaviour，由 GameManager 按配置的脚本名建立；管理场景里的角色并把每帧更新传给它们
/// </summary>
public class BaseScene : IUpdate
{
    public int SceneID;

    private bool m_IsLoad;

    private List<BaseSprite> m_SpriteList = new List<BaseSprite>();

    #region 加载/卸载
    public void Load()
    {
        // A second Load does nothing, and Release does not clear the flag, so the scene loads only
        // once.
        if (m_IsLoad)
        {
            return;
        }
        m_IsLoad = true;

        OnLoad();

        GameManager.Instance.RegisterUpdateObj(this);
    }

    public virtual void OnLoad()
    {
    }

    public void Release()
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
        // 复制一份再更新，角色死亡时会改变列表
        foreach (BaseSprite sprite in m_SpriteList.ToArray())
        {
            sprite.OnUpdate(_time);
        }
    }

    public virtual void OnFixUpdate(float _time)
    {
        // Copied for the same reason as in OnUpdate.
        foreach (BaseSprite sprite in m_SpriteList.ToArray())
        {
            sprite.OnFixUpdate(_time);
        }
    }

    public virtual void OnLateUpdate(float _time)
    {
        foreach (BaseSprite sprite in m_SpriteList.ToArray())
        {
            sprite.OnLateUpdate(_time);
        }
    }

    public virtual void Destroy()
    {
    }
    #endregion

    #region 角色
    protected void OnAddSprite(BaseSprite _sprite)
    {
        m_SpriteList.Add(_sprite);

        _sprite.Load();
    }

    /// <summary>
    /// Release is called even if the sprite was not in the list.
    /// </summary>
    protected void OnRemoveSprite(BaseSprite _sprite)
    {
        m_SpriteList.Remove(_sprite);

        _sprite.Release();
    }

    /// <summary>
    /// 角色通知场景（例如死亡）
    /// </summary>
    public void SpriteNotify(BaseSprite _sprite, EnumSceneNotifyType _notify, object _content)
    {
        OnSceneNotifyHandle(_sprite, _notify, _content);
    }

    protected virtual void OnSceneNotifyHandle(BaseSprite _sprite, EnumSceneNotifyType _notify, object _content)
    {
    }
    #endregion
}
