/*
 * Moves a projectile forward at the configured fly speed on each fixed step. It unloads after
 * moving more than 3 units from its start, or after hitting a valid target. On setup, the tracking
 * types pick the nearest living monster within 10 units. While that target lives, Track turns
 * toward it every step and DelayTrack starts turning after one second. A hit damages the target,
 * plays the hit sound, spawns the optional effect and unloads the projectile.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能控制 只需要挂在prafb物体上
/// trigger方式实现碰撞检测，物体必须设置对象为刚体 ，上面一个触发器 设置为0，layer设置为BeAttacked
/// </summary>
public class SkillController : SkillBaseController
{
    /// <summary>
    /// Read in OnSetConfig, after the creator has already placed the object.
    /// </summary>
    private Vector3 m_InitPos;
    private BaseSprite m_Target;

    
    /// <summary>
    /// Seconds since setup, advanced only while the game is unpaused.
    /// </summary>
    private float m_CreatTime;

    public override void OnAwake()
    {
        base.OnAwake();
        gameObject.GetComponent<Collider>().isTrigger = true;
    }
    protected override void OnSetConfig(EnumSpriteType _type, SkillDataConfig _config)
    {
        m_InitPos = transform.position;
        m_Target = null;
        m_CreatTime = 0;
        // 追踪对象
        if(Config.SkillBuddleType== EnumSkillBuddleType.Track|| Config.SkillBuddleType == EnumSkillBuddleType.DelayTrack)
        {
            List<MonsterSprite> _monsterlist = (GameManager.Instance.CurScene as GameScene).m_MonsterList;
            // 找到最近的目标
            float _mindis = float.MaxValue;
            for (int i = 0; i < _monsterlist.Count; i++)
            {
                if (!_monsterlist[i].IsDead())
                {
                    // Monsters without a transform are logged and skipped.
                    if(_monsterlist[i].Tran==null)
                    {
                        Debug.Log(_monsterlist[i].SelfData.ObjPath+" | "+_monsterlist[i].ID);
                    }
                    else
                    {
                        float _dis = Vector3.Distance(transform.position, _monsterlist[i].Tran.position);
                        // Example: with monsters at 4 and 12 units, the one at 4 is picked; if
                        // every monster is beyond 10, no target is set and the projectile flies
                        // straight.
                        if(_dis< _mindis&& _dis <= 10f)
                        {
                            m_Target = _monsterlist[i];
                            _mindis = _dis;
                        }
                    }
                }
            }
        }
    }
    public override void OnFixUpdate(float _time)
    {
        base.OnFixUpdate(_time);
        if (!gameObject.activeSelf)
        {
            return;
        }
        if ((GameManager.Instance.CurScene as GameScene).m_GamePause)
        {
            return;
        }
        m_CreatTime += _time;
        CheckSkillType();
        // 技能属性
        transform.Translate(Vector3.forward * Config.SkillFlySpeed * _time);
        // This measures straight-line distance from the spawn point, so a turning projectile
        // unloads after 3 units of displacement, not of path length.
        if (Vector3.Distance(m_InitPos, transform.position)> 3f)
        {
            OnUnload();
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        bool _isdamage = false;
        // Only Player-layer colliders that carry a BaseRender and can still be damaged are
        // considered.
        if(other.gameObject.layer == (int)EnumGameLayer.Player)
        {
            BaseRender _render = other.GetComponent<BaseRender>();
            if (_render==null)
            {
                return;
            }
            // 判断是否死亡
            if (!_render.Sprite.CanBeDamage())
            {
                return;
            }
            // 满足技能攻击对象
            if (LauncherType == EnumSpriteType.Hero || LauncherType == EnumSpriteType.Follow)
            {
                if(_render.SpriteType == EnumSpriteType.Monster)
                {
                    _isdamage = true;
                }
            }
            if(LauncherType == EnumSpriteType.Monster&& _render.SpriteType != EnumSpriteType.Monster)
            {
                _isdamage = true;
            }
            if (_isdamage)
            {
                _render.Sprite.Damage(Config.AttackValue);
            }
        }
        // Only a damaging hit plays the sound and unloads the projectile; the projectile passes
        // through other trigger contacts.
        if (_isdamage)
        {
            BaseManager<GlobalPoolManager>.Instance.CreatAudioObject(Config.BeHitAudioName, 5f);
            if(!string.IsNullOrEmpty(Config.BeHitFxAssetName))
            BaseManager<GlobalPoolManager>.Instance.CreatObject(ResourcesPath.FxPath + Config.BeHitFxAssetName, null, 5f, true).transform.position = transform.position;
            OnUnload();
        }

    }

    private void CheckSkillType()
    {
        switch (Config.SkillBuddleType)
        {
            case EnumSkillBuddleType.Line:
                break;
            case EnumSkillBuddleType.Track:
                OnTrackMove();
                break;
            case EnumSkillBuddleType.DelayTrack:
                OnTrackMove(true);
                break;
        }
    }
    private void OnTrackMove(bool _isdelay = false)
    {
        // Turning stops when the target dies or loses its transform, and the projectile keeps its
        // last heading.
        if (m_Target != null && m_Target.Tran != null&&! m_Target.IsDead())
        {
            // DelayTrack waits until more than 1 second has passed since setup.
            if((_isdelay&&m_CreatTime>1.0f)|| !_isdelay)
            {
                Vector3 _dir = m_Target.Tran.position - transform.position;
                float _dis = Vector3.Distance(m_Target.Tran.position, transform.position);
                // The turn fraction 0.6 divided by distance grows as the target nears: at 6 units
                // it turns 10% of the way, and at 0.6 units or closer it turns fully.
                transform.forward = Vector3.Slerp(transform.forward, _dir, 0.6f / _dis);
            }
        }
    }
    
}
