/*
 * Shared definitions for the game client: numbered codes for character events and their results,
 * skill-cast checks, inventory and equipment categories, config-table kinds, friend, league and
 * chat codes, plus plain structs for server, group and channel lists and item properties. Nearly
 * everything is enums or data holders with no behaviour. The only methods are three static flag
 * tests on S2CGROUP_DATA, which read bits from a value passed in rather than from the struct's own
 * field. No state is shared and no call order is required.
 */
using System;
using System.Runtime.InteropServices;


/// <summary>
/// Sequential layout keeps idPerform ahead of duration, so the marshalled form is two consecutive
/// 16-bit fields. That is four bytes with no padding, since both fields have 2-byte alignment.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct EventParamRunPerform  {
        public ushort idPerform;
        public ushort duration;
}

/// <summary>
/// Values fall into numbered bands: general events from 0, host events from 100, other-player
/// events from 200, NPC events from 300. Unnumbered members count up from the band start, so
/// EVENT_EP_IDLE is 201, EVENT_EP_CLOSEBOOTH 202, EVENT_EP_EMOTE 203 and EVENT_NPC_FOLLOW 301.
/// </summary>
public enum EVENT_ID {
        /// <summary>
        /// Kept at -1, below EVENT_NULL, so it can never equal a value in any band.
        /// </summary>
        EVENT_UNKNOWN               = -1,
        EVENT_NULL                  = 0,
        EVENT_STAND                 = 1,            //当前正在位于某个地面
        EVENT_DEAD                  = 2,            //已经死了。死亡是一种状态
        EVENT_REVIVE                = 3,            //复活
        EVENT_CONTROLLED            = 4, 
        EVENT_HUGGED                = 5, 
        EVENT_MOVE                  = 6, 
        EVENT_PERFORM               = 7,
        EVENT_SKILLMOVE             = 8,
        EVENT_STARTSESSION          = 9,            //开始一个会话状态
        EVENT_STOPSESSION           = 10,	        //结束一个会话状态
        EVENT_PATHMOVE              = 11,
        EVENT_INTERRUPT_SKILL       = 12,
        EVENT_WEDDINGPARADE         = 13,

        EVENT_HP_BEGIN              = 100,
        EVENT_HP_CANCEL             = 101,
        EVENT_HP_AUTOMOVE           = 102, 
        EVENT_HP_JUMP               = 103, 
        EVENT_HP_TOUCHDOWN          = 104, 
        EVENT_HP_TRACE              = 105,
        EVENT_HP_SERVMOVE           = 106,
        EVENT_HP_LOOT               = 107,
        EVENT_HP_MINE               = 108,
        EVENT_HP_USE                = 109,
        EVENT_HP_SERVICE            = 110,
        EVENT_HP_RESETPOS           = 111,
        
        /// <summary>
        /// Band marker only; the first real event in this band is the next member, at 201.
        /// </summary>
        EVENT_ELSEPLAYER_BEGIN      = 200,  // elseplayer 起始事件
        EVENT_EP_IDLE,                      // I am idle
        EVENT_EP_CLOSEBOOTH,                // 关闭摊位
        EVENT_EP_EMOTE,						// elseplayer 表情动作（手动放置的动作）

        EVENT_NPC_BEGIN        = 300,       // NPC 起始事件
        /// <summary>
        /// Takes 301 implicitly, one below the explicit EVENT_COUNT. A further NPC member added
        /// here would take 302 and share EVENT_COUNT's value unless EVENT_COUNT is raised by hand.
        /// </summary>
        EVENT_NPC_FOLLOW,                   // NPC FOLLOW 事件

        /// <summary>
        /// One past the highest event value (301), so it bounds the numeric range 0..301, gaps
        /// included. It is not the number of members.
        /// </summary>
        EVENT_COUNT         = 302,
        
};

/// <summary>
/// Every failure code is negative and PROCESSED is 0, so with these members a result of 0 or more
/// means the event was handled.
/// </summary>
public enum EVENT_RET {
        EVENTINVALID = -5,      //事件本身无法处理
        STATEINVALID = -4,      //状态无法处理这个事件
        CANTRESPOND  = -3,      //可以处理这个事件，但本次无法处理
        NORESPONSE   = -2,      //没有对此事件进行响应
        CANTINTERRUPT  = -1,    //自己不能被此事件打断
        PROCESSED    = 0,       //成功对此事件进行响应
}

/// <summary>
/// Implicit numbering is not used here; each mode is pinned to its number.
/// </summary>
public enum EC_SKILLSELECT_MODE 
{
	EC_SKILLSELECT_MANUAL	=0,//选择完目标后没有自动施放的话点击技能
	EC_SKILLSELECT_TARGET	=1,//选择完目标自动选技能面板第一技能
	EC_SKILLSELECT_DIR		=2,//朝向那边有怪物小角色就会施放/选择和朝向面板判断就类似边打边玩 IS船
	/// <summary>
	/// Equals the number of real modes (0, 1, 2), so it can serve as a loop bound or array length.
	/// </summary>
	EC_SELSKILLAREA_COUNT	=3	//技能选择模式的数量
}

