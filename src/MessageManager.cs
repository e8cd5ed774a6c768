/*
 * Publish and subscribe by message name. A dictionary maps each name to a list of MessageHandler
 * delegates. AddNotification adds to that list, and RemoveNotification removes from it and drops
 * the name once its list is empty. SenderNotification wraps the name, sender and content in a
 * Notification and calls the name's handlers in the order they were added. Notification also
 * carries a string-keyed parameter bag that can be read, set, removed, enumerated and copied.
 * SceneInfo, declared here as well, records a scene's id, Unity scene name and script type name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 消息广播委托方法
/// </summary>
/// <param name="_notification"></param>
public delegate void MessageHandler(Notification _notification);

/// <summary>
/// 消息广播管理器
/// </summary>
public class MessageManager : BaseManager<MessageManager>
{
    #region 属性
    /// <summary>
    /// Created in OnInitManager, and the public methods read it without a null check, so the
    /// manager must be initialised first.
    /// </summary>
    private Dictionary<string, List<MessageHandler>> m_MessageDic;
    #endregion
    #region 方法API

    protected override void OnInitManager()
    {
        base.OnInitManager();
        m_MessageDic = new Dictionary<string, List<MessageHandler>>();
    }

    /// <summary>
    /// 添加消息广播
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_handle"></param>
    public void AddNotification(string _name, MessageHandler _handle)
    {
        if (!m_MessageDic.ContainsKey(_name))
        {
            m_MessageDic.Add(_name, new List<MessageHandler>());
        }
        // Duplicates are kept: adding the same handler twice makes it run twice per message.
        m_MessageDic[_name].Add(_handle);
    }

    /// <summary>
    /// 移除消息广播
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_handle"></param>
    public void RemoveNotification(string _name, MessageHandler _handle)
    {
        if (!m_MessageDic.ContainsKey(_name))
        {
            return;
        }
        if (!m_MessageDic[_name].Contains(_handle))
        {
            return;
        }
        // Only the first match is removed, so a handler added twice must be removed twice.
        m_MessageDic[_name].Remove(_handle);
        if (m_MessageDic[_name].Count <= 0)
        {
            m_MessageDic.Remove(_name);
        }
    }

    /// <summary>
    /// 移除所有消息广播（一般在场景加载完毕的时候用，防止在全局保留，影响下个场景）
    /// </summary>
    public void RemoveAllNotification()
    {
        m_MessageDic.Clear();
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_sender"></param>
    public void SenderNotification(string _name, object _sender = null)
    {
        // Forwards the call with null content.
        SenderNotification(_name, _sender, null);
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_sender"></param>
    /// <param name="_content"></param>
    public void SenderNotification(string _name,object _sender,object _content)
    {
        Notification data = new Notification(_name, _sender, _content);
        if (!m_MessageDic.ContainsKey(_name))
        {
            return;
        }

        // 复制一份列表再执行，防止回调中增删监听
        List<MessageHandler> list = new List<MessageHandler>(m_MessageDic[_name]);
        // Because the loop runs over a copy, listeners added or removed by a handler take effect
        // from the next send. For example, a handler that removes itself still lets the later
        // handlers run. Every handler gets the same Notification instance, so a parameter that one
        // handler sets is visible to the handlers after it.
        foreach (MessageHandler _item in list)
        {
            _item(data);
        }
    }

    private void DoHandle(Notification _notify)
    {
        if (m_MessageDic == null)
        {
            return;
        }
        if (!m_MessageDic.ContainsKey(_notify.Name))
        {
            return;
        }
        List<MessageHandler> list = m_MessageDic[_notify.Name];
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            { list[i](_notify); }
        }
    }
    #endregion
}

/// <summary>
/// 消息广播类
/// 一般在UI触发时发送，例如：MessageManager.Instance.SenderNotification(name, this, data);
/// 然后在需要响应的cs里添加监听，例如：MessageManager.Instance.AddNotification(name, OnHandle);
/// </summary>
public class Notification : IEnumerable<KeyValuePair<string, object>>
{
    #region 属性
    /// <summary>
    /// Named extra parameters. The indexer adds or overwrites entries and reads null for an absent
    /// key.
    /// </summary>
    private Dictionary<string, object> m_DicData;
    public string Name { get; set; }
    public object Sender { get; set; }
    /// <summary>
    /// 消息内容
    /// </summary>
    public object Content { get; set; }
    #endregion
    #region 方法API
    public Notification(string _name, object _sender, object _content)
    {
        this.Name = _name;
        this.Sender = _sender;
        this.Content = _content;

        m_DicData = new Dictionary<string, object>();
    }

    /// <summary>
    /// 复制
    /// </summary>
    /// <param name="_data"></param>
    public Notification(Notification _data)
    {
        this.Name = _data.Name;
        this.Sender = _data.Sender;
        this.Content = _data.Content;

        // 新建字典用来存储第一个对象里的字典整体
        m_DicData = new Dictionary<string, object>();
        // The keys are copied into a new dictionary, but object values are shared by reference.
        foreach (string _item in _data.m_DicData.Keys)
        {
            m_DicData.Add(_item, _data.m_DicData[_item]);
        }
    }

    /// <summary>
    /// 索引
    /// </summary>
    /// <param name="_key"></param>
    /// <returns></returns>
    public object this[string _key]
    {
        get
        {
            // A missing key and a key stored with a null value both read as null.
            if (m_DicData == null || !m_DicData.ContainsKey(_key))
            {
                return null;
            }
            return m_DicData[_key];
        }
        set
        {
            if (m_DicData == null)
            {
                m_DicData = new Dictionary<string, object>();
            }

            if (m_DicData.ContainsKey(_key))
            {
                m_DicData[_key] = value;
            }
            else
            {
                m_DicData.Add(_key, value);
            }
        }
    }

    /// <summary>
    /// 移除参数
    /// </summary>
    /// <param name="_key"></param>
    public void RemoveParam(string _key)
    {
        if (m_DicData!=null && m_DicData.ContainsKey(_key))
        {
            m_DicData.Remove(_key);
        }
    }
    #endregion

    /// <summary>
    /// Yields the bag's pairs in dictionary order, and nothing when the bag is null or empty.
    /// </summary>
    public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
    {
        if (m_DicData == null)
        {
            yield break;
        }
        else
        {
            foreach (var item in m_DicData)
            {
                yield return item;
            }
        }
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return m_DicData.GetEnumerator();
    }
}

/// <summary>
/// 场景信息
/// </summary>
public class SceneInfo
{
    #region 属性
    /// <summary>
    /// 场景ID
    /// </summary>
    public int SceneID { get; set; }
    /// <summary>
    /// 场景名称
    /// </summary>
    public string SceneName { get; set; }
    /// <summary>
    /// 场景脚本名称
    /// </summary>
    public string SceneScriptName { get; set; }

    #endregion
    #region 方法API


    /// <summary>
    /// SceneScriptName must name a BaseScene type in the running assembly, because GameManager
    /// creates the scene object from it by reflection.
    /// </summary>
    public SceneInfo(int _id, string _name, string _scriptname)
    {
        this.SceneID = _id;
        this.SceneName = _name;
        this.SceneScriptName = _scriptname;
    }
    #endregion
}
