/*
 * Decodes server-to-client game messages: each class passes its UEGS_PROTOCOL id to the UEGSCmd
 * constructor and overrides UnMarshal to read its fields from an OctetsStreamLE. Every UnMarshal
 * calls base.UnMarshal first, then reads its own fields in a fixed sequence. That sequence of
 * calls is the wire layout: swapping two reads or changing a read's width shifts every later
 * field. Variable-length parts are a count followed by that many records. Some classes turn a
 * non-positive count into an empty array and others leave the array null, so callers must know
 * which case applies.
 */
using UnityEngine;
using LANRAREL.Common;
using System;
using System.Collections.Generic;

/// <summary>
/// Reads an int index, an int reputation value and a flag byte; the flag goes into a private bool,
/// so code outside this class cannot read it.
/// </summary>
public class UEGSS2CPlayerReputationChange : UEGSCmd {
	public UEGSS2CPlayerReputationChange() :
		base((int) UEGS_PROTOCOL.UEGS_PROTOCOL_PLAYER_REPUTATION_CHANGE) {
	}
	public int index;
	public int new_reputation;
	private bool isnotify;

	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		index = os.unmarshal_int();
		new_reputation = os.unmarshal_int();
		// Any nonzero byte, such as 1 or 255, gives true; only 0 gives false.
		isnotify = os.unmarshal_byte() != 0;
	}
}
/// <summary>
/// Holds a count-prefixed list of ints read one after another.
/// </summary>
public class UEGSS2CAccountReputation : UEGSCmd {
	public UEGSS2CAccountReputation() :
		base((int) UEGS_PROTOCOL.UEGS_PROTOCOL_ACCOUNT_REPUTATION) {
	}
	public int count;
	/// <summary>
	/// The list is created with the object and UnMarshal only appends to it. Unmarshalling the same
	/// instance twice with counts 2 and 3 leaves five entries, the first batch ahead of the second.
	/// </summary>
	public List<int> reputation = new List<int>();

	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		// A count of 0 or below makes the loop read nothing, leaving the list as it was.
		count = os.unmarshal_int();
        for (int i = 0; i < count; i++ )
        {
            reputation.Add(os.unmarshal_int());
        }
	}
}
/// <summary>
/// Same byte layout as the player reputation change (int index, int value, flag byte); only the
/// protocol id passed to the base differs.
/// </summary>
public class UEGSS2CAccountReputationChange : UEGSCmd {
	public UEGSS2CAccountReputationChange() :
		base((int) UEGS_PROTOCOL.UEGS_PROTOCOL_ACCOUNT_REPUTATION_CHANGE) {
	}
	public int index;
	public int new_reputation;
	private bool isnotify;

	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		index = os.unmarshal_int();
		new_reputation = os.unmarshal_int();
		isnotify = os.unmarshal_byte() != 0;
	}
}


public class UEGSS2CVitalInfo : UEGSCmd {
	public UEGSS2CVitalInfo() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_VITAL_INFO) {
	}
	public int vital;
	public short times_today;
	public int delta;
	public byte reason;

	/// <summary>
	/// Reads int, short, int, byte in that order. times_today is 16 bits on the wire, so it must be
	/// read with unmarshal_short or delta and reason would be misaligned.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		vital = os.unmarshal_int();
		times_today = os.unmarshal_short();
		delta = os.unmarshal_int();
		reason = os.unmarshal_byte();
	}
}



