/*
 * Runs a level-based battle scene: it loads the numbered level configs at start and shows the
 * ready screen. On a FightGame message it builds the level's scene, the player, one escort per
 * supplied unit slot and the first monster wave. Monster deaths drive wave progression and, once
 * the last wave is cleared, the settlement screen; the hero's death pauses the game, blows up the
 * surviving escorts one by one and opens the fail screen. RePlayGame tears everything down and
 * returns to the ready screen, and GamePause sets the pause flag that fighting units read each
 * update.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class GameScene : BaseScene
{
    private List<LevelDataConfig> m_LevelConfigs = new List<LevelDataConfig>();

    public SaveData m_SaveData;

    private GameObject m_CurScene;

    /// <summary>
    /// It is -1 before a fight; OnGameProcess raises it to 0 for the first entry in m_LevelConfigs.
    /// </summary>
    private int m_CurLevel = -1;

    /// <summary>
    /// Index of the current wave within the level's MonsterConfigs; it can run past the last wave
    /// while the final monsters are finished off.
    /// </summary>
    private int m_CurMonsterLevel = -1;

    public List<FollowSprite> m_FollowList = new List<FollowSprite>();

    public PlayerSprite m_Player;

    public List<MonsterSprite> m_MonsterList = new List<MonsterSprite>();

    public List<SkillBaseController> m_SkillList = new List<SkillBaseController>();

    public bool m_GamePause;

    /// <summary>
    /// Unit slots received with FightGame; a null entry becomes the default escort.
    /// </summary>
    private UnitData[] m_CurFollorUnitDatas;

    private GameObject m_CurBGM;

    public override void OnLoad()
    {
        base.OnLoad();

        InitConfig();

        OnOpenReadyUI();

        // Each handler added here is removed again in Destroy.
        BaseManager<MessageManager>.Instance.AddNotification("RePlayGame", OnRePlayCB);

        BaseManager<MessageManager>.Instance.AddNotification("GamePause", OnSetGamePauseStateCB);

        BaseManager<MessageManager>.Instance.AddNotification("FightGame", OnFightGameCB);
    }

    public override void Destroy()
    {
        base.Destroy();

        BaseManager<MessageManager>.Instance.RemoveNotification("RePlayGame", OnRePlayCB);

        BaseManager<MessageManager>.Instance.RemoveNotification("GamePause", OnSetGamePauseStateCB);

        BaseManager<MessageManager>.Instance.RemoveNotification("FightGame", OnFightGameCB);
    }

    public override void OnUpdate(float _time)
    {
        base.OnUpdate(_time);
    }

    private void OnCreatPlayer()
    {
        UnitDataConfig config = Resources.Load("Data/Config/PlayerDataConfig") as UnitDataConfig;

        GameObject obj = BaseManager<GlobalPoolManager>.Instance.CreatObject("Prefabs/Role/" + config.ObjPath);

        // The player always starts at x 0, z -4, at the default height.
        obj.transform.position = new Vector3(0, GameDefaultData.DefaultYOffset, -4);

        UnitRender render = obj.GetOrAddComponent<UnitRender>();

        render.SpriteType = EnumSpriteType.Hero;

        render.SelfData = config;

        PlayerSprite sprite = new PlayerSprite();

        sprite.SetInitData(EnumSpriteType.Hero, render);

        render.Sprite = sprite;

        m_Player = sprite;

        OnAddSprite(sprite);
    }

    private void OnCreatFollow(UnitDataConfig _config)
    {
        if (_config == null)
        {
            _config = Resources.Load("Data/Config/FollowUnitConfig/FollowUnit_0") as UnitDataConfig;
        }

        GameObject obj = BaseManager<GlobalPoolManager>.Instance.CreatObject("Prefabs/Role/" + _config.ObjPath);

        UnitRender render = obj.GetOrAddComponent<UnitRender>();

        render.SpriteType = EnumSpriteType.Follow;

        render.SelfData = _config;

        FollowSprite sprite = new FollowSprite();

        render.Sprite = sprite;

        sprite.SetInitData(EnumSpriteType.Follow, render);

        m_FollowList.Add(sprite);

        // IDs count up from 1 in creation order; the player reports its HP under ID 0.
        sprite.ID = m_FollowList.Count.ToString();

        OnAddSprite(sprite);
    }

    private void OnCreatMonster(UnitDataConfig _config, int _index, bool _isboss)
    {
        GameObject obj = BaseManager<GlobalPoolManager>.Instance.CreatObject("Prefabs/Role/" + _config.ObjPath);

        Vector3 cornerpos = OnGetSceneCornerPos(_index);

        obj.transform.position = new Vector3(cornerpos.x, GameDefaultData.DefaultYOffset, cornerpos.z);

        // Clearing and toggling each trail removes points left from before the move to the spawn
        // corner, so no streak is drawn across the scene.
        TrailRenderer[] trails = obj.GetComponentsInChildren<TrailRenderer>();

        for (int i = 0; i < trails.Length; i++)
        {
            trails[i].Clear();

            trails[i].enabled = false;

            trails[i].enabled = true;
        }

        UnitRender render = obj.GetOrAddComponent<UnitRender>();

        render.SpriteType = EnumSpriteType.Monster;

        render.SelfData = _config;

        MonsterSprite sprite = new MonsterSprite();

        render.Sprite = sprite;

        sprite.ID = Random.Range(0, 100).ToString();

        sprite.m_IsBoss = _isboss;

        sprite.SetInitData(EnumSpriteType.Monster, render);

        m_MonsterList.Add(sprite);

        OnAddSprite(sprite);
    }

    private void OnRemoveMonster(MonsterSprite _sprite)
    {
        _sprite.Obj.SetActive(false);

        m_MonsterList.Remove(_sprite);

        OnRemoveSprite(_sprite);
    }

    public void CreatSkill(SkillBaseController _skill)
    {
        m_SkillList.Add(_skill);
    }

    public void RemoveSkill(SkillBaseController _skill)
    {
        _skill.gameObject.SetActive(false);

        m_SkillList.Remove(_skill);
    }

    /// <summary>
    /// Maps 0 to 7 onto eight points on the edges of the level bounds: the +z row left, centre and
    /// right, then the two middle sides, then the -z row left, centre and right. With centre
    /// (0,0,0) and extents (10,0,5), index 0 is (-10,0,5) and index 4 is (10,0,0); any other index
    /// throws.
    /// </summary>
    private Vector3 OnGetSceneCornerPos(int _index)
    {
        Bounds bounds = m_LevelConfigs[m_CurLevel].SceneBound;

        Vector3[] pos = new Vector3[]{

            bounds.center + new Vector3(-bounds.extents.x, 0,bounds.extents.z),

            bounds.center + new Vector3(0 , 0 ,bounds.extents.z),

            bounds.center + new Vector3(bounds.extents.x, 0,bounds.extents.z),

            bounds.center + new Vector3(-bounds.extents.x, 0 ,0),

            bounds.center + new Vector3(bounds.extents.x, 0,0),

            bounds.center + new Vector3(-bounds.extents.x, 0,-bounds.extents.z),

            bounds.center + new Vector3(0 , 0 ,-bounds.extents.z),

            bounds.center + new Vector3(bounds.extents.x, 0,-bounds.extents.z),
        };

        return pos[_index];
    }

    private void InitConfig()
    {
        m_CurLevel = -1;

        int index = 0;

        // Loads Level_1, Level_2 and so on until the first missing asset, so level numbers must be
        // consecutive; a gap hides every later level.
        while (true)
        {
            index++;

            LevelDataConfig config = Resources.Load("Data/Config/GameLevels/" + "Level_" + index) as LevelDataConfig;

            if (config == null)
            {
                break;
            }

            m_LevelConfigs.Add(config);
        }

        m_SaveData = Resources.Load("Data/Config/SaveData") as SaveData;
    }

    private void OnGameProcess()
    {
        m_CurLevel++;

        // Each level starts from its first wave after the previous units are cleared.
        m_CurMonsterLevel = 0;

        OnClearGame();

        OnCreatGame();
    }

    private void OnCreatScene()
    {
        m_CurScene?.SetActive(false);

        m_CurScene = BaseManager<GlobalPoolManager>.Instance.CreatObject("Prefabs/LevelScene/" + m_LevelConfigs[m_CurLevel].SceneAssetName);
    }

    private void OnCreatAllFollow()
    {
        for (int i = 0; i < m_CurFollorUnitDatas.Length; i++)
        {
            UnitDataConfig config = m_CurFollorUnitDatas[i] == null ? null : m_CurFollorUnitDatas[i].Config;

            OnCreatFollow(config);
        }
    }

    private void OnCreatGame()
    {
        OnCreatScene();

        // The player is created before the escorts because each escort looks up the player or an
        // earlier escort as its follow target.
        OnCreatPlayer();

        OnCreatAllFollow();

        CreatNewMonster();
    }

    private void CreatNewMonster()
    {
        // Spawns every monster of the current wave at its configured corner index.
        for (int i = 0; i < m_LevelConfigs[m_CurLevel].MonsterConfigs[m_CurMonsterLevel].MonsterConfig.Count; i++)
        {
            LevelMonsterBaseData unitconfig = m_LevelConfigs[m_CurLevel].MonsterConfigs[m_CurMonsterLevel].MonsterConfig[i];

            OnCreatMonster(unitconfig.UnitConfig, unitconfig.CreatIndex, unitconfig.IsBoss);
        }
    }

    private void OnClearGame()
    {
        // The player and escorts go first, as on a replay; a level started with no replay before
        // it still has the last one's.
        if (m_Player != null)
        {
            m_Player.Obj.SetActive(false);

            OnRemoveSprite(m_Player);
            m_Player = null;
        }

        for (int i = 0; i < m_FollowList.Count; i++)
        {
            m_FollowList[i].Obj.SetActive(false);

            OnRemoveSprite(m_FollowList[i]);
        }
        m_FollowList.Clear();

        // Decrementing and then incrementing leaves i at 0, so each pass takes the first entry,
        // which OnRemoveMonster takes out of the list, until the list is empty.
        for (int i = 0; i < m_MonsterList.Count; i--, i++)
        {
            OnRemoveMonster(m_MonsterList[i]);
        }
        m_MonsterList.Clear();

        // Same pattern: on each pass RemoveSkill drops the first entry from m_SkillList.
        for (int i = 0; i < m_SkillList.Count; i--, i++)
        {
            RemoveSkill(m_SkillList[i]);
        }
        m_SkillList.Clear();
    }

    private void OnRePlayCB(Notification _event)
    {
        OnRePlay();
    }

    private void OnRePlay()
    {
        // Lifts any pause left over from a hero death; OnSetGamePauseStateCB reads this false
        // content.
        BaseManager<MessageManager>.Instance.SenderNotification("GamePause", null, false);

        OnClearGame();

        BaseManager<UIManager>.Instance.OnCloseUI(EnumUIType.GameUI);

        m_CurMonsterLevel = 0;

        // Resetting to -1 makes the next FightGame start again at the first level.
        m_CurLevel = -1;

        OnOpenReadyUI();
    }

    private void OnOpenReadyUI()
    {
        BaseManager<UIManager>.Instance.OnOpenUI(EnumUIType.ReadyUI);

        OnChangeBGM("ReadyUIBGM");
    }

    private void OnSetGamePauseStateCB(Notification _event)
    {
        // The content must be a bool; anything else makes this cast throw.
        m_GamePause = (bool)_event.Content;
    }

    private void OnFightGameCB(Notification _event)
    {
        // Stored first because OnGameProcess creates the escorts from these slots.
        m_CurFollorUnitDatas = (UnitData[])_event.Content;

        BaseManager<UIManager>.Instance.OnOpenUI(EnumUIType.GameUI);

        OnGameProcess();

        OnChangeBGM("GameBGM");
    }

    private void OnChangeBGM(string _name)
    {
        if (m_CurBGM != null)
        {
            m_CurBGM.SetActive(false);
        }

        m_CurBGM = BaseManager<GlobalPoolManager>.Instance.CreatAudioObject(_name);
    }

    public bool CheckPlayerIsSceneRange(Vector3 _player)
    {
        // Both range queries use the current level's bounds, so they need m_CurLevel to be a valid
        // index, which holds only during a fight.
        Bounds sceenbound = m_LevelConfigs[m_CurLevel].SceneBound;

        return sceenbound.Contains(_player);
    }

    public Bounds GetSceneRange()
    {
        return m_LevelConfigs[m_CurLevel].SceneBound;
    }

    protected override void OnSceneNotifyHandle(BaseSprite _sprite, EnumSceneNotifyType _notify, object _content)
    {
        base.OnSceneNotifyHandle(_sprite, _notify, _content);

        switch (_notify)
        {
            case EnumSceneNotifyType.Dead:
                {
                    if (_sprite.SpriteType == EnumSpriteType.Monster)
                    {
                        OnRemoveMonster(_sprite as MonsterSprite);

                        // The next wave spawns once two or fewer monsters remain, so waves
                        // overlap. With three waves, when wave 2 drops to two monsters the index
                        // becomes 3, past the end, so nothing spawns; later deaths keep raising
                        // it, and the death that empties the list starts the settlement.
                        if (m_MonsterList.Count <= 2)
                        {
                            m_CurMonsterLevel++;

                            if (m_CurMonsterLevel >= m_LevelConfigs[m_CurLevel].MonsterConfigs.Count)
                            {
                                if (m_MonsterList.Count <= 0)
                                {
                                    GameManager.Instance.StartCoroutine(WaitSettlement());

                                    return;
                                }
                            }

                            if (m_CurMonsterLevel < m_LevelConfigs[m_CurLevel].MonsterConfigs.Count)
                            {
                                CreatNewMonster();
                            }
                        }
                    }
                    else if (_sprite.SpriteType == EnumSpriteType.Hero)
                    {
                        // Pausing stops skill timers and skill selection in every FightSprite
                        // while the escorts are destroyed.
                        m_GamePause = true;

                        GameManager.Instance.StartCoroutine(WaitFollowAirBomb());
                    }
                }
                break;
        }
    }

    IEnumerator WaitSettlement()
    {
        BaseManager<MessageManager>.Instance.SenderNotification("GameSettlement");
        // The settlement message goes out at once (PlayerSprite stops using skills on it), and the
        // music change, victory sound and settlement screen follow 5 s later.
        yield return new WaitForSeconds(5);

        OnChangeBGM(null);

        BaseManager<GlobalPoolManager>.Instance.CreatAudioObject("VictoryAudio", 5);

        BaseManager<UIManager>.Instance.OnOpenUI(EnumUIType.SettlementUI);
    }

    IEnumerator WaitFollowAirBomb()
    {
        BaseManager<CameraFxManager>.Instance.SetShakeCamera(0.1f);

        yield return new WaitForSeconds(0.3f);

        // Only escorts that can still be damaged explode, each followed by a camera shake and a
        // 0.3 s wait; empty slots and dead escorts are skipped without delay.
        for (int i = 0; i < m_FollowList.Count; i++)
        {
            if (m_FollowList[i].CanBeDamage())
            {
                m_FollowList[i].KillSelf();

                BaseManager<CameraFxManager>.Instance.SetShakeCamera(0.1f);

                yield return new WaitForSeconds(0.3f);
            }
        }

        yield return new WaitForSeconds(0.5f);

        OnChangeBGM(null);

        BaseManager<UIManager>.Instance.OnOpenUI(EnumUIType.FailUI);
    }
}
