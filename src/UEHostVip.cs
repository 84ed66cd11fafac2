/*
 * Holds the host's VIP level, cash total and gift state from the server, plus static helpers that
 * read the VIP config, whose level_conf array is indexed by VIP level. The helpers find the lowest
 * VIP level whose experience ratio exceeds 1.0, read the ratio for a given level and turn it into
 * a percentage string. They compare the host's level against that threshold, and they also map a
 * level to an icon name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UEHostVip
{
    public enum EXP_RATIO
    {
        BOUNTY_EXP_RATIO = 0,
        COMPENSATE_EXT_RATIO,
    }

    public int VipLevel { get; private set; }
    public int CashAdd { get; private set; }
    public int VipGiftReceived { get; private set; }
    
    public void UpdateInfo(byte level, int cash, int gift)
    {
        VipLevel = level;
        CashAdd = cash;
        VipGiftReceived = gift;
    }

    static public int GetFirstExpHaveAddition(EXP_RATIO type)
    {
        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        if (config != null && config.level_conf != null)
        {
            for (int i = 0; i < config.level_conf.Length; ++i)
            {
                switch (type)
                {
                    case EXP_RATIO.BOUNTY_EXP_RATIO:
                        {
                            // A ratio above 1.0 is taken to mean that level gives bonus
                            // experience.
                            if (config.level_conf[i].bounty_exp_ratio > 1.0f)
                                return i;
                        }
                        break;
                    case EXP_RATIO.COMPENSATE_EXT_RATIO:
                        {
                            if (config.level_conf[i].compensate_ext_ratio > 1.0f)
                                return i;
                        }
                        break;
                }
            }
        }

        // Returns 0 both when no level gives a bonus and when the config is missing.
        return 0;
    }

    static public float GetExpAddition(EXP_RATIO type, int vipLevel)
    {
        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        if (config != null && config.level_conf != null)
        {
            switch (type)
            {
                case EXP_RATIO.BOUNTY_EXP_RATIO:
                    // vipLevel is used directly as the array index.
                    return config.level_conf[vipLevel].bounty_exp_ratio;

                case EXP_RATIO.COMPENSATE_EXT_RATIO:
                    return config.level_conf[vipLevel].compensate_ext_ratio;
            }
        }

        // With no config the ratio is 1.0, which means no bonus.
        return 1.0f;
    }

    static public string GetShowExpString(EXP_RATIO type)
    {
        int vipLevel = (UEGlobal.GetVipInfo() != null) ? UEGlobal.GetVipInfo().VipLevel : 0;
        int emptyLevel = GetFirstExpHaveAddition(type);

        float exp = 1.0f;
        // Players below the bonus level see the first bonus level's ratio instead of their own.
        if (IsMyVipHaveExpAddtion(type))
        {
            exp = GetExpAddition(type, vipLevel);
        }else
        {
            exp = GetExpAddition(type, emptyLevel);
        }
        // The ratio becomes a percentage, e.g. 1.25 gives "+25%" and 1.125 gives "+12.5%".
        return "+" + ((exp - 1.0f) * 100.0f).ToString("0.#") + "%";
    }

    static public bool IsMyVipHaveExpAddtion(EXP_RATIO type)
    {
       int vipLevel = (UEGlobal.GetVipInfo() != null) ? UEGlobal.GetVipInfo().VipLevel : 0;

        // True at or above the first bonus level; because that lookup returns 0 when no level
        // qualifies, every player counts as having it then.
        if (vipLevel >= GetFirstExpHaveAddition(type))
        {
            return true;
        }
        return false;
    }

    static public string GetVipIconName(int level)
    {
        int vipLevel = (UEGlobal.GetVipInfo() != null) ? UEGlobal.GetVipInfo().VipLevel : 0;

        List<UIDataVip> list = UIDataUtil.GetLstVip();

        // Returns null when the requested level, or the host's own VIP level, is outside the VIP
        // data list.
        if (vipLevel >= list.Count || level < 0 || level >= list.Count)
        {
            return null;
        }
        return UIUtility.GetIconName((uint)list[level].privilege_level1);
    }
}