/// <summary>
/// Decodes a list of drawn items followed by the free single-draw state.
/// </summary>
public class UEGSS2CLuckyDrawResult : UEGSCmd {
	public UEGSS2CLuckyDrawResult() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_LUCKY_DRAW_RESULT) {
	}
	/// <summary>
	/// Record read as int id, ushort count, short index, in that order.
	/// </summary>
	public class Item {
		public int	id;		//	实际上传入的是index,下标为1开始
		public ushort 	count;
		public short 	index; //转盘下标1-8 或者2-13 转轮抽奖有效
	}
	public byte 				fund_type;
	public byte         		item_count;
	public Item[]   	        items;
	public byte                 free_single_draw_times;
	public int                  next_free_timestamp;

	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		fund_type = os.unmarshal_byte();
		item_count = os.unmarshal_byte();
		// With item_count 0 the items array is never created and stays null, so callers must test
		// for null rather than for an empty array. Because the count is a byte, at most 255
		// records are read.
		if(item_count > 0) {
			items = new Item[item_count];
			for(int i = 0; i < items.Length; i ++) {
				items[i] = new Item();
				items[i].id = os.unmarshal_int();
				items[i].count = os.unmarshal_ushort();
				items[i].index = os.unmarshal_short();
			}
		}
		// These two fields follow the records and can only be read once every record is consumed.
		// With item_count 2, they come after two int-ushort-short groups.
		free_single_draw_times = os.unmarshal_byte();
		next_free_timestamp = os.unmarshal_int();
	}
}
/// <summary>
/// Reads two pairs of a byte count and an int timestamp, the money pair first and the cash pair
/// second.
/// </summary>
public class UEGSS2CLuckyDrawData : UEGSCmd {
	public UEGSS2CLuckyDrawData() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_LUCKY_DRAW_DATA) {
	}
	public byte free_single_money_draw_times;
	public int  next_free_single_money_draw_timestamp;
	public byte free_single_cash_draw_times;
	public int  next_free_single_cash_draw_timestamp;

	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		free_single_money_draw_times = os.unmarshal_byte();
		next_free_single_money_draw_timestamp = os.unmarshal_int();
		free_single_cash_draw_times = os.unmarshal_byte();
		next_free_single_cash_draw_timestamp = os.unmarshal_int();
	}
}
public class UEGSS2CEquipCompose : UEGSCmd {
	public UEGSS2CEquipCompose() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_EQUIP_COMPOSE) {
	}		
	public short result;
	public uint  equip_tid;
	/// <summary>
	/// A short result code followed by a uint template id.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		result = os.unmarshal_short();
		equip_tid = os.unmarshal_uint();
	}	
}
public class UEGSS2CEquipDecompose : UEGSCmd {
	public UEGSS2CEquipDecompose() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_EQUIP_DECOMPOSE) {
	}
	/// <summary>
	/// Record read as two uints, tid then count.
	/// </summary>
	public struct PRODUCT
	{
		public uint tid;
		public uint count;
	}
	public short result;
	public short product_count;
	public PRODUCT[] products;
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		result = os.unmarshal_short();
		// A nonzero result ends the read right after the code. product_count and products keep
		// whatever they held, which on a fresh instance is 0 and null.
		if (result != 0)
			return;
		product_count = os.unmarshal_short();
		// A negative count becomes an empty array and the loop does not run for it, so products is
		// non-null whenever result is 0.
		products = new PRODUCT[product_count > 0 ? product_count : 0];
		for (int i = 0; i < product_count; i ++)
		{
			// Each slot is filled through the array index, so the writes land in the array element
			// itself.
			products[i] = new PRODUCT();
			products[i].tid = os.unmarshal_uint();
			products[i].count = os.unmarshal_uint();
		}
	}
}

public class UEGSS2CMidasInfo : UEGSCmd {
	public UEGSS2CMidasInfo() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_MIDAS_INFO) {
	}
	public short times_today;
	
	/// <summary>
	/// Only the 16-bit counter follows the base part.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		times_today = os.unmarshal_short();
	}
}
public class UEGSS2CMidasGetMoney : UEGSCmd {
	public UEGSS2CMidasGetMoney() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_MIDAS_GET_MONEY) {
	}
	public int use_cash;
	public int use_bindcash;
	public long get_money;
	public short times_today;
	
	/// <summary>
	/// Reads two ints, a 64-bit money value and a short counter, in that order.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		use_cash = os.unmarshal_int();
		use_bindcash = os.unmarshal_int();
		get_money = os.unmarshal_long();
		times_today = os.unmarshal_short();
	}	
}
public class UEGSS2CVIPInfo : UEGSCmd {
	public UEGSS2CVIPInfo() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_VIP_INFO) {
	}
	public byte viplevel;
	public int  cash_add;
	public int  vip_gift_received; // bit box，每个bit位表示该VIP等级的礼包是否已领取

	/// <summary>
	/// Reads one level byte and two ints.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		viplevel = os.unmarshal_byte();
		cash_add = os.unmarshal_int();
		// Each bit of this int is one flag. For example, a value of 5 (binary 101) has bits 0 and
		// 2 set.
		vip_gift_received = os.unmarshal_int();
	}	
}
public class UEGSS2CPlayerBindInvite : UEGSCmd {
	public UEGSS2CPlayerBindInvite() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_BIND_INVITE) {
	}
	public long inviter;
	/// <summary>
	/// A single 64-bit id follows the base part.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		inviter = os.unmarshal_long();
	}	
}
public class UEGSS2CPlayerBindInviteRe : UEGSCmd {
	public UEGSS2CPlayerBindInviteRe() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_BIND_INVITE_RE) {
	}
	public long invitee;
	public int  param;
	/// <summary>
	/// The int param is read after the 64-bit invitee id.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		invitee = os.unmarshal_long();
		param = os.unmarshal_int();
	}	
}
public class UEGSS2CPlayerBindStart : UEGSCmd {
	public UEGSS2CPlayerBindStart() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_BIND_START) {
	}
	public long mover;
	public long follower;
	/// <summary>
	/// mover is read before follower; swapping the two reads would swap the two ids.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		mover = os.unmarshal_long();
		follower = os.unmarshal_long();
	}	
}
public class UEGSS2CPlayerBindStop : UEGSCmd {
	public UEGSS2CPlayerBindStop() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_BIND_STOP) {
	}
	public long who;
	/// <summary>
	/// A single 64-bit id follows the base part.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		who = os.unmarshal_long();
	}	
}

