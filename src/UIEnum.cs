/// <summary>
/// Declares UI enumerations with no behavior. UIDataType gives no explicit numbers, so Invalid is
/// -1, Skill is 0 and each later member is one more. MarriageInfo is 44 and Count is 45, which
/// equals the number of members from Skill to MarriageInfo; GradeUp and Max follow at 46 and 47.
/// Inserting or reordering any UIDataType member renumbers every member after it. The other enums
/// mostly give explicit values; UIShowState, like UIDataType, is numbered implicitly from zero.
/// </summary>
public enum UIDataType
{
    Invalid = -1,
    Skill,				// 技能
    IvtrItem,			// 物品
    DungeonPrize,		// 副本奖励
    BatchAward,			// 批量领奖
    DailyTask,			// 每日任务
    ServantItem,		// 仆从
    Achievement,		// 成就
    Dungeon,            // 副本             
    Skin,               // 皮肤
    Adventure,          // 冒险
    DailyTaskConf,      // 每日任务配置
    UnLock,             // 解锁数据
    BountyTask,         // 悬赏任务
    BountyTaskFake,     // 悬赏任务假奖励
    ServantShape,       // 皮肤
    Compose,            // 合成
    Mount,              // 坐骑
    ServantSkill,       // 仆从技能界面
    ActivityInfo,       // 活动信息数据
    SwitchProf,         // 专精界面
    BountyTaskTarget,   // 悬赏目标数据
    SpecialDialog,      // 特殊信息
    AuctionType,        // 拍卖类型
    LevelInterval,      // 经验区间
    Wing,           // 羽毛
    Welfare, 		    // 福利页面
    Title,              // 称号
    ActivityAwardTempl, // 活动奖励模板
    Exchange,           // 兑换奖励
    Rank,               // 排行
    Arena3v3Title,      // 斗坛点赞称号信息界面
    Award3v3Main,       // 大乱斗奖励主界面
    FightPowerHelper,   // 战斗力助手
    RedPointLevel,      // 红点等级
    LeaguePower,        // 联盟实力主界面
    Loading,            // Loading页面更新 
    LoadingWeight,      // Loading进度条 
    LoadingTip,         // Loading提示信息
    GeneralLimit,       // 功能限定开启
    VIP,                // VIP界面
    FeederTask,			// 后备任务
    ChaosWar,			// 混乱战场
    EquipRefinePreview, // 装备精炼预览
    WhatsNew,
    MarriageInfo,		// 婚姻界面展示用东西
    Count,
	GradeUp,			// 升级事件
	Max
};

// The order of z-value
public enum UIDepthType
{
    /// <summary>
    /// Values step by 20 below Default and by 10 from Top upward, ending with Toppest at 200. A new
    /// level can therefore sit between two existing ones without renumbering them.
    /// </summary>
    BottomLast = -100,
    Bottom3 = -80,
    Bottom2 = -60,
    Bottom1 = -40,
    Bottom = -20,
    Default = 0,
    Top = 100,
    Top1 = 110,
    Top2 = 120,
    Top3 = 130,
    Top4 = 140,
    Top5 = 150,
    Top6 = 160,
    Top7 = 170,
    Top8 = 180,
    Top9 = 190,
    Toppest = 200,
}

// UI Show State
public enum UIShowState
{
    /// <summary>
    /// None is 0, so a default UIShowState reads as None. The remaining members take 1 through 5 in
    /// the order listed.
    /// </summary>
    None,
    PlayOpen,
    Show,
    PlayHide,
    Hide,
    Close
}

public enum UI_ERROR_CODE
{
    /// <summary>
    /// Codes run from 0 to 32, each name's suffix equals its value, and only zero is named as
    /// success.
    /// </summary>
    ERRORCODE_SUCCESS = 0,
    ERRORCODE_1 = 1,
    ERRORCODE_2 = 2,
    ERRORCODE_3 = 3,
    ERRORCODE_4 = 4,
    ERRORCODE_5 = 5,
    ERRORCODE_6 = 6,
    ERRORCODE_7 = 7,
    ERRORCODE_8 = 8,
    ERRORCODE_9 = 9,
    ERRORCODE_10 = 10,
    ERRORCODE_11 = 11,
    ERRORCODE_12 = 12,
    ERRORCODE_13 = 13,
    ERRORCODE_14 = 14,
    ERRORCODE_15 = 15,
    ERRORCODE_16 = 16,
    ERRORCODE_17 = 17,
    ERRORCODE_18 = 18,
    ERRORCODE_19 = 19,
    ERRORCODE_20 = 20,
    ERRORCODE_21 = 21,
    ERRORCODE_22 = 22,
    ERRORCODE_23 = 23,
    ERRORCODE_24 = 24,
    ERRORCODE_25 = 25,
    ERRORCODE_26 = 26,
    ERRORCODE_27 = 27,
    ERRORCODE_28 = 28,
    ERRORCODE_29 = 29,
    ERRORCODE_30 = 30,
    ERRORCODE_31 = 31,
    ERRORCODE_32 = 32,
}

public enum TAB_SEL_TYPE
{
    /// <summary>
    /// TAB_SEL_NPC_NUM is 5, one past the last selection mode at 4.
    /// </summary>
    TAB_SEL_NPC_FIRST = 0,
    TAB_SEL_PLAYER_FIRST = 1,
    TAB_SEL_NPC_ONLY = 2,
    TAB_SEL_PLAYER_ONLY = 3,
    TAB_SEL_LEAGUE_WAR_PLAYER_ONLY = 4,
    TAB_SEL_NPC_NUM = 5,
}

public enum ThirdPartyTextType
{
    THIRD_PARTY_FRIEND = 0,
    THIRD_PARTY_FRIEND_INVITE = 1,
    THIRD_PARTY_FRIEND_IN_GAME = 2,
    THIRD_PARTY_IN_SAME_SERVER = 3,
    THIRD_PARTY_NO_SAME_SERVER = 4,
    THIRD_PARTY_FRIEND_SEND_INVITE_MSG = 5,
    THIRD_PARTY_FRIEND_SEND_INVITE_MSG_SUCCESS = 6,
    THIRD_PARTY_FRIEND_SEND_INVITE_MSG_FAIL = 7,
    THIRD_PARTY_BIND_GUEST = 8,
}

public enum USER_CHANNEL_TYPE
{
    /// <summary>
    /// No chat window is open.
    /// </summary>
    NONE = -1,
    /// <summary>
    /// With NONE at -1, FRIEND through SYSTEM take 0 to 4, and NUM is 5, their count.
    /// </summary>
    FRIEND = 0,
    COMPLEX = 1,
    LEAGUE = 2,
    TEAM = 3,
    SYSTEM = 4,
    NUM = 5,
}

public enum aPlayMode
{
    /// <summary>
    /// Default is 0, so an unset aPlayMode field reads as Default.
    /// </summary>
    Default = 0,
    PingPong = 1,
}
