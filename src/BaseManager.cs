/*
 * Makes one T per manager type on first use, as a new object named after T under GameManager's
 * object, and calls OnInitManager once just after adding it; the cached instance is kept per T.
 */
using UnityEngine;

/// <summary>
/// 管理器基类：第一次使用时在 GameManager 下建立，被销毁后再次使用时重新建立
/// </summary>
public class BaseManager<T> : BaseMonoScript where T : BaseManager<T>
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                obj.transform.parent = GameManager.Instance.transform;
                m_Instance = obj.AddComponent<T>();
                m_Instance.OnInitManager();
            }
            return m_Instance;
        }
    }

    protected virtual void OnInitManager()
    {
    }
}
