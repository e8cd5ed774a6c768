/*
 * Small extension and conversion helpers for Unity objects.
 */
using UnityEngine;

public static class GameScriptUtility
{
    /// <summary>
    /// 得到物体组件，如果没有就添加一个
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_obj"></param>
    /// <returns></returns>
    public static T GetOrAddComponent<T>(this GameObject _obj) where T : Component
    {
        // A null GameObject, including a destroyed one under Unity's null comparison, yields null
        // rather than an exception.
        if (null == _obj)
        {
            return null;
        }

        T getComponent = _obj.GetComponent<T>();

        if (getComponent != null)
        {
            return getComponent;
        }

        return _obj.AddComponent<T>();
    }

    public static int OnToInt(object _value)
    {
        return System.Convert.ToInt32(_value);
    }

    /// <summary>
    /// 返回NPC朝向方向
    /// </summary>
    /// <param name="_dir"></param>
    /// <returns></returns>
    public static float OnDirToAngle(Vector3 _dir)
    {
        // Returns the yaw in degrees from 0 to 360: (1,0,0) gives 90 and (0,0,-1) gives 180.
        return Quaternion.LookRotation(_dir).eulerAngles.y;
    }
}
