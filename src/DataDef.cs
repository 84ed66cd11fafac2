/*
 * Holds compile-time constants shared across the game code: length limits, bit flags for item
 * handling and camp membership, and numbered id sets for services, professions, properties,
 * sub-objects, skills, quality and rankings, plus ratios, limits and fixed record ids. There is no
 * state and no method. Every member is const, so its value is copied into the code that uses it
 * when that code compiles, and a change here takes effect only after that code is rebuilt. Flag
 * groups use one bit per value so they can be combined with |. Id groups are small integers, often
 * followed by a *_COUNT or *_NUM that is one past the highest id.
 */
using System;

/// <summary>
/// A plain public class holding only constants, reached as DataDef.NAME; nothing in it needs an
/// instance.
/// </summary>
public class DataDef
{
	/// <summary>
	/// Declared as uint, like the flag groups below. Comparing it with an int promotes both
	/// operands to long, so compare against a uint or cast explicitly.
	/// </summary>
	public const uint DATA_VERSION			= 1U;		// 数据表版本

	/// <summary>
	/// Length limits are kept as Int32 so they can size arrays and bound loops without casts; no
	/// unit is stated, so check the caller before assuming characters or bytes.
	/// </summary>
	public const Int32 DATA_PATH_LEN		=128;
	public const Int32 DATA_NAME_LEN		=32;
	public const Int32 DATA_TEXT_LEN		=256;	
	
	public const Int32 DATA_SINGLE_TEXT_LEN	=16;		// 最大长度
	public const Int32 DATA_ANSI_TEXT_LEN	=32; 
	public const Int32 DATA_ANSI_HOOKNAME_LEN =16; 
	public const Int32 DATA_PAGE_TITLE_LEN	=8; 
	public const Int32 DATA_ANSI_TEXT_LONG_LEN	=256; 
	
	//------ 物品相关数据 ---------------------------------------
	public const uint	ITEM_PROC_TYPE_NOSELL			=0x00000001;    //能否出售(0）
	public const uint	ITEM_PROC_TYPE_NOMAIL			=0x00000002;	//**能否邮寄
	public const uint	ITEM_PROC_TYPE_CASHITEM			=0x00000004;    //是否是收费物品
	public const uint	ITEM_PROC_TYPE_BIND2			=0x00000008;    //**预绑定:使用后绑定(0）
	public const uint	ITEM_PROC_TYPE_BIND				=0x00000010;    //是否绑定
	public const uint	ITEM_PROC_TYPE_NODESTROY		=0x00000020;    //是否可摧毁（0）
	public const uint	ITEM_PROC_TYPE_AUTO_DEL			=0x00000040;    //过期删除
	public const uint	ITEM_PROC_TYPE_DROP				=0x00000080;    //玩家死亡掉落（预绑装备需要)
	public const uint	ITEM_PROC_TYPE_PICKBIND			=0x00000100;    //**拾取绑定，没导致绑定（0）
	public const uint	ITEM_PROC_TYPE_NOAUCATION		=0x00000200;    //*不能拍卖
	
	// 预绑定物品检查
	public const uint ITEM_PROC_TYPE_EQUIP_INV		=0x0400;						// 装备 | 货币
	public const uint ITEM_PROC_TYPE_GEM_INV		=0x0800;						// 宝石
	public const uint ITEM_PROC_TYPE_MATERIAL_INV	=0x1000;						// 材料

	/// <summary>
	/// Camp membership bits take one bit per constant, from bit 0 up to bit 23 (0x00800000), and a
	/// unit's mask can carry several. For example, NORMAL_PLAYER | RED_NAME = 0x00000005. Bits 24
	/// to 31 have no constant here.
	/// </summary>
	public const uint CAMP_MASK_NORMAL_PLAYER		=0x00000001;
	public const uint CAMP_MASK_WHITE_NAME			=0x00000002;
	public const uint CAMP_MASK_RED_NAME			=0x00000004;
	public const uint CAMP_MASK_BLUE_NAME			=0x00000008;
	public const uint CAMP_MASK_BATTLE_INVADER		=0x00000010;
	public const uint CAMP_MASK_BATTLE_DEFENDER		=0x00000020;
	public const uint CAMP_MASK_BATTLE_INVADER_FRIEND=0x00000040;
	public const uint CAMP_MASK_BATTLE_DEFENDER_FRIEND=0x00000080;
	