/// <summary>
/// Implicit values 0 to 3; each mode's finished state sits two above it: HINT_ONCE 0 pairs with
/// HINT_ONCE_FINISHED 2, and HINT_LOOP 1 pairs with HINT_LOOP_FINISHED 3.
/// </summary>
public enum FPS_HINT_STATE
{
	HINT_ONCE = 0,
	HINT_LOOP,
	HINT_ONCE_FINISHED,
	HINT_LOOP_FINISHED
}

public enum FRIEND_ERROR
{
	/// <summary>
	/// Later members are numbered implicitly: OFFLINE 1, REFUSE 2, TIMEOUT 3, NO_SPACE 4, NOT_FOUND
	/// 5, INVALID_PARAM 6, DUPLICATE 7, NOT_INITIALIZED 8. Inserting a member shifts all that
	/// follow, so new codes belong at the end.
	/// </summary>
	FRIEND_SUCCESS = 0,
    // 对方离线
    FRIEND_ERROR_OFFLINE,
	// 对方不同意加此人为好友
    FRIEND_ERROR_REFUSE,
	// 时间超时，调用SyncFriend或SyncEnemy,返回ERR_MSG_TIMEOUT，通知客户端删掉相关角色
    FRIEND_ERROR_TIMEOUT,
	// 黑名单满了
    FRIEND_ERROR_NO_SPACE,
	// 好友不存在, 在应答改查的请求包（例如修改关系，修改cooldown）的时候，如果查找不到，应答此错误
	// 注意，不是应答的时候不返回此错误，应答的时候则返回此错误
    FRIEND_ERROR_NOT_FOUND,
	// 非法参数
	// 注意，不是应答的时候不返回此错误，应答的时候则返回此错误
	FRIEND_ERROR_INVALID_PARAM,
	// 已经是好友
	FRIEND_ERROR_DUPLICATE,
	// 没进存档，或者SyncFriend还没收到，应答filter改查的请求包的时候返回此错误
	// 注意，不是应答的时候不返回此错误，应答的时候则返回此错误
	FRIEND_ERROR_NOT_INITIALIZED
}

public enum GAME_PRECACHE_DEFINE
{
    /// <summary>
    /// Implicit value 0; SPECIAL_MONSTER_ID is 1.
    /// </summary>
    DUNGEON_END_UI_EFFECT_ID,
    SPECIAL_MONSTER_ID
}

/// <summary>
/// Each mode is pinned to an explicit value, so reordering the members does not change what is sent
/// as 0 to 3.
/// </summary>
public enum GET_ENEMY
{
    // 返回表里所有的在线的Enemy
    // 指示服务器遍历活的完整角色 -- 这种情况下，所有的请求的角色要么是在线，要么是离线了
    ENEMY_ONLINE    = 0, 

    // 返回表里所有的 Friend
    // 指示服务器遍历所有的表，因此可以列出所有已经离线的Friend(尸体)
    // 如果是想获得全部的Enemy列表，在需要的地方做一下过滤就行
    ENEMY_FULLLIST  = 1, 

    // 只返回最近新增的一批 Friend （没有找到相关的表项的）
    // 相当于文件 diff.
    ENEMY_NEW       = 2, 

    // 指示服务器去寻找制定的 Friend ID.
    // 如果查找到了说明数据库中还存在这些角色，否则就是不存在了
    ENEMY_IDLIST    = 3, 
};

#region 游戏帧率测试

/// <summary>
/// A value type, so assignment copies it. Editing a field on a copy read out of a collection leaves
/// the stored entry unchanged.
/// </summary>
public struct ITEM_PROP
{
    public int  	    	item_quality;           //装备  未确定
    public uint				drop_model;				//ID
    public uint				icon_path;              //未确定
    public int      	  	sell_price;				//售出价
    public int       		pile_num_max;	    	//最大叠加数
    public int              max_hold;               //最大持有
    public uint 	        proc_type;              //使用方式

    /// <summary>
    /// Three parallel auction category slots, numbered 0 to 2.
    /// </summary>
    public int  auction_type0;
    public int  auction_type1;
    public int  auction_type2;
    public uint auction_price_min;
    public uint auction_price_max;
};

/// <summary>
/// ID_SPACE_COUNT (5) equals the number of valid spaces 0 to 4; ID_SPACE_INVALID at -1 lies outside
/// that range.
/// </summary>
public enum ID_SPACE 
{
	ID_SPACE_INVALID		=-1,
	ID_SPACE_ESSENCE		= 0,	//book="物品、装备、玩家、任务HashMap" sign="物品、装备、玩家、任务
	ID_SPACE_ADDON			= 1,	//book="物品/装备附加属性" sign="物品/装备附加属性"
	ID_SPACE_TALK			= 2,	//book="对话"
	ID_SPACE_RECIPE			= 3,	//book="制造表"
	ID_SPACE_CONFIG			= 4,	//book="配置表"
	ID_SPACE_COUNT			= 5
};

