/// <summary>
/// 技能数据类
/// </summary>
using UnityEngine;

    /// <summary>
    /// Pairs a skill config with a cooldown timer that its owner advances.
    /// </summary>
    public class SkillData 
    {
        private TimeBaseData CD;

        /// <summary>
        /// True when no time remains, meaning the skill is ready rather than cooling down.
        /// </summary>
        public bool IsCD
        {
            get
            {
                return CD.GetRemainingTime() <= 0f;
            }
        }
        public SkillDataConfig Config;

        public SkillData(SkillDataConfig _config)
        {
            Config = _config;
            CD = new TimeBaseData(Config.CD);
            // The timer starts full, so a new skill can be used at once.
            CD.CurTime = CD.MaxTime;
        }

        public void UseSkill()
        {
            // Restarts the cooldown from zero.
            CD.Reset();
        }

        public void UpdateSkill(float _time)
        {
            CD.UpdateTime(_time);
        }




    }
