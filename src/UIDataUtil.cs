/*
 * Caches UI data tables in static fields, one field per table. Each getter asks the manager
 * returned by UEGlobal.GetUIDataMan() for its table on the first call, then hands out that same
 * list reference on every later call. The getters test their field for null, so a table the
 * manager returns as null is not cached and is requested again on the next call. Three getters
 * build derived data rather than passing a table through: dialog names saved on load for a player
 * level, dialog names saved on the common close button, and loading tips grouped by image id. No
 * member here clears a cache once it is filled.
 */
using System.Collections.Generic;

public class UIDataUtil
{
    private static List<UIDataFPHelper> msLstFPHelper = null;
    private static List<UIDataCompose> msLstCompose = null;
    /// <summary>
    /// Holds the special-dialog table read by GetLstSpecialDialog; both saved-dialog name lists
    /// below are built by filtering it.
    /// </summary>
    private static List<UIDataSpecialDialog> msLstDontDestoryOnLoad = null;
    /// <summary>
    /// Names of the special dialogs whose IsSaveOnLoad check passed for msDlgsSaveOnLoadLevel.
    /// </summary>
    private static List<string> msDlgsSaveOnLoad = null;
    /// <summary>
    /// Starts at 0, but the list is also null at first, so a first call with level 0 still builds
    /// the list instead of returning a null cache.
    /// </summary>
    private static int msDlgsSaveOnLoadLevel = 0;
    /// <summary>
    /// Built once from the saveOnBtnClose flags and not rebuilt, because it does not depend on the
    /// player level.
    /// </summary>
    private static List<string> msDlgsSaveOnCommonBtnClose = null;
    private static List<UIDataSkin> msLstSkin = null;
    private static List<UIDataMount> msLstMount = null;
    private static List<UIDataAdventure> msLstAdventure = null;
    private static List<UIDataRedPointLevel> msLstRedPointLevel = null;
    private static List<UIDataDailyTask> msLstDailyTask = null;
    private static List<UIDataWing> msLstWing = null;
    private static List<UIDataServantItem> msLstServantItem = null;
    private static List<UIDataServantShape> msLstServantShape = null;
    private static List<UIDataServantSkill> msLstServantSkill = null;
    private static List<UIDataSkill> msLstSkill = null;
    private static List<UIDataActivityInfo> msLstActivityInfo = null;
    private static List<UIDataDailyTaskConf> msLstDailyTaskConf = null;
    private static List<UIDataBountyTaskFake> msLstBountyTaskFake = null;
    private static List<UIDataTitle> msLstTitle = null;
    private static List<UIDataLevelInterval> msLstLevelInterval = null;
    private static List<UIDataBountyTask> msLstBountyTask = null;
    private static List<UIDataArena3v3Title> msLstArena3v3Title = null;
    private static List<UIDataAward3v3Main> msLstAward3v3Main = null;
    private static List<UIDataAuctionType> msLstAuctionType = null;
    private static List<UIDataDungeonPrize> msLstDungeonPrize = null;
    private static List<UIDataIvtrItem> msLstIvtrItem = null;
    private static List<UIDataExchange> msLstExchange = null;
    private static List<UIDataLeaguePower> msLstLeaguePower = null;
    private static List<UIDataGradeUp> msLstGradeUp = null;
    private static List<UIDataLoading> msLstLoading = null;
    private static List<UIDataLoadingWeight> msLstLoadingWeight = null;
    /// <summary>
    /// Maps an image id to the tips listed for it, in table order; unlike the fields around it,
    /// this holds derived data rather than a raw table.
    /// </summary>
    private static Dictionary<int, List<string>> msLstLoadingTip = null;
    private static List<UIDataRank> msLstRank = null;
    private static List<UIDataSwitchProf> msLstSwitchProf = null;
    private static List<UIDataUnLock> msLstUnLock = null;
    private static List<UIDataWelfare> msLstWelfare = null;
    private static List<UIDataBatchAward> msLstBatchAward = null;
    private static List<UIDataActivityAwardTempl> msLstActivityAwardTempl = null;
    private static List<UIDataGeneralLimit> msLstGeneralLimit = null;
    private static List<UIDataVip> msLstVip = null;
    /// <summary>
    /// Holds the list of lists returned by GetDataLists for the Dungeon table, not a single flat
    /// list.
    /// </summary>
    private static List<List<UIDataDungeon>> LstsDungeon = null;
    private static List<UIDataFeederTask> LstsFeederTask = null;
    private static List<UIDataChaosWar> msLstChaosWar = null;
    private static List<UIDataWhatsNew> msLstWhatsNew = null;
    private static List<UIDataEquipRefinePreview> msLstEquipRefinePreview = null;
    private static List<UIDataMarriageInfo> msLstMarriageInfo = null;

