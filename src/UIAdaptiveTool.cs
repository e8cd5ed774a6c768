/*
 * On start, divides each listed RectTransform's size by the game manager's SceneAdaptive factor.
 * Both axes are divided when m_IsProportionalZoom is set, otherwise width only. Example: a factor
 * of 1.25 turns 200 by 100 into 160 by 80.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAdaptiveTool : BaseMonoScript
{
    public List<RectTransform> m_UIList = new List<RectTransform>();

    public bool m_IsProportionalZoom;

    private void Start()
    {
        for (int i = 0; i < m_UIList.Count; i++)
        {
            if (m_IsProportionalZoom)
            {
                m_UIList[i].sizeDelta = new Vector2(m_UIList[i].sizeDelta.x, m_UIList[i].sizeDelta.y) / GameManager.Instance.SceneAdaptive;
            }
            else
            {
                m_UIList[i].sizeDelta = new Vector2(m_UIList[i].sizeDelta.x / GameManager.Instance.SceneAdaptive, m_UIList[i].sizeDelta.y);
            }
        }
    }
}