	public const uint CAMP_MASK_NORMAL_MONSTER		=0x00000100;
	public const uint CAMP_MASK_NORMRL_SERVNPC		=0x00000200;
	public const uint CAMP_MASK_MONSTER_FACTION_1	=0x00000400;
	public const uint CAMP_MASK_MONSTER_FACTION_2	=0x00000800;
	public const uint CAMP_MASK_MONSTER_ENEMY		=0x00001000;

	public const uint CAMP_MASK_MUTUAL_NPC			=0x00002000;
	public const uint CAMP_MASK_EVIL_MONSTER		=0x00004000;
	/// <summary>
	/// Bits 15 to 17 go to the three NO_USE entries, so the player camp bits start at bit 18
	/// (0x00040000) and the monster camp bits at bit 21 (0x00200000).
	/// </summary>
	public const uint CAMP_MASK_NO_USE_1			=0x00008000;

	public const uint CAMP_MASK_NO_USE_2			=0x00010000;
	public const uint CAMP_MASK_NO_USE_3			=0x00020000;
	
	public const uint CAMP_MASK_PLAYER_CAMP_A		=0x00040000;
	public const uint CAMP_MASK_PLAYER_CAMP_B		=0x00080000;
	public const uint CAMP_MASK_PLAYER_CAMP_C		=0x00100000;
	public const uint CAMP_MASK_MONSTER_CAMP_A		=0x00200000;
	public const uint CAMP_MASK_MONSTER_CAMP_B		=0x00400000;
	public const uint CAMP_MASK_MONSTER_CAMP_C		=0x00800000;

	/// <summary>
	/// Service ids run contiguously from 0 to 28. SIMPLE_SERVICE_MAX_NUM (64) is an upper bound
	/// rather than a count, so ids 29 to 63 have no service yet.
	/// </summary>
	public const Int32 SIMPLE_SERVICE_MAIL		= 0;	// 游戏邮箱
	public const Int32 SIMPLE_SERVICE_STORAGE	= 1;	// 个人仓库
	public const Int32 SIMPLE_SERVICE_LEAGUE_STORAGE = 2;	// 帮会仓库
	public const Int32 SIMPLE_SERVICE_LEAGUE		= 3;	// 帮会
	public const Int32 SIMPLE_SERVICE_LEAGUE_BASE	= 4;	// 帮会基地
	public const Int32 SIMPLE_SERVICE_LEAGUE_BASE_LEAVE	= 5;	// 帮会基地离开出口
	public const Int32 SIMPLE_SERVICE_DECLARE_LEAGUE_WAR = 6; 	// 宣战
	public const Int32 SIMPLE_SERVICE_AUCTION	= 7;	// 拍卖行
	public const Int32 SIMPLE_SERVICE_PROF_SWITCH = 8;	// 转职
	public const Int32 SIMPLE_SERVICE_ITEM_DECOMPOSE = 9;// 物品分解
	public const Int32 SIMPLE_SERVICE_EQUIP_INTENSIFY = 10;// 装备强化
	public const Int32 SIMPLE_SERVICE_REFINE_TRANSFER = 11;	// 精炼装备转移
	public const Int32 SIMPLE_SERVICE_EQUIP_PROCESSING = 12; // 装备加工
	public const Int32 SIMPLE_SERVICE_EQUIP_MERGE_ENHANCE = 13;// 装备合成强化
	public const Int32 SIMPLE_SERVICE_MAP_TELEPORT = 14;	//传送服务
	public const Int32 SIMPLE_SERVICE_DOUBLE_EXP   = 15;	// 升级经验加倍
	public const Int32 SIMPLE_SERVICE_LEAVE_DUNGEON= 16;	//副本离开点
	public const Int32 SIMPLE_SERVICE_LEAGUE_BONUS = 17;	// 帮会福利
	public const Int32 SIMPLE_SERVICE_SOLO_CHALLENGE_DUNGEON = 18;	//单身闯副本
	public const Int32 SIMPLE_SERVICE_AFK_EXP		= 19;	// 挂机经验
	public const Int32 SIMPLE_SERVICE_MAGIC_SKILL_REFRESH = 20;	//魔法技能刷新
	public const Int32 SIMPLE_SERVICE_GIFT_CARD	= 21;	// 礼品卡
	public const Int32 SIMPLE_SERVICE_EQUIP_BAPTIZE = 22;	// 装备洗炼
	public const Int32 SIMPLE_SERVICE_EQUIP_IMPART = 23;	// 装备传承
	public const Int32 SIMPLE_SERVICE_EQUIP_ENERGY = 24;	// 装备洗能量
	public const Int32 SIMPLE_SERVICE_GEM_COMPOSE = 25;		// 宝石合成
	public const Int32 SIMPLE_SERVICE_GEM_INLAY = 26;		// 宝石镶嵌
	public const Int32 SIMPLE_SERVICE_GEM_UNINLAY = 27;		// 宝石取出
	public const Int32 SIMPLE_SERVICE_LEAGUE_WAR = 28;				// 帮会战
	public const Int32 SIMPLE_SERVICE_MAX_NUM	= 64;	// 游戏服务最大数目