/// <summary>
/// Start and end of the forced move share one layout (long tid, int pathid) and differ only in
/// protocol id.
/// </summary>
public class UEGSS2CNPCForceMoveStart : UEGSCmd {
	public UEGSS2CNPCForceMoveStart() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_NPC_FORCE_MOVE_START) {
	}
	public long tid;
	public int  pathid;
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		tid = os.unmarshal_long();
		pathid = os.unmarshal_int();
	}	
}
public class UEGSS2CNPCForceMoveEnd : UEGSCmd {
	public UEGSS2CNPCForceMoveEnd() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_NPC_FORCE_MOVE_END) {
	}
	public long tid;
	public int  pathid;
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		tid = os.unmarshal_long();
		pathid = os.unmarshal_int();
	}	
}
public class UEGSS2CPlayerSetForceAttackRe : UEGSCmd {
	public UEGSS2CPlayerSetForceAttackRe() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_SET_FORCE_ATTACK_RE) {
	}
	public sbyte froce_attack;
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		// Read as a signed byte, so the value ranges from -128 to 127.
		froce_attack = os.unmarshal_sbyte();
	}	
}
public class UEGSS2CPlayerInvaderState : UEGSCmd {
	public UEGSS2CPlayerInvaderState() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_INVADER_STATE) {
	}
	public long who;
	public bool bState;
	/// <summary>
	/// A 64-bit id followed by a boolean read through unmarshal_boolean.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		who = os.unmarshal_long();
		bState = os.unmarshal_boolean();
	}	
}

public class UEGSS2CHostResurrectInfo : UEGSCmd {
	public UEGSS2CHostResurrectInfo() :
        base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_HOST_RESURRECT_INFO) {
	}
	public int dead_count;
	public int resurrect_delay;
	/// <summary>
	/// Two ints, dead_count then resurrect_delay.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		dead_count = os.unmarshal_int();
		resurrect_delay = os.unmarshal_int();
	}	
}
public class UEGSS2CPvpLadderChallengeData : UEGSCmd {
	public UEGSS2CPvpLadderChallengeData() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_PVPLADDER_CHALLENGE_DATA) {
	}
	public int challenge_avaible;
	public int charge_count;
	public int challenge_count;
	/// <summary>
	/// Three ints, read in declaration order.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		challenge_avaible = os.unmarshal_int();
		charge_count = os.unmarshal_int();
		challenge_count = os.unmarshal_int();
	}	
}

public class UEGSS2CPlayerPortraitInfo : UEGSCmd {
	public UEGSS2CPlayerPortraitInfo() :
		base((int) UEGS_PROTOCOL.UEGS_PROTOCOL_PLAYER_PORTRAIT_INFO) {
	}
	public long npcid;
	public long roleid;
	public float scale;
	public byte prof;
	public byte gender;
	public UInt16 skin_id;
	public int weapon_tid;
	/// <summary>
	/// Reads long, long, float, byte, byte, ushort, int; skin_id is an unsigned 16-bit field
	/// matching unmarshal_ushort.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		npcid = os.unmarshal_long();
		roleid = os.unmarshal_long();
		scale = os.unmarshal_float();
		prof = os.unmarshal_byte();
		gender = os.unmarshal_byte();
		skin_id = os.unmarshal_ushort();
		weapon_tid = os.unmarshal_int();
	}	
}
public class UEGSS2CPlayerUnlockEffectLVLRe : UEGSCmd {
	public UEGSS2CPlayerUnlockEffectLVLRe() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_PLAYER_UNLOCK_EFFECT_LVL_RE) {
	}
	public byte maxActiveEffectLV;
	/// <summary>
	/// A single byte follows the base part.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		maxActiveEffectLV = os.unmarshal_byte();
	}	
}
public class UEGSS2CPlayerSwitchEffectLVLRe : UEGSCmd {
	public UEGSS2CPlayerSwitchEffectLVLRe() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_PLAYER_SWITCH_EFFECT_LVL_RE) {
	}
	public long playerID;
	public byte curEffectLV;
	/// <summary>
	/// A 64-bit id followed by one byte.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		playerID = os.unmarshal_long();
		curEffectLV = os.unmarshal_byte();
	}	
}

public class UEGSS2CPvpladderCombatOpen : UEGSCmd {
	public UEGSS2CPvpladderCombatOpen() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_PVPLADDER_COMBAT_OPEN) {
	}
	public int open_duration;
	/// <summary>
	/// A single int follows the base part.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		open_duration = os.unmarshal_int();
	}	
}
public class UEGSS2CPvpladderChallengeAward : UEGSCmd {
	public UEGSS2CPvpladderChallengeAward() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_PVPLADDER_CHALLENGE_AWARD) {
	}
	public int  defender_rank;
	public sbyte  iswin;
	public int  duration;
	public int  bind_cash;
	public int  last_high_rank;
	
	/// <summary>
	/// Only iswin is a signed byte; the four other fields are ints, read around it in declaration
	/// order.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		defender_rank = os.unmarshal_int();
		iswin = os.unmarshal_sbyte();
		duration = os.unmarshal_int();
		bind_cash = os.unmarshal_int();
		last_high_rank = os.unmarshal_int();
	}	
}
//PK等级

