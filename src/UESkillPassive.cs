/// <summary>
/// Passive skill entry whose ID and prerequisite come from a class config entry and whose level is
/// set from outside. Prerequisite levels and the related skill that scales the level cap are read
/// through the global passive skill manager. It replaces the base rules: upgrading needs the
/// prerequisite met, a level below both the host level and the cap, and either affordable money or
/// enough league contribution. Unlocking adds the unlock level check to that.
/// </summary>
public class UESkillPassive : UESkillBase
{
    private CHARACTER_CLASS_CONFIG.PASSIVE_SKILL mConf;
    private int level;

    public UESkillPassive(CHARACTER_CLASS_CONFIG.PASSIVE_SKILL conf)
    {
        this.mConf = conf;
    }

    public override int GetSkillID()
    {
        if (this.mConf != null)
        {
            return this.mConf.skill_id;
        }
        return 0;
    }

    public override bool IsRune()
    {
        return false;
    }

    public void SetSkillLevel(int level)
    {
        this.level = level;
    }

    public override int GetSkillLevel()
    {
        return this.level;
    }

    public CHARACTER_CLASS_CONFIG.PASSIVE_SKILL GetConf()
    {
        return this.mConf;
    }

    public override int GetPreSkillID()
    {
        if (this.mConf != null)
        {
            return this.mConf.premise_skill_id;
        }
        return -1;
    }

    public override int GetPreSkillLevel()
    {
        if (UEGlobal.GetPassiveSkillMan() != null)
        {
            return UEGlobal.GetPassiveSkillMan().GetSkillLevel(this.GetPreSkillID());
        }
        return -1;
    }

    public override int GetNeedPreSkillLevel()
    {
        if (this.mConf != null)
        {
            return this.mConf.premise_skill_level;
        }
        return -1;
    }

    /// <summary>
    /// Item costs are not checked here. A prerequisite level of -1, meaning no manager, blocks the
    /// upgrade. The money path needs a cost of 0 or more that is affordable. The contribution path
    /// needs a positive cost and strictly more contribution than the cost, so a cost of 100 needs
    /// at least 101.
    /// </summary>
    public override bool CanUpgrade()
    {
        CHARACTER_CLASS_CONFIG.PASSIVE_SKILL pkConf = this.GetConf();
        int preSkillLevel = this.GetPreSkillLevel();
        long upgradeCost = this.GetUpgradeCostMoney();
        int leagueContrCost = this.GetUpgradeCostLeagueContribute();
        if (((preSkillLevel >= 0) && (preSkillLevel >= this.GetNeedPreSkillLevel())) && ((this.GetSkillLevel() < UEGlobal.GetHostPlayer().Level) && (this.GetSkillLevel() < this.GetMaxLevelLimit())))
        {
            if (((upgradeCost >= 0L) && (UEGlobal.GetHostTreasure() != null)) && UEGlobal.GetHostTreasure().CheckMoney(upgradeCost, false))
            {
                return true;
            }
            if ((leagueContrCost > 0) && (UEGlobal.GetHostUsingContribute() > leagueContrCost))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reuses CanUpgrade, so a locked skill must also meet every upgrade condition.
    /// </summary>
    public override bool CanUnlock()
    {
        if (!this.IsLocked())
        {
            return false;
        }
        if (UEGlobal.GetHostPlayer() != null)
        {
            return ((UEGlobal.GetHostPlayer().Level >= this.GetUnlockLevel()) && this.CanUpgrade());
        }
        return false;
    }

    /// <summary>
    /// Cap = related_skill_enhance_lvl × (1 + related skill level). For example, 5 with the related
    /// skill at level 2 gives 15, and at level 0 gives 5. Returns -1 without a config or manager,
    /// which blocks CanUpgrade.
    /// </summary>
    public int GetMaxLevelLimit()
    {
        if ((this.mConf != null) && (UEGlobal.GetPassiveSkillMan() != null))
        {
            return (this.mConf.related_skill_enhance_lvl * (1 + UEGlobal.GetPassiveSkillMan().GetSkillLevel(this.mConf.related_skill_id)));
        }
        return -1;
    }
}
