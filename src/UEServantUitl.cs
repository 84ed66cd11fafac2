/// <summary>
/// Static helpers for the servant feature: checks against the host's servant data, skill
/// description text built by evaluating configured formulas, stat and fight-power arithmetic scaled
/// by a per-star coefficient from the common servant config, and experience-stone lookups. Most of
/// the code is a family of comparison functions for ordering servant items. Each comparer whose
/// name starts with ServantItem first runs a collection or summon pass that ranks invalid entries,
/// activatable, upgradable and activated items. Only on a tie does it fall through to a
/// key-specific pass on stars, fight power, attack, defence or HP. A negative result places item1
/// first, so larger key values sort earlier.
/// </summary>
public class UEServantUitl
{
	public static bool CheckCanActiveServant()
	{
		// Without host servant data nothing can be activated; a null or empty list also yields
		// false.
		if(UEGlobal.GetHostServant()==null)
		{
			return false;
		}
		var list = UEGlobal.GetHostServant().GetCanActiveServants();
		if(list==null)
		{
			return false;
		}
		return list.Count>0;
	}

	/// <summary>
	/// Same rule as the activation check, applied to the list of servants that can be upgraded.
	/// </summary>
	public static bool CheckCanUpgradeServant()
	{
		if(UEGlobal.GetHostServant()==null)
		{
			return false;
		}
		var list = UEGlobal.GetHostServant().GetCanUpgradeServants();
		if(list==null)
		{
			return false;
		}
		return list.Count>0;
	}

