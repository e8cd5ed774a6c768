/*
 * Plays fights to their end. It checks that clearing waves brings the boss with its warning and
 * boss screen. It checks the arrow that points at an off-screen boss. It checks that victory and
 * defeat lead through their result screens back to the ready screen, and it checks pausing and
 * replaying. UI reads the current screen of a type from UIManager, and a null result counts as
 * that screen being closed. BringTheBoss kills the front monster four times and returns the single
 * boss then in m_MonsterList.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Waves and the boss, victory, defeat, pause and replay.
/// </summary>
public class EndTests : GameTest
{
    private const string GameUIPath = Canvas + "GameUI(Clone)/";

    private static T UI<T>(EnumUIType _type) where T : BaseUI
    {
        return BaseManager<UIManager>.Instance.OnGetUI<T>(_type);
    }

    private static MonsterSprite BringTheBoss()
    {
        for (int i = 0; i < 4; i++)
        {
            Scene.m_MonsterList[0].KillSelf();
        }
        // Single throws if there is no boss or more than one.
        return Scene.m_MonsterList.Single(m => m.m_IsBoss);
    }

    [Fact]
    public void WavesFollowAndTheBossComesWithItsScreenAndTakesTheRestWithIt()
    {
        Fight(0);
        Scene.m_MonsterList[0].KillSelf();
        // One death brings the next wave: 2 remaining plus 3 new makes 5.
        Assert.Equal(2 + 3, Scene.m_MonsterList.Count);
        Assert.Null(UI<BossUI>(EnumUIType.BossUI));

        MonsterSprite boss = BringTheBoss();
        Assert.Contains("[audio] BossAppearAudio", Log);
        Assert.Equal("Trigger", Find(GameUIPath + "BossWarnning").GetComponent<Animator>().LastTrigger);
        RectTransform entity = (RectTransform)Find(Canvas + "BossUI(Clone)/Entity").transform;
        // The boss screen starts transparent; after 0.6 s it is at its shown position and fully
        // opaque.
        Assert.Equal(0, entity.GetComponent<CanvasGroup>().alpha);
        Run("wait 0.6");
        Assert.Equal(new Vector2(0, 749), entity.anchoredPosition);
        Assert.Equal(1, entity.GetComponent<CanvasGroup>().alpha);
        boss.Damage(30);
        // A 30-point hit leaving a full bar at 0.8 means the boss bar is out of 150.
        Assert.Equal(0.8f, entity.Find("HP").GetComponent<Image>().fillAmount, 3);

        boss.KillSelf();
        // The boss's death takes every other monster with it.
        Assert.Empty(Scene.m_MonsterList);
        Run("wait 0.6");
        Assert.Null(UI<BossUI>(EnumUIType.BossUI));
        // The kept entity reference still shows where the hide motion left it after the screen
        // closed.
        Assert.Equal(new Vector2(0, 971), entity.anchoredPosition);
    }

    [Fact]
    public void TheBossArrowShowsOnlyWhileTheBossIsActiveAndOutOfView()
    {
        Fight(0);
        MonsterSprite boss = BringTheBoss();
        Transform tips = Find(GameUIPath + "BossTips").transform;
        Run("wait 0.1");
        Assert.True(tips.gameObject.activeSelf);
        // Just after it spawns, the boss is out of view, so the arrow shows with a positive y.
        Assert.True(((RectTransform)tips).anchoredPosition.y > 0);

        // One unit ahead of the player the boss is in view, so the arrow hides.
        boss.Tran.position = Scene.m_Player.Tran.position + new Vector3(0, 0, 1);
        Run("wait 0.1");
        Assert.False(tips.gameObject.activeSelf);

        boss.Tran.position = Scene.m_Player.Tran.position + new Vector3(3, 0, 0);
        Run("wait 0.1");
        Assert.True(tips.gameObject.activeSelf);
        // With the boss three units to the player's +x, the arrow turns to between 260 and 280
        // degrees about z and sits right of centre.
        Assert.InRange(tips.eulerAngles.z, 260, 280);
        Assert.True(((RectTransform)tips).anchoredPosition.x > 0);

        boss.KillSelf();
        Run("wait 0.1");
        Assert.False(tips.gameObject.activeSelf);
    }

    [Fact]
    public void TheLastDeathStopsThePlayerAndTheResultsLeadBackToTheReadyScreen()
    {
        Fight(0);
        // Kills the front monster until the list is empty; each death may bring the next wave or
        // the boss.
        while (Scene.m_MonsterList.Count > 0)
        {
            Scene.m_MonsterList[0].KillSelf();
        }
        Vector3 at = Scene.m_Player.Tran.position;
        Run("wait 1");
        // After the last death the player stops moving, and no shot from the player's side
        // remains.
        Assert.Equal(at, Scene.m_Player.Tran.position);
        Assert.DoesNotContain(Scene.m_SkillList, s => s.LauncherType != EnumSpriteType.Monster);
        Run("wait 3.9");
        // The results screen is still absent at 4.9 s and present by 5.1 s, and the game is then
        // paused.
        Assert.Null(UI<SettlementUI>(EnumUIType.SettlementUI));
        Run("wait 0.2");
        Assert.NotNull(UI<SettlementUI>(EnumUIType.SettlementUI));
        Assert.True(Scene.m_GamePause);
        Assert.Contains("[audio] VictoryAudio", Log);

        Run("click " + Canvas + "SettlementUI(Clone)/NextLevelBtn");
        // A click straight away is ignored; after a second the same button closes the results,
        // opens the ready screen and unpauses.
        Assert.NotNull(UI<SettlementUI>(EnumUIType.SettlementUI));
        Run("wait 1", "click " + Canvas + "SettlementUI(Clone)/NextLevelBtn");
        Assert.Null(UI<SettlementUI>(EnumUIType.SettlementUI));
        Assert.NotNull(UI<ReadyUI>(EnumUIType.ReadyUI));
        Assert.False(Scene.m_GamePause);
    }

    [Fact]
    public void ThePlayersDeathBlowsUpTheEscortsAndTheFailScreenLeadsBack()
    {
        // Two planes are picked so the first two escorts hold planes.
        Fight(0, 2);
        Vector3 monster = Scene.m_MonsterList[0].Tran.position;
        Scene.m_Player.KillSelf();
        Assert.True(Scene.m_GamePause);
        Run("wait 0.35");
        // While paused, the escorts die in order, the first by 0.35 s and the second by 0.65 s,
        // and the third escort is still alive at that point.
        Assert.Equal(new[] { true, false }, Scene.m_FollowList.Take(2).Select(f => f.IsDead()));
        Run("wait 0.3");
        Assert.Equal(new[] { true, true, false }, Scene.m_FollowList.Take(3).Select(f => f.IsDead()));
        // The monster has not moved since the player died.
        Assert.Equal(monster, Scene.m_MonsterList[0].Tran.position);
        Run("wait 0.8");
        Assert.NotNull(UI<FailUI>(EnumUIType.FailUI));
        Assert.Contains("[audio] FailUIBGM", Log);

        Run("click " + Canvas + "FailUI(Clone)/Mask");
        // The first click on the mask is ignored; only a click after a wait returns to the ready
        // screen.
        Assert.NotNull(UI<FailUI>(EnumUIType.FailUI));
        Run("wait 1", "click " + Canvas + "FailUI(Clone)/Mask");
        Assert.Null(UI<FailUI>(EnumUIType.FailUI));
        Assert.NotNull(UI<ReadyUI>(EnumUIType.ReadyUI));
    }

    [Fact]
    public void PauseFreezesTheFightAndReplayClearsItForACleanNewOne()
    {
        Fight(0);
        // Pausing after a second catches shots in flight; their positions and the player's must be
        // unchanged a second later.
        Run("wait 1", "click " + GameUIPath + "TopGroup/PauseBtn");
        Vector3[] before = Scene.m_SkillList.Select(s => s.transform.position).Append(Scene.m_Player.Tran.position).ToArray();
        Run("wait 1");
        Assert.Equal(before, Scene.m_SkillList.Select(s => s.transform.position).Append(Scene.m_Player.Tran.position));

        GameObject player = Scene.m_Player.Obj;
        // RePlayBtn tears the fight down completely before the ready screen returns.
        Run("click " + Canvas + "PauseUI(Clone)/RePlayBtn");
        Assert.Null(Scene.m_Player);
        Assert.Empty(Scene.m_FollowList);
        Assert.Empty(Scene.m_MonsterList);
        Assert.Empty(Scene.m_SkillList);
        Assert.False(player.activeSelf);
        Assert.Null(UI<GameUI>(EnumUIType.GameUI));
        Assert.Null(UI<PauseUI>(EnumUIType.PauseUI));
        Assert.NotNull(UI<ReadyUI>(EnumUIType.ReadyUI));

        // The log length is saved before the new fight, so HitAudio is looked for only in output
        // written after the replay.
        int replayed = Log.Length;
        Fight(2);
        Run("wait 3");
        // The replayed fight has six escorts, the same count as a fresh fight.
        Assert.Equal(6, Scene.m_FollowList.Count);
        Assert.Contains("[audio] HitAudio", Log.Substring(replayed));
        Assert.DoesNotContain("Exception", Log);
        Assert.DoesNotContain("Error", Log);
    }
}
