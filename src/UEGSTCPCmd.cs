/*
 * Decodes a kill notification and encodes NPC service requests over a little-endian octet stream.
 * It also supplies the shared definitions they and other code rely on: object-id classification by
 * prefix bits, packing of a special-move code into a 16-bit move flag, 64-bit state bit flags, and
 * numbered enumerations. Every marshal and unmarshal method depends on the exact order of its
 * calls, because the stream carries no field tags. Renumbering any constant or enum member changes
 * the values exchanged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LANRAREL.Common;

/// <summary>
/// The kill notification body is a victim record followed by a killer record. Each record holds a
/// role id, a faction, a byte-length-prefixed UTF-16 name, three single-byte attributes and a
/// cluster id.
/// </summary>
public class UEGSS2CBattleKillInfo : UEGSCmd
{
    /// <summary>
    /// Both records are value-type fields, so the member assignments in UnMarshal modify them in
    /// place. If they became properties, those assignments would no longer compile.
    /// </summary>
    public victim_info victimInfo = new victim_info();

    public killer_info killerInfo = new killer_info();

    public UEGSS2CBattleKillInfo()
        : base(190)
    {
        
    }

    /// <summary>
    /// Each field is read in wire order right after base.UnMarshal. Moving or dropping any read
    /// misaligns every value after it.
    /// </summary>
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        
        victimInfo.roleId = os.unmarshal_long();
        victimInfo.faction = os.unmarshal_int();
        victimInfo.name_len = os.unmarshal_uint();
        byte[] tempVictimInfoName = UnmarshalBytes(os, victimInfo.name_len);
        // name_len counts bytes, not characters. For example, the six bytes 41 00 42 00 00 00
        // decode as little-endian UTF-16 to "AB\0", and TrimEnd reduces that to "AB".
        victimInfo.name = Encoding.Unicode.GetString(tempVictimInfoName).TrimEnd('\0');
        victimInfo.level = os.unmarshal_byte();
        victimInfo.prof = os.unmarshal_byte();
        victimInfo.gender = os.unmarshal_byte();
        victimInfo.src_cluster_id = os.unmarshal_int();
        killerInfo.roleId = os.unmarshal_long();
        // A zero killer role id ends decoding at this point. The killer's faction, name and
        // remaining fields are not read and keep whatever they held before, which are defaults on
        // a new instance.
        if (killerInfo.roleId == 0)
            return;
        killerInfo.faction = os.unmarshal_int();
        killerInfo.name_len = os.unmarshal_uint();
        byte[] tempKillerInfoName = UnmarshalBytes(os, killerInfo.name_len);
        killerInfo.name = Encoding.Unicode.GetString(tempKillerInfoName).TrimEnd('\0');
        killerInfo.level = os.unmarshal_byte();
        killerInfo.prof = os.unmarshal_byte();
        killerInfo.gender = os.unmarshal_byte();
        killerInfo.src_cluster_id = os.unmarshal_int();
    }

    /// <summary>
    /// Reads exactly length bytes, one at a time, into a growing MemoryStream. A length of zero
    /// returns an empty array, which decodes to an empty name.
    /// </summary>
    private static byte[] UnmarshalBytes(OctetsStreamLE os, uint length)
    {
        MemoryStream buffer = new MemoryStream();
        for (uint i = 0; i < length; i++)
        {
            buffer.WriteByte(os.unmarshal_byte());
        }
        return buffer.ToArray();
    }

    /// <summary>
    /// Has the same layout as killer_info, field for field. name_len keeps the raw byte count from
    /// the stream alongside the decoded name.
    /// </summary>
    public struct victim_info
    {
        public Int64 roleId;
        public int faction;
        public UInt32 name_len;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
        public int src_cluster_id;// 受害者来自的集群，0表示本集群
    }

    public struct killer_info
    {
        public Int64 roleId;
        public int faction;
        public UInt32 name_len;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
        public int src_cluster_id;// 杀手的家乡(集群)
    }
}


//*************************************************************

public class UENPCSev
{
    public UInt16 sevType;

    public UENPCSev(UInt16 type)
    {
        sevType = type;
    }

    /// <summary>
    /// Returns null for a null stream without writing anything. Otherwise it writes the 16-bit
    /// sevType and returns the same stream, so calls can be chained. An override must write sevType
    /// itself if it skips this method.
    /// </summary>
    public virtual OctetsStreamLE Marshal(OctetsStreamLE os)
    {
        if (os == null)
        {
            return null;
        }
        os.marshal(sevType);
        return os;
    }
}

public class UENPCSevTransmit : UENPCSev
{
    public UInt16 idTemp;
    public UInt16 idLine;

    /// <summary>
    /// sevType is fixed to NPCSevType.TRANSMIT, which is 1. idTemp and idLine stay zero until
    /// assigned.
    /// </summary>
    public UENPCSevTransmit() : base(UENetDef.NPCSevType.TRANSMIT) { }

    /// <summary>
    /// Writes sevType, idTemp and then idLine. This override does not call the base Marshal.
    /// </summary>
    public override OctetsStreamLE Marshal(OctetsStreamLE os)
    {
        if (os == null)
        {
            return null;
        }

        // The wire layout is type, idTemp, idLine, each taken from a 16-bit field. Reordering
        // these calls changes the message.
        os.marshal(sevType);
        os.marshal(idTemp);
        os.marshal(idLine);

        return os;

    }
}


//**************************************************************
public partial class UENetDef
{
    /// <summary>
    /// An id qualifies only when it exceeds ID_SPACE_START and its bits under OBJECTFLAG_ALL equal
    /// the prefix. OBJECTFLAG_ALL is 0x7F00000000000000, which covers bits 56 to 62. The prefixes
    /// are 0 through 4 shifted left by 56. Because the player prefix is zero, any id above 4096
    /// with those bits clear counts as a player, for example 5000.
    /// </summary>
    public static bool IsPlayerID(Int64 id)
    {
        return (id > ID_SPACE_START && (id & OBJECTFLAG_ALL) == OBJPREFLAG_PLAYER);
    }

    /// <summary>
    /// Example: (1L &lt;&lt; 56) + 5000 masks to OBJPREFLAG_NPC and exceeds 4096, so it is an NPC
    /// id. It fails IsPlayerID because its masked bits are not zero.
    /// </summary>
    public static bool IsNPCID(Int64 id)
    {
        return (id > ID_SPACE_START && (id & OBJECTFLAG_ALL) == OBJPREFLAG_NPC);
    }

    /// <summary>
    /// The five checks differ only in the prefix they compare, so at most one returns true for a
    /// given id. Ids whose masked bits hold 5 to 127, ids of 4096 or less, and negative ids match
    /// none of them.
    /// </summary>
    public static bool IsMatterID(Int64 id)
    {
        return (id > ID_SPACE_START && (id & OBJECTFLAG_ALL) == OBJPREFLAG_MATTER);
    }

    public static bool IsSubObjID(Int64 id)
    {
        return (id > ID_SPACE_START && (id & OBJECTFLAG_ALL) == OBJPREFLAG_SUBOBJ);
    }

    public static bool IsDynBldID(Int64 id)
    {
        return (id > ID_SPACE_START && (id & OBJECTFLAG_ALL) == OBJPREFLAG_DYNBLD);
    }

    /// <summary>
    /// The low 12 bits of a move flag are independent bits, 0x0001 through 0x0800. The top 4 bits
    /// hold the special-move code handled by the two helpers below.
    /// </summary>
    public class MOVE_FLAG
    {
        public const UInt16 MOVE_NONE = 0x0000;
        public const UInt16 MOVE_STARTJUMP = 0x0001;
        public const UInt16 MOVE_JUMPING = 0x0002;
        public const UInt16 MOVE_JUMPLAND = 0x0004;
        public const UInt16 MOVE_NO_OPERATE = 0x0008;
        public const UInt16 MOVE_START = 0x0010;
        public const UInt16 MOVE_STOP = 0x0020;
        public const UInt16 MOVE_NOTIFYPOS = 0x0040;
        public const UInt16 MOVE_PATHMOVE = 0x0080;
        public const UInt16 MOVE_NPCRETURN = 0x0100;
        public const UInt16 MOVE_NO_TRACE_GROUND = 0x0200;
        public const UInt16 MOVE_MANUAL = 0x0400;
        public const UInt16 MOVE_RESERVED_3 = 0x0800;

        /// <summary>
        /// Clears bits 12 to 15 and stores the move value there, keeping the low 12 bits. For
        /// example, flag 0x0011 with value 2 becomes 0x2011. Only the value's low 4 bits survive
        /// the shift and the UInt16 cast, so 17 is stored as 1.
        /// </summary>
        public static void SetSpecialMove(ref UInt16 flag, BelraVex.SPECIAL_MOVE spmove)
        {
            UInt16 t_spmove = (UInt16)spmove;
            t_spmove = (UInt16)(t_spmove << 12);
            flag = (UInt16)(flag & 0x0fff);
            flag = (UInt16)(flag | t_spmove);
        }
        
        /// <summary>
        /// Returns bits 12 to 15 as a value from 0 to 15; for 0x2011 this is 2. A flag built only
        /// from the constants above returns 0.
        /// </summary>
        public static BelraVex.SPECIAL_MOVE GetSpecialMove(UInt16 flag)
        {
            UInt16 spmove = (UInt16)(flag >> 12);
            return (BelraVex.SPECIAL_MOVE)spmove;
        }
    }
    
    /// <summary>
    /// Each prefix is compared against id &amp; OBJECTFLAG_ALL by the Is...ID checks. Changing a
    /// prefix reclassifies every id carrying it.
    /// </summary>
    public const Int64 OBJPREFLAG_PLAYER = 0;

    public const Int64 OBJPREFLAG_NPC = 72057594037927936;

    public const Int64 OBJPREFLAG_MATTER = 144115188075855872;

    public const Int64 OBJPREFLAG_SUBOBJ = 216172782113783808;

    public const Int64 OBJPREFLAG_DYNBLD = 288230376151711744;

    /// <summary>
    /// This mask must contain every prefix bit. A prefix with a bit outside the mask can never
    /// equal the masked id.
    /// </summary>
    public const Int64 OBJECTFLAG_ALL = 9151314442816847872;

    /// <summary>
    /// Ids at or below this value fail every Is...ID check, whatever their prefix bits.
    /// </summary>
    public const Int64 ID_SPACE_START = 4096;

    /// <summary>
    /// Each constant is a distinct single bit of a 64-bit state word, so states combine with | and
    /// are tested with &amp;, for example (state &amp; STATE_TEAM) != 0.
    /// </summary>
    public class OBJ_STATE
    {

        public const UInt64 STATE_ZOMBIE = 0x00000001;
        public const UInt64 STATE_CHANGED = 0x00000002;
        public const UInt64 STATE_EMOTE = 0x00000004;
        public const UInt64 STATE_SNEAK = 0x00000008;
        public const UInt64 STATE_IN_PVP_COMBAT = 0x00000010;
        public const UInt64 STATE_PVP_NOPROTECTED = 0x00000020;
        public const UInt64 STATE_INVADER = 0x00000040;
        public const UInt64 STATE_RED_NAME = 0x00000080;
        public const UInt64 STATE_IN_DUEL_MODE = 0x00000100;
        public const UInt64 STATE_FORBIDSELECTED = 0x00000200;
        public const UInt64 STATE_BATTLE_OFFENSE = 0x00000400;
        public const UInt64 STATE_BATTLE_DEFENCE = 0x00000800;
        public const UInt64 STATE_FLY = 0x00001000;
        public const UInt64 STATE_MOUNT = 0x00002000;
        public const UInt64 STATE_DART = 0x00004000;
        public const UInt64 STATE_IN_BIND = 0x00008000;
        public const UInt64 STATE_TEAM = 0x00010000;
        public const UInt64 STATE_TEAMLEADER = 0x00020000;
        public const UInt64 STATE_RAID = 0x00040000;
        public const UInt64 STATE_RAIDLEADER = 0x00080000;
        public const UInt64 STATE_LEAGUE = 0x00100000;
        public const UInt64 STATE_TITLE = 0x00200000;
        public const UInt64 STATE_SPOUSE = 0x00400000;
        public const UInt64 STATE_LEAGUE_WAR = 0x00800000;
        public const UInt64 STATE_WING = 0x01000000;
        public const UInt64 STATE_EFFECT = 0x02000000;
        public const UInt64 STATE_GAMEMASTER = 0x04000000;
        public const UInt64 STATE_CROSS = 0x08000000;// 组队跨服状态
        public const UInt64 STATE_ROOT = 0x10000000;// 禁制状态
        public const UInt64 STATE_SLIENT = 0x20000000;// 禁言状态
        public const UInt64 STATE_MELEE = 0x40000000;// 混战状态
        //专门给Npc的状态
        public const UInt64 STATE_IDLE = 0x0000000080000000;
        public const UInt64 STATE_DYING = 0x0000000100000000;
        public const UInt64 STATE_FLOATING = 0x0000000200000000;//飘浮状态
        public const UInt64 STATE_FORBID_SELECTED = 0x0000000400000000;
        public const UInt64 STATE_AGGRESSIVE = 0x0000001000000000;
        public const UInt64 STATE_HOOK = 0x0000002000000000;// 钩子状态
        public const UInt64 STATE_SERVANT = 0x0000004000000000;// 拥有侍从状态
        public const UInt64 STATE_PATHMOVE = 0x0000008000000000;// 沿路走状态
        
        
        public const UInt64 STATE_NPC_MERCENARY = 0x0000010000000000;
        public const UInt64 STATE_NPC_EXCLUSIVE = 0x0000020000000000;
        public const UInt64 STATE_NPC_PET = 0x0000040000000000;
        public const UInt64 STATE_NPC_NAME = 0x0000080000000000;
        public const UInt64 STATE_NPC_FORCE_MOVE = 0x0001000000000000;
        public const UInt64 STATE_NPC_AFFIX = 0x0002000000000000;

        public const UInt64 STATE_CORPSE = 0x0004000000000000;// 被复活中

        public const UInt64 STATE_NPC_BORN_PROTECT = 0x0008000000000000;//刷新保护状态（不受攻击）
        
        //扩展状态(真数据从表中获取)
        public const UInt64 STATE_LEAGUE_WAR_SCORE = 0x1000000000000000;
        public const UInt64 STATE_VIP = 0x2000000000000000;
        public const UInt64 STATE_SHIELD = 0x4000000000000000;

        //是否忽略以上状态
        public const UInt64 TATE_EXTRA = 0x8000000000000000;
    }

    /// <summary>
    /// Apart from MINE, which is zero and so cannot be detected with &amp;, each type is a single
    /// bit.
    /// </summary>
    public class MATTER_TYPE
    {
        public const UInt16 MINE = 0x00;
        public const UInt16 DYNOBJ = 0x01;
        public const UInt16 ITEM = 0x02;
        public const UInt16 TRANSMIT = 0x04;
        public const UInt16 LOOT = 0x08;
        public const UInt16 MONEY = 0x10;
        public const UInt16 BATTLE_FLAG = 0x20;
        public const UInt16 LEAGUE_WAR_FLAG = 0X40;
    }

    public class MATTER_OWNER
    {
        public const byte SINGLE = 0;
        public const byte TEAM = 1;
        public const byte TEAM_MEM = 2;
    }

    public class NPCSevType
    {
        public const UInt16 TRANSMIT = 1;
    }

    
    public class WorldType
    {
        //Invalid world type
        public const byte INVALID_WORLD = 0;

        //Types of global world
        public const byte GLOBAL_WORLD = 1;		// Original data ** Do not change **

        //Types of instance
        public const byte INSTANCE = 2;
        public const byte PVPLADDER_SCENE = 3;	// 天梯
        public const byte ARENA3V3 = 4;		// 竞技场
        public const byte BATTLE = 5;		// 战场
        public const byte CHAORSWAR = 6;         // 战场
        public const byte LEAGUEWAR_SCENE = 7;	// 帮战
        public const byte LEAGUEBASE = 8;		// 帮会场景
        public const byte LEAGUEGAME = 9;		// 跨服帮战
        public const byte SINGLE_CHALLENGE = 10;//进化挑战
        public const byte PERSONAL_CONTEST = 11;//个人赛
        
        //(Very important!)Max value must be the last one +1
        public const byte MAX = 12;

    }
    /// <summary>
    /// These are sequential indices from 0 to 5, not the bit values used in OBJ_STATE.
    /// </summary>
    public enum SPEC_STATE
    {
        DYING = 0,
        FLOATING = 1,//漂浮状态
        LEAGUE_WAR = 2,//帮战状态
        DART = 3,//镖车
        COMBAT = 4,//战斗状态
        LEAGUE_WAR_SCORE = 5//帮战积分
    }

    /// <summary>
    /// Apart from GP_DAMAGE_SKILL, which is 0, each value is a single bit, so they combine with |.
    /// For example, 20 carries both CRIT and PIERCE.
    /// </summary>
    public enum GP_DAMAGE_FLAG
    {
        GP_DAMAGE_SKILL		= 0,	// 技能效果
        GP_DAMAGE_IMMUNE	= 1,	// 免疫
        GP_DAMAGE_MISS		= 2,	// 闪避
        GP_DAMAGE_CRIT		= 4,	// 击中要害
        GP_DAMAGE_INVINCIBLE	= 8,    // 无敌
        GP_DAMAGE_PIERCE   =16,	//穿透
    }

    /// <summary>
    /// GP_SESSION_COUNT equals the number of session types listed before it, which run from 0 to
    /// 13.
    /// </summary>
    public enum GP_SESSION_TYPE
    {
        GP_SESSION_NULL = 0,
        GP_SESSION_LOOT = 1,
        GP_SESSION_USE_ITEM = 2,
        GP_SESSION_EMOTE = 3,
        GP_SESSION_GATHER = 4,
        GP_SESSION_ENCHANT = 5,
        GP_SESSION_SERVICE = 6,
        GP_SESSION_ATTACK = 7,
        GP_SESSION_PET = 8,
        GP_SESSION_KNOCKBACK = 9,
        GP_SESSION_PRODUCE = 10,
        GP_SESSION_ONLINE_XIULIAN = 11,
        GP_SESSION_ROB_ESCORT = 12,
        GP_SESSION_EQUIP = 13,
        GP_SESSION_COUNT = 14,
    }

    public class EC_CASTSKILL_EXTRAMASK
    {
        public const byte EC_CASTSKILL_EXTRAMASK_NONE = 0;
        public const byte EC_CASTSKILL_EXTRAMASK_TARGET_FIRST = 0x01;
        public const byte EC_CASTSKILL_EXTRAMASK_NEED_ADJUSTDIST = 0x02;
    }

    public enum REVIVE_TYPE
    {
        RETURN_REVPOINT = 0,
        ACCEPT_EP_REVIVE = 1,
        USE_SCROLL = 2,
    }

    /// <summary>
    /// These fields are static readonly, not const, so they initialize in textual order.
    /// PVPMASK_ALL evaluates to 0x0F only because it comes after the four bits it combines; placed
    /// above them, it would read zeros.
    /// </summary>
    public class PVP_MASK
    {
        public static readonly sbyte PVPMASK_NONE = 0x00;
        public static readonly sbyte PVPMASK_WHITE = 0x01;
        public static readonly sbyte PVPMASK_RED = 0x02;
        public static readonly sbyte PVPMASK_TEAM = 0x04;
        public static readonly sbyte PVPMASK_LEAGUE = 0x08;
        public static readonly sbyte PVPMASK_ALL = (sbyte)(PVPMASK_WHITE | PVPMASK_RED | PVPMASK_TEAM | PVPMASK_LEAGUE);
    }

    public class PVP_ATTACK_MODEL
    {
        public static readonly sbyte PVPMODEL_JUSTICE = PVP_MASK.PVPMASK_RED;
        /// <summary>
        /// This removes TEAM and LEAGUE from ALL: 0x0F &amp; ~0x04 &amp; ~0x08 leaves 0x03, which
        /// is WHITE and RED. PVPMODEL_JUSTICE is RED alone, 0x02.
        /// </summary>
        public static readonly sbyte PVPMODEL_CONSORTIA = (sbyte)(PVP_MASK.PVPMASK_ALL & ~PVP_MASK.PVPMASK_TEAM & ~PVP_MASK.PVPMASK_LEAGUE);
    }

    /// <summary>
    /// Ids 1 to 21 lie below CT_MAX, which is 100. CT_SKILL_START, 1024, begins a separate range
    /// above it.
    /// </summary>
    public class COOL_TIME
    {
        public const int CT_NULL = 0;
        public const int CT_QUERY_OTHER_EQUIP = 1;
        public const int CT_CHAT_WORLD = 2;
        public const int CT_VIP_CHAT_WOLRD = 3;
        public const int CT_VIPCHAT= 4;
        public const int CT_TEAM_RELATION = 5;
        public const int CT_FLY = 6;
        public const int CT_TRANSFORM = 7;
        public const int CT_SUMMON_SERVANT = 8;
        public const int CT_SWITCH_BACK_KILLING_MODE = 9;
        public const int CT_SORT_BACKPACK = 10;
        public const int CT_SORT_BACKPACK2 = 11;
        public const int CT_EXCHANGE_ITEM_SERVICE = 12;
        public const int CT_MOUNT_TRAIN = 13;
        public const int CT_MOUNT_UPGRADE = 14;
        public const int CT_BACK_TOWN = 15;
        public const int CT_TIMESTAMP = 16;
        public const int CT_PVPLADDER_DATA = 17;
        public const int CT_WING_TRAIN = 18;
        public const int CT_WING_UPGRADE = 19;
        public const int CT_RELEASE_SACRIFICE_HELP = 20;
        public const int CT_RELEASE_GOTO_COUPLE = 21;

        public const int CT_MAX = 100;

        public const int CT_SKILL_START = 1024;
    }

    public enum LOGOUT_TYPE
    {
        LOGOUT_CLIENT_FORCE = -1,
	    LOGOUT_FULL	= 0,
	    LOGOUT_HALF	= 1,
    }


    public enum Plantform_MSG_NOTIFY_TYPE
    {
        TEAM_MSG_APPLY = 1,
        TEAM_MSG_INVITE = 2,
        TEAM_MSG_INVITENOTIFY = 3,
        TEAM_MSG_TIMEOUT = 4,
    }

    /// <summary>
    /// Members take implicit values from INVALID = 0 to COUNT = 16. Inserting a channel shifts
    /// every later value, including COUNT.
    /// </summary>
    public enum ChatChannel
    {
        INVALID,
        WORLD,
        TEAM,           // 现为队伍频道
        BATTLE,
        LEAGUE,
        FIGHT,
        BROADCAST,		// is only use in server internal,BroadCaster Delegater
        SYSTEM,		    // is only use in server internal,MessageHandler Delegater
        LOCAL,
        CHAOS_WAR,      // 虐杀原形
        WHISPER,
        TRADE,
        VIP_WORLD,
        VIP,
        FRIEND,
        TEMP_FRIEND,    // 临时临时会话(即对方在线的时候才能说话）
        COUNT,
    }


    /// <summary>
    /// Values are implicit, 0 to 4, in declaration order.
    /// </summary>
    public enum FRIEND_STATUS
    {
        FRIEND_ST_ADDEDBYRESPONDER,				// 玩家被添加到好友
        FRIEND_ST_ADDEDTOBLACK,						// 玩家被加入黑名单
        FRIEND_ST_ONLINENOTICE,							// 被通知好友的上下线情况
        FRIEND_ST_ISADDREQUESTOR,						// 是否是添加好友的原因
        FRIEND_ST_OBSERVED,		
    }

    /// <summary>
    /// Only the first member has an explicit value and the rest count up from it, so
    /// CHANGE_REASON_CASH is 11 and CHANGE_REASON_SPIRIT_POINT is 43. Adding a reason anywhere but
    /// the end renumbers every reason after it.
    /// </summary>
    public enum CurrencyChangeReason
    {
        CHANGE_REASON_EXP		= 0,	// 经验
        CHANGE_REASON_SP,				// 灵力
        CHANGE_REASON_CELADON,			// 青瓷
        CHANGE_REASON_REPUTATION,		// 声望
        CHANGE_REASON_CONTRIBUTION,		// 贡献度
        CHANGE_REASON_SELLPOINT,		// 市场积分
        CHANGE_REASON_BATTLESCORE,		// 战场积分
        CHANGE_REASON_GP,				// 聚灵值
        CHANGE_REASON_DP,				// 探险之星
        CHANGE_REASON_BP,				// 盾使用点
        CHANGE_REASON_SCORE,			// 积分
        CHANGE_REASON_CASH,	            // 元宝
        CHANGE_REASON_ADDCASH,	        // 充值加点
        CHANGE_REASON_TICKET,	        // 点卷（消费点）
        CHANGE_REASON_DP_MAX,			// 探险之星上限
        CHANGE_REASON_GSP,				// 伽蓝灵力值
        CHANGE_REASON_GSP_MAX,			// 伽蓝灵力上限
        CHANGE_REASON_JPBATTLE_SCORE,	// 日本战积分
        CHANGE_REASON_ARENA_SCORE,		// 竞技场积分
        CHANGE_REASON_AD1,		//运营货币（活动）
        CHANGE_REASON_AD2,		//运营货币（敏捷）
        CHANGE_REASON_CHARISMA,			// 魅力
        CHANGE_REASON_INVESTIGATE,		// 查勘
        CHANGE_REASON_ENERGY,			// 幽冥结晶
        CHANGE_REASON_FORCE_ATTACK,		// 强攻点
        CHANGE_REASON_FORCE_DEFEND,		// 防高点
        CHANGE_REASON_SOUL_EXP,			// 105聊斋：魂魄经验
        CHANGE_REASON_GM,				// GM增加，系统补偿 
        CHANGE_REASON_REALM_EXP,		// 境界经验
        CHANGE_REASON_BOOKSTUDYED,		// 书子的经验难以升级了，在屏幕上弄一个进度条
        CHANGE_REASON_SALE_PROMOTION,
        CHANGE_REASON_CRSSVR,			// 107帮会：跨服积分
        CHANGE_REASON_MNFACTION,		// 107帮会：门派建设度
        CHANGE_REASON_COUNTRYB_SCORE,	// 107国王：盟国战个人积分
        CHANGE_REASON_KINGDOM_FORTUNE,	// 106国王：国家的福缘值
        CHANGE_REASON_KINGDOM_MILITARYEXP,	// 106国王：国家的军功值
        CHANGE_REASON_KINGDOM_MONSTEREXP,	// 106国王：国家的御灵值
        CHANGE_REASON_KINGDOM_GOLD,		// 106国王：国家金库金额
        CHANGE_REASON_CHI,				// 107国王：个人气值
        CHANGE_REASON_CHI_HISTORY,		// 107国王：历史气值
        CHANGE_REASON_CHI_PRESENT,		// 107国王：现有气值
        CHANGE_REASON_CHI_GIFT,			// 107国王：赠送气值
        CHANGE_REASON_CHI_CONSUME,		// 107国王：消费气值
        CHANGE_REASON_SPIRIT_POINT,		// 仙力值
    }

    public enum CURE_STOP_REASON
    {
        NORMAL,
        DOCTOR_STOP,
        DYING_PLAYER_DEAD,
    }
    public enum BATTLE_CAMP
    {
        NONE,
        INVADER,
        DEFENDER
    }
    public enum CONTROLLED_TYPE
    {
        CONTROLLED_NONE = -1,//not controlled
        CONTROLLED_BEATBACK = 0,
        CONTROLLED_MOVE = 1,
    }

    /// <summary>
    /// Every value is explicit and contiguous from 0 to 32, so reordering lines changes no number.
    /// </summary>
    public enum MoneyChangeReason
    {
        MONEY_CHANGE_REASON_UNKNOWN			= 0,	// 未知
        MONEY_CHANGE_REASON_KILLMONSTER		= 1,	// 杀怪掉钱
        MONEY_CHANGE_REASON_PICKUP			= 2,	// 捡钱
        MONEY_CHANGE_REASON_RESETPK			= 3,	// 重置PK
        MONEY_CHANGE_REASON_TASK			= 4,	// 任务奖励
        MONEY_CHANGE_REASON_LEARN_SKILL		= 5,	// 学习技能
        MONEY_CHANGE_REASON_REINFORCE		= 6,	// 强化装备
        MONEY_CHANGE_REASON_EQUIP_COMPOSE	= 7,	// 装备合成
        MONEY_CHANGE_REASON_EQUIP_DECOMPOSE = 8,	// 装备分解
        MONEY_CHANGE_REASON_REFINE	= 9,	// 精炼装备
        MONEY_CHANGE_REASON_INSTANCE        = 10,   // 副本门票
        MONEY_CHANGE_REASON_MAIL			= 11,	// 邮件收取金钱附件
        MONEY_CHANGE_REASON_AUCTION_SHELF_FEE= 12,	// 拍卖保管费
        MONEY_CHANGE_REASON_CREATE_LEAGUE	= 13,	// 成立帮派
        MONEY_CHANGE_REASON_LUCKY_DRAW		= 14,	// 幸运抽奖
        MONEY_CHANGE_REASON_LUCKY_DRAW_PRIZE= 15,	// 幸运抽奖获奖
        MONEY_CHANGE_REASON_INSTANCE_WIPEOUT= 16,	// 副本中刷新的钱超上限
        MONEY_CHANGE_REASON_MOUNT_TRAIN		= 17,	// Mount train mount bring cash to me :)
        MONEY_CHANGE_REASON_MOUNT_UPGRADE	= 18,	// Mount upgrade will cost cash
        MONEY_CHANGE_REASON_MOUNT_UNLOCK	= 19,	// Mount unlock soul stud
        MONEY_CHANGE_REASON_SERVANT_UNLOCK	= 20,	// Servant unlock soul stud
        MONEY_CHANGE_REASON_MIDAS			= 21,	// coin from midas service
        MONEY_CHANGE_REASON_ITEM_TO_MONEY = 22, // 将物品自动转化为元宝（魅影头像框）
        MONEY_CHANGE_REASON_TXN				= 23,	// 交易相关
        MONEY_CHANGE_REASON_WING_TRAIN		= 24,	// 双翼吞噬
        MONEY_CHANGE_REASON_WING_UPGRADE	= 25,	// 双翼升级
        MONEY_CHANGE_REASON_ACTIVITY		= 26,	// 活动相关
        MONEY_CHANGE_REASON_PLAYER_EXCHANGE = 27,	// 玩家交易
        MONEY_CHANGE_REASON_PAY_ARENA_TICKET= 28,	// 付费挑战金镖
        MONEY_CHANGE_REASON_GIFT_CARD		= 29,	// 礼包卡奖励
        MONEY_CHANGE_REASON_MAIL_FAX		= 30,	// 邮费
        MONEY_CHANGE_REASON_SEND_FLOWERS	= 31,	// 赠送鲜花获得绑定元宝
        MONEY_CHANGE_REASON_VIP_GIFT      = 32,	// VIP礼包
    }
}