    /// <summary>
    /// Reads the FightPowerHelper table on first use. Callers share the returned list, so adding or
    /// removing items changes what every later caller sees.
    /// </summary>
    public static List<UIDataFPHelper> GetLstFPHelper()
    {
        if (msLstFPHelper == null)
        {
            msLstFPHelper = UEGlobal.GetUIDataMan().GetDataList<UIDataFPHelper>(UIDataType.FightPowerHelper);
        }
        return msLstFPHelper;
    }

    /// <summary>
    /// Reads the Compose table once; if the manager returns null, the field stays null and the next
    /// call asks again.
    /// </summary>
    public static List<UIDataCompose> GetLstCompose()
    {
        if (msLstCompose == null)
        {
            msLstCompose = UEGlobal.GetUIDataMan().GetDataList<UIDataCompose>(UIDataType.Compose);
        }
        return msLstCompose;
    }

    /// <summary>
    /// GetDlgsSavedOnLoad and GetDlgsSavedOnBtnClose both read the SpecialDialog table through this
    /// getter, so all three share one cached copy.
    /// </summary>
    public static List<UIDataSpecialDialog> GetLstSpecialDialog()
    {
        if (msLstDontDestoryOnLoad == null)
        {
            msLstDontDestoryOnLoad = UEGlobal.GetUIDataMan().GetDataList<UIDataSpecialDialog>(UIDataType.SpecialDialog);
        }
        return msLstDontDestoryOnLoad;
    }

    /// <summary>
    /// The result is computed on the first call and again whenever playerLevel differs from the
    /// level last used; calls with the same level get the cached list.
    /// </summary>
    public static List<string> GetDlgsSavedOnLoad(int playerLevel)
    {
        if (msDlgsSaveOnLoad == null || msDlgsSaveOnLoadLevel != playerLevel)
        {
            // The list is created before the table is read, so if the table is missing the cache
            // becomes an empty list rather than staying null and is not rebuilt until the level changes.
            msDlgsSaveOnLoadLevel = playerLevel;
            msDlgsSaveOnLoad = new List<string>();
            List<UIDataSpecialDialog> lstDialog = GetLstSpecialDialog();
            if (lstDialog != null)
            {
                for (int i = 0; i < lstDialog.Count; i++)
                {
                    // IsSaveOnLoad decides for each dialog whether it is kept at this level. A
                    // changed level starts from a new list, so no names carry over from the
                    // previous level.
                    if (lstDialog[i].IsSaveOnLoad(playerLevel))
                    {
                        // Names are appended in table order with no duplicate check, so two rows
                        // with the same name put that name in the list twice.
                        msDlgsSaveOnLoad.Add(lstDialog[i].name);
                    }
                }
            }
        }
        return msDlgsSaveOnLoad;
    }

    public static List<string> GetDlgsSavedOnBtnClose()
    {
        // Works like GetDlgsSavedOnLoad without the level: the list is built on the first call and
        // returned unchanged afterwards, even if it came out empty.
        if (msDlgsSaveOnCommonBtnClose == null)
        {
            // The list is created before the table is read, so a missing table leaves an empty
            // cached list rather than null, and the table is not requested again.
            msDlgsSaveOnCommonBtnClose = new List<string>();
            List<UIDataSpecialDialog> lstDialog = GetLstSpecialDialog();
            if (lstDialog != null)
            {
                for (int i = 0; i < lstDialog.Count; i++)
                {
                    // Only a positive flag counts; 0 and negative values leave the dialog out.
                    if (lstDialog[i].saveOnBtnClose > 0)
                    {
                        msDlgsSaveOnCommonBtnClose.Add(lstDialog[i].name);
                    }
                }
            }
        }
        return msDlgsSaveOnCommonBtnClose;
    }

