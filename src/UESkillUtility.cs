/*
 * Static helpers that map a skill ID to its learn record through the skill manager's essence and
 * learn tables. They read unlock levels and upgrade item counts from that record.
 */
using BelraVex;

public class UESkillUtility
{
    /// <summary>
    /// Returns null when the essence is missing or its learn ID is 0 or less; only the second case
    /// is logged.
    /// </summary>
    public static SkillExpTypes.SKILL_LEARN GetSkillLearn(uint skill_id)
    {
        SkillExpTypes.SKILL_ESSENCE skill = UEGlobal.GetSkillMan().GetEssence(skill_id);
        if (skill != null)
        {
            if (skill.learn_id <= 0)
            {
                UELogMan.LogError("GetSkillLearn Error: skillEssence.learn_id <= 0 , skillEssence.id == " + skill.id, LoggerFile.LF_DEFAULT);
                return null;
            }

            return UEGlobal.GetSkillMan().GetLearn(skill.learn_id);
        }
        return null;
    }

    public static int GetUnlockLevel(int skillId)
    {
        SkillExpTypes.SKILL_LEARN skillLearn = GetSkillLearn((uint)skillId);
        if (skillLearn != null)
        {
            return skillLearn.init_unlock_level;
        }
        return -1;
    }

    /// <summary>
    /// A level with a tool count of 0 means the max level, as does a skill with no learn record.
    /// </summary>
    public static bool IsUpgradeToMaxLevel(int skillId, int skillLevel)
    {
        // Level 0 or below is never max. Level n reads upgradetool_num[n - 1], so level 3 reads
        // index 2; a level past the array also counts as max.
        if (skillLevel <= 0)
        {
            return false;
        }

        SkillExpTypes.SKILL_LEARN skillLearn = UESkillUtility.GetSkillLearn((uint)skillId);
        int index = skillLevel - 1;
        if (skillLearn != null && index >= 0 && index < skillLearn.upgradetool_num.Length)
        {
            return skillLearn.upgradetool_num[index] == 0;
        }

        return true;
    }
    /// <summary>
    /// Returns 0 when there is no learn record or the level is out of range, the same value
    /// IsUpgradeToMaxLevel reads as max.
    /// </summary>
    public static int GetUpgradeCostItemNum(int skillId, int skillLevel)
    {
        SkillExpTypes.SKILL_LEARN skillLearn = UESkillUtility.GetSkillLearn((uint)skillId);
        int index = skillLevel - 1;
        if (skillLearn != null && index >= 0 && index < skillLearn.upgradetool_num.Length)
        {
            return skillLearn.upgradetool_num[index];
        }
        return 0;
    }
}