/**	\brief 装备栏类型 */ //需要注意兼容性，不要轻易修改
public enum IVTR_ITEMCLASS
{
	/// <summary>
	/// Because invalid is 0, a zero-initialized field or default(IVTR_ITEMCLASS) reads as invalid,
	/// not as a real class.
	/// </summary>
	ICID_INVALID			= 0,
	ICID_COMMON				= 1,	//book="普通物品" SortIndex="1"
	ICID_MATERIAL			= 2,	//book="材料" SortIndex="2"
	ICID_EQUIP				= 3,	//book="装备" SortIndex="3"
	ICID_GEM				= 4,	//book="宝石" SortIndex="4"
	ICID_EQUIPSHARD			= 5,	//book="装备碎片" SortIndex="5"
	ICID_LOTTERY			= 6,	//book="宝箱道具" SortIndex="6"
	ICID_GIFTBAG			= 7,	//book="礼包道具" SortIndex="7"
	ICID_SERVANTSTONE		= 8,	//book="仙侠石" SortIndex="8"
	ICID_EQUIPMATERIAL		= 9,	//book="装备套装术"	SortIndex="9"
	ICID_MINIONMATERIAL		= 10,	//book="装备随从牌"	SortIndex="10"
};

/**	\brief 物品Item来自于何处 */
public enum IVTR_TYPE
{
	/// <summary>
	/// Invalid is -1 here, unlike IVTR_ITEMCLASS, so a zero-initialized IVTR_TYPE reads as
	/// IVTR_NORMAL_PACK.
	/// </summary>
	IVTR_INVALID			= -1,
	IVTR_NORMAL_PACK		= 0,	//book="道具背包" SortIndex="1"
	IVTR_EQUIP_PACK			= 1,	//book="装备背包" SortIndex="2"
	IVTR_MINION_PACK		= 2,	//book="随从背包" SortIndex="3"
	IVTR_EQUIPMENT			= 3,	//book="装备物品" SortIndex="4"
	IVTR_TEMPPACK			= 4,	//book="临时背包" SortIndex="5"
	/// <summary>
	/// Takes 5 implicitly, the count of real packs 0 to 4.
	/// </summary>
	IVTR_NUMBER			
};

/**	\brief 使用物品能力的信息 */

public enum ItemUseError 
{
    ERR_SUCCESS = 0,         // ok
    /// <summary>
    /// Numbered implicitly from 1: ERR_COMMON 1 up to ERR_TALKING 6.
    /// </summary>
    ERR_COMMON,              // 普通错误
    ERR_ITEM_COOLING,        // 物品冷却
    ERR_WRONG_TIME,          // 已经失效的时间
    ERR_REQUIRE_STAND,       // 非正常状态，要求站立
    ERR_EQUIP_REQUIRE_LEV,   // 等级不足
    ERR_TALKING,             // 和npc对话中
    /// <summary>
    /// Pinned at 100, leaving 7 to 99 unused so built-in codes can grow without reaching it.
    /// </summary>
    ERR_ITEM_CUSTOM  = 100   // 自定义的错误消息返回值
}

#endregion

#region UI
/// <summary>
/// Callback signatures for UI code; each handler receives the object the event concerns.
/// </summary>
public delegate void DelegateWithOneQTEBtn(DlgQTEBtn qteBtn);
public delegate void DelegateAddEffect(UIEffect effect);
/// <summary>
/// Handlers take one DlgLoginCell argument.
/// </summary>
public delegate void DelegateWithNoArg(DlgLoginCell cell);
/// <summary>
/// Handlers receive two flags: the highlight state and the z-write setting.
/// </summary>
public delegate void HighlightingEventHandler(bool state, bool zWrite);
#endregion
/////////////////////////////////////////////////////
#region LEAGUEDONATION

//社团相关		//社团供奉ID
public enum LEAGUE_DONATION_TASKID
{
	/// <summary>
	/// Three consecutive task IDs, 924 to 926.
	/// </summary>
	LEAGUE_DONATION_TASKID_1 = 924,
	LEAGUE_DONATION_TASKID_2 = 925,
	LEAGUE_DONATION_TASKID_3 = 926
};

//////////////////////////////////////////////
#endregion
/////////////////////////////////////////////////////

#region AWARDTYPE

public enum AwardType
{
	/// <summary>
	/// Members after None count up implicitly: BindCash 1, Money 2, Item 3, AchievementPoint 4, Exp
	/// 5, Vitality 6, Cash 7.
	/// </summary>
	None = 0,
	BindCash,
	Money,
	Item,
	AchievementPoint,
	Exp,
	Vitality,
	Cash
}

#endregion

/// <summary>
/// Holds one friend's display data and account identifiers. String fields default to null and the
/// single Int64 field to 0 when the struct is default-constructed.
/// </summary>
public struct AccountFriendInfo{

    public string imgpath;
    public string nickname;
    public string longtuid;
    public Int64  kakaoid;
    public string kakaouuid;
    public string lineUserKey;
    public string lineProviderKey;
};

public enum ERROR_CAST_SKILL 
{ 
    /// <summary>
    /// Numbering starts at 1, so 0 is no named reason. Later members run on implicitly, with
    /// REASON_UNKNOWN at 11 and REASON_RUNE at 17.
    /// </summary>
    REASON_OUT_OF_RANGE = 1,	// 超出技能释放距离
    REASON_HAS_ACTION,		    // 正在释放技能
    REASON_IN_SEAL_MODE,		// 技能被封
    REASON_MOVING,              // 正在移动
    REASON_INVISIBLE,			// 隐身状态
    REASON_COOLDOWN,            // 技能在冷却
    REASON_INCORRECT_STATE,		// 非正常状态
    REASON_INVALID_TARGET,      // 无效的释放目标
    REASON_INVALID_DIR,         // 无效的释放方向
    REASON_IN_COMBAT,			// 进入战斗状态
    REASON_UNKNOWN,             // 位置原因
    REASON_NOT_MOVEABLE,        // 身上带有不能移动的Buff，需处理 
    REASON_MOUNT_CANT,          // 不能骑乘
    REASON_MOUNT_MUST,          // 必须骑乘
    REASON_NOT_ON_GROUND,
    REASON_QTE,                 //QTE中不允许释放
    REASON_RUNE                 //Rune没加载完，等下再释放
};