	// 职业
	public const Int32 PROF_INVALID			= 0;
	
	/// <summary>
	/// With PROF_INVALID at 0 and five professions at 1 to 5, PROF_NUM (6) can size an array
	/// indexed directly by profession id, where slot 0 belongs to PROF_INVALID.
	/// </summary>
	public const Int32 PROF_WARRIOR			= 1;		// 武圣 近战 战士
	public const Int32 PROF_DEMON			= 2;		// 魔剑 近战 斗士
	public const Int32 PROF_MAGE			= 3;		// 弑魔 远程 魔法师
	public const Int32 PROF_DANCER			= 4;		// 魅影 近战 舞者
	public const Int32 PROF_ARCHER			= 5;		// 猎魂 远程 射手
	public const Int32 PROF_NUM				= 6;		// 共几种职业
	
	/// <summary>
	/// This follows the same pattern as the professions: the empty value is 0, the real ids are 1
	/// and 2, and the count is 3.
	/// </summary>
	public const Int32 EXTPROF_NULL			= 0;		// 无
	public const Int32 EXTPROF_1			= 1;		// 辅助1
	public const Int32 EXTPROF_2			= 2;		// 辅助2	
	public const Int32 EXTPROF_NUM			= 3;		// NUM	
	
  	/// <summary>
  	/// The values 0 to 4 overlap BRANCH_0 to BRANCH_2 below (also 0 to 2), so a stored branch
  	/// number alone does not show which of the two sets it belongs to.
  	/// </summary>
  	public const Int32 BRANCH_WATER			= 0;		// 水
  	public const Int32 BRANCH_FIRE			= 1;		// 火
  	public const Int32 BRANCH_WIND			= 2;		// 风
  	public const Int32 BRANCH_BRIGHT		= 3;		// 光辉
  	public const Int32 BRANCH_DARK			= 4;		// 黑暗

	public const Int32 BRANCH_0			= 0;		//武圣 逐月，斩魂，雷音

	public const Int32 BRANCH_1			= 1;		//魔剑 屠魔，殒神，飞龙

	public const Int32 BRANCH_2			= 2;		//弑魔 炎舞，醉梦，破冰

	public const Int32 TEAM_MEMBER_MAX		= 5;		// 组队人数

	// 分解
	public const Int32 DECOMPOSE_MAX		= 120;		// 分解栏位

