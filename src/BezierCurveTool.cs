/*
 * Builds a quadratic Bezier curve from a start, a control and an end point. It samples t from 0 in
 * steps of 1/vertexCount and then appends the end point.
 */
using System.Collections.Generic;
using UnityEngine;

public class BezierCurveTool
{
    //三点画贝塞尔曲线
    public static Vector3[] GetBezierCurveWithThreePoints(Vector3 _start, Vector3 _radius, Vector3 _end,int vertexCount)
    {
        //存储所有点
        List<Vector3> _point = new List<Vector3>();
        for (float i = 0f; i <= 1; i += 1f/vertexCount)
        {
            //平滑插入
            Vector3 _curve1 = Vector3.Lerp(_start, _radius, i);
            Vector3 _curve2 = Vector3.Lerp(_radius, _end, i);
            // Lerping the two intermediate points by the same t gives the point on the quadratic
            // curve.
            Vector3 _curvePoint = Vector3.Lerp(_curve1, _curve2, i);
            //存储贝塞尔曲线运动点
            _point.Add(_curvePoint);
        }
        _point.Add(_end);
        return _point.ToArray();
    }
}
