/*
 * Evaluates a curve of any degree on a copy of its control points.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 贝塞尔曲线：控制点任意个数
/// </summary>
public class Bezier
{
    private List<Vector3> m_Points = new List<Vector3>();

    public void UpdateBezier(List<Vector3> _points)
    {
        m_Points = new List<Vector3>(_points);
    }

    /// <summary>
    /// 曲线上 t (0-1) 处的点
    /// </summary>
    public Vector3 GetPoint(float _t)
    {
        if (m_Points.Count == 0)
        {
            return Vector3.zero;
        }
        Vector3[] points = m_Points.ToArray();
        // Each pass reduces the points by one, in place; for (0,0,0), (1,2,0), (2,0,0) at t 0.5
        // this gives (0.5,1,0) and (1.5,1,0), then (1,1,0).
        for (int n = points.Length - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                points[i] = Vector3.Lerp(points[i], points[i + 1], _t);
            }
        }
        return points[0];
    }
}