	//属性变量中的一些下标
	public const Int32 PROPERTY_DIZZINESS	= 5;		// 眩晕
	/// <summary>
	/// The state indices DIZZINESS (5) through OTHER4 (14) fill the special range
	/// PROP_SPECIAL_BEGIN..PROP_SPECIAL_END. Indices 0 to 4 belong to the attack range, and
	/// PROPERTY_NUM (15) covers both ranges.
	/// </summary>
	public const Int32 PROPERTY_DECELERATION	= 6;		// 减速
	public const Int32 PROPERTY_HOLD		= 7;		// 定身
	public const Int32 PROPERTY_SLEEP		= 8;		// 睡眠
	public const Int32 PROPERTY_SLIENT		= 9;		// 沉默
	public const Int32 PROPERTY_DISARM		= 10;		// 缴械
	public const Int32 PROPERTY_OTHER1		= 11;		// profession other1
	public const Int32 PROPERTY_OTHER2		= 12;		// profession other2
	public const Int32 PROPERTY_OTHER3		= 13;		// profession other3
	public const Int32 PROPERTY_OTHER4		= 14;		// profession other4
	public const Int32 PROPERTY_NUM			= 15;		// 属性变量数量

	/// <summary>
	/// Both ranges have inclusive ends. Attack covers 0..4, so PROP_ATTACK_NUM = 4 - 0 + 1 = 5.
	/// Special covers 5..14, so it holds 14 - 5 + 1 = 10 entries, matching PROP_MASTER_NUM. The two
	/// add up to 5 + 10 = PROPERTY_NUM, so change these constants together.
	/// </summary>
	public const Int32 PROP_ATTACK_BEGIN	= 0;		// 进攻属性起始下标	
	public const Int32 PROP_ATTACK_END		= 4;		// 进攻属性结束下标
	public const Int32 PROP_ATTACK_NUM		= 5;		// 进攻属性数量
	public const Int32 PROP_SPECIAL_BEGIN	= 5;		// 特殊属性起始下标
	public const Int32 PROP_SPECIAL_END		= 14;		// 特殊属性结束下标	
	public const Int32 PROP_MASTER_NUM		= 10;		// 精通属性数量	

	/// <summary>
	/// GENDER_BOTH equals GENDER_NUM (2). It therefore lies outside the 0..1 index range of an
	/// array sized by GENDER_NUM and marks "either" rather than a third slot.
	/// </summary>
	public const Int32 GENDER_MALE			= 0;		// 男
	public const Int32 GENDER_FEMALE		= 1;		// 女
	public const Int32 GENDER_BOTH			= 2;		// 不区分
	public const Int32 GENDER_NUM			= 2;		// 性别数

	/// <summary>
	/// In this group and the talk group below, the *_NUM value is one past the last id, so it works
	/// as an array length.
	/// </summary>
	public const Int32 GENERATE_NORMAL		= 0;		// 怪物随机属性
	public const Int32 GENERATE_FIGHT		= 1;		// 怪物战斗属性
	public const Int32 GENERATE_NUM			= 2;		// 怪物属性随机类型数

	public const Int32 TALK_PROC_TYPE_DEFAULT = 0;		// NPC对话处理类型	通用
	public const Int32 TALK_PROC_TYPE_PORTRAIT = 1;		// 通过特殊对话界面处理
	public const Int32 TALK_PROC_TYPE_NUM	   = 2;		// NPC对话处理类型数

	// 子物体在地图上的类型
	public const Int32 SUBOBJTYPE_IMMOVABLE		= 0;	// 不可移动的（ 比如固定点同时间发射，火焰持续、毒药等）
	public const Int32 SUBOBJTYPE_MOVABLE		= 1;	// 可移动的
	public const Int32 SUBOBJTYPE_COUNT			= 2;