public class UEGSS2CPK_LEVEL_NOTIFY : UEGSCmd {
	public UEGSS2CPK_LEVEL_NOTIFY() :
		base((int) UEGS_PROTOCOL.UEGS_PROTOCOL_PK_LEVEL_NOTIFY) {
	}
	public long roleId;  
	public byte pkLevel;  

	/// <summary>
	/// A 64-bit role id followed by a byte level.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		roleId = os.unmarshal_long();
		pkLevel = os.unmarshal_byte();
	}	
}
public class UEGSS2CPK_VALUE_NOTIFY : UEGSCmd {
	public UEGSS2CPK_VALUE_NOTIFY() :
		base((int) UEGS_PROTOCOL.UEGS_PROTOCOL_PK_VALUE_NOTIFY) {
	}
	public long roleId;  
	public int pkValue;  

	/// <summary>
	/// A 64-bit role id followed by an int value.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		roleId = os.unmarshal_long();
		pkValue = os.unmarshal_int();
	}	
}

public class UEGSS2CENABLE_FREE_PVP_MODE : UEGSCmd {
	public UEGSS2CENABLE_FREE_PVP_MODE() :
		base((int) UEGS_PROTOCOL.UEGS_PROTOCOL_ENABLE_FREE_PVP_MODE) {
	}

	public bool isFreePvp;

	/// <summary>
	/// One boolean follows the base part.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		isFreePvp = os.unmarshal_boolean();
		
	}	
}

public class UEGSS2CInstanceEVATimeOut : UEGSCmd {
	public UEGSS2CInstanceEVATimeOut() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_INSTANCE_EVA_TIMEOUT) {
	}

	/// <summary>
	/// No fields follow the base part, so the message carries only what UEGSCmd reads.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);	
	}	
}

//快捷购买
public class UEGSS2CFastShoppingRE : UEGSCmd {
	public UEGSS2CFastShoppingRE() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_FAST_SHOP_RE) {
	}
	public int id;
	public uint count;

	/// <summary>
	/// An int id followed by a uint count.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);	
		id = os.unmarshal_int();
		count = os.unmarshal_uint();
	}	
}

public class UEGSS2CGetOwnbindCash : UEGSCmd {
	public UEGSS2CGetOwnbindCash() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_OWN_BIND_CASH) {
	}
	public int bind_cash;

	/// <summary>
	/// A single int follows the base part.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);	
		bind_cash = os.unmarshal_int();
	}	
}

public class UEGSS2CLeagueInfoNotify : UEGSCmd {
	public UEGSS2CLeagueInfoNotify() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_LEAGUE_INFO_NOTIFY) {
	}
	/// <summary>
	/// These zero initialisers only show until UnMarshal overwrites all three fields.
	/// </summary>
	public long pid = 0;
    public long league_id = 0;
    public byte league_rank = 0;

	/// <summary>
	/// Reads long, long, byte, in that order.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		pid = os.unmarshal_long();
        league_id = os.unmarshal_long();
        league_rank = os.unmarshal_byte();
	}
}

