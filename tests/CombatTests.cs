/*
 * Drives whole fights and checks combat: damage and kills on both sides, which units a bullet or
 * laser may hit, how tracking and spread shots aim, skill cooldowns, monster chase and attack, and
 * how HP bars follow damage and heals. Most tests start from Setup, which opens a fight, stops
 * player control, clears the live shots and parks every monster at a far point. Place then puts
 * chosen monsters back so only the units under test act. Shots advances the world one frame at a
 * time and records when new skill objects appear, and the cooldown test turns those times into
 * gaps between shots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Skills, hits, monster states, HP bars and deaths.
/// </summary>
public class CombatTests : GameTest
{
    /// <summary>
    /// Height given to every unit these tests move, so only x and z change.
    /// </summary>
    private const float Y = GameDefaultData.DefaultYOffset;

    private static SkillDataConfig Skill(string _name)
    {
        // Tests compare shot.Config with the result using ==, which for UnityEngine objects is an
        // identity check on the loaded asset.
        return (SkillDataConfig)Resources.Load("Data/Config/SkillConfig/" + _name);
    }

    private static float Fill(string _path)
    {
        return Find(_path).GetComponent<Image>().fillAmount;
    }

    /// <summary>
    /// A fight with the player held and silent, as after a victory, its shots cleared and the
    /// monsters sent far off.
    /// </summary>
    private static PlayerSprite Setup(params int[] _items)
    {
        Fight(_items);
        Scene.m_Player.m_CanController = false;
        // Runs 0.1 s before clearing, so shots fired in the opening frames are already in
        // m_SkillList when it is cleared.
        Run("wait 0.1");
        // ToList makes a copy, and the loop walks that copy, so shots can be removed from
        // m_SkillList while the loop runs.
        Scene.m_SkillList.ToList().ForEach(Scene.RemoveSkill);
        // Sends every monster to (50, Y, 50), far from the player's start near (0, -4), so no test
        // begins with a monster beside the player.
        Scene.m_MonsterList.ForEach(m => m.Tran.position = new Vector3(50, Y, 50));
        return Scene.m_Player;
    }

    private static MonsterSprite Place(int _index, float _x, float _z)
    {
        // Indices follow m_MonsterList, which shrinks as monsters die, so the same index can later
        // name another monster.
        MonsterSprite monster = Scene.m_MonsterList[_index];
        monster.Tran.position = new Vector3(_x, Y, _z);
        return monster;
    }

    /// <summary>
    /// Runs frame by frame and gives the times at which new shots of these skills appear.
    /// </summary>
    private static List<(SkillDataConfig, float)> Shots(float _seconds, params string[] _skills)
    {
        List<(SkillDataConfig, float)> shots = new List<(SkillDataConfig, float)>();
        // Shots alive when the scan starts are marked as seen, so only skills created during the
        // run are recorded.
        HashSet<SkillBaseController> seen = new HashSet<SkillBaseController>(Scene.m_SkillList);
        // Time.time is read after each frame, so the loop ends on the first frame at or past the
        // start time plus the given seconds.
        for (float end = Time.time + _seconds; Time.time < end;)
        {
            World.Frame();
            // seen.Add is true only the first time a shot is met, so each new shot passes once;
            // ToList takes the new ones before they are checked.
            foreach (SkillBaseController shot in Scene.m_SkillList.Where(seen.Add).ToList())
            {
                // A volley that spawns several shots of one config in the same frame is recorded
                // once, because the pair of config and time is checked for duplicates.
                if (_skills.Any(n => Skill(n) == shot.Config) && !shots.Contains((shot.Config, Time.time)))
                {
                    shots.Add((shot.Config, Time.time));
                }
            }
        }
        return shots;
    }

    [Fact]
    public void AFightLeftRunningHitsBothSidesAndKills()
    {
        // Fight(0) picks only the first owned plane, and the fight is left under player control
        // for three seconds.
        Fight(0);
        // Monster 1 is kept in a variable so its death can still be checked after it leaves
        // m_MonsterList.
        MonsterSprite first = Scene.m_MonsterList[1];
        Run("wait 3");
        Assert.True(Scene.m_Player.GetProperty(EnumPropertyType.HP) < 100);
        // The player's bar fill must equal HP divided by 100; for example, 80 HP gives 0.8.
        Assert.Equal(Scene.m_Player.GetProperty(EnumPropertyType.HP) / 100, Fill(Canvas + "GameUI(Clone)/TopGroup/PlayerHP/HPGroup/HP"));
        Assert.True(first.IsDead() && !Scene.m_MonsterList.Contains(first));
        Assert.True(Find("GameManager/PoolObject/AircraftBomb(Clone)").activeSelf);
        // Every rigidbody under the fracture effect must be non-kinematic and moved off its local
        // origin, meaning the pieces were released and have moved.
        Assert.All(Find("GameManager/PoolObject/FractureFx(Clone)").GetComponentsInChildren<Rigidbody>(), r => Assert.True(!r.isKinematic && r.transform.localPosition != Vector3.zero));
        Assert.Contains("[audio] Grenade_Bomb", Log);
        Assert.Contains("[audio] MonsterDeadAudio", Log);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void ABulletPassesItsOwnSideAndUndamageableEscorts()
    {
        PlayerSprite player = Setup(0);
        MonsterSprite between = Place(1, 0, -5.5f);
        // Monster 0 at z -6.2 fires past monster 1 at -5.5. The first escort must take the damage,
        // while the player, the monster in between and the escorts in unfilled slots stay
        // untouched.
        Place(0, 0, -6.2f);
        Run("wait 2.5");
        Assert.True(Scene.m_FollowList[0].GetProperty(EnumPropertyType.HP) < 45);
        Assert.Equal(100, player.GetProperty(EnumPropertyType.HP));
        Assert.Equal(50, between.GetProperty(EnumPropertyType.HP));
        Assert.DoesNotContain(Scene.m_FollowList.Skip(1), f => f.IsDead());
    }

    [Fact]
    public void ALaserHitsEachUnitInsideOnceAndNoneThatLeftBeforeItsAttack()
    {
        Setup(0);
        FollowSprite escort = Scene.m_FollowList[0];
        // Both monsters stand in the laser's path at z -2 and -2.8. The second is sent far away
        // 0.2 s after the laser is created, before it deals damage.
        MonsterSprite stays = Place(0, 0, -2), leaves = Place(1, 0, -2.8f);
        CreatSkill.CreatSkillObj(escort, Skill("FollowLaser"), escort.m_ShotPoint.position, escort.Entity.eulerAngles);
        Run("wait 0.2");
        leaves.Tran.position = new Vector3(50, Y, 50);
        Run("wait 1");
        // A fall from 50 to 35 is a single loss of 15, so a laser lasting over a second hits each
        // unit inside only once.
        Assert.Equal(35, stays.GetProperty(EnumPropertyType.HP));
        Assert.Equal(50, leaves.GetProperty(EnumPropertyType.HP));
        // After 1.2 s the laser has left m_SkillList.
        Assert.DoesNotContain(Scene.m_SkillList, s => s is LaserController);
    }

    [Fact]
    public void TrackingBulletsTurnToTheNearestMonsterWithinTenAndDelayedOnesAfterASecond()
    {
        PlayerSprite player = Setup(0);
        Place(0, -1.5f, -2);
        // From the player near (0, -4), monster 0 is 2.5 away and monster 1 about 3.2, so the
        // tracking shots must bend toward negative x.
        Place(1, 2, -1.5f);
        CreatSkill.CreatSkillObj(player, Skill("FollowTrack"), player.m_ShotPoint.position, player.Entity.eulerAngles);
        CreatSkill.CreatSkillObj(player, Skill("FollowDelayTrack"), player.m_ShotPoint.position, player.Entity.eulerAngles);
        Run("wait 0.3");
        Transform track = Scene.m_SkillList.First(s => s.Config == Skill("FollowTrack")).transform;
        Transform delayed = Scene.m_SkillList.First(s => s.Config == Skill("FollowDelayTrack")).transform;
        Assert.True(track.forward.x < -0.1f);
        Run("wait 0.5");
        // At 0.8 s, before its one-second delay ends, the delayed shot's heading must still match
        // this fixed value; by 1.3 s it has turned toward monster 0.
        Assert.Equal(-0.342f, delayed.forward.x, 3);
        Run("wait 0.5");
        Assert.True(delayed.forward.x < -0.5f);

        Place(0, -11, -3.9f);
        // Both monsters are now about 11 from the player, beyond the ten-unit reach, so a new
        // tracking shot keeps flying straight forward.
        Place(1, 11, -3.9f);
        CreatSkill.CreatSkillObj(player, Skill("FollowTrack"), player.m_ShotPoint.position, player.Entity.eulerAngles);
        Run("wait 0.3");
        Assert.Equal(Vector3.forward, Scene.m_SkillList.Last(s => s.Config == Skill("FollowTrack")).transform.forward);
    }

    [Fact]
    public void ASpreadFansItsVolleysFromTheLeastToTheGreatestAngle()
    {
        PlayerSprite player = Setup(0);
        CreatSkill.CreatSkillObj(player, Skill("BossSpread"), player.m_ShotPoint.position, player.Entity.eulerAngles);
        Run("wait 0.3");
        // The yaw of each shot is rounded and read in m_SkillList order. eulerAngles reports 0 to
        // 360, so 330 stands for -30, and the order -30, 0, 30 runs from least to greatest.
        IEnumerable<float> angles = Scene.m_SkillList.Where(s => s.Config == Skill("BossSpread")).Select(s => System.MathF.Round(s.transform.eulerAngles.y));
        Assert.Equal(new float[] { 330, 0, 30 }, angles);
    }

    [Fact]
    public void SkillsWaitForTheirCooldownAndTheSharedOneOnlyBetweenDifferentSkills()
    {
        Setup(0);
        // At z -1.9 the monster is close enough to attack, so its MonsterLine fires whenever its
        // cooldown allows.
        Place(0, 0, -1.9f);
        List<float> shots = Shots(3.2f, "MonsterLine").Select(s => s.Item2).ToList();
        Assert.Equal(3, shots.Count);
        // Zip pairs each shot with the one before it, and each gap must lie between 1 and 1.05 s.
        Assert.All(shots.Skip(1).Zip(shots), p => Assert.InRange(p.First - p.Second, 1f, 1.05f));

        // Four deaths at index 0 clear the early waves so the boss appears, as BringTheBoss does
        // in the end tests.
        for (int i = 0; i < 4; i++)
        {
            Scene.m_MonsterList[0].KillSelf();
        }
        MonsterSprite boss = Scene.m_MonsterList.Single(m => m.m_IsBoss);
        // Every monster, the boss included, is parked far away, and then only the boss is brought
        // to z -1.9.
        Scene.m_MonsterList.ForEach(m => m.Tran.position = new Vector3(50, Y, 50));
        boss.Tran.position = new Vector3(0, Y, -1.9f);
        // Takes the first shot time of each boss skill; the gap is checked as an absolute value,
        // so either skill may fire first.
        List<float> firsts = Shots(1, "BossLaser", "BossSpread").GroupBy(s => s.Item1).Select(g => g.First().Item2).ToList();
        Assert.Equal(2, firsts.Count);
        // The two different skills start 0.45 to 0.56 s apart, so the second waits on the shared
        // cooldown.
        Assert.InRange(Mathf.Abs(firsts[1] - firsts[0]), 0.45f, 0.56f);
    }

    [Fact]
    public void AMonsterChasesUntilInRangeAttacksThereAndChasesAgainOnceOut()
    {
        PlayerSprite player = Setup(0);
        // Starting at the origin, the monster is about 4 from the player near z -4.
        MonsterSprite monster = Place(1, 0, 0);
        Run("wait 3");
        // The chase ends between 2.45 and 2.51 from the player, which is the range where it stops
        // and attacks.
        Assert.InRange(Vector3.Distance(monster.Tran.position, player.Tran.position), 2.45f, 2.51f);
        // Placed at z -2.4, inside that range, the monster must hold still for a second while the
        // player loses HP.
        Vector3 held = monster.Tran.position = new Vector3(0, Y, -2.4f);
        Run("wait 1");
        Assert.Equal(held, monster.Tran.position);
        Assert.True(player.GetProperty(EnumPropertyType.HP) < 100);

        // At z 1 the monster is out of range again; after 0.5 s its z lies between 0.7 and 0.8, so
        // it has moved back toward the player.
        monster.Tran.position = new Vector3(0, Y, 1);
        Run("wait 0.5");
        Assert.InRange(monster.Tran.position.z, 0.7f, 0.8f);
    }

    [Fact]
    public void LightBarsTrailOnDamageAndSnapOnHeal()
    {
        PlayerSprite player = Setup(0);
        MonsterSprite monster = Scene.m_MonsterList[0];
        Transform hpui = monster.Entity.Find("HeadPoint/MonsterHPUI(Clone)");
        Image[] bars =
        {
            Find(Canvas + "GameUI(Clone)/TopGroup/PlayerHP/HPGroup/HP").GetComponent<Image>(),
            hpui.Find("Canvas/HPUI/HP").GetComponent<Image>(),
        };
        Image[] lights = { bars[0].transform.parent.Find("Light").GetComponent<Image>(), hpui.Find("Canvas/HPUI/Light").GetComponent<Image>() };
        player.Damage(20);
        monster.Damage(10);
        // Damage sets the HP bars at once: 80 of 100 and 40 of 50 both give 0.8, while the light
        // bars stay full.
        Assert.All(bars, b => Assert.Equal(0.8f, b.fillAmount, 3));
        Assert.All(lights, l => Assert.Equal(1, l.fillAmount));
        Run("wait 0.1");
        // At 0.1 s the light bars are falling but not yet at 0.8; by 0.4 s they have reached it.
        Assert.All(lights, l => Assert.InRange(l.fillAmount, 0.81f, 0.99f));
        Run("wait 0.3");
        Assert.All(lights, l => Assert.Equal(0.8f, l.fillAmount, 3));

        // A heal through the FriendlyRefreshHP message and a direct UpdateHP on the monster's bar
        // must set both the HP and light bars to 1 at once, with no trail.
        BaseManager<MessageManager>.Instance.SenderNotification("FriendlyRefreshHP", 0, new float[] { 100, 100 });
        hpui.GetComponent<MonsterHPUI>().UpdateHP(50, 50);
        Assert.All(bars.Concat(lights), b => Assert.Equal(1, b.fillAmount));
    }
}
