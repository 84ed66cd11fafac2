/*
 * Static helpers that fetch game data records from the data manager by template ID, plus
 * item-property lookups, string marshaling into little-endian octet streams, a level-rounding rule
 * and a generic array sort/search class. Most fixed-ID config getters store their record in a
 * static field after the first non-null load and return it afterward. Others requery on every
 * call. The character class, enemy faction and flower getters first load the special-ID config and
 * read their record IDs or values from it. The item helpers all go through one shared IvtrCache
 * instance, so item objects are shared across callers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using LANRAREL;
using LANRAREL.Common;

public class UEDataUtil
{
    /// <summary>
    /// Template IDs passed to GetData in ID_SPACE_CONFIG; each one selects the single record that
    /// the matching getter below loads.
    /// </summary>
    const uint SPECIAL_ID_CONFIG_TID = 57;
    const uint SERVANT_COMMON_CONFIG_TID = 1122;     //随从通用配置
    const uint SERVANT_UPGRADE_CONFIG_TID = 1123;    //随从升级表
    const uint VITAL_BUY_CONFIG_TID = 1465;          //体力购买概率表
    const uint VITAL_MAX_CONFIG_TID = 1464;          //等级体力表
    const uint MONEY_LOTTERY_CONFIG_TID = 1476;      //金币抽取表
    const uint DIAMOND_LOTTERY_CONFIG_TID = 1477;    //钻石抽取表
    const uint JUSTICE_LOTTERY_CONFIG_TID = 5724;    //正义徽章宝箱抽取表
    const uint HONOR_LOTTERY_CONFIG_TID = 5725;      //英雄徽章宝箱抽取表
    const uint VIP_CONFIG_TID = 1478;                //VIP配置表
    const uint MIDAS_CONFIG_TID = 2343;              //点金配置表
    const uint LEAGUE_CONFIG_TID = 1119;             //帮派成员管理表
    const uint PVP_LADDER_CONFIG_TID = 4293;
    const uint DUNGEON_TIMES_PRICE_CONFIG_TID = 2645; // 副本次数价格档次配置
    const uint PLAYER_LEVELEXP_CONFIG_TID = 385;     // 人物升级表
    const uint FATIGUE_CONFIG_TID = 5402;            // 疲劳度配置表
    const uint LEAGUE_ACTIVITY_CONFIG_TID = 5493;    // 帮派活动配置表
    const uint ARNEA3V3_CONFIG_TID = 5470;           //3v3竞技场配置表

    public const uint OFFLINE_ARENA_DUNGEON_ID = 1447;// 代表PVP的特殊副本fStartSceneID
    public const uint ENHANCE_LEVEL_LIMIT_CONFIG_ID = 447;

    public const uint PROMOTION_AWARD_CONFIG_ID = 7228;    //宠物晋升表
    public const uint MARRY_CONFIG_ID = 8157;    //结婚配置表
    public const uint REPUTATION_CONFIG_ID = 2584;   // 声望配置表

    /// <summary>
    /// Lazily filled caches. A getter assigns its field on first use, but a lookup that yields null
    /// (record absent, or the `as` cast fails) leaves it null, so the load is retried on the next
    /// call.
    /// </summary>
    static SPECIAL_ID_CONFIG mSpecialIDConf;
    static ENEMY_FACTION_CONFIG mEnemyFactionConf;
    /// <summary>
    /// Indexed directly by profession. GetCharacterClassConfig accepts only 1 to 5, so slot 0 is
    /// never filled.
    /// </summary>
    static CHARACTER_CLASS_CONFIG[] mArrayCharClassConf = new CHARACTER_CLASS_CONFIG[6];

    static SERVANT_COMMNON_CONFIG mServantCommonConf;
    static SERVANT_LEVELEXP_CONFIG mServantLevelExpConf;
    static VITAL_BUY_CONFIG mVitalBuyConf;
    static LEVEL_VITAL_MAX_CONFIG mVitalMaxConf;
    static LOTTERY_CONFIG mMoneyLotteryConf;
    static LOTTERY_CONFIG mDiamondLotteryConf;
    static LOTTERY_CONFIG mJusticeLotteryConf;
    static LOTTERY_CONFIG mHonorLotteryConf;
    static LEAGUE_CONFIG mLeagueConf;           //帮派成员管理表
    static PVPLADDER_CONFIG mPVPLadderConf;
    static DUNGEON_TIMES_PRICE_CONFIG mDungeonTimesPriceConf;
    static PLAYER_LEVELEXP_CONFIG mPlayerLevelExpConfig;
    static FATIGUE_CONFIG mFatigueConfig;
    static LEAGUE_ACTIVITY_CONFIG mLeagueActivityConfig;
    static ARENA_CONFIG mArenaConfig;

    static ENHANCE_LEVEL_LIMIT_CONFIG mEnhanceLevelConfig;
    static PROMOTION_AWARD_CONFIG mPromotionAwardConfig;
    static MARRIED_CONFIG mMarryConfig;
    static REPUTATION_CONFIG mReputationConfig;

    /// <summary>
    /// Built once by GetFlowerInfos from the special-ID config's send_flowers array.
    /// </summary>
    static List<FlowerInfo> msFlowerInfos;

    /// <summary>
    /// If the data manager is not available yet, this returns null without caching, so a later call
    /// can still load the record.
    /// </summary>
    public static ARENA_CONFIG GetArenaConfig()
    {
        if (mArenaConfig == null)
        {
            if (UEGlobal.GetDataMan() != null)
            {
                DATA_TYPE DataType;
                mArenaConfig = UEGlobal.GetDataMan().GetData(ARNEA3V3_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as ARENA_CONFIG;
            }
        }
        return mArenaConfig;
    }


    /// <summary>
    /// Loads once and caches. The result stays null if the record is absent or is not a
    /// PVPLADDER_CONFIG.
    /// </summary>
    public static PVPLADDER_CONFIG GetPVPLadderConfig()
    {
        if (mPVPLadderConf == null)
        {
            DATA_TYPE DataType;
            mPVPLadderConf = UEGlobal.GetDataMan().GetData(PVP_LADDER_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as PVPLADDER_CONFIG;
        }

        return mPVPLadderConf;
    }

    public static LEAGUE_CONFIG GetLeagueConfig()
    {
        if (mLeagueConf == null)
        {
            DATA_TYPE DataType;
            mLeagueConf = UEGlobal.GetDataMan().GetData(LEAGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as LEAGUE_CONFIG;
        }

        return mLeagueConf;
    }

    public static SPECIAL_ID_CONFIG GetSpecialIDConfig()
    {
        if (mSpecialIDConf == null)
        {
            DATA_TYPE DataType;
            mSpecialIDConf = UEGlobal.GetDataMan().GetData(SPECIAL_ID_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as SPECIAL_ID_CONFIG;
        }
        return mSpecialIDConf;
    }

    /// <summary>
    /// The record ID is not a constant: it is read from character_class_conf_id[prof] in the
    /// special-ID config. For example, prof 3 loads the record named at index 3 into slot 3. If the
    /// special-ID config is missing, nothing is cached and null is returned.
    /// </summary>
    public static CHARACTER_CLASS_CONFIG GetCharacterClassConfig(int prof)
    {
        if (prof <= 0 || prof >= 6)
            return null;

        if (mArrayCharClassConf[prof] == null)
        {
            SPECIAL_ID_CONFIG idConfig = GetSpecialIDConfig();

            if (idConfig != null)
            {
                DATA_TYPE DataType;
                mArrayCharClassConf[prof] = UEGlobal.GetDataMan().GetData(idConfig.character_class_conf_id[prof], ID_SPACE.ID_SPACE_CONFIG, out DataType) as CHARACTER_CLASS_CONFIG;
            }
        }

        return mArrayCharClassConf[prof];
    }

    /// <summary>
    /// Like the class configs, the record ID comes from the special-ID config, so this only
    /// succeeds once that config can be loaded.
    /// </summary>
    public static ENEMY_FACTION_CONFIG GetEnemyFactionConfig()
    {
        if (mEnemyFactionConf == null)
        {
            SPECIAL_ID_CONFIG idConfig = GetSpecialIDConfig();

            if (idConfig != null)
            {
                DATA_TYPE DataType;
                mEnemyFactionConf = UEGlobal.GetDataMan().GetData(idConfig.enemy_faction_conf_id, ID_SPACE.ID_SPACE_CONFIG, out DataType) as ENEMY_FACTION_CONFIG;
            }
        }

        return mEnemyFactionConf;
    }

    public static SERVANT_COMMNON_CONFIG GetServantCommonConfig()
    {
        if (mServantCommonConf == null)
        {
            DATA_TYPE DataType;
            mServantCommonConf = UEGlobal.GetDataMan().GetData(SERVANT_COMMON_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as SERVANT_COMMNON_CONFIG;
        }

        return mServantCommonConf;
    }

    public static SERVANT_LEVELEXP_CONFIG GetServantLevelExpConfig()
    {
        if (mServantLevelExpConf == null)
        {
            DATA_TYPE DataType;
            mServantLevelExpConf = UEGlobal.GetDataMan().GetData(SERVANT_UPGRADE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as SERVANT_LEVELEXP_CONFIG;
        }

        return mServantLevelExpConf;
    }

    public static VITAL_BUY_CONFIG GetVitalBuyConfig()
    {
        if (mVitalBuyConf == null)
        {
            DATA_TYPE DataType;
            mVitalBuyConf = UEGlobal.GetDataMan().GetData(VITAL_BUY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as VITAL_BUY_CONFIG;
        }
        return mVitalBuyConf;
    }

    public static LEVEL_VITAL_MAX_CONFIG GetVitalMaxConfig()
    {
        if (mVitalMaxConf == null)
        {
            DATA_TYPE DataType;
            mVitalMaxConf = UEGlobal.GetDataMan().GetData(VITAL_MAX_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as LEVEL_VITAL_MAX_CONFIG;
        }
        return mVitalMaxConf;
    }

    /// <summary>
    /// The four lottery getters share the LOTTERY_CONFIG type, but each reads its own template ID
    /// into its own field, so they never return the same cached object.
    /// </summary>
    public static LOTTERY_CONFIG GetMoneyLotteryConfig()
    {
        if (mMoneyLotteryConf == null)
        {
            DATA_TYPE DataType;
            mMoneyLotteryConf = UEGlobal.GetDataMan().GetData(MONEY_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as LOTTERY_CONFIG;
        }

        return mMoneyLotteryConf;
    }

    public static LOTTERY_CONFIG GetDiamondLotteryConfig()
    {
        if (mDiamondLotteryConf == null)
        {
            DATA_TYPE DataType;
            mDiamondLotteryConf = UEGlobal.GetDataMan().GetData(DIAMOND_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as LOTTERY_CONFIG;
        }

        return mDiamondLotteryConf;
    }

    public static LOTTERY_CONFIG GetJusticeLotteryConfig()
    {
        if (mJusticeLotteryConf == null)
        {
            DATA_TYPE DataType;
            mJusticeLotteryConf = UEGlobal.GetDataMan().GetData(JUSTICE_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as LOTTERY_CONFIG;
        }

        return mJusticeLotteryConf;
    }

    public static LOTTERY_CONFIG GetHonorLotteryConfig()
    {
        if (mHonorLotteryConf == null)
        {
            DATA_TYPE DataType;
            mHonorLotteryConf = UEGlobal.GetDataMan().GetData(HONOR_LOTTERY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as LOTTERY_CONFIG;
        }

        return mHonorLotteryConf;
    }

    /// <summary>
    /// Shared by GetIvrtInfo and every item-property helper below, so all of them see the same item
    /// objects.
    /// </summary>
    static IvtrCache cache = new IvtrCache();

    /// <summary>
    /// Looks in the essence space and does not cache. Both the cast and the reported DATA_TYPE must
    /// match, so a record that casts but reports another type still yields null. Zero
    /// short-circuits without a query.
    /// </summary>
    public static EQUIPMENT_ESSENCE GetEquipEssence(uint tid)
    {
        if (tid == 0)
            return null;

        DATA_TYPE type;
        EQUIPMENT_ESSENCE essence = UEGlobal.GetGame().DataMan.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out type) as EQUIPMENT_ESSENCE;

        if (essence != null && type == DATA_TYPE.DT_EQUIPMENT_ESSENCE)
        {
            return essence;
        }

        return null;
    }

    /// <summary>
    /// Same two-part check as GetEquipEssence: the cast must succeed and the type must be
    /// DT_GEM_ESSENCE.
    /// </summary>
    public static GEM_ESSENCE GetGemEssence(uint tid)
    {
        if (tid == 0)
            return null;

        DATA_TYPE type;
        GEM_ESSENCE essence = UEGlobal.GetGame().DataMan.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out type) as GEM_ESSENCE;

        if (essence != null && type == DATA_TYPE.DT_GEM_ESSENCE)
        {
            return essence;
        }

        return null;
    }

    // path move effect item config.
    public static PATH_MOVE_CONFIG GetPathMoveConfig(uint tid)
    {
        // Zero is treated as "no config" without querying. The config-space getters that take a
        // tid all apply this check, then require DT_PATH_MOVE_CONFIG (or their own type) in
        // addition to the cast.
        if (tid == 0)
            return null;

        DATA_TYPE type;
        PATH_MOVE_CONFIG essence = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out type) as PATH_MOVE_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_PATH_MOVE_CONFIG)
        {
            return essence;
        }

        return null;
    }

    public static MOUNT_CONFIG GetMountConfig(uint tid)
    {
        if (tid == 0)
            return null;

        DATA_TYPE type;
        MOUNT_CONFIG essence = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out type) as MOUNT_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_MOUNT_CONFIG)
        {
            return essence;
        }

        return null;
    }

    public static MOUNT_STAGE_CONFIG GetMountStageConfig(uint tid)
    {
        if (tid == 0)
            return null;

        DATA_TYPE type;
        MOUNT_STAGE_CONFIG essence = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out type) as MOUNT_STAGE_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_MOUNT_STAGE_CONFIG)
        {
            return essence;
        }

        return null;
    }

    /// <summary>
    /// Takes an int and casts it to uint for the lookup; only zero is rejected before the query.
    /// </summary>
    public static MOUNT_STAR_CONFIG GetMountStarConfig(int tid)
    {
        if (tid == 0)
            return null;

        DATA_TYPE type;
        MOUNT_STAR_CONFIG essence = UEGlobal.GetDataMan().GetData((uint)tid, ID_SPACE.ID_SPACE_CONFIG, out type) as MOUNT_STAR_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_MOUNT_STAR_CONFIG)
        {
            return essence;
        }

        return null;
    }

    /// <summary>
    /// Not memoized: each call queries the data manager again. It returns null unless the record
    /// casts and reports DT_MIDAS_CONFIG.
    /// </summary>
    public static MIDAS_CONFIG GetMidasConfig()
    {
        DATA_TYPE type;
        MIDAS_CONFIG essence = UEGlobal.GetDataMan().GetData(MIDAS_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out type) as MIDAS_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_MIDAS_CONFIG)
        {
            return essence;
        }

        return null;
    }

    /// <summary>
    /// Also requeried on every call, with the same cast-plus-type check against DT_VIP_CONFIG.
    /// </summary>
    public static VIP_CONFIG GetVipConfig()
    {
        DATA_TYPE type;
        VIP_CONFIG essence = UEGlobal.GetDataMan().GetData(VIP_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out type) as VIP_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_VIP_CONFIG)
        {
            return essence;
        }

        return null;
    }

    /// <summary>
    /// There is no zero check here; any templId is passed straight to the data manager, and only a
    /// DT_DYNAMIC_INSTANCE_CONFIG record is returned.
    /// </summary>
    public static DYNAMIC_INSTANCE_CONFIG GetDungeonConfig(uint templId)
    {
        DATA_TYPE type;
        DYNAMIC_INSTANCE_CONFIG essence = UEGlobal.GetDataMan().GetData(templId, ID_SPACE.ID_SPACE_CONFIG, out type) as DYNAMIC_INSTANCE_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_DYNAMIC_INSTANCE_CONFIG)
        {
            return essence;
        }

        return null;
    }

    /// <summary>
    /// Same pattern as GetDungeonConfig but requires DT_COPY_WIPEOUT_CONFIG, so the same templId
    /// fails here unless it names a wipeout record.
    /// </summary>
    public static COPY_WIPEOUT_CONFIG GetDungeonWipeoutConfig(uint templId)
    {
        DATA_TYPE type;
        COPY_WIPEOUT_CONFIG essence = UEGlobal.GetDataMan().GetData(templId, ID_SPACE.ID_SPACE_CONFIG, out type) as COPY_WIPEOUT_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_COPY_WIPEOUT_CONFIG)
        {
            return essence;
        }
        return null;
    }

    /// <summary>
    /// Memoized, with the data-manager null guard. The record is not type-checked beyond the `as`
    /// cast.
    /// </summary>
    public static PLAYER_LEVELEXP_CONFIG GetPlayerLevelExpConfig()
    {
        if (mPlayerLevelExpConfig == null)
        {
            if (UEGlobal.GetDataMan() != null)
            {
                DATA_TYPE DataType;
                mPlayerLevelExpConfig = UEGlobal.GetDataMan().GetData(PLAYER_LEVELEXP_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as PLAYER_LEVELEXP_CONFIG;
            }
        }
        return mPlayerLevelExpConfig;
    }

    // 翅膀形象表
    public static WING_CONFIG GetWingConfig(uint tid)
    {
        // Zero means no wing config. Otherwise the record must cast and report DT_WING_CONFIG.
        if (tid == 0)
            return null;

        DATA_TYPE type;
        WING_CONFIG essence = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out type) as WING_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_WING_CONFIG)
        {
            return essence;
        }

        return null;
    }

    // 翅膀升级表
    public static WING_UPGRADE_CONFIG GetWingUpgradeConfig(uint tid)
    {
        if (tid == 0)
            return null;

        DATA_TYPE type;
        WING_UPGRADE_CONFIG essence = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out type) as WING_UPGRADE_CONFIG;

        if (essence != null && type == DATA_TYPE.DT_WING_UPGRADE_CONFIG)
        {
            return essence;
        }

        return null;
    }

    /// <summary>
    /// The fatigue, league activity, enhance, promotion, marry and reputation getters below all
    /// follow this guarded memoize pattern with their own ID constant.
    /// </summary>
    public static FATIGUE_CONFIG GetFatigueConfig()
    {
        if (mFatigueConfig == null)
        {
            if (UEGlobal.GetDataMan() != null)
            {
                DATA_TYPE DataType;
                mFatigueConfig = UEGlobal.GetDataMan().GetData(FATIGUE_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as FATIGUE_CONFIG;
            }
        }
        return mFatigueConfig;
    }

    public static LEAGUE_ACTIVITY_CONFIG GetLeagueActivityConfig()
    {
        if (mLeagueActivityConfig == null)
        {
            if (UEGlobal.GetDataMan() != null)
            {
                DATA_TYPE DataType;
                mLeagueActivityConfig = UEGlobal.GetDataMan().GetData(LEAGUE_ACTIVITY_CONFIG_TID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as LEAGUE_ACTIVITY_CONFIG;
            }
        }
        return mLeagueActivityConfig;
    }

    public static ENHANCE_LEVEL_LIMIT_CONFIG GetEnhanceLevelConfig()
    {
        if (mEnhanceLevelConfig == null)
        {
            if (UEGlobal.GetDataMan() != null)
            {
                DATA_TYPE DataType;
                mEnhanceLevelConfig = UEGlobal.GetDataMan().GetData(ENHANCE_LEVEL_LIMIT_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as ENHANCE_LEVEL_LIMIT_CONFIG;
            }
        }
        return mEnhanceLevelConfig;
    }

    public static PROMOTION_AWARD_CONFIG GetPromotionAwardConfig()
    {
        if (mPromotionAwardConfig == null)
        {
            if (UEGlobal.GetDataMan() != null)
            {
                DATA_TYPE DataType;
                mPromotionAwardConfig = UEGlobal.GetDataMan().GetData(PROMOTION_AWARD_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as PROMOTION_AWARD_CONFIG;
            }
        }
        return mPromotionAwardConfig;
    }

    public static MARRIED_CONFIG GetMarryConfig()
    {
        if (mMarryConfig == null)
        {
            if (UEGlobal.GetDataMan() != null)
            {
                DATA_TYPE DataType;
                mMarryConfig = UEGlobal.GetDataMan().GetData(MARRY_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as MARRIED_CONFIG;
            }
        }
        return mMarryConfig;
    }
    // 声望
    public static REPUTATION_CONFIG GetReputationConfig()
    {
        if (mReputationConfig == null)
        {
            if (UEGlobal.GetDataMan() != null)
            {
                DATA_TYPE DataType;
                mReputationConfig = UEGlobal.GetDataMan().GetData(REPUTATION_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG, out DataType) as REPUTATION_CONFIG;
            }
        }
        return mReputationConfig;
    }

    /// <summary>
    /// Per-template memo of UEIvtrItem objects created with CreateItem(tid, 0, 1, null) and filled
    /// from local data. Returned items are shared, so a change to one is seen by every later lookup
    /// of that tid.
    /// </summary>
    public class IvtrCache
    {
        /// <summary>
        /// Cap on stored entries with no eviction. Once reached, uncached tids still get a freshly
        /// built item on every lookup, but it is not stored.
        /// </summary>
        public const int MAX_SIZE = 10000;
        Dictionary<uint, UEIvtrItem> itemDic;

        public IvtrCache()
        {
            itemDic = new Dictionary<uint, UEIvtrItem>();
        }

        public UEIvtrItem GetItemInfo(uint tid)
        {
            // tid is unsigned, so this only rejects 0.
            if (tid <= 0)
            {
                return null;
            }

            UEIvtrItem item;

            if (itemDic.TryGetValue(tid, out item))
            {
                return item;
            }

            // A null from CreateItem is not stored, so that tid is retried on every call.
            item = UEIvtrItem.CreateItem(tid, 0, 1, null);
            if (item != null)
            {
                //新创建的item需要从本地获取信息
                item.GetDetailDataFromLocal();

                //没有超过最大缓存数量
                if (itemDic.Count < MAX_SIZE)
                    itemDic.Add(tid, item);
            }

            return item;
        }
    }

    /// <summary>
    /// Every item helper below goes through the shared cache. A missing item yields string.Empty or
    /// 0, except the two sound getters, which always return null.
    /// </summary>
    public static UEIvtrItem GetIvrtInfo(uint tid)
    {
        return cache.GetItemInfo(tid);
    }

    public static string GetDropSound(uint tid)
    {
        return null;
    }

    public static string GetPickSound(uint tid)
    {
        return null;
    }

    public static string GetDropModel(uint tid)
    {
        UEIvtrItem item = GetIvrtInfo(tid);
        return (item != null) ? item.GetDropModel() : string.Empty;
    }

    public static string GetFileIcon(uint tid)
    {
        UEIvtrItem item = GetIvrtInfo(tid);
        return (item != null) ? item.GetIconName() : string.Empty;
    }

    public static int GetItemQuality(uint tid)
    {
        UEIvtrItem item = GetIvrtInfo(tid);
        return (item != null) ? item.Quality : 0;
    }

    public static uint GetProcType(uint tid)
    {
        UEIvtrItem item = GetIvrtInfo(tid);
        return (item != null) ? item.ProcType : 0;
    }

    public static string GetItemName(uint tid)
    {
        UEIvtrItem item = GetIvrtInfo(tid);
        return (item != null) ? item.Name : string.Empty;
    }

    /// <summary>
    /// A null string is treated as empty. When marshalSize is true, the prefix written by
    /// os.marshal is the encoded byte count, not the character count; the raw bytes follow one by
    /// one. The stream is passed by ref and appended to in place.
    /// </summary>
    public static void MarshalString(string str, ref LANRAREL.Common.OctetsStreamLE os, bool marshalSize = true)
    {
        if (str == null)
            str = string.Empty;

        byte[] data = LANRAREL.Common.Octets.wrap(str, "UNICODE").buffer;

        if (marshalSize)
        {
            os.marshal(data.Length);        //marshal字符串长度
        }

        for (int i = 0; i < data.Length; ++i)
            os.push_back(data[i]);
    }

    /// <summary>
    /// Same layout as MarshalString but with UTF-8 bytes, so the length prefix can differ from the
    /// character count. For example, a single accented letter encodes to 2 bytes.
    /// </summary>
    public static void MarshalStringUTF8(string str, ref LANRAREL.Common.OctetsStreamLE os, bool marshalSize = true)
    {
        if (str == null)
            str = string.Empty;

        byte[] data = LANRAREL.Common.Octets.wrap(str, "UTF8").buffer;

        if (marshalSize)
        {
            os.marshal(data.Length);        //marshal字符串长度
        }

        for (int i = 0; i < data.Length; ++i)
            os.push_back(data[i]);
    }

    /// <summary>
    /// Builds a new stream holding only the encoded bytes of str; the call made here writes no
    /// length prefix.
    /// </summary>
    public static OctetsStreamLE MarshalString(string str, bool marshalSize = true)
    {
        OctetsStreamLE os = new OctetsStreamLE();
        MarshalString(str, ref os, false);
        return os;
    }

    /// <summary>
    /// Decodes the octets with the same "UNICODE" encoding name that MarshalString uses to encode.
    /// </summary>
    public static string UnmarshalString(Octets os)
    {
        return os.getString("UNICODE");
    }

    /// <summary>
    /// Pairs with MarshalStringUTF8, which encodes with the name "UTF8" while this decodes with
    /// "UTF-8".
    /// </summary>
    public static string UnmarshalStringByUTF8(Octets os)
    {
        return os.getString("UTF-8");
    }

    //UE目前升位为基于little-endian的算法, 服务器还是big-endian
    //UE在解析little-endian数据时候通过转换成big-endian来使用,反之,UE往服务器发送数据,
    //通过big-endian到little-endian来得到服务器能够解析的数据
    public static OctetsStreamLE ConvertOctetsToLE(Octets os)
    {
        // Copies the bytes from getBytes into a new stream through replace. A null input gives
        // null rather than an empty stream.
        if (os != null)
        {
            OctetsStreamLE os1 = new OctetsStreamLE();
            os1.replace(os.getBytes());
            return os1;
        }
        return null;
    }

    /// <summary>
    ///  统一线上线下角色创建界面启始等级
    ///  规则：玩家等级(1-19)显示1级   玩家等级(20-39)显示20级
    /// </summary>
    public static int GetEquipLvByPlayerLv(int playerLv)
    {
        // Rounds down to a multiple of 20 with integer division, mapping 0 to 1. For example, 37
        // gives 37 / 20 = 1, times 20 = 20; 15 gives 0, which becomes 1; 45 gives 40.
        int avgLvEquip = 20;
        int avgLv = (playerLv / avgLvEquip) * avgLvEquip;
        if (avgLv == 0)
            avgLv = 1;
        return avgLv;
    }

    // 送花配置信息
    public static List<FlowerInfo> GetFlowerInfos()
    {
        // Built once and then the same list is returned to every caller, so adding to or removing
        // from it changes what later callers get.
        if (msFlowerInfos == null)
        {
            // If the special-ID config is missing, a fresh empty list is returned and nothing is
            // cached, so a later call retries the build.
            if (GetSpecialIDConfig() == null)
                return new List<FlowerInfo>();

            msFlowerInfos = new List<FlowerInfo>();
            // Creates one FlowerInfo per send_flowers entry, in array order, copying the value
            // into flowerNum.
            for (int i = 0; i < GetSpecialIDConfig().send_flowers.Length; ++i)
            {
                FlowerInfo flowerInfo = new FlowerInfo();
                flowerInfo.flowerNum = GetSpecialIDConfig().send_flowers[i];

                msFlowerInfos.Add(flowerInfo);
            }
        }


        return msFlowerInfos;
    }
}

/// <summary>
/// Generic sorting and searching over inclusive index ranges lo..hi of an array. The parameterless
/// overloads use Comparer&lt;T&gt;.Default, and the whole-array overloads use the array's lower and
/// upper bounds.
/// </summary>
public static class UESort<T>
{
    // Insert Sort  -  Asc
    public static void InsertSort(ref T[] list, int lo, int hi, IComparer<T> comparer)
    {
        // Each pass scans lo..hi for the largest element (the first one found, since only a
        // strictly greater value replaces it), swaps it into hi, then shrinks hi, leaving the
        // range ascending. For example, [3,1,2] becomes [2,1,3], then [1,2,3]. If hi < lo, nothing
        // happens.
        for (; hi >= lo; hi--)
        {
            int nPos = lo;
            for (int i = lo; i <= hi; i++)
            {
                if (comparer.Compare(list[i], list[nPos]) > 0)
                {
                    nPos = i;
                }
            }

            T swap = list[nPos];
            list[nPos] = list[hi];
            list[hi] = swap;
        }
    }

    public static void InsertSort(ref T[] list, int lo, int hi)
    {
        InsertSort(ref list, lo, hi, Comparer<T>.Default);
    }

    public static void InsertSort(ref T[] list)
    {
        // For an empty array the upper bound is -1, below the lower bound 0, so no pass runs.
        InsertSort(ref list, list.GetLowerBound(0), list.GetUpperBound(0));
    }

    // Quick Sort
    public static void QuickSort(ref T[] list, int lo, int hi, IComparer<T> comparer)	// Recursive
    {
        if (hi <= lo) return;
        // Ranges of nine or fewer elements (hi - lo <= 8) are sorted by the InsertSort above
        // instead of being partitioned further.
        if (hi - lo <= 8)
        {
            InsertSort(ref list, lo, hi, comparer);
            return;
        }

        int l = lo;
        int r = hi;

        // pivot
        T pivotKey = list[lo + ((hi - lo) >> 1)];

        while (l <= r)
        {
            // l skips elements smaller than the pivot and r skips larger ones, each bounded by the
            // range ends. Elements equal to the pivot stop both scans and get swapped, which keeps
            // runs of duplicates split between both sides.
            for (; l < hi && comparer.Compare(list[l], pivotKey) < 0; l++) ;

            for (; r > lo && comparer.Compare(pivotKey, list[r]) < 0; r--) ;

            if (l <= r)
            {
                T swap = list[l];
                list[l] = list[r];
                list[r] = swap;

                // Stepping both indexes past the swapped pair guarantees progress, so the loop
                // ends with r < l.
                l++;
                r--;
            }
        }

        // At this point lo..r holds values no greater than the pivot and l..hi values no smaller.
        // Each side is recursed into only if it has more than one element.
        if (lo < r)
        {
            QuickSort(ref list, lo, r, comparer);
        }

        if (l < hi)
        {
            QuickSort(ref list, l, hi, comparer);
        }
    }

    public static void QuickSort(ref T[] list, int lo, int hi)
    {
        QuickSort(ref list, lo, hi, Comparer<T>.Default);
    }

    public static void QuickSort(ref T[] list)
    {
        QuickSort(ref list, list.GetLowerBound(0), list.GetUpperBound(0));
    }

    // Binary Search
    public static int BinarySearch(T[] list, int lo, int hi, T find, IComparer<T> comparer)
    {
        // Requires list[lo..hi] to be sorted ascending by the same comparer. It returns the index
        // of some equal element (not necessarily the first when there are duplicates), or -1 if
        // none. For example, searching [1,3,5,7] for 5: i=1 gives 3<5, so lo=2; then i=2 matches
        // and 2 is returned.
        while (lo <= hi)
        {
            // Writing the midpoint as lo + ((hi - lo) >> 1) avoids the int overflow that lo + hi
            // could hit on very large indexes.
            int i = lo + ((hi - lo) >> 1);
            int order = comparer.Compare(list[i], find);

            if (order == 0)
                return i;

            if (order < 0)
                lo = i + 1;
            else
                hi = i - 1;
        }

        return -1;
    }

    public static int BinarySearch(T[] list, int lo, int hi, T find)
    {
        return BinarySearch(list, lo, hi, find, Comparer<T>.Default);
    }

    public static int BinarySearch(T[] list, T find)
    {
        // Searches the whole array; an empty array gives hi < lo, so the loop is skipped and -1 is
        // returned.
        return BinarySearch(list, list.GetLowerBound(0), list.GetUpperBound(0), find);
    }
}