public enum LEAGUE_BASE_STATUS
{
    /// <summary>
    /// State values are explicit; STATUS_LEAGUEBASE_STATE_NUM (6) is the count of states 0 to 5.
    /// </summary>
    STATUS_LEAGUEBASE_NOALLOC       = 0, 
    STATUS_LEAGUEBASE_NORMAL        = 1,	        // 正常状态，等待被宣战
    STATUS_LEAGUEBASE_DECLARE       = 2,	        // 正常状态，等待战斗开始
    STATUS_LEAGUEBASE_PREPARE       = 3,	        // 战斗准备状态，不能防守宣战
    STATUS_LEAGUEBASE_WAR           = 4,	        // 战斗状态，不能夺取
    STATUS_LEAGUEBASE_RELEASE       = 5,            // 临时地图释放状态
    STATUS_LEAGUEBASE_STATE_NUM     = 6
}

public enum LEAGUE_CASTES
{
    /// <summary>
    /// CASTE_MAX takes 6 implicitly, one past CASTE_CHAIRMAN, and works as a count of castes.
    /// </summary>
    CASTE_RESERVE       =0,
    CASTE_MEMBER        =1,
    CASTE_ELITE         =2,
    CASTE_LAWMAN        =3,
    CASTE_VICECHAIRMAN  =4,
    CASTE_CHAIRMAN      =5,
    CASTE_MAX
}

public enum CHAT_SRC_TYPE
{
    /// <summary>
    /// Starts at 1, and the SortIndex in each comment matches the value: MSG_TASK is 4 and
    /// BROADCAST_MAX is 12.
    /// </summary>
    MSG_RENAME          = 1,        //book="rename" SortIndex="1"
    MSG_GM_BROADCAST,               //book="GM广播" SortIndex="2"
    MSG_LUCKY_DRAW,                 //book="抽奖" SortIndex="3"
    MSG_TASK,                       //book="任务" SortIndex="4"
    MSG_LEAGUE_MEMBER_DEATH,        //book="联盟成员死亡公告" SortIndex="5"
    MSG_RECEIVE_FLOWER,             //book="魅力玫瑰" SortIndex="6"
    MSG_INSTANCE_OPEN_REQ,          //book="副本发起开启申请" SortIndex="7"
    MSG_TEAM_LOOT,                  //book="队伍拾取" SortIndex="8"
    MSG_LEAGUE_BOSS_ACTIVITY_START, //book="联盟活动开始" SortIndex="9"
    MSG_LEAGUE_HELP_SACRIFICE,      //book="联盟助人祈祷" SortIndex="10"
    MSG_LEAGUE_HELP_SACRIFICE_RE,   //book="联盟助人祈祷结果" SortIndex="11"
    BROADCAST_MAX,                  //book="广播类型最大值" SortIndex="12"
}

public enum CHK_CAST_RET
{
    /// <summary>
    /// Two ranges share this enum. Check results run from -1 to 33, CHK_SKILL_NOT_ACTIVATED being
    /// 33, and cast outcomes start at CAST_BEGIN 100.
    /// </summary>
    CHK_FAILED = -1,
    CHK_OK = 0,
    CHK_INVALID_SKILL = 1,		// 技能无效，缺少必要属性
    CHK_INVALID_WEAPON,			// 不正确的武器，攻击类技能时判断
    CHK_NOTENOUGH_MP,			// MP不足
    CHK_NOTENOUGH_RAGE,			// 怒气值不足
    CHK_NOTENOUGH_ITEM,			// 物品数目不够
    CHK_INVALID_TARGET,			// 技能指定的目标非法
    CHK_TARGET_TOOFAR,			// 目标离自己太远
    CHK_SKILL_COOLING,			// 技能尚在冷却中
    CHK_SKILL_USING,			// 正在使用其它技能
    CHK_POS_INVALID,			// 位置不合法
    CHK_HOST_STUN,				// 目前处于眩晕状态
    CHK_WRONG_SKLCASTSTATE,		// 状态非法
    CHK_NEED_TARGET,			// 该技能需要目标
    CHK_HOST_DEAD,				// 自身死亡状态
    CHK_HOST_SILENT,			// 自身沉默状态
    CHK_HOST_FIGHT,				// 物理技能是否有战斗状态
    CHK_HOST_WRONGSTATE,			// 与状态相关非法
    CHK_SKILLMOVE_CHKFAIL,		// 技能移动检查失败
    CHK_STATE_TRANSFAIL,			// 状态转换失败检查
    CHK_TARGET_NOTMATCH,			// 目标非法
    CHK_TARGET_HIGHLEVEL,		// 目标高于非法
    CHK_PETPACK_FULL,			// 宠物背包满
    CHK_VEHICLE_LIMIT,			// 技能占用载体限制
    CHK_EXEC_CMD,				// 客户端命令无法执行
    /// <summary>
    /// The placeholder sits at exactly 25, as its name says, so the members after it keep their
    /// numbers. RESERVED_30 likewise lands on 30.
    /// </summary>
    CHK_RESERVED_25,				// 保留
    CHK_NOTENOUGH_STRENGTH,		// 体力不足
    CHK_NO_BUFF,					// 瞬发buff绑定技能，无有效buff
    CHK_TRANSFORMSTATE_LIMIT,	// 技能进入变身激活状态限制
    CHK_STANCE_LIMIT,			// 站姿限制
    CHK_RESERVED_30,				// 保留
    CHK_SUTRA_NOT_ACTIVATED,     // 奥义技能激活TIMER
    CHK_TARGET_NOTFOUND,             // 找不到目标    
    CHK_SKILL_NOT_ACTIVATED,     // 技能未激活