	// 子物体移动方式
	public const Int32 SUBOBJMOVETYPE_NONE				= 0;	// 不移动
	public const Int32 SUBOBJMOVETYPE_TARGET			= 1;	// 目的地
	public const Int32 SUBOBJMOVETYPE_TRACE				= 2;	// 跟踪
	// 子物体移动轨迹类型
	public const Int32 SUBOBJMOVEPERFORMTYPE_LINE		 = 0;	// 直线
	public const Int32 SUBOBJMOVEPERFORMTYPE_CIRCLE		 = 1;	// 环绕
	// 子物体移动方式数量
	public const Int32 SUBOBJMOVETYPE_COUNT				= 3;

	
	// 表现移动预设参数最大数量
	public const Int32 EXP_SUBOBJ_MOVING_PARAM_COUNT		= 16;

	// 子物体作用方式
	public const Int32 SUBOBJEFFCTTYPE_NONE				= 0;	// 无效果
	/// <summary>
	/// The effect ids run contiguously from 0 to 7, so SUBOBJEFFCTTYPE_COUNT (8) bounds them. A new
	/// effect type takes id 8, and the count must then rise to 9.
	/// </summary>
	public const Int32 SUBOBJEFFCTTYPE_COLLIDE			= 1;	// 碰撞方式
	public const Int32 SUBOBJEFFCTTYPE_TIMER			= 2;	// 定时方式
	public const Int32 SUBOBJEFFCTTYPE_ENDING			= 3;	// 结尾方式
	public const Int32 SUBOBJEFFCTTYPE_STARTING			= 4;	// 开始发射方式
	public const Int32 SUBOBJEFFCTTYPE_REMOTECTRL		= 5;	// 遥控方式
	public const Int32 SUBOBJEFFCTTYPE_GRENADE			= 6;	// 抛物方式
	public const Int32 SUBOBJEFFCTTYPE_GRENADE_COLLIDE	= 7;	// 抛物碰撞方式
	// 子物体作用方式数量
	public const Int32 SUBOBJEFFCTTYPE_COUNT			= 8;

	// 碰撞检测类型
	public const uint  SUBOBJJUDGECOLLMASK_ATTACKABLE	= 0x1;	// 攻击阵营
	/// <summary>
	/// Unlike the id sets around them, these are bits (0x1, 0x2, 0x4) that combine with |. For
	/// example, ATTACKABLE | ORNAMENT = 0x5 selects both kinds of check.
	/// </summary>
	public const uint  SUBOBJJUDGECOLLMASK_UNATTACKBLE	= 0x2;	// 中立阵营
	public const uint  SUBOBJJUDGECOLLMASK_ORNAMENT		= 0x4;	// 摆设

	// 数量限制类型
	public const Int32 SUBOBJLIMITTYPE_NONE						= 0;	// 无限制
	public const Int32 SUBOBJLIMITTYPE_REACHMAX_NOTGEN			= 1;	// 到达最大数量停止释放
	public const Int32 SUBOBJLIMITTYPE_REACHMAX_REMOVEFIRST		= 2;	// 到达最大数量，就删除第一个,然后生成新的
	// 子物体数量限制类型
	public const Int32 SUBOBJLIMITTYPE_COUNT					= 3;

	// 子物体模仿类型
	public const Int32 SUBOBJIMITATE_NONE				= 0;	// 父物体切换表演
	/// <summary>
	/// The imitation ids run 0 to 3, and SUBOBJIMITATE_COUNT (4) is one past the last.
	/// </summary>
	public const Int32 SUBOBJIMITATE_PLAYER_WEAPON		= 1;	// 玩家武器
	public const Int32 SUBOBJIMITATE_OWNERSELF			= 2;	// 自身子物体
	public const Int32 SUBOBJIMITATE_OWNERSELF_ALLTHEWAY		= 3;	// 自身子物体，且一直存在
	// 子物体模仿类型数量
	public const Int32 SUBOBJIMITATE_COUNT				= 4;

	// 旋转移动方向
	public const Int32 CIRCLE_MOVE_DIR_CLOCKWISE		= 0;	// 顺时针（以发射者为参照系）
	public const Int32 CIRCLE_MOVE_DIR_ANTI_CLOCKWISE	= 1;	// 逆时针
	// 旋转移动方向数量
	public const Int32 CIRCLE_MOVE_DIR_COUNT			= 2;	