    /// <summary>
    /// Skin table, fetched on the first call and returned by reference after that.
    /// </summary>
    public static List<UIDataSkin> GetLstSkin()
    {
        if (msLstSkin == null)
        {
            msLstSkin = UEGlobal.GetUIDataMan().GetDataList<UIDataSkin>(UIDataType.Skin);
        }
        return msLstSkin;
    }

    /// <summary>
    /// Mount table, fetched through the manager once and then served from msLstMount.
    /// </summary>
    public static List<UIDataMount> GetLstMount()
    {
        if (msLstMount == null)
        {
            msLstMount = UEGlobal.GetUIDataMan().GetDataList<UIDataMount>(UIDataType.Mount);
        }
        return msLstMount;
    }

    public static List<UIDataAdventure> GetLstAdventure()
    {
        if (msLstAdventure == null)
        {
            msLstAdventure = UEGlobal.GetUIDataMan().GetDataList<UIDataAdventure>(UIDataType.Adventure);
        }
        return msLstAdventure;
    }

    /// <summary>
    /// RedPointLevel table; a null result from the manager is not cached and is requested again on
    /// the next call.
    /// </summary>
    public static List<UIDataRedPointLevel> GetLstRedPointLevel()
    {
        if (msLstRedPointLevel == null)
        {
            msLstRedPointLevel = UEGlobal.GetUIDataMan().GetDataList<UIDataRedPointLevel>(UIDataType.RedPointLevel);
        }
        return msLstRedPointLevel;
    }

    /// <summary>
    /// DailyTask rows. These are cached separately from the DailyTaskConf rows returned by
    /// GetLstDailyTaskConf.
    /// </summary>
    public static List<UIDataDailyTask> GetLstDailyTask()
    {
        if (msLstDailyTask == null)
        {
            msLstDailyTask = UEGlobal.GetUIDataMan().GetDataList<UIDataDailyTask>(UIDataType.DailyTask);
        }
        return msLstDailyTask;
    }

    public static List<UIDataWing> GetLstWing()
    {
        if (msLstWing == null)
        {
            msLstWing = UEGlobal.GetUIDataMan().GetDataList<UIDataWing>(UIDataType.Wing);
        }
        return msLstWing;
    }

    /// <summary>
    /// The three servant getters each read and cache their own table (ServantItem, ServantShape,
    /// ServantSkill) independently.
    /// </summary>
    public static List<UIDataServantItem> GetLstServantItem()
    {
        if (msLstServantItem == null)
        {
            msLstServantItem = UEGlobal.GetUIDataMan().GetDataList<UIDataServantItem>(UIDataType.ServantItem);
        }
        return msLstServantItem;
    }

    public static List<UIDataServantShape> GetLstServantShape()
    {
        if (msLstServantShape == null)
        {
            msLstServantShape = UEGlobal.GetUIDataMan().GetDataList<UIDataServantShape>(UIDataType.ServantShape);
        }
        return msLstServantShape;
    }

    public static List<UIDataServantSkill> GetLstServantSkill()
    {
        if (msLstServantSkill == null)
        {
            msLstServantSkill = UEGlobal.GetUIDataMan().GetDataList<UIDataServantSkill>(UIDataType.ServantSkill);
        }
        return msLstServantSkill;
    }

    /// <summary>
    /// Skill table, fetched on the first call; a null result is asked for again next time.
    /// </summary>
    public static List<UIDataSkill> GetLstSkill()
    {
        if (msLstSkill == null)
        {
            msLstSkill = UEGlobal.GetUIDataMan().GetDataList<UIDataSkill>(UIDataType.Skill);
        }
        return msLstSkill;
    }

    public static List<UIDataActivityInfo> GetLstActivityInfo()
    {
        if (msLstActivityInfo == null)
        {
            msLstActivityInfo = UEGlobal.GetUIDataMan().GetDataList<UIDataActivityInfo>(UIDataType.ActivityInfo);
        }
        return msLstActivityInfo;
    }

