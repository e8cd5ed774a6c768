/*
 * Runs the pre-battle formation screen. Every follow aircraft in the save data becomes an option
 * item in a scrolling list. Clicking an option places it in the first free of six slots or takes
 * it back out, and follow items in the slots can be dragged to swap with or move to another slot.
 * m_SelectDataList is the state that both the click path and the drag path edit; it holds the same
 * AirOptionData objects as m_OptionDataList, matched by reference. OnLoad relies on the children
 * that OnAwake finds, and the fight button sends the six slots in order with the FightGame
 * notification.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class ReadyUI : BaseUI
{
    #region Component

    /// <summary>
    /// Tab images in the order All, Air, Level, as found in OnAwake; OnOptionBtnClickCB matches the
    /// clicked button against their objects.
    /// </summary>
    private Image[] m_OptionBtnArrary;
    private Transform m_OptionGroup;
    /// <summary>
    /// Maps each option item's root transform to its entry. Clicks arrive on the item's Bg child,
    /// so the click callback looks up the parent.
    /// </summary>
    private Dictionary<Transform, AirOptionData> m_OptionDataList = new Dictionary<Transform, AirOptionData>();
    private Transform m_FollowItemGroup;
    private TextMeshProUGUI m_MainAirLevel;
    private Transform m_FightBtn;
    private ScrollRect m_OptionScrollRect;

    /// <summary>
    /// One entry per slot, where the index equals the slot's child index under m_FollowItemGroup
    /// and null marks an empty slot. Entries are the dictionary's own objects, so reference
    /// equality tells whether an option item is placed.
    /// </summary>
    private AirOptionData[] m_SelectDataList;
    /// <summary>
    /// Slot the dragged follow item started in; the item returns there when the drag ends.
    /// </summary>
    private Transform m_CurFollowParent;
    /// <summary>
    /// A follow item that was hovered during a drag and moved into the origin slot as a swap
    /// preview, or null.
    /// </summary>
    private Transform m_CurChangeFollow;
    /// <summary>
    /// Slot whose Select mark is on during a drag.
    /// </summary>
    private Transform m_CurSelfParent;

    #endregion

    /// <summary>
    /// Identifies this screen to UIManager, as in the OnCloseUI call in OnFightBtnClickCB.
    /// </summary>
    public override EnumUIType GetUIType()
    {
        return EnumUIType.ReadyUI;
    }

    #region Framework
    public override void OnAwake()
    {
        base.OnAwake();

        m_OptionBtnArrary = new Image[3];
        m_OptionBtnArrary[0] = transform.Find("OptionGroup/OptionBtnGroup/AllBtn").GetComponent<Image>();
        m_OptionBtnArrary[1] = transform.Find("OptionGroup/OptionBtnGroup/AirBtn").GetComponent<Image>();
        m_OptionBtnArrary[2] = transform.Find("OptionGroup/OptionBtnGroup/LevelBtn").GetComponent<Image>();
        m_OptionGroup = transform.Find("OptionGroup/ItemGroup/Viewport/Content");
        m_OptionScrollRect = transform.Find("OptionGroup/ItemGroup").GetComponent<ScrollRect>();

        // Its children are the six slots, in slot-index order.
        m_FollowItemGroup = transform.Find("FollowAirGroup");
        m_MainAirLevel = transform.Find("MainAir/LevelGroup/Level").GetComponent<TextMeshProUGUI>();
        m_FightBtn = transform.Find("FightBtn");

        // Six slots; this length bounds the click search and the array sent to battle.
        m_SelectDataList = new AirOptionData[6];
    }

    protected override void OnLoad()
    {
        base.OnLoad();

        // The fight callback takes no arguments and is passed in the third position; the other
        // handlers take the ButtonScript and event data and go in the fourth.
        UIManager.SetButtonEventHandler(m_FightBtn.gameObject, EnumButtonEvent.OnClick, OnFightBtnClickCB);

        for (int i = 0; i < m_OptionBtnArrary.Length; i++)
        {
            UIManager.SetButtonEventHandler(m_OptionBtnArrary[i].gameObject, EnumButtonEvent.OnClick, null, OnOptionBtnClickCB);
        }

        // The as cast yields null for any scene that is not a GameScene, and reading m_SaveData
        // then throws.
        SaveData _data = (GameManager.Instance.CurScene as GameScene).m_SaveData;

        for (int i = 0; i < _data.m_FollowDatas.Count; i++)
        {
            GameObject _item = BaseManager<GlobalPoolManager>.Instance.CreatObject("Prefabs/UI/ReadyUI/AirItem", m_OptionGroup,-1, true);
            m_OptionDataList.Add(_item.transform, new AirOptionData(_item.transform, _data.m_FollowDatas[i]));
            _item.transform.Find("Level").GetComponent<TextMeshProUGUI>().text = _data.m_FollowDatas[i].Level.ToString();
            _item.transform.Find("Ico").GetComponent<Image>().sprite = _data.m_FollowDatas[i].Config.AirIco;

            Transform _startgroup = _item.transform.Find("StartLevelGroup");
            // Shows the first StartLevel stars. With StartLevel 2 and five children, children 0
            // and 1 are active and children 2 to 4 are hidden.
            for (int j = 0; j < _startgroup.childCount; j++)
            {
                _startgroup.GetChild(j).gameObject.SetActive(j < _data.m_FollowDatas[i].StartLevel);
            }

            Component _bg = _item.transform.Find("Bg");
            // The Bg child takes both click and drag events, so its drag handlers forward to the
            // ScrollRect to keep the list scrollable.
            UIManager.SetButtonEventHandler(_bg.gameObject, EnumButtonEvent.OnClick, null, OnOptionItemClickCB);
            UIManager.SetButtonEventHandler(_bg.gameObject, EnumButtonEvent.OnDragStart, null, OnOptionItemBeginDragCB);
            UIManager.SetButtonEventHandler(_bg.gameObject, EnumButtonEvent.OnDrag, null, OnOptionItemDragingCB);
            UIManager.SetButtonEventHandler(_bg.gameObject, EnumButtonEvent.OnDragEnd, null, OnOptionItemDragEndCB);
            
        }

        m_MainAirLevel.text = _data.m_PlayerData.Level.ToString();
    }
    #endregion

    #region UI事件

    private void OnOptionBtnClickCB(ButtonScript _button, PointerEventData _eventdata)
    {
        // Sets the clicked tab to full alpha and the others to alpha 1 of 255, nearly transparent.
        // Only colours change here.
        for (int i = 0; i < m_OptionBtnArrary.Length; i++)
        {
            Color32 _color = m_OptionBtnArrary[i].color;
            _color = m_OptionBtnArrary[i].gameObject == _button.gameObject ? 
                new Color32(_color.r, _color.g, _color.b, 255) : new Color32(_color.r, _color.g, _color.b, 1);
            m_OptionBtnArrary[i].color = _color;
        }
    }

    private void OnOptionItemBeginDragCB(ButtonScript _button, PointerEventData _eventdata)
    {
        // These three forward a drag that starts on an option item to the scroll view, because the
        // item's own drag handlers take the events first.
        m_OptionScrollRect.OnBeginDrag(_eventdata);
    }

    private void OnOptionItemDragingCB(ButtonScript _button, PointerEventData _eventdata)
    {
        m_OptionScrollRect.OnDrag(_eventdata);
    }

    private void OnOptionItemDragEndCB(ButtonScript _button, PointerEventData _eventdata)
    {
        m_OptionScrollRect.OnEndDrag(_eventdata);
    }

    private void OnOptionItemClickCB(ButtonScript _button, PointerEventData _eventdata)
    {
        // The clicked object is the Bg child, so its parent is the key into m_OptionDataList.
        Transform _item = _button.transform.parent;
        if (!m_OptionDataList.ContainsKey(_item))
            return;
        // The sound plays for any known item, even when the loop below then rejects the click.
        BaseManager<GlobalPoolManager>.Instance.CreatAudioObject("SetAirAudio", 5f);
        int _index = -1;
        bool _hassame = false;
        // One pass over the slots does three things. It rejects the click when another entry with
        // the same config is placed. It finds and clears this entry's slot if the entry is placed.
        // Otherwise it remembers the first empty slot. Example: with slots [A, null, B, null,
        // null, null], a click on C of a new config gives _index 1, and a click on B clears slot
        // 2.
        for (int i = 0; i < m_SelectDataList.Length; i++)
        {
            if (m_SelectDataList[i] != null && m_SelectDataList[i].m_Data.Config == m_OptionDataList[_item].m_Data.Config &&
                m_SelectDataList[i] != m_OptionDataList[_item])
            {
                return;
            }

            if (m_SelectDataList[i] == m_OptionDataList[_item])
            {
                _index = i;
                m_SelectDataList[i] = null;
                _hassame = true;
                break;
            }
            
            if(m_SelectDataList[i] == null && _index < 0)
            {
                _index = i;
            }

            
        }

        if (_hassame)
        {
            // Deselect path. The slot's follow items are deactivated, not destroyed, and calling
            // OnCheckSameTypeAir with null turns UnLock off on every option of this config.
            foreach (var item in m_FollowItemGroup.GetChild(_index).GetComponentsInChildren<ReadyUIFollowItem>())
            {
                if (item.gameObject.activeSelf)
                    item.gameObject.SetActive(false);
            }

            _item.Find("Select").gameObject.SetActive(false);
            OnCheckSameTypeAir(null, m_OptionDataList[_item].m_Data.Config);
        }
        else
        {
            // _index stays -1 only when all six slots are full, and then the click does nothing.
            if(_index >= 0)
            {
                _item.Find("Select").gameObject.SetActive(true);
                // Turns UnLock on for the other options of this config, matching the rejection
                // rule in the loop above.
                OnCheckSameTypeAir(_item, m_OptionDataList[_item].m_Data.Config);
                m_SelectDataList[_index] = m_OptionDataList[_item];
                OnCreatFollowItem(_index, m_SelectDataList[_index].m_Data);
                // Spawns the select effect under the slot's Slot child and centres it there.
                GameObject _fx = BaseManager<GlobalPoolManager>.Instance.CreatObject("Prefabs/Fx/SelectFx",
                    m_FollowItemGroup.GetChild(_index).Find("Slot"), 5, true);
                _fx.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Takes a FollowAirItem from the pool into slot _index and binds it to that index and data.
    /// The stored Index is what the drag code later uses to find the item's home slot.
    /// </summary>
    private void OnCreatFollowItem(int _index, UnitData _data)
    {
        GameObject _item = BaseManager<GlobalPoolManager>.Instance.
            CreatObject("Prefabs/UI/ReadyUI/FollowAirItem", m_FollowItemGroup.GetChild(_index),-1, true);
        _item.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        _item.GetOrAddComponent<ReadyUIFollowItem>().SetData(_index, _data);
        // Drag handlers are attached only while the object has no ButtonScript, so an object that
        // already has one, as a reused pooled object may, is left as it is.
        if (_item.GetComponent<ButtonScript>() == null)
        {
            UIManager.SetButtonEventHandler(_item, EnumButtonEvent.OnDragStart, null, OnFollowItemBeginDrag);
            UIManager.SetButtonEventHandler(_item, EnumButtonEvent.OnDrag, null, OnFollowItemDrag);
            UIManager.SetButtonEventHandler(_item, EnumButtonEvent.OnDragEnd, null, OnFollowItemDragEnd);
        }
    }

    /// <summary>
    /// Walks every option item with the given config. With a selected transform, it turns UnLock on
    /// for all of them except that one; with null, it turns UnLock off for all of them.
    /// </summary>
    private void OnCheckSameTypeAir(Transform _selecttran, UnitDataConfig _config)
    {
        foreach (var item in m_OptionDataList.Keys)
        {
            if (m_OptionDataList[item].m_Data.Config == _config)
            {
                if (_selecttran != null && item == _selecttran)
                    continue;

                bool _active = _selecttran != null;
                item.Find("UnLock").gameObject.SetActive(_active);
            }
        }
    }

    private void OnFightBtnClickCB()
    {
        BaseManager<GlobalPoolManager>.Instance.CreatAudioObject("FightBtnAudio", 5f);
        // Keeps slot positions: empty slots stay null in the array, so index i in the message is
        // slot i.
        UnitData[] _datalist = new UnitData[m_SelectDataList.Length];
        for (int i = 0; i < _datalist.Length; i++)
        {
            _datalist[i] = m_SelectDataList[i] == null ? null : m_SelectDataList[i].m_Data;
            if (_datalist[i] != null)
            {
                Debug.Log(m_SelectDataList[i].m_Data.Config.ObjPath);
            }
        }

        // The screen closes before FightGame is sent, with the array as the message argument.
        BaseManager<UIManager>.Instance.OnCloseUI(EnumUIType.ReadyUI);
        BaseManager<MessageManager>.Instance.SenderNotification("FightGame", null, _datalist);
    }
    #endregion

    #region 拖拽分组飞机UI事件
    private void OnFollowItemBeginDrag(ButtonScript _button, PointerEventData _eventdata)
    {
        // Both start at the origin slot. m_CurFollowParent stays fixed for the whole drag, while
        // m_CurSelfParent follows the highlighted slot.
        m_CurFollowParent = _button.transform.parent;
        m_CurSelfParent = _button.transform.parent;
        // Reparented to the screen root and moved last so that it draws above all slots while
        // being dragged.
        _button.transform.parent = transform;
        _button.transform.SetAsLastSibling();
        // With no raycast target, the dragged item no longer blocks the pointer, so pointerEnter
        // in the later drag callbacks reports what lies beneath it.
        _button.GetComponent<Image>().raycastTarget = false;
    }

    private void OnFollowItemDrag(ButtonScript _button, PointerEventData _eventdata)
    {
        _button.DragSelf(null, null);

        // Each move updates the Select highlight and the swap preview from the object under the
        // pointer. Nothing changes while the pointer is over nothing or over the dragged item.
        if (_eventdata.pointerEnter != null && _eventdata.pointerEnter != _button.gameObject)
        {
            ReadyUIFollowItem _follow = _eventdata.pointerEnter.GetComponent<ReadyUIFollowItem>();
            if (_follow == null)
            {
                // The pointer is on an empty slot object, so the highlight moves to it. A preview
                // stays only if this is the previewed item's own slot, left empty by the preview.
                // For example, dragging from slot 0 over slot 2's item previews it into slot 0;
                // hovering slot 2 then keeps that preview, while hovering slot 4 sends the item
                // back to slot 2.
                if (_eventdata.pointerEnter.transform.parent == m_FollowItemGroup)
                {
                    m_CurSelfParent.Find("Select").gameObject.SetActive(false);
                    m_CurSelfParent = _eventdata.pointerEnter.transform;
                    m_CurSelfParent.Find("Select").gameObject.SetActive(true);
                    int _index = _eventdata.pointerEnter.transform.GetSiblingIndex();

                    if (m_CurChangeFollow != null)
                    {
                        ReadyUIFollowItem _curfollow = m_CurChangeFollow.GetComponent<ReadyUIFollowItem>();
                        if(_index != _curfollow.Index)
                        {
                            Debug.Log("Null");
                            OnReSetFollowPos(_curfollow);
                            m_CurChangeFollow = null;
                        }
                    }
                }
                return;
            }

            // The pointer is on a follow item, so any earlier preview goes back home first.
            // Hovering the preview itself, which now sits in the origin slot, only cancels it.
            if(m_CurChangeFollow != null)
            {
                ReadyUIFollowItem _curfollow = m_CurChangeFollow.GetComponent<ReadyUIFollowItem>();
                OnReSetFollowPos(_curfollow);
                if (_eventdata.pointerEnter.transform == m_CurChangeFollow)
                {
                    m_CurChangeFollow = null;
                    return;
                }
            }

            m_CurSelfParent.Find("Select").gameObject.SetActive(false);
            // The hovered item's slot is read before the item moves, so the highlight marks the
            // target slot.
            m_CurSelfParent = _follow.transform.parent;
            m_CurSelfParent.Find("Select").gameObject.SetActive(true);


            m_CurChangeFollow = _follow.transform;
            // The hovered item moves into the origin slot so the swap is shown before the drop.
            _follow.transform.parent = m_CurFollowParent;
            _follow.transform.localPosition = Vector3.zero;
        }
    }

    private void OnFollowItemDragEnd(ButtonScript _button, PointerEventData _eventdata)
    {
        BaseManager<GlobalPoolManager>.Instance.CreatAudioObject("SetAirAudio", 5f);
        ReadyUIFollowItem _self = _button.GetComponent<ReadyUIFollowItem>();
        ReadyUIFollowItem _follow = _eventdata.pointerEnter != null ? _eventdata.pointerEnter.GetComponent<ReadyUIFollowItem>() : null;

        // Dropping on another follow item swaps the two entries, and dropping on an empty slot
        // other than the origin moves the entry there. Any other drop changes no data.
        if (_eventdata.pointerEnter != null && _eventdata.pointerEnter != _button.gameObject)
        {
            if (_follow != null)
            {
                OnChangeFollowData(_follow, _self);
            }
            else
            {
                if (_eventdata.pointerEnter.transform.parent == m_FollowItemGroup &&
                    _eventdata.pointerEnter.transform != m_CurFollowParent)
                {
                    int _index = _eventdata.pointerEnter.transform.GetSiblingIndex();

                    if (m_CurChangeFollow != null)
                    {
                        ReadyUIFollowItem _curfollow = m_CurChangeFollow.GetComponent<ReadyUIFollowItem>();
                        // This slot is the previewed item's home, emptied by the preview, so the
                        // drop completes the previewed swap.
                        if (_index == _curfollow.Index)
                        {
                            OnChangeFollowData(_curfollow, _self);
                        }
                        else
                        {
                            _curfollow.transform.parent = m_FollowItemGroup.GetChild(_curfollow.Index);
                            _curfollow.transform.localPosition = Vector3.zero;
                            // Moves the entry, shared with its option item, to the target index
                            // and clears the source; the source item itself is hidden below.
                            m_SelectDataList[_index] = m_SelectDataList[_self.Index];
                            m_SelectDataList[_self.Index] = null;
                            OnCreatFollowItem(_index, m_SelectDataList[_index].m_Data);
                            _button.gameObject.SetActive(false);
                        }
                        
                    }
                    else
                    {
                        // Same move as in the branch above, but with no preview to put back first.
                        m_SelectDataList[_index] = m_SelectDataList[_self.Index];
                        m_SelectDataList[_self.Index] = null;
                        OnCreatFollowItem(_index, m_SelectDataList[_index].m_Data);
                        _button.gameObject.SetActive(false);
                    }
                }
            }
        }

        // This cleanup runs for every drop. The dragged object returns to its origin slot whether
        // it kept, swapped or handed off its data, and all drag state is cleared for the next
        // drag.
        _button.GetComponent<Image>().raycastTarget = true;
        _button.transform.parent = m_CurFollowParent;
        _button.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        m_CurSelfParent.Find("Select").gameObject.SetActive(false);
        // A preview still pending (dropped outside any slot) goes back to its own slot.
        if (m_CurChangeFollow != null)
        {
            OnReSetFollowPos(m_CurChangeFollow.GetComponent<ReadyUIFollowItem>());
        }
        m_CurSelfParent = null;
        m_CurFollowParent = null;
        m_CurChangeFollow = null;
    }

    /// <summary>
    /// Swaps the entries at the two items' indexes, then rebinds each item to its own unchanged
    /// index, so the objects stay in their slots and only their content changes. For example, self
    /// at 0 holding A and target at 3 holding B end with slot 0 showing B and slot 3 showing A.
    /// OnReSetFollowPos also takes a previewed target back from the origin slot.
    /// </summary>
    private void OnChangeFollowData(ReadyUIFollowItem _target, ReadyUIFollowItem _self)
    {
        int _tindex = _target.Index;
        int _sindex = _self.Index;

        // The entries swap, not their data: each is shared with its option item.
        AirOptionData _odata = m_SelectDataList[_tindex];
        m_SelectDataList[_tindex] = m_SelectDataList[_sindex];
        m_SelectDataList[_sindex] = _odata;

        _target.SetData(_tindex, m_SelectDataList[_tindex].m_Data);
        OnReSetFollowPos(_target);

        _self.SetData(_sindex, m_SelectDataList[_self.Index].m_Data);
        OnReSetFollowPos(_self);
    }

    /// <summary>
    /// Puts an item back under the slot matching its Index, centred.
    /// </summary>
    private void OnReSetFollowPos(ReadyUIFollowItem _item)
    {
        
        _item.transform.parent = m_FollowItemGroup.GetChild(_item.Index);
        _item.transform.localPosition = Vector3.zero;
    }
    #endregion

    /// <summary>
    /// 可选飞机数据
    /// </summary>
    protected class AirOptionData
    {
        public Transform m_Item;
        public UnitData m_Data;

        public AirOptionData(Transform _tran, UnitData _data)
        {
            m_Item = _tran;
            m_Data = _data;
        }
    }
}
