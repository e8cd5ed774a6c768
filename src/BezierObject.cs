/*
 * Builds a curve from the world positions of the assigned transforms and, when ShowDebug is set,
 * draws it with a LineRenderer on a child named "LineRenderer". Start calls RebuildBezier, which
 * creates or reuses that child and passes the control positions to the Bezier object. Update then
 * redraws from that object every frame, and ExecuteInEditMode lets the same calls run in edit
 * mode.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// 贝塞尔生成
[ExecuteInEditMode]
public class BezierObject : MonoBehaviour
{
    /// <summary>
    /// Only the positions these transforms have when RebuildBezier runs are used, so moving them
    /// later needs another RebuildBezier call; every entry must be assigned.
    /// </summary>
    public Transform[] m_BezierPoints;

    public bool ShowDebug;
    private Bezier m_Bezier = new Bezier();
    public Bezier mBezier
    {
        get { return m_Bezier; }
    }

    // 曲线段数
    private int _segmentNum = 50;

    /// <summary>
    /// Stays null until RebuildBezier runs with at least one control point, and DrawCurve skips
    /// drawing while it is null.
    /// </summary>
    private LineRenderer m_LineRenderer;

    void Start()
    {
        RebuildBezier();
    }

    private void FindLineRenderer()
    {
        // The lookup and setup run only once; later calls reuse the cached renderer.
        if (null == m_LineRenderer)
        {
            Transform lineTran = transform.Find("LineRenderer");

            GameObject lineGo=null;
            if (null == lineTran)
            {
                lineGo = new GameObject("LineRenderer");
                lineGo.transform.SetParent(this.transform, true);
                lineGo.transform.localPosition = Vector3.zero;
                lineGo.transform.localScale = Vector3.one;
            }
            else
            {
                lineGo = lineTran.gameObject;
            }

            m_LineRenderer = lineGo.GetOrAddComponent<LineRenderer>();
            m_LineRenderer.startWidth = 0.2f;
            m_LineRenderer.endWidth = 0.2f;
        }
    }

    public void RebuildBezier()
    {
        // A missing or empty array leaves both the curve and the renderer untouched.
        if (m_BezierPoints == null || m_BezierPoints.Length == 0)
        {
            return;
        }

        FindLineRenderer();

        List<Vector3> bezierPoints = new List<Vector3>();
        for (int i = 0; i < m_BezierPoints.Length; i++)
        {
            bezierPoints.Add(m_BezierPoints[i].position);
        }
        m_Bezier.UpdateBezier(bezierPoints);   
    }

    void Update()
    {
        DrawCurve();
    }

    private void DrawCurve()
    {
        if (!ShowDebug || m_LineRenderer == null)
        {
            return;
        }
        // With 50 segments there are 51 positions, so both ends t=0 and t=1 are sampled; i=25
        // gives t=0.5.
        m_LineRenderer.positionCount = _segmentNum + 1;
        for (int i = 0; i <= _segmentNum; i++)
        {
            m_LineRenderer.SetPosition(i, m_Bezier.GetPoint(i / (float)_segmentNum));
        }
    }
}
