/*
 * Checks the fight as it starts and as it is steered. This covers which screens and level objects
 * appear and where the player, escorts and monsters stand. It also covers keyboard and touch
 * steering with escorts trailing in order, the camera bound, and the death at the edge of the play
 * area. Near compares positions within a distance tolerance, 0.05 by default, and names both
 * vectors when it fails.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starting the fight and steering.
/// </summary>
public class FightTests : GameTest
{
    private static void Near(Vector3 _expected, Vector3 _actual, float _tolerance = 0.05f)
    {
        Assert.True(Vector3.Distance(_expected, _actual) < _tolerance, "expected " + _expected + ", got " + _actual);
    }

    [Fact]
    public void FightBuildsTheLevel()
    {
        Fight(0, 2);
        Assert.Null(BaseManager<UIManager>.Instance.OnGetUI<ReadyUI>(EnumUIType.ReadyUI));
        // Find throws ArgumentException for a path that no longer exists, so the ready screen is
        // gone.
        Assert.Throws<System.ArgumentException>(() => Find(Ready));
        Assert.NotNull(BaseManager<UIManager>.Instance.OnGetUI<GameUI>(EnumUIType.GameUI));
        Assert.True(Find("GameManager/PoolObject/Level_1(Clone)").activeSelf);
        Near(new Vector3(0, 3.54f, -4), Scene.m_Player.Tran.position);

        Assert.Equal(6, Scene.m_FollowList.Count);
        // Only the first two escorts, filled by the two picks, can be damaged; the third shows its
        // empty slot, no plane model and a grey icon.
        Assert.Equal(new[] { true, true, false, false, false, false }, Scene.m_FollowList.Select(f => f.CanBeDamage()));
        Assert.True(Scene.m_FollowList[2].Entity.Find("Slot").gameObject.activeSelf);
        Assert.False(Scene.m_FollowList[2].Entity.Find("Render").gameObject.activeSelf);
        Assert.Equal(Color.gray, Find(Canvas + "GameUI(Clone)/TopGroup/FollowHP_3/Ico").GetComponent<Image>().color);
        Assert.Equal(1, Find(Canvas + "GameUI(Clone)/TopGroup/FollowHP_1/HPGroup/HP").GetComponent<Image>().fillAmount);

        // The first three monsters stand at x -3, 0 and 3 on the z = 0 line, in list order.
        Vector3[] corners = { new Vector3(-3, 3.54f, 0), new Vector3(0, 3.54f, 0), new Vector3(3, 3.54f, 0) };
        Assert.Equal(3, Scene.m_MonsterList.Count);
        for (int i = 0; i < 3; i++)
        {
            Near(corners[i], Scene.m_MonsterList[i].Tran.position);
        }
        Assert.Contains("[audio] GameBGM (loop)", Log);
        Transform rock = Find("GameManager/PoolObject/Level_1(Clone)/Rock").transform;
        Quaternion turned = rock.rotation;
        Run("wait 0.1");
        // The level's rock must have turned within 0.1 s.
        Assert.NotEqual(turned, rock.rotation);
    }

    [Fact]
    public void KeysAndTouchSteerAndTheEscortsFollowInOrder()
    {
        Fight(0, 2);
        Run("key Horizontal 1", "wait 1");
        Near(new Vector3(1, 0, 0), Scene.m_Player.GetCurForward(), 0.01f);
        Run("key Horizontal 0", "wait 1");
        // Releasing the key keeps the heading, and the player goes on moving, past x 1 after two
        // seconds.
        Near(new Vector3(1, 0, 0), Scene.m_Player.GetCurForward(), 0.01f);
        Assert.True(Scene.m_Player.Tran.position.x > 1);

        FollowSprite first = Scene.m_FollowList[0], second = Scene.m_FollowList[1];
        // Escorts trail in list order, each 0.1 to 0.3 behind the unit ahead, so after moving
        // right the first is further along +x than the second.
        Assert.True(first.Tran.position.x > second.Tran.position.x && second.Tran.position.x > 0.5f);
        Assert.InRange(Vector3.Distance(Scene.m_Player.Tran.position, first.Tran.position), 0.1f, 0.3f);
        Assert.InRange(Vector3.Distance(first.Tran.position, second.Tran.position), 0.1f, 0.3f);

        // Dragging a touch from screen (500, 500) down to (500, 300) steers the player toward -z.
        Run("mouse down 500 500", "mouse move 500 300", "wait 0.5", "mouse up");
        Near(new Vector3(0, 0, -1), Scene.m_Player.GetCurForward(), 0.01f);
    }

    [Fact]
    public void TheCameraStaysInTheBoundsAndLeavingTheCircleKills()
    {
        Fight(0);
        Transform camera = GameManager.Instance.MainCamera.transform;
        Run("key Horizontal 1", "wait 4.5");
        Assert.True(Scene.m_Player.Tran.position.x > 3.5f && !Scene.m_Player.IsDead());
        // Past x 3.5 the player is still alive, but the camera stops at x 3 while still following
        // z.
        Near(new Vector3(3, GameDefaultData.CameraOffset.y, Scene.m_Player.Tran.position.z), camera.position);

        Run("wait 2");
        // Two more seconds take the player out of the circle, where it dies between x 4.9 and 5.
        Assert.True(Scene.m_Player.IsDead());
        Assert.InRange(Scene.m_Player.Tran.position.x, 4.9f, 5);
    }
}