//争锋战场
public class UEGSS2CArenaStart : UEGSCmd { 
	public UEGSS2CArenaStart() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_ARENA_START) {
	} 
	/// <summary>
	/// One player record. name_len is the byte length of the encoded name on the wire, not its
	/// character count.
	/// </summary>
	public struct battle_info {
		public Int64 roleId;
		public uint  name_len;
		public string name;
		public byte	battle_faction;
		public byte level;
		public byte prof;
		public byte gender;
        public int src_serverId;
	};
	public int count_down;
	public sbyte player_count;
	public battle_info[] info;
	
	/// <summary>
	/// Reads a countdown int, a signed player count, then one record per player.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		count_down = os.unmarshal_int();
		player_count = os.unmarshal_sbyte();
		// player_count is a signed byte, so at most 127 records are read. A negative value gives
		// an empty array, and the loop then reads nothing.
		info = new battle_info[player_count > 0 ? player_count : 0];
		for (int i = 0 ; i < player_count; i++ ) {
			// info[i] is an array element of a struct type, so assigning its fields writes
			// straight into the array.
			info[i].roleId = os.unmarshal_long();
			info[i].name_len = os.unmarshal_uint();
			// The name bytes are gathered one by one so that exactly name_len bytes are consumed
			// before the next field.
			List<byte> temp = new List<byte>();
			for (uint j = 0; j < info[i].name_len;j++) {
				temp.Add(os.unmarshal_byte());
			}
			// Encoding.Unicode decodes the bytes as UTF-16 little-endian, two bytes per character,
			// and trailing NUL characters are trimmed. For example, 6 bytes give 3 characters, and
			// if the last one is NUL the name has 2.
			info[i].name = System.Text.Encoding.Unicode.GetString(temp.ToArray()).TrimEnd((char)0); 
			info[i].battle_faction = os.unmarshal_byte();
			info[i].level = os.unmarshal_byte();
			info[i].prof = os.unmarshal_byte();
			info[i].gender = os.unmarshal_byte();
            // The server id is the last field of each record, so the next record begins right
            // after it.
            info[i].src_serverId = os.unmarshal_int();
		}
	}	
}
/// <summary>
/// Player records use the start message's layout plus a kill count byte and a 64-bit damage value
/// at the end.
/// </summary>
public class UEGSS2CArenaResult : UEGSCmd { 
	public UEGSS2CArenaResult() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_ARENA_RESULT) {
	} 
	public struct battle_info {
		public Int64 roleId;
		public uint  name_len;
		public string name;
		public byte	battle_faction;
		public byte level;
		public byte prof;
		public byte gender;
        public int src_serverId;
		public byte kill_num;
		public Int64 damage;
	};
	public sbyte win_faction;//如果为-1则是平局
	public sbyte player_count;
	public battle_info[] info;
	public override void UnMarshal(OctetsStreamLE os) { 
		base.UnMarshal(os); 
		win_faction = os.unmarshal_sbyte();
		player_count = os.unmarshal_sbyte();
		// Clamped like the start message: a negative signed count yields an empty array and no
		// reads.
		info = new battle_info[player_count > 0 ? player_count : 0];
		for (int i = 0 ; i < player_count; i++ ) {
			info[i].roleId = os.unmarshal_long();
			info[i].name_len = os.unmarshal_uint();
			List<byte> temp = new List<byte>();
			for (uint j = 0; j < info[i].name_len;j++) {
				temp.Add(os.unmarshal_byte());
			}
			info[i].name = System.Text.Encoding.Unicode.GetString(temp.ToArray()).TrimEnd((char)0); 
			info[i].battle_faction = os.unmarshal_byte();
			info[i].level = os.unmarshal_byte();
			info[i].prof = os.unmarshal_byte();
			info[i].gender = os.unmarshal_byte();
            info[i].src_serverId = os.unmarshal_int();
			// kill_num and damage are read after src_serverId, matching the longer record of this
			// message.
			info[i].kill_num = os.unmarshal_byte();
			info[i].damage = os.unmarshal_long();
		}
	} 
}
public class UEGSS2CArenaInfo : UEGSCmd { 
	public UEGSS2CArenaInfo() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_ARENA_INFO) {
	} 
	public int	status;
	public int	day_win_times;
	public int	day_total_times;
	public int	week_win_times;
	public int	week_total_times;
	public int	best_day_win_times;
    public int best_day_total_times;
    public int best_week_win_times;
	public int	best_week_total_times;
	public int	reset_times;
	
	/// <summary>
	/// Ten ints in declaration order; the aligned assignments below mirror the field list one to
	/// one.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		status 				= os.unmarshal_int();
		day_win_times 		= os.unmarshal_int();
		day_total_times		= os.unmarshal_int();
		week_win_times 		= os.unmarshal_int();
		week_total_times	= os.unmarshal_int();
		best_day_win_times	= os.unmarshal_int();
		best_day_total_times= os.unmarshal_int();
		best_week_win_times = os.unmarshal_int();
		best_week_total_times = os.unmarshal_int();
		reset_times 		= os.unmarshal_int();
	} 
}
public class UEGSS2CItemToMoney : UEGSCmd { 
	public UEGSS2CItemToMoney() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_ITEM_TO_MONEY_RE) {
	} 
	public uint tid;
	public int count;
	public Int64 money;
	
	/// <summary>
	/// Reads uint, int, long, in that order.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		tid = os.unmarshal_uint();
		count = os.unmarshal_int();
		money = os.unmarshal_long();
	} 
}

public class UEGSS2CCameraCtrlStart : UEGSCmd {
    public UEGSS2CCameraCtrlStart() :
        base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_CAMERA_CTRL_START) {
    }
    public long targetid;
    public int durationsec;
	/// <summary>
	/// pos is a field of struct type, so the component assignments below update it in place.
	/// </summary>
	public Vector3 pos = new Vector3();  
    
    /// <summary>
    /// Reads a 64-bit target id, three floats x, y, z, then the duration.
    /// </summary>
    public override void UnMarshal(OctetsStreamLE os) {
        base.UnMarshal(os);
        targetid = os.unmarshal_long();
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
        // The duration is read after the position even though it is declared before it; the read
        // order decides the layout.
        durationsec = os.unmarshal_int();
    }
}

public class UEGSS2CTransport_RE : UEGSCmd {
	public UEGSS2CTransport_RE() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_TRANSPORT_RE) {
	}
	public byte ret;

	/// <summary>
	/// One result byte follows the base part.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		ret = os.unmarshal_byte();
	}	
}

public class UEGSS2CMount_Time_Limit_Active : UEGSCmd {
	public UEGSS2CMount_Time_Limit_Active() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_MOUNT_TIME_LIMIT_ACTIVE) {
	}

	/// <summary>
	/// Record read as a uint id followed by a 64-bit timestamp.
	/// </summary>
	public struct TimeInfo
	{
		public UInt32 mountID;
		public Int64 timeStamp;
	}
	public short num;
	public TimeInfo[] info;

	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		num = os.unmarshal_short();
		// A negative num gives an empty array, and the loop bound comes from info.Length, so
		// nothing is read for it.
		info = new TimeInfo[num > 0 ? num : 0];
		for (int i = 0; i < info.Length; i ++) {
			info[i] = new TimeInfo();
			info[i].mountID = os.unmarshal_uint();
			info[i].timeStamp = os.unmarshal_long();
		}
	}	
}

