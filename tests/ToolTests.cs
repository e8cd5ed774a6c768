/*
 * Exercises pooled object and audio creation, delayed disable and destroy, the Bezier tools, UI
 * width adaptation, utility extensions, SDK startup logging and debugger module lookup. Each fact
 * advances game time with Run("wait N") and then checks object state, so its assertions depend on
 * the seconds elapsed. Pool state lives in the shared GlobalPoolManager singleton, so objects left
 * inactive by one step become reuse candidates for the next CreatObject call.
 */
using System.Linq;
using GameFramework;
using GameFramework.Debugger;
using UnityEngine;
using Xunit;

/// <summary>
/// The object pool and timed audio, the scene tools, the SDK start, the debugger
/// module.
/// </summary>
public class ToolTests : GameTest
{
    /// <summary>
    /// Fetched from BaseManager on every access rather than cached, so each test works against the
    /// current singleton.
    /// </summary>
    private static GlobalPoolManager Pool
    {
        get { return BaseManager<GlobalPoolManager>.Instance; }
    }

    [Fact]
    public void ASwitchedOffObjectIsReusedALifeEndsItAndSleepersAreDestroyed()
    {
        GameObject timed = Pool.CreatObject("Prefabs/Fx/HitFx", null, 0.5f);
        GameObject kept = Pool.CreatObject("Prefabs/Fx/HitFx");
        Assert.NotSame(timed, kept);
        // After 0.6 s the 0.5 s lifetime has ended and the object is switched off, while the one
        // created without a time stays on.
        Run("wait 0.6");
        Assert.False(timed.activeSelf);
        Assert.True(kept.activeSelf);
        // The first request reactivates the switched-off object; the second gets a fresh one
        // because that object is active again.
        Assert.Same(timed, Pool.CreatObject("Prefabs/Fx/HitFx"));
        Assert.NotSame(timed, Pool.CreatObject("Prefabs/Fx/HitFx"));

        kept.SetActive(false);
        // Kept has been off for 4.9 s and still exists; 0.2 s later it is destroyed, so sleeping
        // objects are removed after somewhere between 4.9 and 5.1 s.
        Run("wait 4.9");
        Assert.True(timed.activeSelf);
        Assert.False(kept == null);
        Run("wait 0.2");
        Assert.True(kept == null);

        // A pooled object destroyed along with its parent must not be handed out again; the next
        // request yields an active object.
        GameObject parent = new GameObject("Parent");
        Pool.CreatObject("Prefabs/Fx/HitFx", parent.transform).SetActive(false);
        Object.Destroy(parent);
        Run("wait 0.1");
        Assert.True(Pool.CreatObject("Prefabs/Fx/HitFx").activeInHierarchy);
    }

