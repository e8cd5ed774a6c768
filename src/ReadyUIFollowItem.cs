/*
 * Shows one placed follow aircraft in a formation slot. SetData records the slot index and unit
 * data, then refreshes the unit icon and function icon from the unit's config.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class ReadyUIFollowItem : BaseMonoScript
{
    /// <summary>
    /// 排序
    /// </summary>
    public int Index;

    public UnitData UnitData;

    private Image m_Ico;
    private Image m_FunctionIco;
    private TextMeshProUGUI m_Level;

    private bool m_IsInit;

    public override void OnAwake()
    {
        base.OnAwake();
        // m_IsInit lets OnInit run only once, either here or lazily from Refresh, so SetData also
        // works when called before Awake has run.
        if (!m_IsInit)
        {
            OnInit();
        }
    }

    #region Init

    private void OnInit()
    {
        m_IsInit = true;
        m_Ico = transform.Find("Ico").GetComponent<Image>();
        m_FunctionIco = transform.Find("LevelGroup/Ico").GetComponent<Image>();
    }

    public void SetData(int _index, UnitData _data)
    {
        Index = _index;
        UnitData = _data;
        Refresh();
    }

    #endregion

    #region 刷新

    public void Refresh()
    {
        if (!m_IsInit)
        {
            OnInit();
        }
        m_Ico.sprite = UnitData.Config.AirIco;
        m_FunctionIco.sprite = UnitData.Config.AirFunctionIco;

    }

    #endregion
}