	// 飞镖返回
	public const Int32 BOOMERANG_RETURN_ORIGIN			= 0;	// 回到中心
	public const Int32 BOOMERANG_RETURN_LAUNCHER_POS	= 1;	// 回到发射者位置
	// 飞镖返回
	public const Int32 BOOMERANG_RETURN_COUNT			= 2;

	// 技能相关的 
	public const Int32 MAX_SKILL_MACRO_NUM				= 4;	// 技能快捷栏快捷技能数

	/// <summary>
	/// The base mode at 0 plus five rune slots at 1 to 5 give RUNE_ST_COUNT = 6.
	/// </summary>
	public const Int32 RUNE_ST_BASE						= 0;		// 基本模式
	public const Int32 RUNE_ST_RUNE1					= 1;		// 符文1
	public const Int32 RUNE_ST_RUNE2					= 2;		// 符文2
	public const Int32 RUNE_ST_RUNE3					= 3;		// 符文3
	public const Int32 RUNE_ST_RUNE4					= 4;		// 符文4
	public const Int32 RUNE_ST_RUNE5					= 5;		// 符文5
	public const Int32 RUNE_ST_COUNT					= 6;		// 符文方案数量

	public const Int32 SKILL_TYPE_AOE					= 0;		// AOE类型
	public const Int32 SKILL_TYPE_CONTROL				= 1;		// 群体控制类型
	public const Int32 SKILL_TYPE_DEFENSE				= 2;		// 生存类型
	public const Int32 SKILL_TYPE_SMASH					= 3;		// 爆发类型
	public const Int32 SKILL_TYPE_COUNT					= 4;		// 技能类型数量

	// 装备的
	public const Int32 QUALITY_GRAY				= 0;		// 灰色
	public const Int32 QUALITY_WHITE			= 1;		// 白色
	public const Int32 QUALITY_GREEN			= 2;		// 绿色
	public const Int32 QUALITY_BLUE				= 3;		// 蓝色
	public const Int32 QUALITY_PURPLE			= 4;		// 紫色
	public const Int32 QUALITY_ORANGE			= 5;		// 金色
	public const Int32 QUALITY_NUM				= 6;		// 品质数
	/// <summary>
	/// SHOW_QUALITY_NUM is defined from QUALITY_ORANGE, so it equals 5, one less than QUALITY_NUM.
	/// Used as a count, it spans QUALITY_GRAY through QUALITY_PURPLE (0 to 4). If the quality ids
	/// are renumbered, it follows QUALITY_ORANGE automatically.
	/// </summary>
	public const Int32 SHOW_QUALITY_NUM			= QUALITY_ORANGE;		// 要显示的品质数

	/// <summary>
	/// The addon ids are not contiguous: 18, 19 and 40 to 49 have no constant. A loop from 1 to 64
	/// therefore meets values with no name here.
	/// </summary>
	public const Int32 ADDON_TYPE_1  = 1;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_2  = 2;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_3  = 3;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_4  = 4;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_5  = 5;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_6  = 6;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_7  = 7;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_8  = 8;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_9  = 9;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_10 = 10;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_11 = 11;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_12 = 12;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_13 = 13;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_14 = 14;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_15 = 15;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_16 = 16;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_17 = 17;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_20 = 20;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_21 = 21;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_22 = 22;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_23 = 23;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_24 = 24;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_25 = 25;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_26 = 26;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_27 = 27;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_28 = 28;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_29 = 29;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_30 = 30;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_31 = 31;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_32 = 32;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_33 = 33;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_34 = 34;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_35 = 35;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_36 = 36;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_37 = 37;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_38 = 38;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_39 = 39;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_50 = 50;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_51 = 51;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_52 = 52;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_53 = 53;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_54 = 54;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_55 = 55;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_56 = 56;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_57 = 57;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_58 = 58;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_59 = 59;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_60 = 60;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_61 = 61;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_62 = 62;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_63 = 63;		// 附加属性类型ID
	public const Int32 ADDON_TYPE_64 = 64;		// 附加属性类型ID

