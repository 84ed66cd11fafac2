/*
 * Keeps the host player's ten passive skill slots. InitSkillMap rebuilds the slots from the
 * profession config and then applies levels from server skill data to ids that are passive.
 * LearnSkillRe updates one skill's level and plays a sound. CheckPassiveSkillUpGrade reports
 * whether any slot can be unlocked or upgraded within a level gap. Lookups by id scan the slots in
 * order and return the first match.
 */
using UnityEngine;

public class UEPassiveSkillMan
{
    public const int PASSIVE_SKILL_COUNT = 10;  // 被动技能一共10个
    public UESkillPassive[] mPassiveSkills { get; set; }   	// 装备被动技能
    public UEPassiveSkillMan()
    {
        mPassiveSkills = new UESkillPassive[PASSIVE_SKILL_COUNT];
    }
    public bool Init()
    {
        return true;
    }

    public void InitSkillMap(UEGSS2CHostSkillData.SkillData[] data)
    {
        // Must come before the levels are applied, because it replaces the slot objects and
        // discards any earlier levels.
        InitPassiveSkills(UEGlobal.GetHostPlayer().Profession);

        for(int i=0; i<data.Length; ++i)
        {
            // Non-passive ids are skipped. Passive ids with no matching slot are ignored.
            if (UEGlobal.GetSkillMan().IsPassiveSkill((uint)data[i].idSkill))
            {
                UESkillPassive temp = GetSkillByID(data[i].idSkill);
                if (temp != null)
                {
                    temp.SetSkillLevel(data[i].level);
                }
            }
        }
    }

    // 通过ID获取被动技能
    public UESkillPassive GetSkillByID(int skillID)
    {
        if (mPassiveSkills != null)
        {
            for (int i = 0; i < mPassiveSkills.Length; i++)
            {
                if(mPassiveSkills[i] != null
                    && mPassiveSkills[i].GetSkillID() == skillID)
                {
                    return mPassiveSkills[i];
                }
            }
        }
        return null;
    }

    public UESkillPassive GetSkillByIndex(int index)
    {
        if (mPassiveSkills != null && index >= 0 && index < mPassiveSkills.Length)
        {
            return mPassiveSkills[index];
        }

        return null;
    }
    // 表中得到所有默认的被动技能
    private bool InitPassiveSkills(int prof)
    {
        // If the config is missing, the slots are left as they were. Otherwise passive_skill needs
        // at least ten entries, one for each slot. Returns true in both cases.
        CHARACTER_CLASS_CONFIG data = UEDataUtil.GetCharacterClassConfig(prof);
        if (data != null)
        {
            for (int i = 0; i < mPassiveSkills.Length; i++)
            {
                mPassiveSkills[i] = new UESkillPassive(data.passive_skill[i]);
            }
        }

        return true;
    }

    public int GetSkillLevel(int skillId)
    {
        UESkillPassive skill = GetSkillByID(skillId);
        if(skill == null)
        {
            // An unknown id gives level 0.
            return 0;
        }

        return skill.GetSkillLevel();
    }

    /// <summary>
    /// 学习技能返回  
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="level"></param>
    public void LearnSkillRe(ushort skillId, int level)
    {
        UESkillPassive skill = GetSkillByID(skillId);
        if(skill != null)
        {
            skill.SetSkillLevel(level);
            DlgSkillPassive dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillPassive>();
            if (dlg != null)
            {
                // A level above 1 plays the upgrade sound. Level 1 or lower plays the unlock
                // sound.
                if (level > 1)
                {
                    dlg.playLevelUpSound();
                }
                else
                {
                    dlg.playUnlockSound();
                }
            }
        }
    }

    public bool CheckPassiveSkillUpGrade(int offlv)
    {
        bool  checkresult = false;
        int hostPlayerLv = UEGlobal.GetHostPlayerLevel();

        for (int i = 0; i < mPassiveSkills.Length; i++)
        {

            if (mPassiveSkills[i] != null && mPassiveSkills[i].CanUnlockOrUpgrade())
            {
                UESkillPassive skill = GetSkillByID(mPassiveSkills[i].GetSkillID());
                // A locked skill that can be unlocked returns true at once, whatever offlv is.
                if (skill == null || skill.IsLocked())
                    return true;
                // For example, player level 30, skill level 25 and offlv 5 gives 5 >= 5, so the
                // result is true.
                if(hostPlayerLv-skill.GetSkillLevel() >= offlv)
                {
                    checkresult = true;
                    break;
                }
            }
        }
        return checkresult;
    }
}