/// <summary>
/// Wings.
/// 翅膀
/// </summary>
public class UEGSS2CWingInfo : UEGSCmd {
    /// <summary>
    /// Reads a wing id, a byte and a short count, then one record per entry.
    /// </summary>
    public UEGSS2CWingInfo() :
        base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_WING_INFO_GROUP) {
    }
    public int wingID;
    public byte go_ahead;
    public short num;
    /// <summary>
    /// Each record reads an int, a byte, ten ints, then two ints, so the number of sub_level reads
    /// is fixed rather than sent.
    /// </summary>
    public class WingInfo
    {
        public int tid;
        public byte stage;
        public int[] sub_level;//相当于每条属性breakin花费的精华数
        public int bless;
        public int item_index;
    }
    public WingInfo[] Info;

    public override void UnMarshal(OctetsStreamLE os) {
        base.UnMarshal(os);
        wingID = os.unmarshal_int();
        go_ahead = os.unmarshal_byte();//是翅膀的话此参数对他无效
        num = os.unmarshal_short();
        // A negative num yields an empty array, so Info is non-null after a decode.
        Info = new WingInfo[num > 0 ? num : 0];
        for (int i = 0; i < Info.Length; i++)
        {
            Info[i] = new WingInfo();
            Info[i].tid = os.unmarshal_int();
            Info[i].stage = os.unmarshal_byte();
            // Ten slots are allocated and read for every entry whatever the stage, and changing
            // this count moves every following record.
            Info[i].sub_level = new int[10];
            for (int j = 0; j < 10; j++)
            {
                Info[i].sub_level[j] = os.unmarshal_int();
            }
            Info[i].bless = os.unmarshal_int();//是翅膀的话此参数对他无效
            Info[i].item_index = os.unmarshal_int();
        }
    }
}

public class UEGSS2CWingTrain_Re : UEGSCmd
{
    public UEGSS2CWingTrain_Re() :
        base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_WING_TRAIN_INFO_RE_GROUP) {
    }
    public int wingID;
    public byte slot;
    public int[] sub_level;
    public int item_index;

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        wingID = os.unmarshal_int();
        slot = os.unmarshal_byte();
        // The same fixed ten ints sit between the slot byte and item_index.
        sub_level = new int[10];
        for (int i = 0; i < sub_level.Length; i++)
        {
            sub_level[i] = os.unmarshal_int();
        }
        item_index = os.unmarshal_int();
    }
}

public class UEGSS2CWingUpgrade_Re : UEGSCmd
{
    public UEGSS2CWingUpgrade_Re() :
        base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_WING_UPGRADE_INFO_RE_GROUP) {
    }
    public int wingID;
    public bool bSucceed;
    public byte level;
    public int[] sub_level;
    public int bless;

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        wingID = os.unmarshal_int();
        // bSucceed is true only when the byte is 0; any nonzero byte gives false.
        bSucceed = os.unmarshal_byte() > 0 ? false : true;
        level = os.unmarshal_byte();
        sub_level = new int[10];
        for (int i = 0; i < sub_level.Length; i++)
        {
            sub_level[i] = os.unmarshal_int();
        }
        // bless is read last, after the ten sub_level ints.
        bless = os.unmarshal_int();
    }
}

/// <summary>
/// Same layout as the mount time-limit list: a short count, then uint id and 64-bit timestamp
/// pairs.
/// </summary>
public class UEGSS2CWing_Time_Limit_Active : UEGSCmd
{
    public UEGSS2CWing_Time_Limit_Active() :
        base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_WING_TIME_LIMIT_ACTIVE) {
    }

    public struct TimeInfo
    {
        public UInt32 ID;
        public Int64 timeStamp;
    }
    public short num;
    public TimeInfo[] info;

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        num = os.unmarshal_short();
        info = new TimeInfo[num > 0 ? num : 0];
        for (int i = 0; i < info.Length; i++)
        {
            info[i] = new TimeInfo();
            info[i].ID = os.unmarshal_uint();
            info[i].timeStamp = os.unmarshal_long();
        }
    }
}

public class UEGSS2CPlayerWing : UEGSCmd
{
	public UEGSS2CPlayerWing() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_PLAYER_WING) {
	}
    public long tid;
    public int wingID;
	public byte wing_type;

	/// <summary>
	/// Reads a 64-bit tid, an int wing id, then a type byte.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
        tid = os.unmarshal_long();
        wingID = os.unmarshal_int();
		wing_type = os.unmarshal_byte();
	}
}