	public const Int32 SERVANT_MAX_SUMMON_NUM	= 5;		// 最大跟随数量
	public const Int32 SERVANT_MAX_STAR_NUM		= 5;

	public const Int32 SERVANT_MAX_SKILL_NUM	= 4;		// 每只宠物技能个数
	public const Int32 SERVANT_MAX_SKILL_LVL	= 3;		// 技能最大等级

	/// <summary>
	/// The offsets are 2000 apart, so any base rank id from 1 to 1999 lands in its own range for
	/// each period. For example, 13 becomes 2013, 4013 or 6013.
	/// </summary>
	public const Int32 HOURLY_RANK_OFFSET		= 2000;		// 小时排行榜偏移量
	public const Int32 DAILY_RANK_OFFSET		= 4000;		// 天的排行榜偏移量
	public const Int32 WEEKLY_RANK_OFFSET		= 6000;		// 周的排行榜偏移量

	// 榜单Id
	public const int PLAYER_LEVEL_RANK 			= 1;
	/// <summary>
	/// The rank ids are listed out of numeric order: 14 and 15 appear after the league id 101, and
	/// the weekly id 6013 sits among them.
	/// </summary>
	public const int PLAYER_FIGHT_POWER_RANK	= 2;
	public const int TOP_INTIME_PERSONAL_EQUIP_FIGHT_VALUE 	= 3;
	public const int TOP_INTIME_PERSONAL_SKILL_FIGHT_VALUE 	= 4;
	public const int TOP_INTIME_PERSONAL_MOUNT_FIGHT_VALUE 	= 5;
	public const int TOP_INTIME_PERSONAL_WING_FIGHT_VALUE 	= 6;
	public const int TOP_INTIME_PERSONAL_SERVANT_FIGHT_VALUE 	= 7;
	public const int TOP_INTIME_PERSONAL_PROF_WARRIOR_LEVEL 	= 8;
	public const int TOP_INTIME_PERSONAL_PROF_DEMON_LEVEL 		= 9;
	public const int TOP_INTIME_PERSONAL_PROF_MAGE_LEVEL 		= 10;
	public const int TOP_INTIME_PERSONAL_PROF_DANCER_LEVEL 		= 11;
	public const int TOP_INTIME_PERSONAL_PK_VALUE 				= 12;
	public const int TOP_INTIME_PERSONAL_FLOWER_VALUE 			= 13;
	/// <summary>
	/// 6013 equals WEEKLY_RANK_OFFSET (6000) plus TOP_INTIME_PERSONAL_FLOWER_VALUE (13), which
	/// places it in the weekly range.
	/// </summary>
	public const int TOP_INTIME_PERSONAL_FLOWER_VALUE_LAST_WEEK = 6013;
	public const int TOP_INTIME_LEAGUE_LEVEL 					= 101;
	public const int TOP_INTIME_ACHIEVEMENT 					= 14;
	public const int TOP_INTIME_PERSONAL_REVERENCE 				= 15;
	/// <summary>
	/// 8001 and 8002 lie above 6000 + 1999 = 7999, the highest id reachable with the weekly offset,
	/// so they cannot collide with any offset rank id.
	/// </summary>
	public const int ARENA_OFFLINE_RANKLIST						= 8001;		// 竞技场离线积分排行榜
	public const int ARENA_3V3_RANKLIST	        				= 8002;		// 竞技场3v3积分排行榜
	public const int ROLE_MAX_LEVEL								= 100;		// 主角最大等级

