/*
 * Pools GameObjects by prefab. For each prefab, three dictionaries hold lists of PoolData records:
 * all records, those in use and those asleep. CreatObject reuses the first sleeping record when
 * there is one; otherwise it instantiates a new object and attaches a PoolListener to it. Unload
 * moves a record from active to sleeping. Each sleeper has a timer, and UpdateSleep, run every
 * frame, destroys sleepers whose timer has run out and drops a prefab's entry once it has no
 * records. Objects created with _ismanager false skip all of this bookkeeping, and RemoveData
 * takes a record out when its object leaves the world.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 池数据
/// </summary>
public class PoolData
{
    /// <summary>
    /// Prefab is the key the record is filed under, and Obj is the instance it tracks.
    /// </summary>
    public object Prefab;
    /// <summary>
    /// The sleep timer. UpdateSleep advances it and CreatObject resets it when the record is
    /// reused.
    /// </summary>
    public TimeBaseData TimeData;
    public object Obj;
    public PoolData(object _prefab, float _time, object _obj)
    {
        this.Prefab = _prefab;
        this.TimeData = new TimeBaseData(_time);
        this.Obj = _obj;
    }
}
/// <summary>
/// 全局对象池
/// </summary>
public class GlobalPoolManager : BaseManager<GlobalPoolManager>
{
    #region 属性
    /// <summary>
    /// Keys are prefab objects, and the three maps gain and lose a key together.
    /// </summary>
    private Dictionary<object,List<PoolData>> m_AllDic = new Dictionary<object, List<PoolData>>();
    private Dictionary<object, List<PoolData>> m_ActiveDic = new Dictionary<object, List<PoolData>>();
    private Dictionary<object, List<PoolData>> m_SleepDic = new Dictionary<object, List<PoolData>>();

    /// <summary>
    /// Parents for pooled audio and for other pooled objects, created in OnInitManager under the
    /// GameManager's transform.
    /// </summary>
    private Transform m_AudioGroup;
    private Transform m_ObjGroup;
    /// <summary>
    /// The sleep length given to every record the pool creates; the per-call _life goes to the
    /// listener instead.
    /// </summary>
    private const float m_PoolMaxLife = 5;
    #endregion

    #region 方法API
    protected override void OnInitManager()
    {
        base.OnInitManager();

        GameObject audiogroup = new GameObject();
        audiogroup.transform.parent = GameManager.Instance.transform;
        m_AudioGroup = audiogroup.transform;
        audiogroup.transform.localPosition = Vector3.zero;
        audiogroup.name = "PoolAudio";

        GameObject objgroup = new GameObject();
        objgroup.transform.parent = GameManager.Instance.transform;
        m_ObjGroup = objgroup.transform;
        objgroup.transform.localPosition = Vector3.zero;
        objgroup.name = "PoolObject";
    }

    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);
        // Time.deltaTime is passed here rather than _time; both hold the same value when
        // GameManager drives this manager.
        UpdateSleep(Time.deltaTime);
    }

    public GameObject CreatObject(string _assetpath, Transform _parent = null, float _life = -1, bool _ismanager = true)
    {
        // The prefab is loaded from Resources on every call. A path that does not resolve to a
        // GameObject gives null, which the other overload returns as null.
        GameObject _prefab = Resources.Load(_assetpath) as GameObject;
        return CreatObject(_prefab,_parent, _life, _ismanager);
    }

    /// <summary>
    /// 从资源池里建立物体
    /// </summary>
    /// <param name="_assetpath"></param>
    /// <param name="_parent"></param>
    /// <param name="_life">为>=0的生命周期毫秒数，只有小于0的数才是永久性的</param>
    /// <returns></returns>
    public GameObject CreatObject(GameObject _prefab, Transform _parent = null, float _life = -1, bool _ismanager = true)
    {
        if (_prefab == null)
        {
            return null;
        }
        // 有指定父物体就是指定父物体，没有则为对象池管理器的子物体
        Transform _targetparent = _parent == null ? m_ObjGroup : _parent;
        // 临时物体
        GameObject _obj;
        // 临时数据
        PoolData _data;
        // Unmanaged objects get no pool entry.
        if (_ismanager)
        {
            // The first request for a prefab opens its entry in all three maps.
            if (!m_AllDic.ContainsKey(_prefab))
            {
                m_AllDic.Add(_prefab, new List<PoolData>());
                m_SleepDic.Add(_prefab, new List<PoolData>());
                m_ActiveDic.Add(_prefab, new List<PoolData>());
            }

            // 如果有休眠，就取休眠列表的第一个为目标并减去该信息
            if (m_SleepDic[_prefab].Count > 0)
            {
                // The reused record's timer restarts, and the record moves from sleeping to active
                // before its object is shown. Example: after Unload of object A, the next call for
                // that prefab returns A again instead of instantiating a new one.
                PoolData _targetdata = m_SleepDic[_prefab][0];
                _targetdata.TimeData.Reset();
                m_ActiveDic[_prefab].Add(_targetdata);
                m_SleepDic[_prefab].RemoveAt(0);

                GameObject _target = _targetdata.Obj as GameObject; 
                // The listener takes this call's lifetime, which may differ from the first one.
                _target.GetComponent<PoolListener>().SetData(_prefab, _targetdata, _life, _ismanager);
                _target.SetActive(true);
                // Assigning parent directly keeps the object's world position.
                _target.transform.parent = _targetparent;
                return _target;
            }
        }
        else
        {
            // Unmanaged objects go to the scene root, ignoring both _parent and the pool group.
            _targetparent = null;
        }
        _obj = Instantiate(_prefab, _targetparent) as GameObject;
        // Every new object gets a record, even an unmanaged one, so its listener always has data;
        // only managed records enter the maps.
        _data = new PoolData(_prefab, m_PoolMaxLife, _obj);

        // 添加信息
        if (_ismanager)
        {
            m_AllDic[_prefab].Add(_data);
            m_ActiveDic[_prefab].Add(_data);
        }
        // 将信息赋值给cs
        PoolListener _listener = _obj.AddComponent<PoolListener>();
        _listener.SetData(_prefab, _data, _life, _ismanager);
        // 激活物体
        _obj.SetActive(true);
        return _obj;
    }

    /// <summary>
    /// 创建音效物体
    /// </summary>
    /// <param name="_audiopath"></param>
    /// <param name="_time">音效持续时间，如果小于0即为无限时长</param>
    /// <returns></returns>
    public GameObject CreatAudioObject(string _audiopath,float _time = -1)
    {
        if (string.IsNullOrEmpty(_audiopath))
        {
            return null;
        }
        AudioClip _clip = Resources.Load("Audio/" + _audiopath) as AudioClip;
        GameObject _obj = CreatObject("Prefabs/Scenes/AudioTool", m_AudioGroup);
        // The AudioTool prefab must carry AudioSource and AudioTool components. A path with no
        // clip leaves clip null.
        _obj.GetComponent<AudioSource>().clip = _clip;
        _obj.name = _audiopath;
        // _time goes to AudioTool.Play, while the pool call itself used the default _life of -1.
        _obj.GetComponent<AudioTool>().Play(_time);
        return _obj;
    }

    /// <summary>
    /// 更新休眠列表
    /// </summary>
    /// <param name="_time"></param>
    private void UpdateSleep(float _time)
    {
        // 注意不能遍历数组的时候引发GC（对象池存在的目的），新生成的if只有在发生回调时才生成，索引回调机制
        Dictionary<object, List<int>> tempdic = new Dictionary<object, List<int>>();
        // The first pass only reads the lists and collects the expired entries, because removing
        // from m_SleepDic while its keys are being enumerated would throw.
        foreach (object _item in m_SleepDic.Keys)
        {
            for (int i = 0; i < m_SleepDic[_item].Count; i++)
            {
                if (m_SleepDic[_item][i].TimeData.UpdateTime(_time))
                {
                    if (!tempdic.ContainsKey(_item))
                    {
                        tempdic.Add(_item, new List<int>());
                    }
                    //休眠周期到，记录下当前这个，待会会从内存里移除它的
                    tempdic[_item].Add(i);
                }
            }
        }
        // Removal runs in a second pass over the collected entries, once the sleep maps are no
        // longer being enumerated.
        foreach (object _item in tempdic.Keys)
        {
            for (int i = 0; i < tempdic[_item].Count; i++)
            {
                RemoveSleepData(_item);
            }
        }
    }

    /// <summary>
    /// 移除休眠的物体
    /// </summary>
    /// <param name="_obj"></param>
    private void RemoveSleepData(object _obj)
    {
        // The record is taken out of both the sleep list and the full list, and its object is
        // destroyed. When a prefab has no records left, its key leaves all three maps, so the next
        // CreatObject for it opens a fresh entry.
        PoolData _data = m_SleepDic[_obj][0];
        m_SleepDic[_obj].Remove(_data);
        m_AllDic[_obj].Remove(_data);
        // 从内存里移除
        Destroy(_data.Obj as Object);
        // 如果所有池资源没了，清空池
        if (m_AllDic[_obj].Count <= 0)
        {
            m_AllDic.Remove(_obj);
            m_ActiveDic.Remove(_obj);
            m_SleepDic.Remove(_obj);
        }
    }

    /// <summary>
    /// 外部调用，移除数据（非池回收的物体调用的接口）
    /// </summary>
    /// <param name="_listener"></param>
    public void RemoveData(PoolListener _listener)
    {
        // A sleeper the pool destroyed itself has left it already, and may have emptied it.
        if (!_listener.m_IsManager || !m_AllDic.ContainsKey(_listener.Prefab))
        {
            return;
        }
        // The record is removed from both the active and the sleep list, since the caller does not
        // say which list holds it; removing an absent item does nothing.
        m_ActiveDic[_listener.Prefab].Remove(_listener.Data);
        m_SleepDic[_listener.Prefab].Remove(_listener.Data);
        m_AllDic[_listener.Prefab].Remove(_listener.Data);
        // 如果所有池资源没了，清空池
        if (m_AllDic[_listener.Prefab].Count <= 0)
        {
            m_AllDic.Remove(_listener.Prefab);
            m_ActiveDic.Remove(_listener.Prefab);
            m_SleepDic.Remove(_listener.Prefab);
        }
    }

    /// <summary>
    /// 卸载，世界里很多物体实际上重复出现了，需要删掉他们，但并不是直接删掉，而是回池，便于下次调用
    /// </summary>
    /// <param name="_listener"></param>
    public void Unload(PoolListener _listener)
    {
        // Objects outside the pool are destroyed instead of being put to sleep.
        if (!_listener.m_IsManager)
        {
            Object.Destroy(_listener.gameObject);
            return;
        }
        // The prefab must still have an entry, because the dictionary indexer throws for a missing
        // key. This method only moves the record and does not deactivate the object.
        m_ActiveDic[_listener.Prefab].Remove(_listener.Data);
        m_SleepDic[_listener.Prefab].Add(_listener.Data);
    }

    /// <summary>
    /// 卸载
    /// </summary>
    /// <param name="_data"></param>
    public void Unload(PoolData _data)
    {
        // Does the same move as the listener overload, without the unmanaged check, for callers
        // that hold the record itself.
        m_ActiveDic[_data.Prefab].Remove(_data);
        m_SleepDic[_data.Prefab].Add(_data);
    }
    #endregion
}