public class UEGSS2CPlayerExtProp : UEGSCmd {
	public UEGSS2CPlayerExtProp() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_PLAYER_EXT_PROPERTY ){
	}
	public byte  diffTip;
	
	public int   maxHp;	
	public int   maxMp;	
	public int	 maxXp;
	/// <summary>
	/// The lengths of these arrays, set at construction, fix how many ints UnMarshal reads for
	/// each. Resizing one changes the expected wire layout.
	/// </summary>
	public int[] hpGen = new int[2];
	public int[] mpGen = new int[2];
	public int[] xpGen = new int[2];
	public int[] propDmg = new int[5];
	public int[] propDef = new int[5];
	public int   luckHealRate; //幸运危机复活概率 

	/// <summary>
	/// Fifteen ints each, read back to back, master before resist.
	/// </summary>
	public int[] 	  master = new int[15];
	public int[]   	  resist = new int[15];
	
	public float runSpeed;
	public float mountSpeed;
	public float flySpeed;

	public int	attack;
	public int	armor;
	public int	dmgLow;
	public int	dmgHigh;
	public int	def;
	public int	specDamage;
	public int	specDefense;
	public float dmgRatio;	//伤害加成比例
	public int   critRate;	//暴击率
	public float critDmgRatio; //暴击伤害加成比例(去除100的情况下)
	public int	impairCritRate;//免疫暴击率
	public float impairCritDmgRatio;//免疫暴击伤害减少比例(去除100的情况下)	
	public int	luckDmgRate; //幸运伤害比例
	public int	directDmgRate; //直接伤害概率	
	public int	expAddon;
	public int	healAddon;
	public float fatigue;		//疲劳度


	/// <summary>
	/// Reads one byte, 63 ints and 7 floats in total; the arrays are refilled in place, so reusing
	/// an instance overwrites earlier values.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);
		
		diffTip = os.unmarshal_byte();
		
		maxHp = os.unmarshal_int();
		maxMp = os.unmarshal_int();
		maxXp = os.unmarshal_int();
			
		// The loops run over each array's Length, so the number of reads follows the sizes set
		// above.
		for (int i = 0; i < hpGen.Length; i ++) 
			hpGen[i] = os.unmarshal_int(); 
		
		for (int i = 0; i < mpGen.Length; i ++) 
			mpGen[i] = os.unmarshal_int();

		for (int i = 0; i < xpGen.Length; i ++) 
			xpGen[i] = os.unmarshal_int(); 
		
		for (int i = 0; i < propDmg.Length; i ++) 
			propDmg[i] = os.unmarshal_int();
		
		for (int i = 0; i < propDef.Length; i ++) 
			propDef[i] = os.unmarshal_int();
		
		// luckHealRate sits between the property arrays and the master array on the wire, not next
		// to the other rates.
		luckHealRate = os.unmarshal_int();
		for (int i = 0; i < master.Length; i ++) 
			master[i] = os.unmarshal_int();
		
		for (int i = 0; i < resist.Length; i ++) 
			resist[i] = os.unmarshal_int();
		
		// Three floats in run, mount, fly order.
		runSpeed = os.unmarshal_float();
		mountSpeed = os.unmarshal_float();
		flySpeed = os.unmarshal_float();		
		
		attack = os.unmarshal_int();
		armor = os.unmarshal_int();
		dmgLow = os.unmarshal_int();
		dmgHigh = os.unmarshal_int();
		def = os.unmarshal_int();

		specDamage = os.unmarshal_int();
		specDefense = os.unmarshal_int();
		// Floats and ints alternate here, so each read must match its field's type exactly.
		dmgRatio = os.unmarshal_float();
		critRate = os.unmarshal_int();
		critDmgRatio = os.unmarshal_float();
		impairCritRate = os.unmarshal_int();
		impairCritDmgRatio = os.unmarshal_float();
		luckDmgRate = os.unmarshal_int();
		directDmgRate = os.unmarshal_int();
		expAddon = os.unmarshal_int();		
		healAddon = os.unmarshal_int();	
		fatigue = os.unmarshal_float();		
	}
}
public class UEGSS2CLongCoolDown : UEGSCmd {
    /// <summary>
    /// Only one named value exists; other ints still cast into this enum type, but they have no
    /// name.
    /// </summary>
    public enum COOLDOWN_TYPE{
        LONG_COOLDOWN_EXCHANGE = 1,
    };
    /// <summary>
    /// Record read as int id, int cool type, two bytes, then an int timestamp.
    /// </summary>
    public struct CoolDown{
        public int id;           
        public COOLDOWN_TYPE coolType;
        public byte cd_type;   // 1 普通特价商品  2 超值直送
        public byte limit_count;  //购买物品总数限制 为0表示永久
        public int  timestamp; 
    };

