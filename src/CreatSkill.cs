using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 创建技能预制物体
/// </summary>
public class CreatSkill
{
    public static void CreatSkillObj(FightSprite _sprite, SkillDataConfig _config,Vector3 _pos,Vector3 _angle)
    {
        // Any type other than Buddle is treated as a laser.
        if(_config.SkillType == EnumSkillType.Buddle)
        {
            GameManager.Instance.StartCoroutine(CreatSkillBuddleIE(_sprite, _pos, _angle, _config));
        }
        else
        {
            OnCreatLaser(_sprite, _config);
        }
    }
    /// <summary>
    /// 创建技能气泡
    /// </summary>
    private static IEnumerator CreatSkillBuddleIE(FightSprite _sprite, Vector3 _pos, Vector3 _curangle, SkillDataConfig _config)
    {
        // Step between volleys is (MaxAngle - MinAngle) / (CreatNum - 1), added after each volley.
        // With -30, 30 and 3 the step is 30, so the volleys face -30, 0 and 30; a single volley
        // faces MinAngle and never uses the step.
        float _anglestep = (_config.CreatConfig.MaxAngle - _config.CreatConfig.MinAngle) / (_config.CreatConfig.CreatNum - 1);
        Vector3 _startangle = _config.CreatConfig.UseSelfAngle ? _curangle : Vector3.zero;
        _startangle.y += _config.CreatConfig.MinAngle;
        for (int i=0;i< _config.CreatConfig.CreatNum; i++)
        {
            // ShotIntervalList needs at least CreatNum entries, or indexing throws partway through
            // the burst.
            yield return new WaitForSeconds(_config.CreatConfig.ShotIntervalList[i]);
            // Checked after each wait so a launcher that dies mid-burst fires no more volleys.
            if (_sprite.IsDead())
            {
                break;
            }
            // 中间为原点
            int _nums = _config.CreatConfig.SideNum + 1;
            for (int j=0;j<_nums; j++)
            {
                // The x offset is j*d - (n-1)*d/2, centred on the shot point. With n = 3 and d = 1
                // this gives -1, 0 and 1.
                Vector3 _disoffset = Vector3.zero - new Vector3((_nums - 1) * _config.CreatConfig.SideIntervalDis / 2, 0, 0) + new Vector3(j * _config.CreatConfig.SideIntervalDis, 0, 0);
                // The offset is in the shot point's local space, so the row turns with the
                // launcher.
                Vector3 _offsetpos = _sprite.m_ShotPoint.TransformPoint(_disoffset);
                OnCreatSkillBuddleObj(_sprite, _config, _offsetpos, _startangle);
            }
            _startangle.y += _anglestep;
        }
    }
    private static void OnCreatSkillBuddleObj(FightSprite _sprite, SkillDataConfig _config, Vector3 _pos,Vector3 _angle)
    {
        // No parent is given, so bullets move on their own once spawned.
        GameObject _obj = BaseManager<GlobalPoolManager>.Instance.CreatObject(ResourcesPath.SkillPrefabsAssetPath + _config.SkillAssetName, null, -1f, true);
        _obj.transform.position = _pos;
        _obj.transform.eulerAngles = _angle;
        _obj.GetOrAddComponent<SkillController>().SetConfig(_sprite.SpriteType, _config);
    }

        /// <summary>
    /// 创建技能激光
    /// </summary>
    /// <param name="_sprite"></param>
    /// <param name="_config"></param>
    private static void OnCreatLaser(FightSprite _sprite, SkillDataConfig _config)
    {
        // The laser is parented to the shot point so it moves with the launcher while it is
        // active.
        GameObject _obj = BaseManager<GlobalPoolManager>.Instance.CreatObject(ResourcesPath.SkillPrefabsAssetPath + _config.SkillAssetName, _sprite.m_ShotPoint, -1f, true);
        _obj.transform.localPosition = Vector3.zero;
        _obj.GetOrAddComponent<LaserController>().SetConfig(_sprite.SpriteType, _config);
    }

       
}