    [Fact]
    public void AudioWithATimeStopsAndWithoutOneLoops()
    {
        GameObject timed = Pool.CreatAudioObject("HitAudio", 0.5f);
        GameObject looped = Pool.CreatAudioObject("GameBGM");
        Assert.False(timed.GetComponent<AudioSource>().loop);
        Assert.True(looped.GetComponent<AudioSource>().loop);
        Run("wait 0.6");
        Assert.False(timed.activeSelf);
        Assert.True(looped.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void DelayedDisableAndDestroyActAfterTheirDelay()
    {
        GameObject disabled = new GameObject("Disabled"), destroyed = new GameObject("Destroyed");
        GameManager.Instance.SetDelayDisable(disabled, 0.5f);
        GameManager.Instance.SetDelayDestroy(destroyed, 0.5f);
        Run("wait 0.4");
        Assert.True(disabled.activeSelf && destroyed != null);
        Run("wait 0.2");
        Assert.False(disabled.activeSelf);
        Assert.True(destroyed == null);
    }

    [Fact]
    public void BezierObjectDrawsItsCurveWhileShowDebugIsOn()
    {
        GameObject holder = new GameObject("Bezier");
        Transform[] points = new[] { Vector3.zero, new Vector3(1, 2, 0), new Vector3(2, 0, 0) }.Select(p =>
        {
            Transform t = new GameObject("Point").transform;
            t.position = p;
            return t;
        }).ToArray();
        BezierObject bezier = holder.AddComponent<BezierObject>();
        bezier.m_BezierPoints = points;
        Run("wait 0.1");
        LineRenderer line = holder.transform.Find("LineRenderer").GetComponent<LineRenderer>();
        Assert.Equal(0, line.positionCount);

        bezier.ShowDebug = true;
        Run("wait 0.1");
        // 51 positions sample t in steps of 1/50, so index 25 is t = 0.5, giving 0.25·(0,0) +
        // 0.5·(1,2) + 0.25·(2,0) = (1,1,0).
        Assert.Equal(51, line.positionCount);
        Assert.Equal(Vector3.zero, line.GetPosition(0));
        Assert.Equal(new Vector3(1, 1, 0), line.GetPosition(25));
        Assert.Equal(new Vector3(2, 0, 0), line.GetPosition(50));
        Assert.Equal(new Vector3(1, 1, 0), bezier.mBezier.GetPoint(0.5f));
    }

    [Fact]
    public void BezierCurveToolLaysThreePointCurves()
    {
        // Index 2 being the midpoint means a count of 4 samples t in steps of 1/4, with both end
        // points included.
        Vector3[] curve = BezierCurveTool.GetBezierCurveWithThreePoints(Vector3.zero, new Vector3(1, 2, 0), new Vector3(2, 0, 0), 4);
        Assert.Equal(new Vector3(1, 1, 0), curve[2]);
        Assert.Equal(Vector3.zero, curve[0]);
        Assert.Equal(new Vector3(2, 0, 0), curve.Last());
    }

    [Fact]
    public void UIAdaptiveToolNarrowsTheListedWidthsOnATallerScreen()
    {
        Screen.height = 2340;
        // Closing and reopening rebuilds the UI so the adaptation reads the new screen height.
        BaseManager<UIManager>.Instance.OnCloseUI(EnumUIType.ReadyUI);
        BaseManager<UIManager>.Instance.OnOpenUI(EnumUIType.ReadyUI);
        Run("wait 0.1");
        RectTransform list = (RectTransform)Find(Ready + "OptionGroup/ItemGroup").transform;
        // 2340 / 1920 = 1.21875, so the width becomes 1000 / 1.21875 ≈ 820.5 while the height of
        // 400 is left as is.
        Assert.Equal(new Vector2(1000 / (2340 / 1920f), 400), list.sizeDelta);
    }

    [Fact]
    public void GameScriptUtilityCalls()
    {
        GameObject obj = new GameObject("Holder");
        Camera camera = obj.GetOrAddComponent<Camera>();
        Assert.Same(camera, obj.GetOrAddComponent<Camera>());
        // Called on a null object the extension returns null instead of throwing.
        Assert.Null(((GameObject)null).GetOrAddComponent<Camera>());
        Assert.Equal(42, GameScriptUtility.OnToInt("42"));
        // The +x direction maps to 90 degrees, checked to three decimal places; a zero vector maps
        // to 0.
        Assert.Equal(90, GameScriptUtility.OnDirToAngle(new Vector3(1, 0, 0)), 3);
        Assert.Equal(0, GameScriptUtility.OnDirToAngle(Vector3.zero));
    }

    [Fact]
    public void TheSdkStartsFromTheBootObject()
    {
        // The SDK has already started before the test runs, so only its configured channel and the
        // log lines written during startup are checked.
        Assert.Equal("jrtt", ByteDance.Union.LightGameSDK.Config.Channel);
        Assert.Contains("android.permission.READ_PHONE_STATE", Log);
        Assert.Contains("[LightGameSDK] LightGameSdk init success", Log);
        Assert.Contains("[LightGameSDK] APM started", Log);
    }

    [Fact]
    public void TheDebuggerModuleIsNewEachCallAndOnlyForItsType()
    {
        IDebuggerManager first = GameFrameworkEntry.GetModule<IDebuggerManager>();
        Assert.NotNull(first);
        // Each lookup builds a new instance, and a type that is not a module interface yields
        // null.
        Assert.NotSame(first, GameFrameworkEntry.GetModule<IDebuggerManager>());
        Assert.Null(GameFrameworkEntry.GetModule<System.IDisposable>());
    }
}