	/// <summary>
	/// All three outputs start empty and stay empty when no skill entry matches idSkill.
	/// </summary>
	public static void GetDesc(int idSkill, int level, out string useDesc, out string compDesc, out string name)
	{
		useDesc = string.Empty;
		compDesc = string.Empty;
		name = string.Empty;
		var list = UIDataUtil.GetLstServantSkill();
		UIDataServantSkill data = null;
		// Linear search; the first entry whose tid matches is used.
		for(int i = 0;i<list.Count;++i)
		{
			if(list[i].tid == idSkill)
			{
				data = list[i];
				break;
			}
		}
		if(data!=null)
		{
			name = data.name;
			// A missing formula is evaluated as the literal "0".
			var descExpr = "0";
			if (data.descNum != null)
			{
				// Every occurrence of the text "level" becomes the number, so "2*level+1" at level
				// 3 is computed as "2*3+1".
				descExpr = data.descNum.Replace("level", level.ToString());
			}
			var compDescExpr = "0";
			if (data.compDescNum != null)
			{
				compDescExpr = data.compDescNum.Replace("level", level.ToString());
			}
			ExpressionTool.ExprResult result = ExpressionTool.Compute(descExpr);
			ExpressionTool.ExprResult resultComp = ExpressionTool.Compute(compDescExpr);
			try
			{
				// The value is printed with at most two decimals and no trailing zeros, e.g. 3.456
				// as "3.46" and 12.50 as "12.5", then inserted at the template's {0}.
				useDesc = string.Format(data.useDesc,result.num.ToString("0.##"));
				compDesc = string.Format(data.compDesc, resultComp.num.ToString("0.##"));
			}
			catch (System.Exception innerE)
			{
				// A malformed template is logged instead of thrown; if only the second format
				// fails, useDesc keeps its text and compDesc stays empty.
				BelraVex.UELogMan.LogError("Format skill desc error : " + data.useDesc + " or " + data.compDesc +","+ innerE.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
			}
		}
	}

	/// <summary>
	/// Sums attack*5, defense*15 and hp*0.3 rounded up, plus the skill's power. Attack 10, defense
	/// 4, hp 100 and skill 20 give 50+60+30+20 = 160.
	/// </summary>
	public static int GetServantItemFightPower(int skillFightPower,int attack,int defense,int hp)
	{
		int hpPower = BelraVex.UEMathUtil.Ceil(hp * 0.3f);
		int pkPower = BelraVex.UEMathUtil.Ceil(hp * 0.3f);
		int fightPower = attack * 5 + defense * 15 + pkPower;
		return skillFightPower + fightPower;
	}

	/// <summary>
	/// Growth is rate*(level-1)*star coefficient, floored, so level 1 adds nothing. Init 100, rate
	/// 2, level 5, coefficient 1.5 gives 100+floor(12) = 112.
	/// </summary>
	public static int GetServantItemProp(int initValue,float rate,int level,int star)
	{
		float growth = rate * (float)(level-1) * GetStarCoefficient(star);
		return initValue + BelraVex.UEMathUtil.Floor(growth); 
	}

	/// <summary>
	/// Returns 0 when the config or its star table is missing, so every scaled value then collapses
	/// to its base.
	/// </summary>
	public static float GetStarCoefficient(int star)
	{
		var common = UEDataUtil.GetServantCommonConfig();
		float coefficient = 0;
		if(common!=null && common.star_conf!=null)
		{
			// Stars are 1-based: star 1 reads entry 0, and star 0 or a star past the table yields
			// coefficient 0.
			int realStar = star -1;
			if(realStar>=0 && realStar<common.star_conf.Length)
				coefficient = common.star_conf[star-1].coefficient;
		}
		return coefficient;
	}

	/// <summary>
	/// The cast truncates toward zero: 7 points at coefficient 1.5 gives 10, not 10.5.
	/// </summary>
	public static int GetServantItemSkillPoint(int initPoint,int starNum)
	{
		return (int)(initPoint * GetStarCoefficient(starNum));
	}

    /// <summary>
    /// Ranks by activatable, then upgradable, then already activated, each group first; a tie
    /// returns 0 for the caller's secondary key.
    /// </summary>
    private static int FirstCompareInCollection(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        // An item that is null or lacks BaseConf sorts before a valid one; two such items are
        // equal.
        if (item1 == null || item1.BaseConf == null || item2 == null || item2.BaseConf == null)
        {
            if (item1 == null || item1.BaseConf == null)
            {
                return (item2 == null || item2.BaseConf == null) ? 0 : -1;
            }
            else if (item2 == null || item2.BaseConf == null)
            {
                return 1;
            }
            return 0;
        }
        if (item1.CanActive() && !item2.CanActive())
        {
            return -1;
        }
        else if (!item1.CanActive() && item2.CanActive())
        {
            return 1;
        }
        else if (item1.CanActive() && item2.CanActive())
        {
            // When both can be activated the result is a tie, so the upgrade and activated checks
            // are skipped and the secondary key decides.
            return 0;
        }

        if (item1.CanUpgrade() && !item2.CanUpgrade())
        {
            return -1;
        }
        else if (!item1.CanUpgrade() && item2.CanUpgrade())
        {
            return 1;
        }
        else if (item1.CanUpgrade() && item2.CanUpgrade())
        {
            // Likewise, two upgradable items skip the activated check.
            return 0;
        }

        if(item1.Actived == true && item2.Actived == false)
        {
            return -1;
        }
        else if(item1.Actived == false && item2.Actived == true)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Same as the collection pass but without the upgradable tier.
    /// </summary>
    private static int FirstCompareInSummon(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        if (item1 == null || item1.BaseConf == null || item2 == null || item2.BaseConf == null)
        {
            if (item1 == null || item1.BaseConf == null)
            {
                return (item2 == null || item2.BaseConf == null) ? 0 : -1;
            }
            else if (item2 == null || item2.BaseConf == null)
            {
                return 1;
            }
            return 0;
        }
        if (item1.CanActive() && !item2.CanActive())
        {
            return -1;
        }
        else if (!item1.CanActive() && item2.CanActive())
        {
            return 1;
        }
        else if (item1.CanActive() && item2.CanActive())
        {
            return 0;
        }

        if (item1.Actived == true && item2.Actived == false)
        {
            return -1;
        }
        else if (item1.Actived == false && item2.Actived == true)
        {
            return 1;
        }
        return 0;
    }


    /// <summary>
    /// Order: summoned first, then more current stones, then more shown stars, then higher required
    /// level.
    /// </summary>
    private static int DefaultCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        if (item1.IsSummoned() && !item2.IsSummoned())
        {
            return -1;
        }
        else if (!item1.IsSummoned() && item2.IsSummoned())
        {
            return 1;
        }
        if (item1.GetCurStoneCount() > item2.GetCurStoneCount())
        {
            return -1;
        }
        else if (item1.GetCurStoneCount() < item2.GetCurStoneCount())
        {
            return 1;
        }

        // Difference is reduced to its sign, e.g. 5 stars vs 3 gives 2 and returns -1.
        int star = item1.GetShowStarNum() - item2.GetShowStarNum();
        if (star == 0)
        {
            int level = item1.BaseConf.req_level - item2.BaseConf.req_level;
            if (level == 0)
            {
                return 0;
            }
            return level > 0 ? -1 : 1;
        }
        return star > 0 ? -1 : 1;    
    }

    /// <summary>
    /// Tiers from the collection pass come first; DefaultCampare breaks ties.
    /// </summary>
    public static int ServantItemDefaultCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInCollection(item1, item2);
        if(temp != 0)
        {
            return temp;
        }
        return DefaultCampare(item1, item2);
    }

