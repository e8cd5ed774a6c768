/*
 * On initialisation, loads the scene config asset from Resources and stores each entry as a
 * SceneInfo keyed by its scene type's integer value. GameManager looks scenes up here through
 * GetSceneInfo when it changes scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneInfoManager : BaseManager<SceneInfoManager>
{
    private Dictionary<int, SceneInfo> m_SceneInfoDic = new Dictionary<int, SceneInfo>();
    protected override void OnInitManager()
    {
        base.OnInitManager();

        SceneDataConfig config = Resources.Load("Data/Config/SceneDataConfig") as SceneDataConfig;
        foreach (SceneBaseData data in config.SceneConfig)
        {
            RegisterSceneInfo(data.Type, data.SceneName, data.SceneScriptName);
        }
    }

    private void RegisterSceneInfo(EnumSceneType _scenetype, string _scenename, string _scripttypename)
    {
        int _sceneid = (int)_scenetype;
        // A repeated type is logged and ignored, so the first entry for a type wins.
        if (m_SceneInfoDic.ContainsKey(_sceneid))
        {
            GameDebug.Log("场景重复注册! " + _scenename);
            return;
        }

        m_SceneInfoDic.Add(_sceneid, new SceneInfo(_sceneid, _scenename, _scripttypename));
    }

    public SceneInfo GetSceneInfo(EnumSceneType _type)
    {
        int id = (int)_type;
        if (m_SceneInfoDic.ContainsKey(id))
        {
            return m_SceneInfoDic[id];
        }
        // An unregistered type gives null.
        return null;
    }

}
