/// <summary>
/// Rune slot entry created empty and filled through SetRuneSkill and SetIsRune; its default ID is
/// the first skill cell of the rune data. Lock state, activation and the default skill's level are
/// looked up by branch and default ID in the global rune manager. Levels of follow-up skills come
/// from the host's user skill data. GetSkillID walks the post-skill chain, so the entry shows the
/// first follow-up not yet at max level.
/// </summary>
public class UESkillRune : UESkillBase
{
    public int btnId;
    public int skillType;
    public int runePos;
    private bool mIsRune;
    public int branch;
    private RuneSkill mRuneSkill;

    public UESkillRune()
    {
    }

    public void SetRuneSkill(RuneSkill runeSkill)
    {
        this.mRuneSkill = runeSkill;
    }

    public void SetIsRune(bool isRune)
    {
        this.mIsRune = isRune;
    }

    /// <summary>
    /// Counts as locked when no rune manager exists.
    /// </summary>
    public override bool IsLocked()
    {
        return ((UEGlobal.GetSkillRuneMan() == null) || UEGlobal.GetSkillRuneMan().IsSkillLocked(this.branch, this.GetDefaultSkillID()));
    }

    public override bool IsActived()
    {
        return ((UEGlobal.GetSkillRuneMan() != null) && UEGlobal.GetSkillRuneMan().IsRuneActived(this.branch, this.GetDefaultSkillID(), this.skillType));
    }

    /// <summary>
    /// Depends on GetSkillID: once the chain moves past the default, the level comes from user
    /// skill data instead of the rune manager.
    /// </summary>
    public override int GetSkillLevel()
    {
        int skillId = this.GetSkillID();
        if (skillId == this.GetDefaultSkillID())
        {
            if (UEGlobal.GetSkillRuneMan() != null)
            {
                return UEGlobal.GetSkillRuneMan().GetSkillLevel(this.branch, skillId);
            }
            return 0;
        }
        if (UEGlobal.GetHostUserSkill() != null)
        {
            return UEGlobal.GetHostUserSkill().GetSkillLevel(skillId);
        }
        return 0;
    }

    /// <summary>
    /// Stays on the default ID unless this is a rune, both managers exist, post skills exist and
    /// the default is at max level. It then returns the first post skill below max, and the last
    /// entry is returned regardless of its level. Example: posts [A, B, C] with only A maxed give
    /// B; with A and B maxed they give C.
    /// </summary>
    public override int GetSkillID()
    {
        int no = this.GetDefaultSkillID();
        if (!this.IsRune())
        {
            return no;
        }
        if ((UEGlobal.GetSkillRuneMan() == null) || (UEGlobal.GetHostUserSkill() == null))
        {
            return no;
        }
        if ((this.mRuneSkill.postSkillIDs == null) || (this.mRuneSkill.postSkillIDs.Length == 0))
        {
            return no;
        }
        if (!UESkillUtility.IsUpgradeToMaxLevel(no, UEGlobal.GetSkillRuneMan().GetSkillLevel(this.branch, no)))
        {
            return no;
        }
        for (int i = 0; i < this.mRuneSkill.postSkillIDs.Length; i++)
        {
            if (i == (this.mRuneSkill.postSkillIDs.Length - 1))
            {
                return this.mRuneSkill.postSkillIDs[i];
            }
            if (!UESkillUtility.IsUpgradeToMaxLevel(this.mRuneSkill.postSkillIDs[i], UEGlobal.GetHostUserSkill().GetSkillLevel(this.mRuneSkill.postSkillIDs[i])))
            {
                return this.mRuneSkill.postSkillIDs[i];
            }
        }
        return no;
    }

    /// <summary>
    /// Returns 0 when the rune data or its cell list is missing or empty.
    /// </summary>
    public int GetDefaultSkillID()
    {
        if (((this.mRuneSkill != null) && (this.mRuneSkill.skillCellList != null)) && (this.mRuneSkill.skillCellList.Count > 0))
        {
            return this.mRuneSkill.skillCellList[0].skillId;
        }
        return 0;
    }

    public override bool IsRune()
    {
        return this.mIsRune;
    }
}
