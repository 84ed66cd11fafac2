/// <summary>
/// Blood skill entry built from one class config slot. The ID and prerequisite come from that slot,
/// and the level is held here and set by UESkillBloodMan. The prerequisite's current level is read
/// back through the global blood skill manager. The rune flag is fixed at construction.
/// </summary>
public class UESkillBlood : UESkillBase
{
    private CHARACTER_CLASS_CONFIG.BLOOD_SKILL mSkillConf;
    private bool isRune;
    private int level;

    public UESkillBlood(CHARACTER_CLASS_CONFIG.BLOOD_SKILL skillConf, bool bRune)
    {
        this.mSkillConf = skillConf;
        this.isRune = bRune;
    }

    /// <summary>
    /// Set by UESkillBloodMan: true for rune skills in the host skill data, false for spare skills.
    /// </summary>
    public bool Active { get; set; }

    public override bool IsRune()
    {
        return this.isRune;
    }

    public override int GetSkillID()
    {
        if (this.mSkillConf != null)
        {
            return this.mSkillConf.skill_id;
        }
        return 0;
    }

    public override int GetSkillLevel()
    {
        return this.level;
    }

    public void SetSkillLevel(int skillLevel)
    {
        if (skillLevel != this.level)
        {
            this.level = skillLevel;
        }
    }

    public override int GetPreSkillID()
    {
        if (this.mSkillConf != null)
        {
            return this.mSkillConf.premise_skill_id;
        }
        return 0;
    }

    /// <summary>
    /// Returns -1 without a manager, which makes CanUnlock fail whenever the needed prerequisite
    /// level is 0 or more.
    /// </summary>
    public override int GetPreSkillLevel()
    {
        if (UEGlobal.GetSkillBloodMan() != null)
        {
            return UEGlobal.GetSkillBloodMan().GetSkillLevel(this.GetPreSkillID());
        }
        return -1;
    }

    public override int GetNeedPreSkillLevel()
    {
        if (this.mSkillConf != null)
        {
            return this.mSkillConf.premise_skill_level;
        }
        return 0;
    }

    public int GetMaxLevelLimit()
    {
        return UESkill.GetSkillLevelMax((uint) this.mSkillConf.skill_id);
    }
}