    public static int ServantItemDefaultCampareForSummon(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInSummon(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return DefaultCampare(item1, item2);
    }

    /// <summary>
    /// Order: more shown stars, then higher required level, then more current stones.
    /// </summary>
    private static int StarNumCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int star = item1.GetShowStarNum() - item2.GetShowStarNum();
        if (star != 0)
        {
            return star > 0 ? -1 : 1;
        }
        int level = item1.BaseConf.req_level - item2.BaseConf.req_level;
        if (level != 0)
        {
            return level > 0 ? -1 : 1;
        }
        if (item1.GetCurStoneCount() > item2.GetCurStoneCount())
        {
            return -1;
        }
        else if (item1.GetCurStoneCount() < item2.GetCurStoneCount())
        {
            return 1;
        }
        return 0;
    }

    public static int ServantItemStarNumCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInCollection(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return StarNumCampare(item1, item2);
    }

    public static int ServantItemStarNumCampareForSummon(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInSummon(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return StarNumCampare(item1, item2);
    }

    /// <summary>
    /// Higher shown fight power first; equal power falls back to higher required level.
    /// </summary>
    private static int FightPowerCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int fightPower = item1.GetShowFightPower() - item2.GetShowFightPower();
        if (fightPower == 0)
        {
            int level = item1.BaseConf.req_level - item2.BaseConf.req_level;
            if (level == 0)
            {
                return 0;
            }
            return level > 0 ? -1 : 1;
        }
        return fightPower > 0 ? -1 : 1;
    }

    public static int ServantItemFightPowerCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInCollection(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return FightPowerCampare(item1, item2);
    }


    public static int ServantItemFightPowerCampareForSummon(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInSummon(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return FightPowerCampare(item1, item2);
    }

    private static int AttackCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int initAttack = item1.GetShowAttack() - item2.GetShowAttack();
        if (initAttack == 0)
        {
            int level = item1.BaseConf.req_level - item2.BaseConf.req_level;
            if (level == 0)
            {
                return 0;
            }
            return level > 0 ? -1 : 1;
        }
        return initAttack > 0 ? -1 : 1;
    }

    public static int ServantItemAttackCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInCollection(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return AttackCampare(item1, item2);
    }

    public static int ServantItemAttackCampareForSummon(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInSummon(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return AttackCampare(item1, item2);
    }

    /// <summary>
    /// Unlike the ServantItem comparers, this runs no first pass and compares only shown defence
    /// and then required level.
    /// </summary>
    public static int DefenceCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int initDefence = item1.GetShowDefence() - item2.GetShowDefence();
        if (initDefence == 0)
        {
            int level = item1.BaseConf.req_level - item2.BaseConf.req_level;
            if (level == 0)
            {
                return 0;
            }
            return level > 0 ? -1 : 1;
        }
        return initDefence > 0 ? -1 : 1;
    }