    public static List<UIDataDailyTaskConf> GetLstDailyTaskConf()
    {
        if (msLstDailyTaskConf == null)
        {
            msLstDailyTaskConf = UEGlobal.GetUIDataMan().GetDataList<UIDataDailyTaskConf>(UIDataType.DailyTaskConf);
        }
        return msLstDailyTaskConf;
    }

    /// <summary>
    /// BountyTaskFake rows, kept in a cache separate from the BountyTask rows returned by
    /// GetLstBountyTask.
    /// </summary>
    public static List<UIDataBountyTaskFake> GetLstBountyTaskFake()
    {
        if (msLstBountyTaskFake == null)
        {
            msLstBountyTaskFake = UEGlobal.GetUIDataMan().GetDataList<UIDataBountyTaskFake>(UIDataType.BountyTaskFake);
        }
        return msLstBountyTaskFake;
    }

    public static List<UIDataTitle> GetLstTitle()
    {
        if (msLstTitle == null)
        {
            msLstTitle = UEGlobal.GetUIDataMan().GetDataList<UIDataTitle>(UIDataType.Title);
        }
        return msLstTitle;
    }

    public static List<UIDataLevelInterval> GetLstLevelInterval()
    {
        if (msLstLevelInterval == null)
        {
            msLstLevelInterval = UEGlobal.GetUIDataMan().GetDataList<UIDataLevelInterval>(UIDataType.LevelInterval);
        }
        return msLstLevelInterval;
    }

    /// <summary>
    /// BountyTask table, fetched once and shared by reference with every caller.
    /// </summary>
    public static List<UIDataBountyTask> GetLstBountyTask()
    {
        if (msLstBountyTask == null)
        {
            msLstBountyTask = UEGlobal.GetUIDataMan().GetDataList<UIDataBountyTask>(UIDataType.BountyTask);
        }
        return msLstBountyTask;
    }

    /// <summary>
    /// Arena3v3Title and Award3v3Main are separate tables, each with its own cached field.
    /// </summary>
    public static List<UIDataArena3v3Title> GetLstArena3v3Title()
    {
        if (msLstArena3v3Title == null)
        {
            msLstArena3v3Title = UEGlobal.GetUIDataMan().GetDataList<UIDataArena3v3Title>(UIDataType.Arena3v3Title);
        }
        return msLstArena3v3Title;
    }

    public static List<UIDataAward3v3Main> GetLstAward3v3Main()
    {
        if (msLstAward3v3Main == null)
        {
            msLstAward3v3Main = UEGlobal.GetUIDataMan().GetDataList<UIDataAward3v3Main>(UIDataType.Award3v3Main);
        }
        return msLstAward3v3Main;
    }

    public static List<UIDataAuctionType> GetLstAuctionType()
    {
        if (msLstAuctionType == null)
        {
            msLstAuctionType = UEGlobal.GetUIDataMan().GetDataList<UIDataAuctionType>(UIDataType.AuctionType);
        }
        return msLstAuctionType;
    }

    public static List<UIDataDungeonPrize> GetLstDungeonPrize()
    {
        if (msLstDungeonPrize == null)
        {
            msLstDungeonPrize = UEGlobal.GetUIDataMan().GetDataList<UIDataDungeonPrize>(UIDataType.DungeonPrize);
        }
        return msLstDungeonPrize;
    }

    /// <summary>
    /// IvtrItem table, read on first use through the same lazy null check as the other getters.
    /// </summary>
    public static List<UIDataIvtrItem> GetLstIvtrItem()
    {
        if (msLstIvtrItem == null)
        {
            msLstIvtrItem = UEGlobal.GetUIDataMan().GetDataList<UIDataIvtrItem>(UIDataType.IvtrItem);
        }
        return msLstIvtrItem;
    }

    public static List<UIDataExchange> GetLstExchange()
    {
        if (msLstExchange == null)
        {
            msLstExchange = UEGlobal.GetUIDataMan().GetDataList<UIDataExchange>(UIDataType.Exchange);
        }
        return msLstExchange;
    }

