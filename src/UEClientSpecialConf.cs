/*
 * Fills client tuning values from one XML document: ParseData, the UEXmlConfigBase override, finds
 * named section elements under Root and copies their values into public fields through the
 * UEXmlTools getters. Each section is optional and handled on its own. A missing section leaves
 * its fields as they were, which on a fresh object means the declared initializers: zero, false or
 * null. Only the first element with each tag is read. The color lists are filled in a fixed order,
 * so callers reach them by position. PlayerMaxLevel is the only field given a fallback value.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class UEClientSpecialConf : UEXmlConfigBase
{
    /// <summary>
    /// Like the other fields without an initializer, it keeps the type's default (0 here) when
    /// ConstNumList is absent, because ParseData assigns only inside each section's branch.
    /// </summary>
    public int ServantLevelDiff;                            //等级差限制
    public int SpecialLeagueWarMapid;

    public int CamRotateDegree = 0;                         //镜头旋转角度
    public int OpenArenaOffLinelevel = 0;                   //开启离线数据的最低等级
    public bool CleanUpMemeryOnRleaseUIAsset = false;
    public int EquipRefinceLevel = 0;                       //装备强化等级

    /// <summary>
    /// Null until a LeagueNameColor section is parsed. It then becomes a new list of exactly three
    /// strings: index 0 from LEAGUE_NAME_CLR_DEFAULT, 1 from LEAGUE_NAME_CLR_PURGATORY_OWNER and 2
    /// from LEAGUE_NAME_CLR_OTHER_MAP_OWNER.
    /// </summary>
    public List<string> LeagueNameClrs;
    /// <summary>
    /// Null until an ObjNameColor section is parsed. It then becomes a new list of exactly thirteen
    /// strings in read order, from OBJ_NAME_CLR_DEFAULT at index 0 to
    /// OBJ_NAME_CLR_ELSE_PLAYER_LEAGUE_WAR at index 12. Inserting a key anywhere but at the end
    /// shifts the later indexes.
    /// </summary>
    public List<string> ObjNameClrs;

    //战力提示
    public int FightPowerHelpLvLimit = 0;                   //弹出战力提示界面的玩家等级下限
    public uint FightPowerHelpLowLvTime = 0;                //每天第一次跳的时间
    public uint FightPowerHelpHighLvTime = 0;               //第二次跳的时间

    //战斗力变化提示
    public int FightPowerDecShowLvLimit = 0;                //玩家战斗力变化的战斗力显示等级上限

    /// <summary>
    /// Read from the PlayerLevelMaxLimit key of the PlayerMaxLevel section. It stays 0 if that
    /// section is missing, but a section that is present with a value of zero or less yields 100.
    /// </summary>
    public int PlayerMaxLevel;                               //玩家最大等级

    //坐骑培养界面小红点
    public int MountRedPointLvLimit = 0;                      //明确等级以上的玩家会出现小红点提醒升级


    //聊天系统 传闻新消息频道设定
    public int SysMsgNewWorld = 0;
    public int SysMsgNewLeague =0;
    public int SysMsgNewTeam=0;
    public int SysMsgNewSystem=0;
    public int SysMsgNewCross = 0;


    //登陆上线后获得cd时间(单位:秒)
    public int LoginChatCdTime = 0;

    //cd设置开关的最低最高等级
    public int ChatCDPlayerLevelMin = 0;
    public int ChatCDPlayerLevelMax = 0;

    //聊天消息字数限制
    public int ChatMaxCharCountWorld = 0;
    public int ChatMaxCharCountCross = 0;
    public int ChatMaxCharCountLeague = 0;
    public int ChatMaxCharCountTeam = 0;
    public int ChatMaxCharCountSystem = 0;
    public int ChatMaxCharCountFriend = 0;

    /// <summary>
    /// Both are read from ConstNumList as plain integers, with no unit conversion applied here.
    /// </summary>
    public int LockDownloadMemMB = 0;
    public int FreeDownloadMemMB = 0;

    public bool CloseSkinDlgOnPause = false;
    //boss副本NPC数目修正
    public float lowLevelPVEDungeonNpcNumFactor = 0.0f;
    public float middleLevelPVEDungeonNpcNumFactor = 0.0f;
    public float highLevelPVEDungeonNpcNumFactor = 0.0f;

    public int RandomStoreID = 0;                                   //随机出现的商店id

    /// <summary>
    /// These four arrays hold whatever GetIntArray returns for their keys. They remain null if
    /// ConstNumList is absent.
    /// </summary>
    public int[] QuickGotoForbidFromInstIDs;            //从这些地图x00（指基础id）走不能走预寻路直接到目的地
    public int[] QuickGotoForbidToInstIDs;              //不能直接走到这些地图x00（指基础id）
    public int[] QuickGotoForbidInInstIDs;              //这些地图内（指基础id）不能直接预寻路走
    public int[] QuickGotoForbidBuffIDs;                //人物身上有这些buff不能直接预寻路走 
    public int QuickGotoGeneralLimitID;                 //直接预寻路的通用限制提示

    //聊天系统
    public int LeagueMaxLevel = 0;
    /// <summary>
    /// 同盟ID
    /// </summary>
    public int LeagueActivityID = 0;

    public int LimitTimeActivityID = 0;

    public string LuaTableKeyMark;
    public string LuaTableParamMark;

    /// <summary>
    /// Kept as the raw string; ParseData does not split it.
    /// </summary>
    public string SoutheastLineMessageTemplateId;//东南亚渠道传闻需过滤的聊天模板id，通过分号分隔

    public int ThirdPartyFriendInvitePerDayLimitNum = 0;        //每天同屏添加好友限制

    //6元礼包
    public int Welfare6YuanConfID;
    public string Welfare6YuanConfChargeID;

    //3v3客户端设置
    public int Arean3v3HintTime;

    //随机地下城
    public List<uint> RandomDungeonTaskId;                          //随机副本任务ID

    //邮件
    public int NoneFriendMaxMailContent = 0;                                    //非好友最大邮件数

    //VIP支持
    public int HanGuoMailVipLimit = 0;                      //来自好友请求是否免费发送VIP限制

    //祭坛剩余时间
    public int SacrificeRemainTime = 0;

    public string CampAColor;
    public string CampBColor;
    public string NoCampColor;

    public string TowerCampAIcon;
    public string TowerCampADestoryIcon;
    public string TowerCampBIcon;
    public string TowerCampBDestoryIcon;

    public string StrongPointCampAIcon;
    public string StrongPointCampBIcon;
    public string StrongPointNeutralIcon;

    public string WorkShopCampAIcon;
    public string WorkShopCampBIcon;
    public string WorkShopNeutralIcon;

    public string BossCampAIcon;
    public string BossCampBIcon;

    public int CampSceneId;

    //桂满楼3v3 20141117
    public int BloodArenaSceneId;

    /// <summary>
    /// Null until a BloodArean3v3 section is parsed. It then always has three entries, from Title1,
    /// Title2 and Title3 in that order.
    /// </summary>
    public string[] BloodArenaTitles;

    //家园
    //bossid 家园1 家园2 房子1 房子2
    public int[] homeLandInstanceIds;

    public int[] houseInstanceIds;

    public int[] indoorTypeTids;

    //物件选中的时候要往上提的高度
    public float OnSelectUpHeight;

    public float GiftHeight;

    /// <summary>
    /// 客户端默认是否在启动的时候加载界面中弹出福利礼包
    /// </summary>
    public bool IsDefaultAlwaysPopWelPack = false;//这项是策划要求的默认值

    public float LockCamSpeed;

    public float LockCamDrgee;

    public float LockLimitCircular;

    public float LockTransMax;

    /// <summary>
    /// Handles each known section under Root on its own, so sections may appear in any order or be
    /// left out. A second call overwrites only the fields whose sections the new document contains,
    /// and every other field keeps its earlier value.
    /// </summary>
    protected override void ParseData(XmlDocument document)
    {
        // Requires a top-level Root element. Without one the indexer returns null, and the next
        // line would then call GetElementsByTagName on null.
        XmlElement pRootElement = document["Root"];

        // GetElementsByTagName matches elements at any depth under Root. Here and in every later
        // section, only nodeList[0], the first match in document order, is read.
        XmlNodeList nodeList = pRootElement.GetElementsByTagName("ConstNumList");
        if (nodeList != null && nodeList.Count > 0)
        {
            // The casts to XmlElement below hold because GetElementsByTagName yields only
            // elements.
            XmlNode root = nodeList[0];

            // ServantLevelDiff through ThirdPartyFriendInvitePerDayLimitNum are read only when
            // ConstNumList exists, and each key is looked up on that first ConstNumList element.
            ServantLevelDiff = UEXmlTools.GetInt((XmlElement)root, "ServantLevelDiff");
            SpecialLeagueWarMapid = UEXmlTools.GetInt((XmlElement)root, "SpecialLeagueWarMapid");
            CamRotateDegree = UEXmlTools.GetInt((XmlElement)root, "CamRotateDegree");
            OpenArenaOffLinelevel = UEXmlTools.GetInt((XmlElement)root, "OpenArenaOffLinelevel");
            // An integer flag that is true only for exactly 1, so 0, 2 or -1 all give false.
            CleanUpMemeryOnRleaseUIAsset = UEXmlTools.GetInt((XmlElement)root, "CleanUpMemeryOnRleaseUIAsset") == 1;
            EquipRefinceLevel = UEXmlTools.GetInt((XmlElement)root, "EquipRefinceLevel");

            LockDownloadMemMB = UEXmlTools.GetInt((XmlElement)root, "LockDownloadMemMB");
            FreeDownloadMemMB = UEXmlTools.GetInt((XmlElement)root, "FreeDownloadMemMB");

            CloseSkinDlgOnPause = UEXmlTools.GetInt((XmlElement)root, "CloseSkinDlgOnPause") == 1;

            // Three float factors read with GetFloat; ParseData puts no range on them.
            lowLevelPVEDungeonNpcNumFactor = UEXmlTools.GetFloat((XmlElement)root, "lowLevelPVEDungeonNpcNumFactor");
            middleLevelPVEDungeonNpcNumFactor = UEXmlTools.GetFloat((XmlElement)root, "middleLevelPVEDungeonNpcNumFactor");
            highLevelPVEDungeonNpcNumFactor = UEXmlTools.GetFloat((XmlElement)root, "highLevelPVEDungeonNpcNumFactor");

            RandomStoreID = UEXmlTools.GetInt((XmlElement)root, "RandomStoreID");

            QuickGotoForbidFromInstIDs = UEXmlTools.GetIntArray((XmlElement)root, "QuickGotoForbidFromInstIDs");
            QuickGotoForbidToInstIDs = UEXmlTools.GetIntArray((XmlElement)root, "QuickGotoForbidToInstIDs");
            QuickGotoForbidInInstIDs = UEXmlTools.GetIntArray((XmlElement)root, "QuickGotoForbidInInstIDs");
            QuickGotoForbidBuffIDs = UEXmlTools.GetIntArray((XmlElement)root, "QuickGotoForbidBuffIDs");
            QuickGotoGeneralLimitID = UEXmlTools.GetInt((XmlElement)root, "QuickGotoGeneralLimitID");


            LeagueMaxLevel = UEXmlTools.GetInt((XmlElement)root, "LeagueMaxLevel");


            LeagueActivityID = UEXmlTools.GetInt((XmlElement)root, "LeagueActivityID");
            LimitTimeActivityID = UEXmlTools.GetInt((XmlElement)root, "LimitTimeActivityID");
            // Both marks are stored as returned by GetStr, with no further processing in
            // ParseData.
            LuaTableKeyMark = UEXmlTools.GetStr((XmlElement)root, "LuaTableKeyMark");
            LuaTableParamMark = UEXmlTools.GetStr((XmlElement)root, "LuaTableParamMark");

            SoutheastLineMessageTemplateId = UEXmlTools.GetStr((XmlElement)root, "SoutheastLineMessageTemplateId");

       
            ThirdPartyFriendInvitePerDayLimitNum = UEXmlTools.GetInt((XmlElement)root, "ThirdPartyFriendInvitePerDayLimitNum"); 
        }

        nodeList = pRootElement.GetElementsByTagName("LeagueNameColor");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];

            // A new list is created on every parse, so a repeat call replaces the list rather than
            // appending to it.
            LeagueNameClrs = new List<string>();
            LeagueNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "LEAGUE_NAME_CLR_DEFAULT"));
            LeagueNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "LEAGUE_NAME_CLR_PURGATORY_OWNER"));
            LeagueNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "LEAGUE_NAME_CLR_OTHER_MAP_OWNER"));
        }

        nodeList = pRootElement.GetElementsByTagName("ObjNameColor");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];

            // The order of the Add calls below sets the indexes that callers rely on.
            ObjNameClrs = new List<string>();
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_DEFAULT"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_MONSTER_LV_LOW"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_MONSTER_LV_EQUAL"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_MONSTER_LV_HIGH"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_MONSTER_DEADTH"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_HOST_PLAYER_NORMAL"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_ELSE_PLAYER_NORMAL"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_PLAYER_DEADTH"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_ENEMY_CAMP"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_NEUTRAL_CAMP"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_PROVOKE"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_HOST_PLAYER_LEAGUE_WAR"));
            ObjNameClrs.Add(UEXmlTools.GetStr((XmlElement)root, "OBJ_NAME_CLR_ELSE_PLAYER_LEAGUE_WAR"));
        }

        nodeList = pRootElement.GetElementsByTagName("FightPowerHelp");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // The level limit is read as an int, while the two times below are read with GetUInt.
            FightPowerHelpLvLimit = UEXmlTools.GetInt((XmlElement)root, "FightPowerHelpLvLimit");
            FightPowerHelpLowLvTime = UEXmlTools.GetUInt((XmlElement)root, "FightPowerHelpLowLvTime");
            FightPowerHelpHighLvTime = UEXmlTools.GetUInt((XmlElement)root, "FightPowerHelpHighLvTime");
        }

        nodeList = pRootElement.GetElementsByTagName("FightPowerChange");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            FightPowerDecShowLvLimit = UEXmlTools.GetInt((XmlElement)root, "FightPowerDecShowLvLimit");
        }

        nodeList = pRootElement.GetElementsByTagName("PlayerMaxLevel");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // The key name differs from the section tag: the value sits under PlayerLevelMaxLimit.
            PlayerMaxLevel = UEXmlTools.GetInt((XmlElement)root, "PlayerLevelMaxLimit");
            // A value of 0 or -5 becomes 100, for example, while 120 is kept as it is.
            if (PlayerMaxLevel <= 0)
            {
                PlayerMaxLevel = 100;
            }
        }

        nodeList = pRootElement.GetElementsByTagName("MountRedPoint");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            MountRedPointLvLimit = UEXmlTools.GetInt((XmlElement)root, "MountRedPointLvLimit");
        }

        nodeList = pRootElement.GetElementsByTagName("ChatSystemNewMsgSetting");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // The channel settings are stored as plain integers, and nothing here checks their
            // range.
            SysMsgNewWorld = UEXmlTools.GetInt((XmlElement)root, "SysMsgNewWorld");
            SysMsgNewLeague = UEXmlTools.GetInt((XmlElement)root, "SysMsgNewLeague");
            SysMsgNewTeam = UEXmlTools.GetInt((XmlElement)root, "SysMsgNewTeam");
            SysMsgNewSystem = UEXmlTools.GetInt((XmlElement)root, "SysMsgNewSystem");
            SysMsgNewCross = UEXmlTools.GetInt((XmlElement)root, "SysMsgNewCross");
        }
        nodeList = pRootElement.GetElementsByTagName("ChatCDTimeSetting");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // The cooldown, the level range and all six per-channel length limits come from this
            // one section. They stay 0 when the section is absent.
            LoginChatCdTime = UEXmlTools.GetInt((XmlElement)root, "LoginChatCdTime");
            
            ChatCDPlayerLevelMin = UEXmlTools.GetInt((XmlElement)root, "ChatCDPlayerLevelMin");
            ChatCDPlayerLevelMax = UEXmlTools.GetInt((XmlElement)root, "ChatCDPlayerLevelMax");
            
            ChatMaxCharCountWorld = UEXmlTools.GetInt((XmlElement)root, "ChatMaxCharCountWorld");
            ChatMaxCharCountCross = UEXmlTools.GetInt((XmlElement)root, "ChatMaxCharCountCross");
            ChatMaxCharCountLeague = UEXmlTools.GetInt((XmlElement)root, "ChatMaxCharCountLeague");
            ChatMaxCharCountTeam = UEXmlTools.GetInt((XmlElement)root, "ChatMaxCharCountTeam");
            ChatMaxCharCountSystem = UEXmlTools.GetInt((XmlElement)root, "ChatMaxCharCountSystem");
            ChatMaxCharCountFriend = UEXmlTools.GetInt((XmlElement)root, "ChatMaxCharCountFriend");
        }



        nodeList = pRootElement.GetElementsByTagName("Welfare6YuanConf");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            Welfare6YuanConfID = UEXmlTools.GetInt((XmlElement)root, "Welfare6YuanConfID");
            // The charge id is kept as a string, unlike the numeric conf id above it.
            Welfare6YuanConfChargeID = UEXmlTools.GetStr((XmlElement)root, "Welfare6YuanConfChargeID");
        }

        nodeList = pRootElement.GetElementsByTagName("Arean3v3");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // Read from the key HintTime, not Arean3v3HintTime.
            Arean3v3HintTime = UEXmlTools.GetInt((XmlElement)root, "HintTime");
        }

        nodeList = pRootElement.GetElementsByTagName("RandomDungeon");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // Expected as a comma-separated list such as "1001,1002".
            string taskIds = UEXmlTools.GetStr((XmlElement)root, "TaskIDs");
            // A fresh list is built on each parse, so ids from an earlier parse are dropped.
            RandomDungeonTaskId = new List<uint>();
            string[] splits = taskIds.Split(',');
            for (int i = 0; i < splits.Length; i++)
            {
                uint uiTaskID = 0;
                // Parts that fail uint.TryParse are skipped without error. For example,
                // "1001,,abc,1002" yields 1001 and 1002, and a negative entry such as "-5" is
                // dropped too.
                if (uint.TryParse(splits[i], out uiTaskID))
                {
                    RandomDungeonTaskId.Add(uiTaskID);
                }
            }
        }

        nodeList = pRootElement.GetElementsByTagName("Mail");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // The key is NoneFriendMaxContent, which is shorter than the field name.
            NoneFriendMaxMailContent = UEXmlTools.GetInt((XmlElement)root, "NoneFriendMaxContent");
        }

        nodeList = pRootElement.GetElementsByTagName("HanGuoMailVip");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            HanGuoMailVipLimit = UEXmlTools.GetInt((XmlElement)root, "HanGuoMailVipLimit");
        }

        nodeList = pRootElement.GetElementsByTagName("Sacrifice");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            SacrificeRemainTime = UEXmlTools.GetInt((XmlElement)root, "SacrificeRemainTime");
        }

        nodeList = pRootElement.GetElementsByTagName("CampBattle");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // All camp colors and icon names are kept as strings from the CampBattle section;
            // CampSceneId is the section's only integer.
            CampAColor = UEXmlTools.GetStr((XmlElement)root, "CampAColor");
            CampBColor = UEXmlTools.GetStr((XmlElement)root, "CampBColor");
            NoCampColor = UEXmlTools.GetStr((XmlElement)root, "NoCampColor");

            TowerCampAIcon = UEXmlTools.GetStr((XmlElement)root, "TowerCampAIcon");
            TowerCampADestoryIcon = UEXmlTools.GetStr((XmlElement)root, "TowerCampADestoryIcon");
            TowerCampBIcon = UEXmlTools.GetStr((XmlElement)root, "TowerCampBIcon");
            TowerCampBDestoryIcon = UEXmlTools.GetStr((XmlElement)root, "TowerCampBDestoryIcon");

            StrongPointCampAIcon = UEXmlTools.GetStr((XmlElement)root, "StrongPointCampAIcon");
            StrongPointCampBIcon = UEXmlTools.GetStr((XmlElement)root, "StrongPointCampBIcon");
            StrongPointNeutralIcon = UEXmlTools.GetStr((XmlElement)root, "StrongPointNeutralIcon");

            WorkShopCampAIcon = UEXmlTools.GetStr((XmlElement)root, "WorkShopCampAIcon");
            WorkShopCampBIcon = UEXmlTools.GetStr((XmlElement)root, "WorkShopCampBIcon");
            WorkShopNeutralIcon = UEXmlTools.GetStr((XmlElement)root, "WorkShopNeutralIcon");

            BossCampAIcon = UEXmlTools.GetStr((XmlElement)root, "BossCampAIcon");
            BossCampBIcon = UEXmlTools.GetStr((XmlElement)root, "BossCampBIcon");

            CampSceneId = UEXmlTools.GetInt((XmlElement)root, "CampSceneId");
        }

        nodeList = pRootElement.GetElementsByTagName("BloodArean3v3");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // The scene id is read from the BloodMapId key.
            BloodArenaSceneId = UEXmlTools.GetInt((XmlElement)root, "BloodMapId");
            BloodArenaTitles = new string[3];
            BloodArenaTitles[0] = UEXmlTools.GetStr((XmlElement)root, "Title1");
            BloodArenaTitles[1] = UEXmlTools.GetStr((XmlElement)root, "Title2");
            BloodArenaTitles[2] = UEXmlTools.GetStr((XmlElement)root, "Title3");
        }

        nodeList = pRootElement.GetElementsByTagName("HomelandInstanceId");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // Each array is whatever GetIntArray returns for its key, and ParseData does not check
            // their lengths.
            homeLandInstanceIds = UEXmlTools.GetIntArray((XmlElement)root, "homeLandInstanceIds");
            houseInstanceIds = UEXmlTools.GetIntArray((XmlElement)root, "houseInstanceIds");
            // The key IndoorTypeTid is singular, while the field it fills is an array.
            indoorTypeTids = UEXmlTools.GetIntArray((XmlElement)root, "IndoorTypeTid");
            OnSelectUpHeight = UEXmlTools.GetFloat((XmlElement)root, "OnSelectUpHeight");
            GiftHeight = UEXmlTools.GetFloat((XmlElement)root, "GiftHeight");
        }

        nodeList = pRootElement.GetElementsByTagName("DefaultPopWelfarePackage");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            IsDefaultAlwaysPopWelPack = UEXmlTools.GetInt((XmlElement)root, "IsDefaultAlwaysPop") == 1;
        }

        nodeList = pRootElement.GetElementsByTagName("LockCamForFight");
        if (nodeList != null && nodeList.Count > 0)
        {
            XmlNode root = nodeList[0];
            // Four camera-lock floats, each taken directly from its same-named key.
            LockCamSpeed = UEXmlTools.GetFloat((XmlElement)root, "LockCamSpeed");
            LockCamDrgee = UEXmlTools.GetFloat((XmlElement)root, "LockCamDrgee");
            LockLimitCircular = UEXmlTools.GetFloat((XmlElement)root, "LockLimitCircular");
            LockTransMax = UEXmlTools.GetFloat((XmlElement)root, "LockTransMax");
        }
    }
}