    /// <summary>
    /// Members after this run implicitly from 101: CAST_INVALID_ITEM 101, CAST_OK_SENT 105, up to
    /// CAST_SKILLMASHING 113.
    /// </summary>
    CAST_BEGIN = 100,
    CAST_INVALID_ITEM,          // 物品无效
    CAST_CANNOT_COMBO,			// 不能连续技
    CAST_CACHECMD_COOLING,		// 客户端操作该技能缓存指令在冷却中
    CAST_NOTCAST_THISTIME,		// 若设置为“技能目标建筑物时无法施放”，则无论目标是否是建筑物，所有buff均不能施放，包括对自身施放的buff
    CAST_OK_SENT,				// 正确的技能释放而且已经发送到服务器
    CAST_WAITING_TO_BUFFER,      // 等待，直到技能某个特定时刻发送到服务器
    CAST_BUFFERED_NOTSENT,		// 技能已经缓冲，等到需要的时候进行释放
    CAST_TRACING,				// 技能正在跟踪指定目标
    CAST_CHARGE_STARTED,		// 开始蓄力	
    CAST_CHARGING,				// 蓄力中
    CAST_CHARGE_STOPPED,			// 蓄力结束
    CAST_PRESSUP_IGNORE,			// 忽略一次按键
    CAST_SKILLMASHING,			// 技能连打
};

//装备栏Slot类型定义
public enum EQUIPMENT_SLOT
{
	/// <summary>
	/// INVALID (-1) lies outside the slot range; real slots are 0 to 9 and COUNT takes 10, usable
	/// as a slot-array length.
	/// </summary>
	INVALID		=-1,
	WEAPON		= 0,      /**< 武器 */
	HELMET		= 1,      /**< 头盔 */
	SHOULDER	= 2,      /**< 肩甲 */
	HAND		= 3,      /**< 手甲 */
	BREAST		= 4,      /**< 胸甲 */
	PANTS		= 5,      /**< 腿甲 */
	SHOES		= 6,      /**< 鞋 */
	NECKLACE	= 7,      /**< 项链 */
	RING1		= 8,      /**< 左戒指 */
	RING2		= 9,      /**< 右戒指 */
	COUNT
};

//物品可能的属性
public enum DATA_TYPE
{
		/// <summary>
		/// Every table kind carries an explicit number, so moving lines leaves the values
		/// unchanged. A new kind should take the next free number and sit before DT_MAX.
		/// </summary>
		DT_INVALID						= 0,
		DT_PROPERTY_ADDON				= 1,
		DT_QTE_CONFIG					= 2,
		DT_QTE_PLAYER_MONSTER_INTERACTION_CONFIG = 3,
		DT_VIP_CONFIG					= 4,	//Vip表格
		DT_DROP_BY_LEVEL_CONFIG			= 5,   //随等级掉落字典表
		DT_GEM_TYPE_CONFIG				= 6,	//宝石类型表
		DT_BODY_TRANSFORM_CONFIG		= 7,	//body形变表
		DT_COMMON_MONSTER_CONFIG		= 8,	//共通的Monster配置表
		DT_TITLE_PROP_CONFIG			= 9,	//titile属性加成表
		DT_CHARGE_RATIO_CONFIG			= 10,
		DT_ENEMY_FACTION_CONFIG			= 11,
		DT_ADDON_PACKAGE_CONFIG         = 12,
		DT_ADDON_STORAGE_CONFIG         = 13,
		DT_DYNAMIC_INSTANCE_CONFIG      = 14,
		DT_DUNGEON_TIMES_PRICE_CONFIG   = 15,
		DT_COPY_WIPEOUT_CONFIG          = 16,
		DT_SOLO_CHALLENGE_DUNGEON_CONFIG = 17,
		DT_LEAGUE_CONFIG                = 18,   //联盟表
		DT_LEAGUE_REPU_CONFIG	        = 19,		//联盟献身表
		DT_LEAGUE_WAR_MAP_CONFIG        = 20,	//联盟实战地图表
		DT_LEAGUE_WAR_COPY_CONFIG       = 21,	//联盟实战副本表
		DT_MONSTER_NPC_PACK_CONFIG		= 22,
		DT_MINE_PACK_CONFIG				= 23,
		DT_ENHANCE_RATIO_CONFIG			= 24,
		DT_ENHANCE_ADDON_CONFIG			= 25,
		DT_ENHANCE_TRANSFER_CONFIG		= 26,
		DT_PATH_MOVE_CONFIG				= 27,
		DT_TASK_FIX_CONFIG              = 28,
		DT_REPUTATION_CONFIG            = 29,
		DT_PARAM_ADJUST_CONFIG			= 30,
		DT_RESURRECT_TIME_CONFIG        = 31,
		DT_SELF_SERVICE_CONFIG          = 32,
		DT_SPECIAL_ID_CONFIG            = 33,
		DT_VITAL_BUY_CONFIG             = 34,
		DT_PLAYER_LEVELEXP_CONFIG       = 35,
		DT_TEXT_PACK_CONFIG             = 36,
		DT_ITEM_EXCHANGE_CONFIG			= 37,		//用于交换道具的表格
		DT_REFINE_ADDON_CONFIG          = 38,		//重铸随机属性配置表
		DT_REFINE_STORAGE_CONFIG        = 39,		//属性重铸数据表
		DT_SYSTEM_MAIL_CONFIG			= 40,	    //系统邮件
		DT_BATTLE_FIELD_CONFIG			= 41,	    //战旗系统
		DT_SUMMON_MONSTER_NPC_PACK_CONFIG	= 42,	//动态刷怪表
		DT_SUMMON_MINE_PACK_CONFIG		= 43,		//动态刷矿奖励表
		DT_SUMMON_CATEGORY_CONFIG		= 44,		//动态刷怪类别表
		DT_CHARRACTER_CLASS_CONFIG      = 45,       //角色职业分类表
		DT_EQUIPMENT_PROPERTY_RANDOM_CONFIG = 46,   //装备随机属性表
		DT_LEVEL_ADAPT_WEIGHT_CONFIG    = 47,       //等级差调节怪物难度表
		DT_MOUNT_CONFIG					= 48 ,      //坐骑配表
		DT_MOUNT_STAGE_CONFIG			= 49 ,      //坐骑阶级配表
		DT_MOUNT_STAR_CONFIG			= 50 ,      //坐骑星级配表
		DT_EQUIPMENT_ESSENCE			= 51 ,      //装备base-配置