    public ushort Count;
    public List<CoolDown> cools;
    public UEGSS2CLongCoolDown():
        base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_LONG_COOLDOWN_LIST){

    }

    /// <summary>
    /// A ushort count allows up to 65535 records.
    /// </summary>
    public override void UnMarshal(OctetsStreamLE os)
    {       
        base.UnMarshal(os);
        Count = os.unmarshal_ushort();
        // A new list is made on each call, so unlike the reputation list, a second decode replaces
        // rather than appends.
        cools = new List<CoolDown>();
        for(int i = 0; i < Count; ++i){
            CoolDown cd;
            cd = new CoolDown();
            cd.id = os.unmarshal_int();
            // The int is cast without a range check, so a value of 2 is stored as an unnamed
            // COOLDOWN_TYPE.
            cd.coolType = (COOLDOWN_TYPE)os.unmarshal_int();
            cd.cd_type = os.unmarshal_byte();
            cd.limit_count = os.unmarshal_byte();
            cd.timestamp = os.unmarshal_int();
            // The struct is copied into the list by Add, so the local cd is not shared with the
            // stored entry.
            cools.Add(cd);
        }
    }
}
public class UEGSS2CActivityAwardInfo : UEGSCmd {
	public UEGSS2CActivityAwardInfo() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_ACTIVITY_AWARD_INFO) {
	}
	/// <summary>
	/// Per-activity record that decodes itself; it reads only its own six fields and calls no base
	/// part.
	/// </summary>
	public class Info {
		public uint tid;
		public byte award_qualification;
		public int award_value;
		public int award_idx;
		public int award_mask;
		public int last_award_time;
		
		public void UnMarshal(OctetsStreamLE os) {
			tid = os.unmarshal_uint();
			award_qualification = os.unmarshal_byte();
			award_value = os.unmarshal_int();
			award_idx =  os.unmarshal_int();
			award_mask = os.unmarshal_int();
			last_award_time = os.unmarshal_int();
		}
	}
	public byte all;   //是否所有活动是一起 0表示未开启任何活动 1表示分开 2表示统一
	public short count;
	public Info[] info; 
	//累量充值活动
	//tid是对应的活动表的，award_qualification是累积等级除以1000是充值的钱数
	//award_value是积分
	//award_idx为上次奖励下标
	//award_mask表示是否可领取某个奖励,按照flag对应值计算
	public override void UnMarshal(OctetsStreamLE os) {
		// Reads an all byte and a short count, then one Info record per entry.
		base.UnMarshal(os);  
		all = os.unmarshal_byte();
		count = os.unmarshal_short();
		// A count of 0 gives an empty array, while a negative count skips allocation and leaves
		// info null.
		if(count >= 0) {
			info = new Info[count];
			for(int i = 0; i < info.Length; i ++) {
				info[i] = new Info();
				info[i].UnMarshal(os);
			}						
		}
	}	
}
//充值奖励 返回
public class UEGSS2CAcceptChargeAwardResult : UEGSCmd {
	/// <summary>
	/// Reads four header fields, then a short count of reward records.
	/// </summary>
	public UEGSS2CAcceptChargeAwardResult() :
		base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_ACCEPT_CHARGE_AWARD_RE) {
	}
	/// <summary>
	/// Record read as a uint tid followed by an int count.
	/// </summary>
	public struct Info{
		public uint tid;
		public int count;
	}
	public int activity_tid;
	public int mask;
	public long money;
	public int bind_cash;
	public short obj_count;
	public Info[] objs;     
	public override void UnMarshal(OctetsStreamLE os) {
		base.UnMarshal(os);  
		activity_tid = os.unmarshal_int();
		mask = os.unmarshal_int();
		money = os.unmarshal_long();
		bind_cash = os.unmarshal_int();
		obj_count = os.unmarshal_short();
		// A count of 0 or below leaves objs null rather than empty, unlike the decompose message's
		// empty array.
		if(obj_count > 0) {
			objs = new Info[obj_count];
			for(int i = 0; i < objs.Length; ++ i) {
				objs[i] = new Info();
				objs[i].tid = os.unmarshal_uint();
				objs[i].count = os.unmarshal_int();
			}
		}
	}
}
public class UEGSS2CPlayerInfoForObserve : UEGSCmd {
    public UEGSS2CPlayerInfoForObserve():
        base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_INFO_FOR_OBSERVE){}
    public InfoPlayer info;
    public byte effectlevel;
    public byte gender;
    public long leagueId;
    public byte leagueCast;
    public override void UnMarshal(OctetsStreamLE os) {
        base.UnMarshal(os);
        info = new InfoPlayer();
        // InfoPlayer consumes its own part of the stream first, so the four fields below are read
        // only after everything it reads.
        info.UnMarshal(os);
        effectlevel = os.unmarshal_byte();
        gender = os.unmarshal_byte();
        leagueId = os.unmarshal_long();
        // The last byte follows the 64-bit id, ending the message.
        leagueCast = os.unmarshal_byte();
    }
}

/// <summary>
/// Holds one cooldown entry in the same order as a CoolDown record but without the int cool type,
/// so it reads 4 bytes fewer than one list record would.
/// </summary>
public class UEGSS2CSetLongCoolDown : UEGSCmd{
    public int id;           
    public byte cd_type;   // 1 普通特价商品  2 超值直送
    public byte limit_count;  //购买物品总数限制 为0表示永久
    public int  timestamp; 

    public UEGSS2CSetLongCoolDown():
        base((int)UEGS_PROTOCOL.UEGS_PROTOCOL_SET_LONG_COOLDOWN){

    }
    /// <summary>
    /// Reads int, byte, byte, int in that order.
    /// </summary>
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        id = os.unmarshal_int();
        cd_type = os.unmarshal_byte();
        limit_count = os.unmarshal_byte();
        timestamp = os.unmarshal_int();
    }
}