	/***----------------------------- 战斗力比例 ---------------------------------***/
	public const float POWER_RATIO_ATTACK			= 5;		// 攻击
	/// <summary>
	/// The ratios are float. Integer literals such as 15 and 39000 convert implicitly, while 0.3f
	/// and 12.5f need the f suffix, because a double literal would not compile here.
	/// </summary>
	public const float POWER_RATIO_DEFENSE			= 15;		// 防御
	public const float POWER_RATIO_HP				= 0.3f;		// 生命
	public const float POWER_RATIO_HIT				= 12.5f;		// 命中
	public const float POWER_RATIO_DODGE			= 12.5f;		// 闪避
	public const float POWER_RATIO_CRIT				= 7.5f;		// 暴击
	public const float POWER_RATIO_IMPAIR_CRIT		= 7.5f;		// 暴击防御
	public const float PWOER_RATIO_DIRECT = 10f;		// 内功
	/// <summary>
	/// The three limit ratios share one value, 39000, which is far above the per-stat ratios in
	/// this block.
	/// </summary>
	public const float POWER_RATIO_MASTER = 39000;		// 限制-精通
	public const float POWER_RATIO_RESIST = 39000;		// 限制-抵抗
	public const float POWER_RATIO_ALL_RESIST = 39000;	// 限制-全抵抗

	// 快捷图标使用等级限制
	public const int QUCIKACTION_LEVEL_LIMIT				= 30;
	//羽翼
	public const Int32 WING_REFRESH				= 17000;	//羽翼刷新属性
	public const Int32 WING_SHOW				= 7000;		//羽翼背后
	public const Int32 WING_HIDE				= 10000;	//羽翼隐藏
	//坐骑快捷键－ 坐骑招财猫
	public const int QUICKACTION_MOUNT_ID					= 2367;	//坐骑快捷键
	/// <summary>
	/// FATIGUE_MAX_LEVEL caps fatigue levels at 2. VIP_AUTO_FATIGUE_CLEAR_LIMIT (6) lies inside the
	/// VIP range 0..VIP_MAX_LEVEL (20).
	/// </summary>
	public const int FATIGUE_MAX_LEVEL						= 2;     // 可用防沉迷级别的 最大值
	public const int VIP_MAX_LEVEL							= 20;	 // 最高VIP等级
	public const int VIP_AUTO_FATIGUE_CLEAR_LIMIT			= 6;	 // 消除防沉迷需要VIP等级
	public const int JUSTICE_ITEM_ID						= 1890;	 // 转职令牌道具ID

	/// <summary>
	/// This is a whole number of seconds stored as int. Convert it, for example to 30 * 1000 =
	/// 30000 milliseconds or to a TimeSpan, before passing it to APIs that take those units.
	/// </summary>
	public const int RPCREQUEST_TIMEOUT					= 30;	//方法调用超时（单位秒）

	/// <summary>
	/// The limit ids are distinct but unordered (3, 7, 12, 17, 18, 22, 30, 51, 52, 58), so a lookup
	/// needs the exact id and cannot use a range.
	/// </summary>
	public const int LIMIT_ID_AUCTION					= 30; // 在拍卖行发布数量限制
	public const int LIMIT_ID_WORLD_CHAT				= 51;
	public const int LIMIT_ID_FRIEND					= 52;
	public const int LIMIT_ID_EQUIP_REINFORCE			= 7; // 强化
	public const int LIMIT_ID_GEM						= 12; // 宝石
	public const int LIMIT_ID_MOUNT						= 17; // 坐骑息渐
	public const int LIMIT_ID_SERVANT					= 3;  // 宠物息渐
	public const int LIMIT_ID_SKILL						= 22; // 技能息渐
	public const int LIMIT_ID_WING						= 18; // 翅膀息渐
	public const int LIMIT_ID_SACRIFICE					= 58; // 祭祀

	/// <summary>
	/// These are fixed numeric ids used as plain ints. Nothing in this class checks that a record
	/// with such an id exists.
	/// </summary>
	public const int BATTLE_CHANGE_SHAP_ID              = 6983; // 血水沾满后的外形
	public const int PURGATORY_INSTANCE_ID				= 9;    // 炼狱副本ID
	public const int BATTLE_SHOP_TID					= 7054; // 沙巴克资源战商店ID
	public const int CHAOS_WAR_SHOP_TID	                = 7823; // 乱斗商店ID
	public const int MARRY_MAIL_ID                      = 8358; // 结婚时的队友申请邮件模板
}