    public static int ServantItemDefenceCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInCollection(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return DefenceCampare(item1, item2);
    }

    public static int ServantItemDefenceCampareForSummon(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInSummon(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return DefenceCampare(item1, item2);
    }

    /// <summary>
    /// Same shape as DefenceCampare using shown HP; no first pass is applied.
    /// </summary>
    public static int HPCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int hp = item1.GetShowHP() - item2.GetShowHP();
        if (hp == 0)
        {
            int level = item1.BaseConf.req_level - item2.BaseConf.req_level;
            if (level == 0)
            {
                return 0;
            }
            return level > 0 ? -1 : 1;
        }
        return hp > 0 ? -1 : 1;
    }

    public static int ServantItemHPCampare(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInCollection(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return HPCampare(item1, item2);
    }

    public static int ServantItemHPCampareForSummon(UEHostServant.ServantItem item1, UEHostServant.ServantItem item2)
    {
        int temp = FirstCompareInSummon(item1, item2);
        if (temp != 0)
        {
            return temp;
        }
        return HPCampare(item1, item2);
    }

    /// <summary>
    /// Returns 0 when the pack set is missing.
    /// </summary>
    public static int GetServantExpStoneCount(UEServantDef.ExpStoneType type)
    {
        if(UEGlobal.GetHostPackSet()!=null)
            return UEGlobal.GetHostPackSet().GetItemNum(GetServantExpStoneID(type), true);
        return 0;
    }

    /// <summary>
    /// An unrecognised stone type or a missing config gives ID 0.
    /// </summary>
    public static uint GetServantExpStoneID(UEServantDef.ExpStoneType type)
    {
        SERVANT_COMMNON_CONFIG common = UEDataUtil.GetServantCommonConfig();
        if (common != null)
        {
            if (type == UEServantDef.ExpStoneType.Stone1)
            {
                return common.servant_exp_stone_id1;
            }
            else if (type == UEServantDef.ExpStoneType.Stone2)
            {
                return common.servant_exp_stone_id2;
            }
            else if (type == UEServantDef.ExpStoneType.Stone3)
            {
                return common.servant_exp_stone_id3;
            }
        }
        return 0;
    }

    /// <summary>
    /// For each profession shape that requires this servant and can now be unlocked, queues an
    /// unlock quick action keyed by the shape's tid.
    /// </summary>
    public static void CheckUnlockServantShape(uint servantID)
    {
        if(UEGlobal.GetHostServant()!=null)
        {
            var list = UEGlobal.GetHostServant().GetProfServantShapes();
            for(int i = 0; i<list.Count; ++i)
            {
                if (UEGlobal.GetHostServant().IsShapeRequireServant(list[i].tid, servantID))
                {
                    if(UEGlobal.GetHostServant().CanUnlockServantShape(list[i].tid))
                    {
                        if(UEGlobal.GetQuickActionMan()!=null)
                        {
                            UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.UNLOCK_SERVANT_ACTIVE_SKILL, list[i].tid);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The experience a stone grants is read from the material_param of its essence record; an ID
    /// without such a record gives 0.
    /// </summary>
    public static int GetAddExp(UEServantDef.ExpStoneType type)
    {
        DATA_TYPE ty;
        MINION_MATERIAL_ESSENCE material = UEGlobal.GetDataMan().GetData(UEServantUitl.GetServantExpStoneID(type),ID_SPACE.ID_SPACE_ESSENCE, out ty) as MINION_MATERIAL_ESSENCE;
        if(material!=null)
        {
            return material.material_param;
        }
        return 0;
    }

    /// <summary>
    /// Stars are 1-based against skill_star_scale; the stored value is truncated to int, and an
    /// out-of-range star gives 0.
    /// </summary>
    public static int GetSkillLevel(int starNum)
    {
        if(UEDataUtil.GetServantCommonConfig()!=null)
        {
            int realIndex = starNum - 1;
            var data =  UEDataUtil.GetServantCommonConfig().skill_star_scale;
            if (realIndex >= 0 && realIndex < data.Length)
                return (int)data[realIndex];
        }
        return 0;
    }
}
