/*
 * Scene-level hub with a single static instance that is kept across scene loads. It holds the main
 * camera, the UI camera and the UI canvas, the current scene object, and a list of IUpdate objects
 * that it ticks from Unity's FixedUpdate, Update and LateUpdate. Objects join the list through a
 * coroutine that calls OnAwake, Enable and OnStart one frame apart. ChangeScene releases the old
 * scene, creates the new scene's script by type name from SceneInfoManager data and loads the
 * Unity scene asynchronously; that scene's Load runs only when LoadSceneOver is called. Coroutine
 * helpers deactivate or destroy a GameObject after a delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class GameManager : MonoBehaviour
{
    #region  属性
    public static GameManager Instance { get { return instance; } }
    private static GameManager instance;
    /// <summary>
    /// 3D场景中可以活动的Camera
    /// </summary>
    public Camera MainCamera;
    /// <summary>
    /// UI中的Camera
    /// </summary>
    public Camera UICamera;
    /// <summary>
    /// UI画布
    /// </summary>
    public Transform UICanvas;

    public BaseScene CurScene { get { return curscene; } }
    private BaseScene curscene;

    /// <summary>
    /// Example: an aspect of 1.5 gives CeilToInt(1080/1.5) = 720, and 720/1920 = 0.375.
    /// </summary>
    public float SceneAdaptive { get { return Mathf.CeilToInt(1080/MainCamera.aspect)/1920f; } }

    #endregion

    #region Unity MonoBehaviour  
    #region  基本方法
    private void Awake()
    {
        instance = this;
        // Keeping this object alive also keeps the pool groups that GlobalPoolManager parents
        // under it.
        DontDestroyOnLoad(this);
    }
    // Use this for initialization
    void Start()
    {
        ChangeScene(EnumSceneType.GameScene);
    }
    /// <summary>
    /// 基本[物理]更新
    /// </summary>
    void FixedUpdate()
    {
        // The same list feeds all three phases, in registration order.
        for (int i = 0; i < UpdateList.Count; i++)
        {
            UpdateList[i].OnFixUpdate(Time.fixedDeltaTime);
        }
    }
    /// <summary>
    /// Update用于游戏逻辑
    /// </summary>
    void Update()
    {
        for (int i = 0; i < UpdateList.Count; i++)
        {
            UpdateList[i].OnUpdate(Time.deltaTime);
        }
    }
    /// <summary>
    /// 更新UI等等
    /// </summary>
    void LateUpdate()
    {
        for (int i = 0; i < UpdateList.Count; i++)
        {
            UpdateList[i].OnLateUpdate(Time.deltaTime);
        }
    }
    #endregion

    public void RegisterUpdateObj(IUpdate _obj)
    {
        StartCoroutine(RegisterUpdateProcess(_obj));
    }
    private IEnumerator RegisterUpdateProcess(IUpdate _obj)
    {
        _obj.OnAwake();
        // Each yield waits one frame, so the three setup calls fall on successive frames. The
        // object gets no ticks until OnStart has run, because it joins the list only after that.
        yield return null;
        _obj.Enable();
        yield return null;
        _obj.OnStart();
        UpdateList.Add(_obj);
    }

    public void RemoveUpdateObj(IUpdate _obj)
    {
        // Ticks stop at once, and Destroy is called even if the object was never in the list.
        UpdateList.Remove(_obj);
        _obj.Destroy();
    }

    /// <summary>
    /// 切换场景
    /// </summary>
    /// <param name="_type"></param>
    public void ChangeScene(EnumSceneType _type)
    {
        if (curscene != null)
        {
            curscene.Release();
            curscene = null;
        }

        // StartCoroutine runs the body up to its first yield immediately. The new scene object
        // therefore becomes CurScene before this call returns, while the Unity scene is still
        // loading.
        StartCoroutine(AsyncLoadScene(_type));
    }
    private IEnumerator AsyncLoadScene(EnumSceneType _type)
    {
        SceneInfo info = SceneInfoManager.Instance.GetSceneInfo(_type);
        // The scene class is created by reflection from its type name in this assembly. A name
        // that is not a BaseScene subclass with a public parameterless constructor leaves sce
        // null.
        BaseScene sce = Assembly.GetExecutingAssembly().CreateInstance(info.SceneScriptName) as BaseScene;
        // The requested type is recorded so that LoadSceneOver can check it.
        sce.SceneID = (int)_type;
        curscene = sce;

        AsyncOperation _asyn = SceneManager.LoadSceneAsync(info.SceneName);
        yield return _asyn;
        Debug.Log("加载完毕");

    }

    public void LoadSceneOver(EnumSceneType _type)
    {
        // A mismatch is only logged, and the current scene's Load still runs.
        if (curscene.SceneID != (int)_type)
        {
            GameDebug.Error("SceneData Error!");
        }
        curscene.Load();
    }
    #endregion
    #region  方法API
    private List<IUpdate> UpdateList = new List<IUpdate>();


    public void SetDelayDisable(GameObject _target, float _time)
    {
        StartCoroutine(DelayDisable(_target, _time));
    }

    private IEnumerator DelayDisable(GameObject _target, float _time)
    {
        // The wait is in scaled game time.
        yield return new WaitForSeconds(_time);
        _target.SetActive(false);
    }

    public void SetDelayDestroy(GameObject _target, float _time)
    {
        StartCoroutine(DelayDestroy(_target, _time));
    }

    private IEnumerator DelayDestroy(GameObject _target, float _time)
    {
        yield return new WaitForSeconds(_time);
        Destroy(_target);
    }

    #endregion
}