    public static List<UIDataLeaguePower> GetLstLeaguePower()
    {
        if (msLstLeaguePower == null)
        {
            msLstLeaguePower = UEGlobal.GetUIDataMan().GetDataList<UIDataLeaguePower>(UIDataType.LeaguePower);
        }
        return msLstLeaguePower;
    }

    public static List<UIDataGradeUp> GetLstGradeUp()
    {
        if (msLstGradeUp == null)
        {
            msLstGradeUp = UEGlobal.GetUIDataMan().GetDataList<UIDataGradeUp>(UIDataType.GradeUp);
        }
        return msLstGradeUp;
    }

    /// <summary>
    /// Loading and LoadingWeight are cached as raw tables. LoadingTip is not kept raw;
    /// GetLstLoadingTip stores only the tips regrouped by image.
    /// </summary>
    public static List<UIDataLoading> GetLstLoading()
    {
        if (msLstLoading == null)
        {
            msLstLoading = UEGlobal.GetUIDataMan().GetDataList<UIDataLoading>(UIDataType.Loading);
        }
        return msLstLoading;
    }

    public static List<UIDataLoadingWeight> GetLstLoadingWeight()
    {
        if (msLstLoadingWeight == null)
        {
            msLstLoadingWeight = UEGlobal.GetUIDataMan().GetDataList<UIDataLoadingWeight>(UIDataType.LoadingWeight);
        }
        return msLstLoadingWeight;
    }

    /// <summary>
    /// Groups the LoadingTip table by img. For example, rows (3,"a"), (5,"b"), (3,"c") give {3:
    /// ["a","c"], 5: ["b"]}, and each tip list keeps table order.
    /// </summary>
    public static Dictionary<int, List<string>> GetLstLoadingTip()
    {
        if (msLstLoadingTip == null)
        {
            // The dictionary exists before the table is read, so a missing table caches an empty
            // map that is never requested again.
            msLstLoadingTip = new Dictionary<int, List<string>>();
            List<UIDataLoadingTip> lstTip = UEGlobal.GetUIDataMan().GetDataList<UIDataLoadingTip>(UIDataType.LoadingTip);
            if (lstTip != null)
            {
                for (int i = 0; i < lstTip.Count; i++)
                {
                    int img = lstTip[i].img;
                    string tip = lstTip[i].Tip;
                    // The first row for an image creates its list; later rows with the same img
                    // append to that list.
                    if (msLstLoadingTip.ContainsKey(img))
                    {
                        msLstLoadingTip[img].Add(tip);
                    }
                    else
                    {
                        List<string> tips = new List<string>();
                        tips.Add(tip);
                        msLstLoadingTip.Add(img, tips);
                    }
                }
            }
        }
        return msLstLoadingTip;
    }

    public static List<UIDataRank> GetLstRank()
    {
        if (msLstRank == null)
        {
            msLstRank = UEGlobal.GetUIDataMan().GetDataList<UIDataRank>(UIDataType.Rank);
        }
        return msLstRank;
    }

    public static List<UIDataSwitchProf> GetLstSwitchProf()
    {
        if (msLstSwitchProf == null)
        {
            msLstSwitchProf = UEGlobal.GetUIDataMan().GetDataList<UIDataSwitchProf>(UIDataType.SwitchProf);
        }
        return msLstSwitchProf;
    }

    /// <summary>
    /// UnLock table, fetched once and returned by reference.
    /// </summary>
    public static List<UIDataUnLock> GetLstUnLock()
    {
        if (msLstUnLock == null)
        {
            msLstUnLock = UEGlobal.GetUIDataMan().GetDataList<UIDataUnLock>(UIDataType.UnLock);
        }
        return msLstUnLock;
    }

    public static List<UIDataWelfare> GetLstWelfare()
    {
        if (msLstWelfare == null)
        {
            msLstWelfare = UEGlobal.GetUIDataMan().GetDataList<UIDataWelfare>(UIDataType.Welfare);
        }
        return msLstWelfare;
    }

    public static List<UIDataBatchAward> GetLstBatchAward()
    {
        if (msLstBatchAward == null)
        {
            msLstBatchAward = UEGlobal.GetUIDataMan().GetDataList<UIDataBatchAward>(UIDataType.BatchAward);
        }
        return msLstBatchAward;
    }

