/// <summary>
/// Shared base for a learnable skill. Subclasses supply the skill ID, rune flag, current level and
/// prerequisite data. Every cost, unlock and upgrade query here combines those with the learn
/// config looked up by skill ID, and with the host player's level, treasure and normal pack read
/// through global accessors. CanUnlockOrUpgrade goes to CanUnlock while the skill is locked (level
/// 0 by default) and to CanUpgrade afterwards. Subclasses may override either rule.
/// </summary>
public abstract class UESkillBase
{
    public abstract int GetSkillID();

    public abstract bool IsRune();

    protected UESkillBase()
    {
    }

    public virtual int GetPreSkillID()
    {
        return -1;
    }

    public virtual int GetPreSkillLevel()
    {
        return -1;
    }

    public virtual int GetNeedPreSkillLevel()
    {
        return -1;
    }

    /// <summary>
    /// Indexed by level − 1, so level 3 reads upgradeMoney[2]. Level 0, a level past the table, or
    /// a missing config returns 0.
    /// </summary>
    public long GetUpgradeCostMoney()
    {
        SkillExpTypes.SKILL_LEARN conf = this.GetSkillLearn();
        if (conf != null)
        {
            int lvl = this.GetSkillLevel() - 1;
            if ((lvl >= 0) && (lvl < conf.upgradeMoney.Length))
            {
                return conf.upgradeMoney[lvl];
            }
        }
        return 0L;
    }

    public int GetUnlockCostMoney()
    {
        SkillExpTypes.SKILL_LEARN conf = this.GetSkillLearn();
        if (conf != null)
        {
            return conf.init_unlock_money;
        }
        return 0;
    }

    /// <summary>
    /// A missing config logs an error and yields item ID 0.
    /// </summary>
    public uint GetUnlockCostItemId()
    {
        SkillExpTypes.SKILL_LEARN conf = this.GetSkillLearn();
        if (conf != null)
        {
            return (uint) conf.init_unlock_tool_id;
        }
        BelraVex.UELogMan.LogError("技能符文配置错误道具未填写", BelraVex.LoggerFile.LF_DEFAULT);
        return 0;
    }

    /// <summary>
    /// A missing config returns -1, which no pack count is below, so the item check in CanUnlock
    /// passes.
    /// </summary>
    public int GetUnlockCostItemNum()
    {
        SkillExpTypes.SKILL_LEARN conf = this.GetSkillLearn();
        if (conf != null)
        {
            return conf.init_unlock_tool_num;
        }
        BelraVex.UELogMan.LogError("技能符文配置错误道具未填写", BelraVex.LoggerFile.LF_DEFAULT);
        return -1;
    }

    public int GetUnlockLevel()
    {
        return UESkillUtility.GetUnlockLevel(this.GetSkillID());
    }

    public virtual int GetSkillLevel()
    {
        return 0;
    }

    public int GetUpgradeCostItemId()
    {
        SkillExpTypes.SKILL_LEARN conf = this.GetSkillLearn();
        if (conf != null)
        {
            return conf.upgrade_tool_id;
        }
        BelraVex.UELogMan.LogError("技能符文配置错误道具未填写", BelraVex.LoggerFile.LF_DEFAULT);
        return 0;
    }

    public int GetUpgradeCostItemNum()
    {
        return UESkillUtility.GetUpgradeCostItemNum(this.GetSkillID(), this.GetSkillLevel());
    }

    public bool IsUpgradeToMaxLevel()
    {
        return UESkillUtility.IsUpgradeToMaxLevel(this.GetSkillID(), this.GetSkillLevel());
    }

    /// <summary>
    /// Level 0 means locked unless a subclass overrides this.
    /// </summary>
    public virtual bool IsLocked()
    {
        return (this.GetSkillLevel() == 0);
    }

    public virtual bool IsActived()
    {
        return false;
    }

    public void GetDesc(out string desc, out string compDesc, out string name, out string attackType, out string actionName, out string postion)
    {
        UESkill.GetDesc(this.GetSkillID(), this.GetSkillLevel(), out desc, out compDesc, out name, out attackType, out actionName, out postion);
    }

    public SkillExpTypes.SKILL_LEARN GetSkillLearn()
    {
        return UESkillUtility.GetSkillLearn((uint) this.GetSkillID());
    }

    /// <summary>
    /// Checks run in this order: the skill is still locked, the host level is at least the unlock
    /// level, money and unlock items when the normal pack exists, then the prerequisite level. The
    /// base prerequisite getters both return -1, so that last check passes unless a subclass
    /// overrides them.
    /// </summary>
    public virtual bool CanUnlock()
    {
        if (!this.IsLocked())
        {
            return false;
        }
        if ((UEGlobal.GetHostPlayer() != null) && (UEGlobal.GetHostPlayer().Level < this.GetUnlockLevel()))
        {
            return false;
        }
        UEInventory pkPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (pkPack != null)
        {
            int costTotalNum = pkPack.GetItemTotalNum(this.GetUnlockCostItemId());
            // A missing treasure fails the check, but a missing pack skips the money and item
            // checks entirely.
            if (((UEGlobal.GetHostTreasure() == null) || !UEGlobal.GetHostTreasure().CheckMoney(this.GetUnlockCostMoney(), false)) || (costTotalNum < this.GetUnlockCostItemNum()))
            {
                return false;
            }
        }
        if (this.GetPreSkillLevel() < this.GetNeedPreSkillLevel())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The next level is current + 1. It must be at least 1, at most the skill's max level and no
    /// higher than the host level. For example, level 4 with max 10 and host level 4 fails, since 5
    /// &gt; 4. The upgrade money must be affordable, and when the pack exists, enough upgrade items
    /// must be held.
    /// </summary>
    public virtual bool CanUpgrade()
    {
        int oldLevel = this.GetSkillLevel();
        int newLevel = oldLevel + 1;
        if (((((newLevel < 1) || (newLevel > UESkill.GetSkillLevelMax((uint) this.GetSkillID()))) || (newLevel <= oldLevel)) || (newLevel > UEGlobal.GetHostPlayerLevel())) || ((UEGlobal.GetHostTreasure() == null) || !UEGlobal.GetHostTreasure().CheckMoney(this.GetUpgradeCostMoney(), false)))
        {
            return false;
        }
        UEInventory pkPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (pkPack != null)
        {
            int totalNum = pkPack.GetItemTotalNum((uint) this.GetUpgradeCostItemId());
            if (totalNum < this.GetUpgradeCostItemNum())
            {
                return false;
            }
        }
        return true;
    }

    public bool CanUnlockOrUpgrade()
    {
        if (this.IsLocked())
        {
            return this.CanUnlock();
        }
        return this.CanUpgrade();
    }

    /// <summary>
    /// Uses the same level − 1 indexing as GetUpgradeCostMoney, but on upgradeContribute; returns 0
    /// when the config is missing or the index is out of range.
    /// </summary>
    public int GetUpgradeCostLeagueContribute()
    {
        SkillExpTypes.SKILL_LEARN conf = this.GetSkillLearn();
        if (conf == null)
        {
            return 0;
        }
        int oldLevel = this.GetSkillLevel() - 1;
        int cost = 0;
        if ((oldLevel >= 0) && (oldLevel < conf.upgradeContribute.Length))
        {
            cost = conf.upgradeContribute[oldLevel];
        }
        return cost;
    }
}