		DT_SUITE_CONFIG					= 52 ,      //套装inc
		DT_DROPTABLE_CONFIG				= 53 ,      //掉落inc

		DT_MONSTER_CONFIG				= 54 ,      //怪物inc
		DT_LOTTERY_CONFIG				= 55 ,      //宝箱inc
		DT_MOUNT_TRANS_CARD_ESSENCE		= 56 ,      //坐骑道具-配置
		DT_GIFT_BAG_ESSENCE				= 57 ,      //礼包-配置
		DT_SKILLMATTER_ESSENCE			= 58 ,      //技能-配置
		DT_TASKDICE_ESSENCE				= 59 ,      //任务-配置
		DT_ENHANCE_ITEM_ESSENCE			= 60 ,      //强化道具-配置
		DT_LUCKY_STONE_ESSENCE			= 61 ,      //幸运宝石-配置
		DT_COMMON_MATERIAL_ESSENCE		= 62 ,      //通用材料-配置
		DT_GEM_ESSENCE					= 63 ,      //宝石-配置
		DT_NPC_CONFIG					= 64 ,      //NPC-配置
		DT_MINE_CONFIG					= 65 ,      //矿物-配置
		DT_SUBOBJ_CONFIG				= 66 ,      //建筑物-配置
		
		DT_SKIN_CONFIG					= 67 ,      //时装-inc
		DT_SKILL_RUNE_CONFIG			= 68 ,      //符文-inc
		DT_TALK_PROC					= 69 ,      //对话-inc
		DT_ENHANCE_LEVEL_LIMIT_CONFIG	= 70 ,      //装备强化配置
		DT_SERVANT_COMMNON_CONFIG		= 71 ,      //随从通用属性
		DT_SERVANT_CONFIG				= 72 ,      //随从配置
		DT_SERVANT_LEVELEXP_CONFIG		= 73 ,      //随从升级经验配置
		DT_SERVANT_SHAPE_CONFIG			= 74 ,      //随从id换模型
		DT_SERVANT_STONE_ESSENCE		= 75 ,      //随从石配置
		DT_EQUIP_MATERIAL_ESSENCE		= 76 ,      //装备材料配置
		DT_MINION_MATERIAL_ESSENCE		= 77 ,      //随从材料配置
		DT_LEVEL_VITAL_MAX_CONFIG		= 78 ,      //等级持久值max配置
		DT_EQUIPMENT_COMPOSE_CONFIG		= 79 ,      //装备升级配置表
		DT_EQUIPMENT_DECOMPOSE_CONFIG   = 80 ,      //装备分解配置表
        DT_MIDAS_CONFIG                 = 81,       //点金
        DT_PVP_LADDER_CONFIG            = 82,       //PVP单人天梯
        DT_WING_CONFIG                  = 83,       //翅膀base                       
		DT_WING_UPGRADE_CONFIG          = 84,       //翅膀升阶
        DT_EXCHANGE_STORE_CONFIG        = 85,       //兑换点商店
        DT_FATIGUE_CONFIG               = 86,       //疲劳值
        DT_ARENA_CONFIG                 = 87,       //竞技场
		DT_FOLLOWING_CONFIG				= 88,		//跟动配置
        DT_LEAGUE_ACTIVITY_CONFIG       = 89,       //联盟活动配置表      
        DT_DAMAGE_AWARD_CONFIG          = 90,       //伤害奖励配置表
    	DT_COMPENSATE_EXP_CONFIG        = 91,       //离线经验补偿配置表
    	DT_PROMOTION_AWARD_CONFIG       = 92,       //切磋奖励配置表
    	DT_SACRIFICE_CONFIG             = 93,       //献祭配置表
    	DT_ALTAR_CONFIG                 = 94,       //祭坛等级配置表
    	DT_CHAOS_WAR_CONFIG				= 95,       //混沌战争表
    	DT_CHAOS_ELEMENT_CONFIG			= 96,       //混沌元素表
    	DT_MARRIED_CONFIG				= 97,       //结婚相关
		/// <summary>
		/// Takes 98 implicitly, one past DT_MARRIED_CONFIG (97), and bounds the table-kind range.
		/// </summary>
		DT_MAX
};