    public static List<UIDataActivityAwardTempl> GetLstActivityAwardTempl()
    {
        if (msLstActivityAwardTempl == null)
        {
            msLstActivityAwardTempl = UEGlobal.GetUIDataMan().GetDataList<UIDataActivityAwardTempl>(UIDataType.ActivityAwardTempl);
        }
        return msLstActivityAwardTempl;
    }

    /// <summary>
    /// The whole GeneralLimit table is cached here. GetGeneralLimit below does not use this cache.
    /// </summary>
    public static List<UIDataGeneralLimit> GetLstGeneralLimit()
    {
        if (msLstGeneralLimit == null)
        {
            msLstGeneralLimit = UEGlobal.GetUIDataMan().GetDataList<UIDataGeneralLimit>(UIDataType.GeneralLimit);
        }
        return msLstGeneralLimit;
    }

    /// <summary>
    /// Looks up one GeneralLimit row by id through the manager on every call. Unlike the list
    /// getters, it checks the manager for null and returns null in that case; the as cast also
    /// gives null when the entry is not a UIDataGeneralLimit.
    /// </summary>
    public static UIDataGeneralLimit GetGeneralLimit(int id)
    {
        if (UEGlobal.GetUIDataMan() != null)
        {
            return UEGlobal.GetUIDataMan().GetData(UIDataType.GeneralLimit, id) as UIDataGeneralLimit;
        }

        return null;
    }

    /// <summary>
    /// VIP table, read on first use and shared afterwards.
    /// </summary>
    public static List<UIDataVip> GetLstVip()
    {
        if (msLstVip == null)
        {
            msLstVip = UEGlobal.GetUIDataMan().GetDataList<UIDataVip>(UIDataType.VIP);
        }
        return msLstVip;
    }

    /// <summary>
    /// Calls GetDataLists instead of GetDataList, so the result is a list of lists; on UIExcel that
    /// method builds one inner list per sheet.
    /// </summary>
    public static List<List<UIDataDungeon>> GetLstDungeons()
    {
        if (LstsDungeon == null)
        {
            LstsDungeon = UEGlobal.GetUIDataMan().GetDataLists<UIDataDungeon>(UIDataType.Dungeon);
        }
        return LstsDungeon;
    }

    public static List<UIDataFeederTask> GetLstFeederTask()
    {
        if (LstsFeederTask == null)
        {
            LstsFeederTask = UEGlobal.GetUIDataMan().GetDataList<UIDataFeederTask>(UIDataType.FeederTask);
        }
        return LstsFeederTask;
    }

    /// <summary>
    /// ChaosWar table; this and the getters below follow the same fetch-once pattern.
    /// </summary>
    public static List<UIDataChaosWar> GetLstChaosWar()
    {
        if (msLstChaosWar == null)
        {
            msLstChaosWar = UEGlobal.GetUIDataMan().GetDataList<UIDataChaosWar>(UIDataType.ChaosWar);
        }
        return msLstChaosWar;
    }

    public static List<UIDataWhatsNew> GetLstWhatsNew()
    {
        if (msLstWhatsNew == null)
        {
            msLstWhatsNew = UEGlobal.GetUIDataMan().GetDataList<UIDataWhatsNew>(UIDataType.WhatsNew);
        }
        return msLstWhatsNew;
    }

    public static List<UIDataEquipRefinePreview> GetLstEquipRefinePreview()
    {
        if (msLstEquipRefinePreview == null)
        {
            msLstEquipRefinePreview = UEGlobal.GetUIDataMan().GetDataList<UIDataEquipRefinePreview>(UIDataType.EquipRefinePreview);
        }
        return msLstEquipRefinePreview;
    }

    /// <summary>
    /// MarriageInfo table, fetched on the first call and returned by reference after that.
    /// </summary>
    public static List<UIDataMarriageInfo> GetLstMarriageInfo()
    {
        if (msLstMarriageInfo == null)
        {
            msLstMarriageInfo = UEGlobal.GetUIDataMan().GetDataList<UIDataMarriageInfo>(UIDataType.MarriageInfo);
        }
        return msLstMarriageInfo;
    }
}
