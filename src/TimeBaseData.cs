/*
 * Timer advanced only by its owner's calls to UpdateTime; it counts CurTime up to MaxTime and
 * reports when it has finished.
 */
using UnityEngine;
/// <summary>
/// 时间基类 数据类 不继承MonoBehaviour的时间外部更新件，这种方式减少时间内部维护， 但是对于更新需求改变较大
/// </summary>
[SerializeField]
public class TimeBaseData
{
    public float MaxTime;
    public float CurTime;

    public TimeBaseData(float _time)
    {
        MaxTime = _time;
        CurTime = 0;
    }
    /// <summary>
    /// 更新 true表示更新完毕 false 为更新中
    /// </summary>
    public bool UpdateTime(float _time)
    {
        // Time is added only while below MaxTime, so CurTime can overshoot by one step and true
        // comes one call later.
        if (CurTime < MaxTime)
        {
            CurTime += _time;
            return false;
        }
        else
        {
            return true;
        }
    }

    public void Reset()
    {
        CurTime = 0;
    }

    public float GetRemainingTime()
    {
        // This can be negative after an overshoot; a max of 1 with a current time of 1.2 gives
        // -0.2.
        return MaxTime - CurTime;
    }
}