// 服务器返回的群组信息
public struct S2CGROUP_DATA
{
	public UInt16	m_iGroupID;	    // GroupID
	/// <summary>
	/// The online count is Int32 here; the channel struct below holds its count as UInt16, which
	/// tops out at 65535.
	/// </summary>
	public Int32	m_iOnline;	    // 在线人数
	public Int32	m_iMaxSize;	    // 群组最大人数
	/// <summary>
	/// Bit set read by the static tests below; callers pass it in as the state argument.
	/// </summary>
	public UInt32	m_Flag;		    // 类型标志

	// 获取群组是否为推荐
	public static bool isRecommend(UInt32 state)
	{
		// Tests bit 0 alone. A state of 3 gives true and a state of 2 gives false.
		return ((state & 1) == 1)? true : false;
	}

	// 获取群组是否为新服
	public static bool isNewcome(UInt32 state)
	{
		// Tests bit 1 alone: 2 or 3 give true, 1 gives false.
		return ((state & 0x2) == 0x2)? true : false;
	}

	// 获取群组是否为新区
	public static bool isReserved(UInt32 state)
	{
		// Tests only the top bit (bit 31): 0x80000000 gives true, while 0x7FFFFFFF, with every
		// other bit set, gives false.
		return ((state & 0x80000000) == 0x80000000)? true : false;
	}
};

// 游戏服务器的信息，也从登录服务器得到，对一般游戏用户不可见
public struct S2CSERVER_DATA
{
    public UInt32	ip;             // 游戏服务器ip
    public UInt16	port;           // 服务器端口
};


// 服务器返回的频道信息
public struct S2CCHANNEL_DATA
{
    public UInt16		m_iChannelID;   // channel ID
    public UInt32		m_Flag;		    // state字段
    /// <summary>
    /// Kept as its own field beside m_szName; nothing in the struct ties it to the string's length.
    /// </summary>
    public UInt16		m_uNameLength;  // 服务器的名称length

    public string		m_szName;       // 服务器的名称
    public string       m_szURL;        // 服务器URL -- 用于LSP
    public UInt16		m_iOnline;        // 当前精确在线人数
    public UInt16    	m_iLoad;        // 当前load
};


public enum LANGUAGE
{
    /// <summary>
    /// def is 0, so an unset LANGUAGE reads as def. ToString on the others yields underscore forms
    /// such as "zh_CN", not hyphenated culture names.
    /// </summary>
    def,
    zh_CN,
    zh_TW,
    ar,
    th,
    id,
    en,
    ru
}

public enum ACTIVITY_TASK_STATE   //0:沒过时效范围，其他：在有效范围内
{
	/// <summary>
	/// The remaining members run 1 to 7. The three NOIN states take 1 to 3 and the four IN states
	/// take 4 to 7.
	/// </summary>
	ACTIVITY_TASK_STATE_DEFAULT	= 0,
	ACTIVITY_TASK_STATE_NOIN_NOACC			   ,	//不在活动时间，摊位未放置完成
	ACTIVITY_TASK_STATE_NOIN_ACC			   ,	//不在活动时间，摊位放置完成
	ACTIVITY_TASK_STATE_NOIN_FINISH			   ,	//不在活动时间，任务完成
	ACTIVITY_TASK_STATE_IN_AWARD			   ,	//在活动时间，任务完成，未领取奖励
	ACTIVITY_TASK_STATE_IN_TRACING			   ,	//在活动时间，正在寻路
	ACTIVITY_TASK_STATE_IN_NOTRACE_NOAWARD	   ,	//在活动时间，非追踪状态，未领取奖励
	ACTIVITY_TASK_STATE_IN_CANTRACE			   ,	//在活动时间，不可追踪状态（不可跨地图）
};

public enum BuffVisualShaderType
{
    /// <summary>
    /// Implicit values from 0 (NONE) to 7 (BLINK).
    /// </summary>
    NONE,		// no shader replacement 
    GOLD,		// Gold
    TRANSPARENT,	// Transparent 
    CHILL,		// Chill
    SHIELD,		// Shield
    IMMUNE,		// Immune 
    REFLECT_DAMAGE,	// ReflectDamage 
    BLINK		// Blink
}

public enum INTERACT_TYPE
{
    /// <summary>
    /// This NONE is scoped to INTERACT_TYPE, so it does not clash with BuffVisualShaderType.NONE;
    /// both happen to be 0.
    /// </summary>
    NONE,
    HOST_ATTACK,
    ATTACK_HOST,
    HOST_BLESS,
    BLESS_HOST
}


