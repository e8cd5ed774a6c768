/*
 * Checks the ready screen, where owned planes are picked into six slots before a fight. It checks
 * the list of owned planes and the main plane's level, picking and unpicking, and the refusal of a
 * second plane of a picked type or a seventh pick. It also checks dragging slots to move or swap
 * them, tabs and list scrolling, and buttons that are switched off. SlotIcon reads the icon sprite
 * name in a slot counted from 0, while the group names start at 1. FightArray listens for the
 * FightGame message, clicks the fight button and returns the slot array that message carried.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

/// <summary>
/// The ready screen.
/// </summary>
public class ReadyUITests : GameTest
{
    private static string Text(string _path)
    {
        return Find(_path).GetComponent<TextMeshProUGUI>().text;
    }

    private static string SlotIcon(int _slot)
    {
        return Find(Slots + "Group_" + (_slot + 1) + "/FollowAirItem(Clone)/Ico").GetComponent<Image>().sprite.name;
    }

    private UnitData[] FightArray()
    {
        UnitData[] sent = null;
        // The handler captures the array sent with FightGame; it stays null if the click sends no
        // such message.
        BaseManager<MessageManager>.Instance.AddNotification("FightGame", n => sent = (UnitData[])n.Content);
        Run("click " + Ready + "FightBtn");
        return sent;
    }

    [Fact]
    public void BootShowsTheReadyScreen()
    {
        SaveData save = Scene.m_SaveData;
        Transform content = Find(Ready + "OptionGroup/ItemGroup/Viewport/Content").transform;
        Assert.Equal(save.m_FollowDatas.Count, content.childCount);
        for (int i = 0; i < save.m_FollowDatas.Count; i++)
        {
            Assert.Equal(save.m_FollowDatas[i].Level.ToString(), Text(Item(i) + "/Level"));
            Assert.Equal(save.m_FollowDatas[i].Config.AirIco, Find(Item(i) + "/Ico").GetComponent<Image>().sprite);
            Transform stars = Find(Item(i) + "/StartLevelGroup").transform;
            // Each list item must show its saved level, its icon, and as many active stars as its
            // saved star level.
            Assert.Equal(save.m_FollowDatas[i].StartLevel, stars.Cast<Transform>().Count(s => s.gameObject.activeSelf));
        }
        Assert.Equal("12", Text(Ready + "MainAir/LevelGroup/Level"));
        AudioSource bgm = Find("GameManager/PoolAudio/ReadyUIBGM").GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.Contains("[audio] ReadyUIBGM (loop)", Log);
    }

    [Fact]
    public void PickFillsTheFirstEmptySlotAndASecondClickEmptiesIt()
    {
        // Items 0 and 2 fill slots 1 and 2 in pick order.
        Pick(0, 2);
        Assert.Equal("FollowAir_1", SlotIcon(0));
        Assert.Equal("FollowAir_2", SlotIcon(1));
        Assert.True(Find(Slots + "Group_1/Slot/SelectFx(Clone)").activeSelf);
        Assert.True(Find(Item(0) + "/Select").activeSelf);
        // Item 1, a plane of item 0's type, shows UnLock only while item 0 is picked.
        Assert.True(Find(Item(1) + "/UnLock").activeSelf);
        Assert.False(Find(Item(0) + "/UnLock").activeSelf);

        Pick(0);
        Assert.False(Find(Slots + "Group_1/FollowAirItem(Clone)").activeSelf);
        Assert.False(Find(Item(0) + "/Select").activeSelf);
        Assert.False(Find(Item(1) + "/UnLock").activeSelf);
        Pick(3);
        // After slot 1 is emptied, the next pick fills that first empty slot rather than going to
        // the end.
        Assert.Equal("FollowAir_3", SlotIcon(0));
    }

    [Fact]
    public void ASecondPlaneOfAPickedTypeAndASeventhPickAreRefused()
    {
        Pick(0, 1);
        // The refused pick leaves slot 2 without a plane and item 1 unselected.
        Assert.Throws<System.ArgumentException>(() => Find(Slots + "Group_2/FollowAirItem(Clone)"));
        Assert.False(Find(Item(1) + "/Select").activeSelf);

        Pick(2, 3, 4, 5, 6, 7);
        Assert.False(Find(Item(7) + "/Select").activeSelf);
        UnitData[] sent = FightArray();
        // Items 2 to 6 fill the five remaining slots, so item 7 is refused; the sent levels follow
        // slot order, with item 0's 5 first.
        Assert.Equal(new[] { 5, 3, 7, 4, 6, 2 }, sent.Select(d => d.Level));
    }

    [Fact]
    public void DraggingASlotOntoAnEmptySlotMovesItAndOntoAFilledOneSwaps()
    {
        Pick(0, 2, 3);
        // A drag that ends on the fight button leaves both slots as they were.
        Run("drag " + Slots + "Group_1/FollowAirItem(Clone) " + Slots + "Group_2/FollowAirItem(Clone) " + Ready + "FightBtn");
        Assert.Equal("FollowAir_1", SlotIcon(0));
        Assert.Equal("FollowAir_2", SlotIcon(1));

        // Dropping the plane on empty slot 5 moves it there and empties slot 1.
        Run("drag " + Slots + "Group_1/FollowAirItem(Clone) " + Slots + "Group_5");
        Assert.False(Find(Slots + "Group_1/FollowAirItem(Clone)").activeSelf);
        Assert.Equal("FollowAir_1", SlotIcon(4));

        // Dropping the plane on a filled slot swaps the two, and no Select mark is left on slot 3.
        Run("drag " + Slots + "Group_2/FollowAirItem(Clone) " + Slots + "Group_3/FollowAirItem(Clone)");
        Assert.Equal("FollowAir_3", SlotIcon(1));
        Assert.Equal("FollowAir_2", SlotIcon(2));
        Assert.False(Find(Slots + "Group_3/Select").activeSelf);

        Pick(2, 0);
        Assert.False(Find(Slots + "Group_3/FollowAirItem(Clone)").activeSelf);
        Assert.Equal("FollowAir_3", SlotIcon(1));
        Assert.False(Find(Slots + "Group_5/FollowAirItem(Clone)").activeSelf);
        UnitData[] sent = FightArray();
        // Unpicking items 2 and 0 empties slots 3 and 5, leaving item 3's level-7 plane in slot 2;
        // empty slots are sent as null.
        Assert.Equal(new int?[] { null, 7, null, null, null, null }, sent.Select(d => d?.Level));
    }

    [Fact]
    public void TabClickLightsThatTabAndDraggingAnItemScrollsTheList()
    {
        string tabs = Ready + "OptionGroup/OptionBtnGroup/";
        Run("click " + tabs + "LevelBtn");
        // Only the clicked tab is opaque, with alpha 255; the others have alpha 1.
        Assert.Equal(new byte[] { 1, 1, 255 }, new[] { "AllBtn", "AirBtn", "LevelBtn" }.Select(t => ((Color32)Find(tabs + t).GetComponent<Image>().color).a));

        RectTransform content = (RectTransform)Find(Ready + "OptionGroup/ItemGroup/Viewport/Content").transform;
        Vector2 delta = Find(Ready + "FightBtn").transform.position - Find(Item(2) + "/Bg").transform.position;
        Run("drag " + Item(2) + "/Bg " + Ready + "FightBtn");
        // Dragging a list item scrolls the content by the horizontal drag distance only and does
        // not select the item.
        Assert.Equal(new Vector2(delta.x, 0), content.anchoredPosition);
        Assert.False(Find(Item(2) + "/Select").activeSelf);
    }

    [Fact]
    public void AnInactiveButtonIgnoresClicks()
    {
        // With the button's events switched off, the click picks nothing.
        UIManager.SetButtonEventActiveState(Find(Item(0) + "/Bg"), false);
        Pick(0);
        Assert.False(Find(Item(0) + "/Select").activeSelf);
    }
}
