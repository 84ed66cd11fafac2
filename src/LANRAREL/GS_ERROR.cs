namespace LANRAREL
{
    /// <summary>
    /// Result codes the game server returns so the client can show why an action failed. Every
    /// member has an explicit value because the number on the wire is what matters, not the
    /// declaration order. Changing an existing value makes the client misread that server reply, so
    /// new codes get new numbers and old numbers are never reused. The underlying type is the
    /// default int, so any int from the server converts to GS_ERROR without an exception. A number
    /// with no member here still converts, and ToString returns only the digits.
    /// </summary>
    public enum GS_ERROR
    {
        /// <summary>
        /// Zero is the only success value and also the default of an uninitialized GS_ERROR field.
        /// A check such as "result != ERR_SUCCESS" therefore treats every other code, including
        /// unknown ones, as a failure.
        /// </summary>
        ERR_SUCCESS = 0, //成功
        ERR_INVALID_TARGET = 1, //目标目标不存在或无效
        ERR_OUT_OF_RANGE = 2, //目标超出技能或操作范围
        ERR_FATAL_ERR = 3, //致命错误
        /// <summary>
        /// This and ERR_NOT_ENOUGH_CASH (29) are separate codes for two different currencies, so
        /// lookups must not merge them. The many ERR_NOT_ENOUGH_CASH_* members below name the
        /// specific action that fell short of the second currency.
        /// </summary>
        ERR_NOT_ENOUGH_MONEY = 4, //元宝不足
        ERR_CANNOT_LOGOUT = 5, //不可退出
        ERR_YOU_HAS_BEEN_BANISHED = 6, //已被放逐
        ERR_INVALID_PRIVILEGE = 7, //非法的权限操作
        ERR_PLAYER_NOT_ONLINE = 8, //角色不在线
        ERR_USAGE_COUNT_EXHAUSTED = 9, //可使用次数已经耗尽
        ERR_OBJECT_IS_COOLING = 10, //物品、技能正在冷却
        ERR_OPERATION_CD = 11, //操作正在冷却
        ERR_NO_CD_TIME = 12, //没有冷却时间
        ERR_KILL_MODE_COOLING_DOWN = 13, //杀戮模式正在冷却
        ERR_LEVEL_NOT_MATCH = 14, //等级不匹配
        ERR_ITEM_NOT_IN_INVENTORY = 15, //物品不在背包中
        ERR_ITEM_CANT_PICKUP = 16, //物品不能拾取
        ERR_CANNOT_USE_ITEM = 17, //物品不能使用
        ERR_INVENTORY_IS_FULL = 18, //背包已满
        ERR_NO_ENOUGH_INVENTORY_EMPTY_SLOT = 19, //背包空位不足
        ERR_MONEY_FULL = 20, //金钱已达上限
        ERR_NOT_ENOUGH_MATERIAL = 21, //合成原料不足
        ERR_WRONG_STATE = 22, //角色处于不正确的状态
        ERR_CANNOT_TRANSPORT = 23, //该地点不能传送
        /// <summary>
        /// The name gives only the number. The value must still stay 24 so that it keeps matching
        /// what the server sends.
        /// </summary>
        ERR_24 = 24,
        ERR_VITAL_LIMIT = 25, //生命力已用完
        ERR_NOT_ENOUGH_ITEM_PAY_VITAL = 26, //购买生命力道具数量不足
        ERR_NOT_ENOUGH_CASH_PAY_VITAL = 27, //购买生命力礼券不足
        ERR_VITAL_FULL = 28, //生命力已经满了
        ERR_NOT_ENOUGH_CASH = 29, //礼券不足
        ERR_NOT_ENOUGH_CASH_MIDAS = 30,
        ERR_SERVANT_NO_ACTIVE = 31, //侍从未激活
        ERR_SERVANT_ACTIVE_LEVEL = 32, //侍从激活等级不足
        ERR_SERVANT_UPGRADE_ITEM = 33, //侍从进阶材料不足
        ERR_SERVANT_UPGRADE_MAX_STAR_NUM = 34, //侍从达到最高进阶
        ERR_SERVANT_SUMMON_NO_SPACE = 35, //没有空间召唤侍从
        ERR_SERVANT_RECALL_NO_ACTIVE = 36, //没有召唤的侍从
        ERR_SERVANT_UNLOCK_NOMORE = 37, //不需要再激活侍从灵魂
        ERR_SERVANT_UNLOCK_MONEY = 38, //激活金钱不足
        ERR_DECOMPOSE_EQUIP_NO_USE = 39, //没有该装备，不能分解
        ERR_CAN_NOT_REINFORCE = 40, //不能进行强化
        ERR_ITEM_CANNOT_EQUIP = 41, //不能装备该物品
        ERR_COMPOSE_MATERIAL_ID = 42, //合成材料ID不符合
        ERR_COMPOSE_MATERIAL_COUNT = 43, //合成材料ID数量不足
        ERR_CANNOT_BIND_HERE = 44, //不能绑定
        /// <summary>
        /// The bracketed numbers in this comment and the next are part of the comment text. They
        /// are not enum values.
        /// </summary>
        ERR_INVALID_BIND_INVITE = 45, //非法绑定 (2 发起方在试图绑定时已经被绑定)
        ERR_INVALID_BIND_REPLY = 46, //非法绑定 (3 双方都没有被绑定)
        ERR_LUCKY_DRAW_GENERAL = 47,
        ERR_LUCKY_DRAW_LEVEL = 48,
        ERR_LUCKY_DRAW_FUND = 49, //幸运签到金额不足
        ERR_MINE_HAS_BEEN_LOCKED = 50, //矿藏已经开启
        ERR_MINE_HAS_INVALID_TASKID = 51, //矿藏任务触发错误
        ERR_MINE_FACTION_UNFIT = 52, //帮派不符合
        ERR_MINE_REACH_MAX_GATHER = 53, //矿藏采集次数达上限
        ERR_MINE_LEVEL_TOO_HIGH = 54,
        ERR_SKILL_NOT_AVAILABLE = 55, //技能不能用，可能是技能状态不对
        ERR_CANNOT_LEARN_SKILL = 56, //技能不能学习
        ERR_QTE_TARGET = 57, //QTE目标
        ERR_CURE_CURING = 58, //正在治疗中
        ERR_MOUNT_TRAIN_FINISHED = 59, //骑术训练已经训练完毕
        ERR_MOUNT_TRAIN_NOT_FINISHED = 60, //骑术训练还没完毕无法获得骑术
        ERR_NOT_ENOUGH_FIGHTVALUE = 61, //战斗值不足
        ERR_INSTANCE_GRADE_NOT_MATCH = 62, //副本评分和要求不匹配
        ERR_INSTANCE_TIME_LIMIT = 63, //副本时间超出了限制
        ERR_WRONG_VIP_LEVEL = 64, //不正确的VIP等级
        ERR_VIP_GIFT_AWARDED = 65, //已经领取过该VIP礼物
        ERR_LOW_VIP_LEVEL = 66, //低vip级别
        ERR_NOT_ENOUGH_ITEM_WIPE_OUT = 67, //没有足够的物品抹掉罪恶
        ERR_SKIN_UNLOCKED = 68, //皮肤已经解锁，不用解除
        ERR_SKIN_UNLOCK_FAIL = 69, //解锁皮肤失败
        ERR_EFFECT_LVL_UNLOCKED = 70, //品质等级已经解锁
        ERR_EFFECT_LVL_SWITCH = 71, //品质等级不能切换
        ERR_FORBIDDED_OPERATION = 72, //操作被禁止
        ERR_NOT_ENOUGH_CASH_FAST_SHOPPING = 73,
        ERR_UNLOCK_MOUNT_NOT_SATISFY = 74, //激活坐骑不满足条件
        ERR_BUY_INSTANCE_COUNT_EXHAUSTED = 75, //购买副本次数已用尽
        ERR_DO_MOUNT_NOT_AVAILABLE = 76, //坐骑状态不正常
        ERR_LUCKY_DRAW_MONEY = 77, //抽取金币不足
        ERR_GOHOME_HERE = 78, //在副本内 无法回城
        ERR_ERR_MOUNTING = 79, //正在骑乘 无法进行该操作

        /// <summary>
        /// The blank line above is only layout. Numbering continues from 79 without a gap.
        /// </summary>
        ERR_WING_UNLOCK_FAILED = 80, //翅膀解锁失败
        ERR_MOUNT_TIME_LIMIT_ACTIVE_FAILED = 81, //限时骑术激活失败
        ERR_EXCHANGE_FAILED = 82, //商店兑换失败
        ERR_WING_TIME_LIMIT_ACTIVE_FAILED = 83, //翅膀激活失败
        ERR_PLAYER_WING_FAILED = 84, //角色错误不能使用
        ERR_ACTIVITY_FINISHED = 85, //活动已经完成
        ERR_ACTIVITY_NO_INFO = 86, //无活动信息
        ERR_ACTIVITY_NOT_ENOUGH_CASH_SIGN_IN = 87, //补签所需礼券不足
//fashion dress
        ERR_UNLOCK_FASHION_DRESS_NOT_ENOUGH_ITEM = 88, //激活该时装没有足够的物品
        ERR_FASHION_DRESS_TIMEOUT = 89, //超时
        ERR_NOT_ENOUGH_MONEY_ITEM_ARENA_TICKET = 90,  //竞技卷金币不足
        ERR_NOT_ENOUGH_CASH_ITEM_ARENA_TICKET = 91,   //竞技卷礼券不足
        ERR_NOT_ENOUGH_MOENY_ARENA_TICKET = 92,       //竞技门票金币不足
        ERR_NOT_ENOUGH_CASH_ARNEA_TICKET = 93,        //竞技门票礼券不足
        ERR_WRONG_TIME_ARENA_TICKET = 94,             //竞技门票时间不足
        ///store
        ERR_EXCHANGE_STORE_NOT_OPEN = 95,            //兑换的物品没有开放
        //gem
        ERR_CAN_NOT_INLAY_GEM = 96,            //不能镶嵌宝石
        ERR_CAN_NOT_REMOVE_GEM = 97,            //不能摘除宝石
        ERR_CAN_NOT_COMPOSE_GEM = 98,            //不能合成宝石
        ///MINE
        ERR_MINE_LEAGUE          = 99, //联盟采矿上限
        ERR_MINE_EXCLUSIVE       = 100, //排斥采矿上限
        ERR_BANQUET_DONATE_MAX_LVL = 101, //已到达捐献最大等级
        ERR_BANQUET_DONATE_NOT_ACTIVE = 102, //捐献活动未开始
        ERR_NOT_ENOUGH_CASH_PVPLADDDER = 103, //天梯所需礼券不足
        ERR_NOT_ENOUGH_CASH_EXCHANGE   = 104, //没有礼券商店交易 
        ERR_NOT_ENOUGH_CASH_RESURRECT  = 105, //没有礼券击杀复活
        ERR_NOT_ENOUGH_CASH_COMPOSE    = 106, //没有礼券合成道具
        ERR_NOT_ENOUGH_CASH_SET_INV_SIZE = 107, //没有足够的礼券扩充包裹
        ERR_INVALID_OPERATION_IN_COMBAT = 108, //战斗中无法进行该操作
        ERR_PLAYER_LOW_LEVEL          = 109, //玩家等级过低
        ERR_WING_NOT_FIND             = 110, //翅膀没有找到
        ERR_WING_TRAIN_FINISHED       = 111, //翅膀训练结束 无法继续进行
        ERR_MOUNT_NOT_FIND            = 112, //没有找到灵魂坐骑
        ERR_MOUNT_BE_UNLOCKED         = 113, //灵魂坐骑已解锁
        ERR_MOUNT_UNLOCK_NOT_AVAILABLE= 114, //灵魂坐骑不满足解锁条件
        ERR_MOUNT_UPGRADE_FULL        = 115, //坐骑已经达到最大阶级
        ERR_WING_BE_UNLOCKED          = 116, //翅膀已解锁
        ERR_WING_UPGRADE_FULL         = 117, //翅膀阶级已满 无法进化
        ERR_WING_TRAIN_NOT_FINISHED   = 118, //翅膀训练未结束
        ERR_CAN_NOT_REFINE            = 119, //无法提炼
        /// <summary>
        /// The spelling ENOUGN is part of the identifier. Code that refers to this member must use
        /// it exactly as written.
        /// </summary>
        ERR_NOT_ENOUGN_CASH_PAY_ACTIVITY = 120,
        ERR_WORLD_CHAT_LEVEL = 121, //世界聊天等级不足
        ERR_WORLD_CHAT_COOLING = 122, //世界聊天冷却
        ERR_SEND_FLOWERS_FAILED = 123, //送花失败
        ERR_NOT_ENOUGH_CASH_VIP_GIFT = 124, //领取vip礼品时 没有足够的礼券
        ERR_NOT_ENOUGH_CASH_RESET_PKVALUE = 125, //消除夺宝值时, 没有足够的礼券
        ERR_ACTIVE_SERVANT_SKILL_FAILED = 126, //激活侍从技能失败
        ERR_CANNOT_TRANSPORT_LOW_LEVEL = 127,        //等级过低 不能传送
        ERR_HAVE_ARENA_TICKET = 128,  // 已有擂台门票
        ERR_ALTAR_SACRIFIED_ALREADY = 129, //今天已经祭祀
        ERR_ALTAR_NOT_ENOUGH_ITEM   = 130, //祭祀道具不足
        ERR_ALTAR_SACRIFIED_CANNOT_HELP = 131, //不能帮助祭祀
        ERR_LEAGUE_KP_NOT_ENOUGH = 132, //联盟贡献不足
        ERR_LEAGUE_NOT_IN_LEAGUE = 133, //没有联盟
        ERR_LEAGUE_SUMMON_BOSS   = 134, //联盟BOSS没有召唤
        ERR_LEAGUE_BOSS_CALL_NUM = 135, //联盟BOSS召唤次数已经达到上限
        ERR_NOT_ENOUGH_CASH_REFRESH_STORE = 136, //礼券不足 无法刷新商店
        ERR_PROF_NOT_MATCH = 137, //职业不匹配
        ///切磋相关
        ERR_DUEL_REQUEST_IN_CONBAT = 138, //切磋 因战斗状态无法发起请求
        ERR_DUEL_RECV_IN_CONBAT = 139,    //切磋 因战斗状态无法接收请求
        ERR_DUEL_REQUEST_IN_INSTANCE = 140, //切磋 因副本状态无法发起请求
        ERR_DUEL_RECV_IN_INSTANCE = 141,  //切磋 因副本状态无法接受请求
        ERR_DUEL_REQUEST_TWICE = 142,     //切磋 发起请求过于频繁
        ERR_DUEL_INDUEL = 143,            //切磋 重复发起请求
        ERR_DUEL_LEVEL = 144,             //切磋 等级限制
        ERR_DUEL_CREATE_FAILED = 145,     //切磋 创建失败
        ERR_DUEL_CAN_NOT_HERE = 146,      //切磋 当前状态为不能切磋状态

        //贡献相关
        ERR_NOT_ENOUGH_STORE_EXP = 147,   //商店兑换 无法消耗贡献值

        //充值奖励活动相关
        ERR_PAY_AWARD_VIP_LEVEL = 148,    //领取充值奖励时 vip等级不足
        ERR_PAY_AWARD_NUMBER    = 149,    //领取充值奖励时 未到领取时间 
        ERR_PAY_AWARD_RAND      = 150,    //领取充值奖励时 没有次数

        ERR_OFFLINE_ROBOT_CARD  = 151,    //上线挂机卡 挂机卡不足
        ERR_OFFLINE_ROBOT_CONDITION = 152, //上线挂机卡 挂机条件不满足
        ERR_EXCHANGE_COST_COUNT_MAX = 153, //兑换次数过多
        ERR_OFFLINE_IN_BIND         = 154, //绑定状态无法进行挂机操作
        ERR_OFFLINE_PMOVE           = 155, //角色无法挂机
        ERR_PK_PROTECTION           = 156, //无足够名誉值脱离保护状态
        ERR_OFFLINE_REPUTATION      = 157, //无足够名誉值挂机
        ERR_NO_SET_FORCEATTACK      = 158, //无法设置强制攻击状态
        ERR_LEAGUE_PRIVILEGE        = 159, //没有足够的联盟权限
        ERR_SERVANT_REFINE_TOOL_NUM = 160, //侍从丸件数不正确


        //装备强化和改造
        ERR_NOT_UPGRADE_EQUIP        = 161,               //没有该装备进行强化
        ERR_NOT_ENOUGH_CASH_PAY_BUY_BACK  = 162,    //回购所需礼券不足
        ERR_NO_BUY_BACK_ACTIVITY     = 163,     //回购活动未激活
        ERR_BUY_BACK_ACTIVITY_TIMES  = 164,  //今日回购次数已用尽
        ERR_NOT_CASTING_EQUIP        = 165,
        ERR_NOT_CONFIRM_CASTING_EQUIP= 166,
        ERR_EQUIP_MERGE_NO_MATCH_TYPE= 167,
        ERR_EQUIP_MERGE_GENERAL      = 168,
        ERR_EQUIP_MERGE_SLOT_WRONG   = 169,
        ERR_EQUIP_MERGE_ADDON_TYPE   = 170,      //装备改造附加属性类型不符
        ERR_NOT_CHANGE_EQUIP         = 171,
        ERR_EQUIP_MERGE_CANNOT_BE_MERGED = 172,
        ERR_LEVEL_CASH_PAY_ACTIVITY = 173,
        ERR_LEVEL_CLEAR_ACTIVITY = 174, //应急活动未开启
        ERR_NOT_GEM_INLAY_REMOVE = 175,  //不能镶嵌或摘除宝石

        /// <summary>
        /// The numbering jumps from 194 to 200, so 195 to 199 have no member. A switch or lookup
        /// table that assumes contiguous values must allow for this gap. A server value in that
        /// range converts to an unnamed GS_ERROR instead of failing.
        /// </summary>
        ERR_NOT_SWITCH_BRANCH = 176,

        //title
        ERR_SELECT_TITLE = 177, //称号

        ERR_NOT_ACTIVATE_RUN_SKILL        = 178,          // 未激活轻功

        //成长之路
        ERR_WIPEOUT_BLOOD_CASH            = 179,          // 成长之路 抹血礼券不足
        ERR_WIPEOUT_BLOOD_VIP             = 180,          // 成长之路 抹血VIP等级不足
        ERR_WIPEOUT_BLOOD_TIME            = 181,          // 成长之路 抹血时间截止
        ERR_WIPEOUT_TASK_INVALID_ID       = 182,           // 抹血任务不能领
        ERR_WIPEOUT_TASK_NOT_ENOUGH_ITEM  = 183,           // 抹血任务不能领 材料不足
        ERR_WIPEOUT_TASK_TIMES            = 184,           // 抹血任务不能领 次数不足
        ERR_WIPEOUT_TASK_STATUS           = 185,           // 抹血任务不能领 未达成状态
        ERR_WIPEOUT_TASK_NO_MAID          = 186,

        // 怪物礼物
        ERR_NOT_SERVANT_OP                = 187,        //不能对宠物进行操作
        ERR_INTERACTION_LIMIT = 188,	//已经领取过怪物礼物
        
        // home property
        ERR_HOME_UPDATE_FORBID            = 189,          // 在家园更新阶段，禁止操作家园属性

        ERR_HOME_IS_DECORATING = 190,  //家园正在装修

        ERR_MAID_MONEY_NOT_ENOUGH = 191, //妖精资金不足

        ERR_MAID_LIVABLE_NOT_ENOUGH = 192, //宜居度不足 无法维护家园
        ERR_WIPEOUT_TASK_HOME_FROZEN = 193, //家园被冻结 无法完成刷动态任务
        ERR_HOME_VISITOR_GATHER_LIMIT = 194,


        /// 体验卡
        ERR_BILLING_GIFT_CARD_INVALID   = 200,        // 体验卡不合法
        ERR_BILLING_GIFT_CARD_USED_SELF = 201,        // 自己使用过体验卡
        ERR_BILLING_GIFT_CARD_USED_OTHER= 202,        // 账号下次数已用尽
        /// <summary>
        /// The comment for this code and those for 242 are the only description of the gift-card
        /// duration rules. Their text is not a guarantee about how the server checks them.
        /// </summary>
        ERR_BILLING_GIFT_CARD_USED_TIME_FULL = 203,   // 使用更多的体验卡，则使用后的时长大于状态中数量
        ERR_BILLING_GIFT_CARD_INACTIVE      = 204,        // 体验卡激活状态不正确
        ERR_BILLING_GIFT_CARD_EXPIRATION   = 205, // 体验卡已过有效期
        ERR_BILLING_GIFT_CARD_UNNORMAL_STATE = 206, // 账户状态不正常
        ERR_BILLING_GIFT_CARD_PARNET_TYPE_USE = 207, //特殊体验时长类型不可重复使用
        ERR_BILLING_GIFT_CARD_PARNET_TYPE_USE_TIMES = 208, //特殊体验卡实效时间大于体验卡有效时间
        ERR_BILLING_GIFT_CARD_COMMUNICATION = 209, 

        /// 推广
        ERR_SPREAD_ALREADY_BIND      = 210, // 已经绑定推广号
        ERR_SPREAD_CODE              = 211, // 推广号错误
        ERR_SPREAD_LEVEL             = 212, // 等级不足
        ERR_SPREAD_NOEXIT            = 213, // 推广大使并不存在角色中
        ERR_SPREAD_EXCEED            = 214, // 推广大使帐号下的被推广数大于最大值

        //求婚
        ERR_ENGAGE_STATUS            = 215,  // 已经求婚
        ERR_ENGAGE_GENDER            = 216,  // 性别不符
        ERR_ENGAGE_QYYR              = 217, // 亲友异性关系存在
        ERR_ENGAGE_ITEM              = 218, // 物品不足

        //一键动身
        ERR_QUICK_GOTO_IN_COMBAT     = 219, // 战斗状态
        ERR_QUICK_GOTO_CASH          = 220, // 金钱不足
        ERR_QUICK_GOTO_FAILED        = 221, // 动身失败

        //婚礼
        ERR_SELECT_WEDDING_FAILEED = 222, // ERR_SELECT_WEDDING_FAILEED
        ERR_SELECT_WEDDING_CASH    = 223, // ERR_SELECT_WEDDING_CASH
        ERR_MARRY_TARTGET          = 224, // ERR_MARRY_TARTGET
        ERR_WEDDING_INVITATION_FAILED = 225, // 发送喜帖 错误
        ERR_WEDDING_INVITATION_CASH = 226, // 发送喜帖 费用不足
        ERR_IN_WEDDING              = 227, // 婚礼中
        ERR_NO_WEDDING_DRESS        = 228, // 没有婚礼服装 无法参加婚礼
        ERR_CAN_NOT_FIND_SPOUSE     = 229, // 伴侣不在线 无法完成特定操作

        // 灵兽成长之路
		ERR_MOUNT_NOT_MAX_LEVEL        = 230,
		ERR_MOUNT_EQUIP_SOLT           = 231,
		ERR_MOUNT_EQUIP_SOLT_QUALITY   = 232,
		ERR_MOUNT_EQUIP_SOLT_NOT_EMPTY = 233,
		ERR_MOUNT_EQUIP_SOLT_EMPTY     = 234,
		ERR_MOUNT_EQUIP_MAX_LEVEL      = 235,
		ERR_MOUNT_EQUIP_AFFIX_EQUAL    = 236,
		ERR_MOUNT_EQUIP_UPGRADE_FAILED = 237,
		ERR_LEAGUE_SKILL_ITEM_EXCEED_MAX = 238,
		ERR_LEAGUE_SKILL_ITEM_GAINED   = 239,
		ERR_LEAGUE_SKILL_ITEM_REPU_NOT_ENOUGH   = 240,
		ERR_MOUNT_EQUIP_PLAYER_LEVEL = 241,

		ERR_EMPOWER_MAX_COUNT = 242,

		ERR_MOUNT_EQUIP_PIECE          = 243,
		ERR_LUCKY_DRAW_MAX_TIMES       = 244,
		ERR_LUCKY_DRAW_ITEM_NOT_ENOUGH = 245,

		ERR_CAMP_WAR_PROGRESS = 246, //阵营战进行中
		ERR_CAMP_WAR_TRANSPORT = 247, //阵营战进行中无法传送
		ERR_INVALID_LINK_RIDE_REQUEST = 248, //非法组合骑乘请求
		ERR_LINK_RIDE_INVITE_FULL = 249, //组合骑乘单人次数已满
		ERR_LINK_RIDE_ALREADY_INVITE = 250, //正在邀请
		ERR_CROSS_CHAT_COOLING = 251, //跨GS聊天冷却中
		
		ERR_HOME_INSTANCE_ENTER_FAIL = 252,    //进入家园装修的错误消息
		ERR_HOME_AUCTION_FAIL = 253,      //家园拍卖错误消息
		ERR_HOME_GET_NORMAL_HOUSE_FAIL = 254, //领取家园小锦囊错误消息
		ERR_HOME_DECORATE_HOUSE_FAIL = 255, //领取家园大锦囊错误消息
		ERR_HOME_CANCEL_BID_FAIL = 256,     //取消竞拍错误消息
		ERR_HOME_BEGIN_RELEASE_FAIL = 257,  //家园放生开始错误消息
		ERR_HOME_END_RELEASE_FAIL = 258,    //家园放生结束错误消息
		ERR_HOME_GET_MAI_FAIL = 259,    //获取妖精错误消息
		ERR_HOME_ACTIVE_MAID_FAIL = 260,    //妖精活化错误消息
		ERR_HOME_MAINTAIN_MONEY_CHANGE_FAIL = 261, //调整家园维护费失败
		ERR_CANNOT_TRANSPORT_NOT_OPEN = 262, //传送点没有开启
		
		ERR_HORCRUX_BE_UNLOCKED = 263, //命星已解锁
		ERR_HORCRUX_UNLOCK_NOT_AVAILABLE= 264, //命星不满足解锁条件
		ERR_UNLOCK_HORCRUX_TASK = 265, //领取解锁任务
		ERR_HORCRUX_NOT_FIND = 266, //没有找到命星
		ERR_HORCRUX_UPGRADE_FULL = 267, //升阶已经达到上限
		ERR_HORCRUX_TRAIN_NOT_FINISHED   = 268, //命星训练未结束
		ERR_HORCRUX_TRAIN_FINISHED = 269, //命星训练结束 无法继续进行
		
		ERR_LINK_RIDE_REFUSE = 270, //拒绝组合骑乘邀请
		
		//家园拍卖
		ERR_HOME_AUCTION_DUPLICATE = 271, //竞价已经是最高价了
		ERR_HOME_AUCTION_PRICE_INVALID = 272, //竞价价格不合法
		ERR_HOME_AUCTION_BUSY = 273, //小锦囊和家园拍卖互斥
		
		ERR_QUICK_GOTO_COUNTDOWN = 274, //倒计时中，不能一键动身
		
		//灵饰
		ERR_MOUNT_EQUIP_SLOT_CULTIVATE_LIMIT = 275,     //灵饰孔的培养值已达上限
		ERR_MOUNT_EQUIP_SLOT_ITEM_NOT_ENOUGH = 276,     //培养值道具不足
		
		//家园
		ERR_HOME_ABNORMAL_STATE = 277
		

    }
}