public enum GLXButtonType{
    /// <summary>
    /// Minimize is 0 and close is 1.
    /// </summary>
    kGLXButtonTypeMinimize,
    kGLXButtonTypeClose,
}
///////////////////////////////////////////////////////////////////////

#region GROWTHY

    internal static class GLinkConfig
    {
        //********네이버로그인

        public const string NaverLoginClientId = "";
        public const string NaverLoginClientSecret = "";

        //시트라인
        public const int CafeId = 0;

        //********게임로 NeoId

        public const string NeoIdConsumerKey = "YOUR_NEOID_CONSUMER_KEY";

        //********게임포럼다시가져오기
        public const int CommunityId = 0;

        //********게임포럼언어

        public const string Language = "";
    }

/// <summary>
/// Implicit values 0 to 10, USER_INFLOW being 10.
/// </summary>
public enum GROWTHY_TYPE
{
		MONEY = 0,
		SOCIAL,
		ITEM, 
		PLAYEND, 
		ACHIEVEMENT, 
		AUCTION,
    GUILD,
		USER_INFO,
		USER_INFO_CHAR, 
		USER_INFO_ITEM, 
		USER_INFLOW,
}

public enum GROWTHY_USERCHAR_STAT
{
	/// <summary>
	/// DELETE is 1 here but 2 in GROWTHY_USERITEM_STATETYPE, so casting between the two enums by
	/// number mislabels it.
	/// </summary>
	OWN, 	DELETE	
}

public enum GROWTHY_USERITEM_CLASS
{ 
	WING, 
	PET, 
	RIDING
}

public enum GROWTHY_USERITEM_STATETYPE
{
	/// <summary>
	/// OWN 0, EQUIP 1, DELETE 2.
	/// </summary>
	OWN, 
	EQUIP, 
	DELETE
}

public enum GROWTHY_USERCHAR_PROFESSION
{
	/// <summary>
	/// Five professions, 0 (WARRIOR) to 4 (ARCHER).
	/// </summary>
	WARRIOR, 
	ROGUE, 
	WIZARD, 
	DANCER, 
	ARCHER
}


public enum GROWTHY_ITEM_TAG
{
	CHANGE, 
	EVOLUTION, 
	REINFORCE, 
	SYNTHESIS, 
	DISASSEMBLE
}

public enum GROWTHY_ITEM_ICAT
{
	CHARACTER, 
	SKILL
}

public enum GROWTHY_ITEM_RSLT
{
	SUCCESS, 
	FAIL
}

public enum GROWTHY_ITEM_RSN
{
	G_BUY_ITEM, 
	G_MISSION_QUEST_REWARD, 
	G_UNLOCK_SKILL_TREE
}

public enum GROWTHY_SOCIAL_RSN
{
	SEND_INVITE, 
	ACCEPT_INVITE, 
	ADD_GAME_FRIEND, 
	HELP_FRIEND, 
	GET_HELP, 
	SEND_PRESENT, 
	RECEIVE_PRESENT, 
	MENTOR, 
	TRAINEE, 
	TRAINEE_REJECT
}

public enum GROWTHY_PLAYEND_TAG
{
	PLAYEND,
	KILL_BOSS_MON,
	MAP_ENTER,
	MAP_LEAVE
}

public enum GROWTHY_PLAYEND_GMOD
{
	TUTORIAL,
	FIELD_PLAY,
	DUNGEUN,
	EVENT,
	PVP_GUILD_VS_GUILD,
	GUILD_PLAY
}

public enum GROWTHY_PLAYEND_PWIN
{
	DRAW, 
	WIN, 
	LOSE
}

public enum GROWTHY_PLAYEND_PWIN_DTL
{
	/// <summary>
	/// STAR1 to STAR3 take 1 to 3, matching their star counts, but MOPUP1 is 4 and MOPUP10 is 5.
	/// The number is not a sweep count.
	/// </summary>
	NONE, 
	STAR1, 
	STAR2, 
	STAR3, 
	MOPUP1, 
	MOPUP10
}




public enum GROWTHY_AUCTION_TAG
{
	BUY, 
	SELL, 
	CANCEL
}

public enum GROWTHY_ACHIEVEMENT_TAG
{
	QUEST, 
	ADVENTURER, 
	ACHIEVEMENT 
}

public enum GROWTHY_ACHIEVEMENT_CAT
{
	/// <summary>
	/// Ten categories, DEFAULT 0 to SOCIAL 9.
	/// </summary>
	DEFAULT, 
	DAILY, 
	WEEKLY, 
	NORMAL,
	GOLD,
	EXPERIENCE,
	GROWTH,
	PET,
	PROCESS,
	SOCIAL
}

public enum GROWTHY_GUILD_TAG
{
	/// <summary>
	/// Implicit values 0 to 13, GUILD_ACTIVITY being 13.
	/// </summary>
	CREATE, 
	JOIN, 
	CALL_BOSS,
	LEVEL_UP,    
	CHANGE_NAME,    
	WITHDRAWAL,    
	BREAK_UP,   
	DONATION,    
	REINFORCE_SKILL,    
	MEMORIAL_SERVICE,    
	GET_GUILD_BONUS,    
	BANISHMENT,    
	CANCEL_BREAK_UP,
	GUILD_ACTIVITY               
}


#endregion
