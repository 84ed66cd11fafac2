/*
 * Loads UI data tables and their localized text, and serves rows by table type. Init fills the
 * static per-type and global text maps first, then loads every table type; each table is read as
 * text lines from a resource asset and parsed into a UIExcel kept in a slot per UIDataType. A slot
 * still empty when GetExcel is called is loaded on demand, so a table that failed during Init is
 * retried on each later request. CreateTypeData maps a table type to its row class and tags it
 * with that type, which ReadStringByID uses when it resolves text through GetTextByID.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using UnityEngine;
using BelraVex;

#region FeatureControl

public class UIDataMan
{
    /// <summary>
    /// A per-type text file is found as textRootPath + this prefix + the enum name, then passed
    /// through UELanguage for the localized path.
    /// </summary>
    const string CUSTOM_TEXT_FILE_PRDFIX = "uidata_text_";
    /// <summary>
    /// Static and so shared by every UIDataMan; created on first use and reused by later Init
    /// calls.
    /// </summary>
    private static IDStringMap msGlobalTextMap = null;
    /// <summary>
    /// Holds a map only for types whose text file loaded; GetTextByID prefers it over the global
    /// map.
    /// </summary>
    private static Dictionary<UIDataType, IDStringMap> msCustomTextMap = new Dictionary<UIDataType, IDStringMap>();
    /// <summary>
    /// One slot per UIDataType value below Max; a slot stays null until its table parses
    /// successfully.
    /// </summary>
    private UIExcel[] mArrExcel = new UIExcel[(int)UIDataType.Max];

    private bool mIsLoaded;
    private string mRootPath;

    public const bool USE_REFLECTION = false;
    public const bool LOAD_XML = false;

    /// <summary>
    /// Scratch buffer for LoadTxtData, cleared at the start of each load, so it only holds the
    /// lines of the table being read.
    /// </summary>
    private List<string> lines = new List<string>();

    /********************************************/
    public UIDataBase GetData(UIDataType dataType, int id, int sheetIndex = 0)
    {
        // These four getters share one pattern: GetExcel loads the table if needed, and null comes
        // back when the type is out of range or cannot be loaded; sheetIndex defaults to the first
        // sheet.
        UIExcel exc = GetExcel(dataType);
        if (exc != null)
        {
            return exc.GetData(id, sheetIndex);
        }

        return null;
    }

    public List<T> GetDataList<T>(UIDataType dataType, int sheetIndex = 0) where T : UIDataBase
    {
        UIExcel exc = GetExcel(dataType);
        if (exc != null)
        {
            return exc.GetDataList<T>(sheetIndex);
        }

        return null;
    }

    public List<List<T>> GetDataLists<T>(UIDataType dataType) where T : UIDataBase
    {
        UIExcel exc = GetExcel(dataType);
        if (exc != null)
        {
            return exc.GetDataLists<T>();
        }
        return null;
    }

    public Dictionary<int, UIDataBase> GetDataDic(UIDataType dataType, int sheetIndex = 0)
    {
        UIExcel exc = GetExcel(dataType);
        if (exc != null)
        {
            return exc.GetDataDic(sheetIndex);
        }

        return null;
    }
    /********************************************/
    public UIExcel GetExcel(UIDataType dataType)
    {
        // Lazy load: an empty slot triggers LoadData, and the slot is returned whatever the
        // outcome, so a failed load yields null and is attempted again on the next call.
        if (mArrExcel != null && mArrExcel.Length > (int)dataType)
        {
            if (mArrExcel[(int)dataType] == null)
                LoadData(dataType);
            return mArrExcel[(int)dataType];
        }
        else
        {
            // A type at or beyond the slot count is logged and gives null.
            UELogMan.LogError("cannot find dataType : " + dataType, LoggerFile.LF_DEFAULT);
            return null;
        }
    }

    #region Init
    /// <summary>
    /// An empty rootPath returns false before anything is loaded. Text comes first, custom maps
    /// then the global file at textRootPath + globalTextFileName, and tables last; mRootPath must
    /// be set before LoadAll because LoadTxtData builds asset paths from it.
    /// </summary>
    public bool Init(string rootPath, string textRootPath, string globalTextFileName)
    {
        if (string.IsNullOrEmpty(rootPath))
        {
            return false;
        }

        mRootPath = rootPath;

        LoadCustomUIDataText(textRootPath);

        LoadGlobalUIDataText(textRootPath + globalTextFileName);

        LoadAll(rootPath);

        return true;
    }

    // 加载游戏全局表格
    private static void LoadGlobalUIDataText(string textPath)
    {
        // The global map is created once and kept; a load exception is logged and not rethrown, so
        // Init goes on to the tables.
        if(msGlobalTextMap == null)
            msGlobalTextMap = new IDStringMap();
        string globalTextFile = UELanguage.Get().GetLocalizeFilePath(textPath);
        try
        {
            msGlobalTextMap.LoadTextFile(globalTextFile);
        }
        catch (Exception e)
        {
            UELogMan.LogError("LoadUIDataText error, textPath == " + globalTextFile + "\n" + e.ToString(), LoggerFile.LF_DEFAULT);
        }
    }

    // 加载自定义表格
    private static void LoadCustomUIDataText(string textRootPath)
    {
        // The custom maps are cleared and rebuilt for each type from Skill up to Max, adding a map
        // only when LoadTextFile reports success, so a type with no text file simply has no entry.
        if (msCustomTextMap != null)
        {
            msCustomTextMap.Clear();
            for (UIDataType t = UIDataType.Skill; t < UIDataType.Max; ++t)
            {
                IDStringMap stringMap = new IDStringMap();
                string customTextFile = UELanguage.Get().GetLocalizeFilePath(textRootPath + CUSTOM_TEXT_FILE_PRDFIX + t.ToString());
                bool result = stringMap.LoadTextFile(customTextFile);
                if (result)
                {
                    msCustomTextMap.Add(t, stringMap);
                }
            }
        }
    }

    /// <summary>
    /// Lookup order: a non-empty custom map for dataType answers alone, even when it lacks
    /// stringID, with no fallback to the global map; otherwise the global map is used, and with
    /// neither loaded the result is empty. ReadStringByID then shows the numeric ID when the text
    /// is empty.
    /// </summary>
    public static string GetTextByID(UIDataType dataType, uint stringID)
    {
        IDStringMap stringMap = null;
        if ((msCustomTextMap != null) && (msCustomTextMap.TryGetValue(dataType, out stringMap))
            && (stringMap != null) && (stringMap.Count > 0))
        {
            return stringMap.GetStringByID(stringID);
        }
        else if (msGlobalTextMap != null)
        {
            return msGlobalTextMap.GetStringByID(stringID);
        }
        else
        {
            return string.Empty;
        }
    }

    private bool LoadAll(string rootPath)
    {
        if (string.IsNullOrEmpty(rootPath))
        {
            return false;
        }

        // mIsLoaded is set after the pass whatever each LoadData returned, so later calls skip the
        // pass and failed types are left for GetExcel to retry.
        if (!mIsLoaded)
        {
            for (UIDataType t = UIDataType.Skill; t < UIDataType.Max; ++t)
            {
                LoadData(t);
            }

            mIsLoaded = true;

            return true;
        }
        else
        {
            return true;
        }
    }

    private bool LoadData(UIDataType type)
    {
        // Only the text-line loader is used here; its result is passed straight through.
        if (!LoadTxtData(type))
        {
            return false;
        }

        return true;
    }

    private bool LoadXmlData(UIDataType type)
    {
        if (mArrExcel[(int)type] != null)
        {
            return true;
        }

        string xmlPath = mRootPath + "&" + type.ToString();
        TextAsset asset = BelraVexRoot.ResMgr.GetAsset(xmlPath) as TextAsset;

        if (asset == null)
        {
            return false;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        try
        {
            xmlDoc.LoadXml(asset.text);
        }
        catch (Exception e)
        {
            UELogMan.LogError("Load Xml error : type == " + type + "\n" + e.ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }

        try
        {
            XmlNamespaceManager xmlManager = new XmlNamespaceManager(xmlDoc.NameTable);
            xmlManager.AddNamespace("ns", "urn:schemas-microsoft-com:office:spreadsheet");

            UIExcel tempExcel = new UIExcel(type);

            XmlNodeList list = xmlDoc.SelectNodes("/ns:Workbook/ns:Worksheet", xmlManager);

            if (tempExcel.LoadData(list, xmlManager))
            {
                BelraVexRoot.ResMgr.ReleaseAsset(xmlPath, true);

                mArrExcel[(int)type] = tempExcel;

                return true;
            }
            else
            {
                return false;
            }
        }
        catch (Exception e)
        {
            UELogMan.LogError("Parse Xml error : type == " + type + "\n" + e.ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }
    }

    private bool LoadTxtData(UIDataType type)
    {
        // An already parsed table is kept, which lets LoadAll and GetExcel call this repeatedly
        // without reparsing.
        if (mArrExcel[(int)type] != null)
        {
            return true;
        }

        lines.Clear();

        try
        {
            // The asset path is mRootPath, an ampersand, then the enum name; for type Skill that
            // is mRootPath + "&Skill".
            string path = mRootPath + "&" + type.ToString();
            string s = null;
            TextAsset asset = BelraVexRoot.ResMgr.GetAsset(path) as TextAsset;
            if (asset != null)
            {
                BelraVex.UETextFile file = new BelraVex.UETextFile(Encoding.UTF8);
                if (file.OpenRead(asset.bytes))
                {
                    // The first pass sees s still null and adds nothing; each later pass adds the
                    // line read before it if non-empty, so blank lines are dropped and the loop
                    // ends when ReadLine returns null. Example: "a", "", "b" gives lines a and b.
                    do
                    {
                        if (s != null && s.Length > 0)
                            lines.Add(s);
                        s = file.Reader.ReadLine();
                    } while (s != null);
                }
                file.Close();
                file = null;
            }
            asset = null;
            // The asset is released after reading whether or not it loaded or opened; a missing
            // asset leaves lines empty, and the empty list still goes to UIExcel.
            BelraVexRoot.ResMgr.ReleaseAsset(path, true);
        }
        catch (Exception e)
        {
            UELogMan.LogError("Load UIData error : type == " + type + "\n" + e.ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }

        try
        {
            UIExcel tempExcel = new UIExcel(type);

            // The slot is filled only when UIExcel.LoadData reports success; a false result or an
            // exception leaves it null for a later retry.
            if (tempExcel.LoadData(lines))
            {
                mArrExcel[(int)type] = tempExcel;

                return true;
            }
            else
            {
                return false;
            }
        }
        catch (Exception e)
        {
            UELogMan.LogError("Parse UIData error : type == " + type + "\n" + e.ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }
    }

    /// <summary>
    /// Maps each table type to its row class and stamps dataType on it, which ReadStringByID uses
    /// to pick the per-type text map. A new table type needs a case here; without one the error is
    /// logged and null is returned.
    /// </summary>
    public static UIDataBase CreateTypeData(UIDataType dt)
    {
        UIDataBase db = null;
        switch (dt)
        {
            case UIDataType.FightPowerHelper:
                db = new UIDataFPHelper();
                break;
            case UIDataType.Award3v3Main:
                db = new UIDataAward3v3Main();
                break;
            case UIDataType.Title:
                db = new UIDataTitle();
                break;
            case UIDataType.Dungeon:
                db = new UIDataDungeon();
                break;
            case UIDataType.Skin:
                db = new UIDataSkin();
                break; 
            case UIDataType.Skill:
                db = new UIDataSkill();
                break;
            case UIDataType.GradeUp:
                db = new UIDataGradeUp();
                break;
            case UIDataType.DungeonPrize:
                db = new UIDataDungeonPrize();
                break;
            case UIDataType.Adventure:
                db = new UIDataAdventure();
                break;
            case UIDataType.Achievement:
                db = new UIDataAchievement();
                break;
            case UIDataType.DailyTask:
                db = new UIDataDailyTask();
                break;
            case UIDataType.UnLock:
                db = new UIDataUnLock();
                break;
            case UIDataType.BountyTask:
                db = new UIDataBountyTask();
                break;
            case UIDataType.ServantItem:
                db = new UIDataServantItem();
                break;
            case UIDataType.ServantShape:
                db = new UIDataServantShape();
                break;
            case UIDataType.Compose:
                db = new UIDataCompose();
                break;
            case UIDataType.DailyTaskConf:
                db = new UIDataDailyTaskConf();
                break;
            case UIDataType.IvtrItem:
                db = new UIDataIvtrItem();
                break;
            case UIDataType.BountyTaskFake:
                db = new UIDataBountyTaskFake();
                break;
            case UIDataType.Mount:
                db = new UIDataMount();
                break;
            case UIDataType.ServantSkill:
                db = new UIDataServantSkill();
                break;
            case UIDataType.ActivityInfo:
                db = new UIDataActivityInfo();
                break;
            case UIDataType.SwitchProf:
                db = new UIDataSwitchProf();
                break;
            case UIDataType.BountyTaskTarget:
                db = new UIDataBountyTaskTarget();
                break;
            case UIDataType.SpecialDialog:
                db = new UIDataSpecialDialog();
                break;
            case UIDataType.AuctionType:
                db = new UIDataAuctionType();
                break;
            case UIDataType.LevelInterval:
                db = new UIDataLevelInterval();
                break;
            case UIDataType.Wing:
                db = new UIDataWing();
                break;
            case UIDataType.Welfare:
                db = new UIDataWelfare();
                break;
            case UIDataType.ActivityAwardTempl:
                db = new UIDataActivityAwardTempl();
                break;
            case UIDataType.BatchAward:
                db = new UIDataBatchAward();
                break;
            case UIDataType.Exchange:
                db = new UIDataExchange();
                break;
            case UIDataType.Rank:
                db = new UIDataRank();
                break;
            case UIDataType.Arena3v3Title:
                db = new UIDataArena3v3Title();
                break;
            case UIDataType.RedPointLevel:
                db = new UIDataRedPointLevel();
                break;
            case UIDataType.LeaguePower:
                db = new UIDataLeaguePower();
                break;
            case UIDataType.Loading:
                db = new UIDataLoading();
                break;
            case UIDataType.LoadingWeight:
                db = new UIDataLoadingWeight();
                break;
            case UIDataType.LoadingTip:
                db = new UIDataLoadingTip();
                break;
            case UIDataType.GeneralLimit:
                db = new UIDataGeneralLimit();
                break;
            case UIDataType.VIP:
                db = new UIDataVip();
                break;
            case UIDataType.FeederTask:
                db = new UIDataFeederTask();
                break;
			case UIDataType.ChaosWar:
				db = new UIDataChaosWar ();
				break;
            case UIDataType.EquipRefinePreview:
                db = new UIDataEquipRefinePreview();
                break;
            case UIDataType.WhatsNew:
                db = new UIDataWhatsNew();
                break;
            case UIDataType.MarriageInfo:
                db = new UIDataMarriageInfo();
                break;
            default:
                UELogMan.LogError("CreateTypeData Error : " + dt, LoggerFile.LF_DEFAULT);
                break;
        }
        if (db != null)
        {
            db.dataType = dt;
        }
        return db;
    }
    #endregion
}

#endregion
