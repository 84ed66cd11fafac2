/*
 * Decodes server-to-client game messages from a little-endian octet stream into plain data
 * objects. The constant table gives each message a ushort command code. Each UEGSS2C* command
 * class passes its code to the UEGSCmd base constructor, and its UnMarshal calls base.UnMarshal
 * before reading its own fields. The Info*, task and notify classes only hold fields, and their
 * UnMarshal methods read them in a fixed order. Several read optional blocks only when a flag bit,
 * type value or count says the block is present, so the read order must match the sender byte for
 * byte, or every later field shifts.
 */
using UnityEngine;
using LANRAREL.Common;
using System;
using System.Collections.Generic;
using System.Text;
using BelraVex;

/// <summary>
/// Command codes are not contiguous: 62, 140, 173, 191–199, 219, 224, 229 and 254 have no constant,
/// so a value below S2C_COMMAND_MAX is not by that fact a known command.
/// </summary>
public class UEGSCmdS2C
{
	public const ushort
		PLAYER_INFO=	0,
		WORLD_STATUS=	1,
		PLAYER_INFO_LIST=	2,
		SELF_INFO=	3,
		NPC_INFO_LIST=	4,
		MATTER_INFO_LIST=	5,
		NPC_ENTER_SLICE=	6,
		PLAYER_ENTER_SLICE=	7,
		OBJECT_LEAVE_SLICE=	8,
		NOTIFY_HOSTPOS=	9,
		OBJECT_MOVE=	10,
		NPC_ENTER_WORLD=	11,
		PLAYER_ENTER_WORLD=	12,
		MATTER_ENTER_WORLD=	13,
		OBJECT_LEAVE_WORLD=	14,
		NPC_DIED=	15,
		OBJECT_DISAPPEAR=	16,
		OBJECT_STARTATTACK=	17,
		HOST_STOPATTACK=	18,
		AGGRESSIVE_NOTIFY=	19,
		ERROR_MESSAGE=	20,
		PLAYER_EQUIPMENT_HIDE=	21,
		PLAYER_DIED=	22,
		HOST_DIED=	23,
		PLAYER_REVIVE=	24,
		MATTER_PICKUP=	25,
		OBJECT_SNEAK=	26,
		PLAYER_INFO_0=	27,
		NPC_INFO_0=	28,
		OUT_OF_SIGHT_LIST=	29,
		OBJECT_STOP_MOVE=	30,
		RECEIVE_EXP=	31,
		HOST_EXP=	32,
		LEVEL_UP=	33,
		SELF_INFO_0=	34,
		UNSELECT=	35,
		SELECT_TARGET=	36,
		OWN_EXT_PROP=	37,
		OBJECT_CHANGE_SHAPE=	38,
		SERVER_TIMESTAMP=	39,
		HOST_SKILL_DATA=	40,
		HOST_LEARN_SKILL=	41,
		OBJECT_PERFORM_SKILL=	42,
		INTERRUPT_SKILL=	43,
		STOP_SKILL=	44,
		OBJECT_BE_ATTACKED=	45,
		OBJECT_BE_HURT=	46,
		SKILL_MOVE_NOTIFY=	47,
		SKILL_CAST_ERROR=	48,
		SUBOBJ_TAKE_EFFECT=	49,
		OBJECT_BUFF_NOTIFY=	50,
		OBJECT_BUFF_TAKE_EFFECT=	51,
		PLAYER_EXTRA_SKILL=	52,
		COOLDOWN_DATA=	53,
		SET_COOLDOWN=	54,
		SUBOBJ_INFO_LIST=	55,
		SUBOBJ_ENTER_SLICE=	56,
		SUBOBJ_ENTER_WORLD=	57,
		HOST_NOTIFY_SEAL=	58,
		HOST_DISPEL_SEAL=	59,
		OBJECT_SEAL_CHANGE=	60,
		UPDATE_BUFF_VISUAL=	61,
		NPC_INFO_CHANGE=	63,
		NPC_INFO_CHANGE_2=	64,
		NPC_STRONG_FACTOR_CHANGE=	65,
		RESERVER66=	66,
		UPDATE_SELF_SPEED=	67,
		NPC_FORCE_MOVE_START=	68,
		NPC_FORCE_MOVE_END=	69,
		MOVE_ITEM=	70,
		SWAP_ITEM=	71,
		MOVE_MULTI_ITEM=	72,
		SELF_ITEM_INFO=	73,
		SORT_INVENTORY=	74,
		SELF_INVENTORY_DATA=	75,
		SELF_INVENTORY_DETAIL_DATA=	76,
		OBTAIN_ITEM=	77,
		PICKUP_MONEY=	78,
		PICKUP_ITEM=	79,
		PICKUP_MONEY_IN_TRADE=	80,
		PICKUP_ITEM_IN_TRADE=	81,
		PICKUP_MONEY_AFTER_TRADE=	82,
		PICKUP_ITEM_AFTER_TRADE=	83,
		SPEND_MONEY=	84,
		PLAYER_DROP_ITEM=	85,
		UNLOCK_INVENTORY_SLOT=	86,
		PLAYER_EQUIP_DETAIL=	87,
		EQUIP_DATA=	88,
		EQUIPMENT_INFO_CHANGED=	89,
		PLAYER_CHANGE_INVENTORY_SIZE=	90,
		PLAYER_GATHER_OP_START=	91,
		PLAYER_GATHER_OP_STOP=	92,
		PLAYER_GATHER_END=	93,
		MINE_STATUS_NOTIRY=	94,
		DYN_REGION_INFO=	95,
		DYN_REGION_CHG_INFO=	96,
		PLAYER_PATHMOVE_START=	97,
		PLAYER_PATHMOVE_SEGMENT_END=	98,
		PLAYER_PATHMOVE_CORRECT=	99,
		INSTANCE_CREATE_RESULT=	100,
		INSTANCE_CREATE_ASK=	101,
		INSTANCE_CREATE_NOTIFY=	102,
		INSTANCE_ENTER_RESULT=	103,
		INSTANCE_LEAVE_TIME_NOTIFY=	104,
		INSTANCE_AWARD=	105,
		INSTANCE_ENTER_FIRSTTIME=	106,
		PLAYER_INSTANCE_INFO=	107,
		INSTANCE_GRADE=	108,
		PLAYER_INSTANCE_GRADES_DATA=	109,
		PLAYER_INSTANCE_TIMES_DATA=	110,
		INSTANCE_WIPEOUT_RE=	111,
		PLAYER_IN_TEAM=	112,
		TEAMMATE_POS=	113,
		TEAM_MEMBER_PICKUP=	114,
		TASK_LIST=	115,
		TASK_VAR_DATA=	116,
		TASK_DELIVER_EXP=	117,
		DELIVER_MONEY=	118,
		TASK_DELIVER_REPUTATION=	119,
		BATCH_LEARN_SKILL_RE=	120,
		ACTIVATE_RUNE_SKILL_RE=	121,
		SWITCH_BRANCH_RE=	122,
		BRANCH_DATA=	123,
		HOST_BIND_CASH=	124,
		HOST_CASH=	125,
		GET_HOST_MONEY=	126,
		PLAYER_REINFORCE_RESULT=	127,
		PLAYER_RENAME=	128,
		SELF_FIGHT_VALUE=	129,
		BROAD_FIGHT_VALUE=	130,
		PK_LEVEL_NOTIFY=	131,
		PK_VALUE_NOTIFY=	132,
		PLAYER_TITLE_LIST=	133,
		PLAYER_ADD_TITLE=	134,
		PLAYER_DEL_TITLE=	135,
		PLAYER_CHANGE_TITLE=	136,
		PLAYER_ACHIEVEMENT_POINT=	137,
		PLAYER_REPUTATION=	138,
		PLAYER_CHANGE_REPUTATION=	139,
		PLAYER_ACCOUNT_REPUTATION=	141,
		PLAYER_CHANGE_ACCOUNT_REPUTATION=	142,
		HOST_ENTER_SANCTUARY=	143,
		HOST_LEAVE_SANCTUARY=	144,
		LUCKY_DRAW_DATA=	145,
		LUCKY_DRAW_RESULT=	146,
		COMPOSE_EQUIP_RESULT=	147,
		DECOMPOSE_EQUIP_RESULT=	148,
		HOST_RESURRECT_INFO=	149,
		PLAYER_UNLOCK_EFFECT_LVL_RE=	150,
		PLAYER_SWITCH_EFFECT_LVL_RE=	151,
		ENABLE_FREE_PVP_MODE=	152,
		INSTANCE_EVA_TIMEOUT=	153,
		FAST_SHOPPING_RE=	154,
		ARENA_BATTLE_START=	155,
		ARENA_BATTLE_RESULT=	156,
		ITEM_TO_MONEY=	157,
		CAMERA_CTRL_START=	158,
		TRANSPORT_RE=	159,
		ACTIVITY_AWARD_INFO=	160,
		FATIGUE_INFO=	161,
		ARENA_INFO=	162,
		LEAGUE_FREEWAR_INFO=	163,
		LEAGUE_FREEWAR_RESULT=	164,
		LEAGUE_FREEWAR_SELF=	165,
		INSTANCE_BATTLE_INFO=	166,
		LEAGUE_ACTIVITY_EXP=	167,
		LEAGUE_DINNER_INFO=	168,
		PLAYER_BE_HEALED=	169,
		NOTIFY_HEALER=	170,
		OBJECT_IS_INVALID=	171,
		ACCEPT_CHARGE_AWARD_RESULT=	172,
		BATTLE_BRIEF_INFO=	174,
		BATTLE_START=	175,
		BATTLE_RESULT=	176,
		LEAGUE_KILLER_TOP_LIST=	177,
		SACRIFICE_DATA=	178,
		SACRIFICE_RE=	179,
		CHAOS_WAR_START=	180,
		CHAOS_WAR_RESULT=	181,
		LEAGUE_BOSS_ACTIVITY_INFO=	182,
		LEAGUE_BOSS_ACTIVITY_RESULT=	183,
		CHAOS_WAR_INFO=	184,
		PLAYER_CRUISE_START=	185,
		PLAYER_CRUISE_POS=	186,
		PLAYER_CRUISE_END=	187,
		RANDOM_STORE_DATA=	188,
		ARENA_KILL_INFO=	189,
		BATTLE_KILL_INFO=	190,
		PLAYER_CURE_START=	200,
		PLAYER_CURE_STOP=	201,
		OBJECT_FIGHT_BUBBLE_NOTIFY=	202,
		BOSS_BREAK_NOTIFY=	203,
		PLAYER_QTE_NOTIFY=	204,
		PLAYER_ENTER_SPEC_STATE=	205,
		PLAYER_LEAVE_SPEC_STATE=	206,
		PLAYER_SKIN_DATA=	207,
		PLAYER_UNLOCK_SKIN=	208,
		PLAYER_SWITCH_SKIN_RE=	209,
		PLAYER_CHANGE_SERVANT_SHAPE=	210,
		SERVANT_DATA=	211,
		SERVANT_INFO_CHANGE=	212,
		SERVANT_GAIN_EXP=	213,
		SERVANT_PAYBACK=	214,
		SERVANT_UNLOCK_SUMMON_LOCATION_RE=	215,
		SERVANT_SUMMON_RE=	216,
		SERVANT_UPGRADE_RE=	217,
		SERVANT_UNLOCK_SHAPE=	218,
		GET_OWN_BIND_CASH=	220,
		SCENE_VAR_UPDATE=	221,
		VITAL_INFO=	222,
		VIP_INFO=	223,
		MOUNT_INFO=	225,
		MOUNT_UPGRADE=	226,
		MOUNT_BREAK=	227,
		MOUNT_RIDE=	228,
		MIDAS_INFO=	230,
		MIDAS_GET_MONEY=	231,
		PLAYER_BIND_INVITE=	232,
		PLAYER_BIND_INVITE_RE=	233,
		PLAYER_BIND_START=	234,
		PLAYER_BIND_STOP=	235,
		PLAYER_SET_FORCE_ATTACK_RE=	236,
		PLAYER_INVADER_STATE=	237,
		PVPLADDER_CHALLENGE_DATA=	238,
		PLAYER_PORTRAIT_INFO=	239,
		PVPLADDER_COMBAT_OPEN=	240,
		PVPLADDER_CHALLENGE_AWARD=	241,
		LEAGUE_INFO_NOTIFY=	242,
		SCENE_PK_MASK=	243,
		MOUNT_TIME_LIMIT_INFO=	244,
		WING_INFO=	245,
		WING_TRAIN_RE=	246,
		WING_UPGRADE_RE=	247,
		PLAYER_WING=	248,
		WING_TIME_LIMIT_INFO=	249,
		LONG_COOLDOWN_DATA=	250,
		PLAYER_PROPERTY=	251,
		PLAYER_BASE_INFO_OBSERVE=	252,
		SET_LONG_COOL_DOWN=	253,
		INLAY_GEM_RESULT=	255,
		REMOVE_GEM_RESULT=	256,
		COMPOSE_GEM_RESULT=	257,
		MOUNT_UNLOCK_RE=	258,
		REFINE_RESULT=	259,
		RECEIVE_FLOWERS=	260,
		COMPENSATE_EXP_INFO=	261,
		SPARE_BLOOD_SKILLS=	262,
		S2C_COMMAND_MAX=	1000;
}

/// <summary>
/// Snapshot of one player, read on its own by UEGSS2CPlayerInfo and repeatedly by
/// UEGSS2CPlayerInfoList.
/// </summary>
public class InfoPlayer
{
	public long cid;
	public Vector3 pos;
	public ushort equipCRC;
	public byte dir;
	public byte profession;
	public byte branch;
	public byte level;
	public byte pkLevel;
	public byte equipHideMask;
	public int power;
	public uint faction;
	public ushort skinId;
	public long spouseId;
	public byte marry_status;
	public PlayerInfoState infoState;

	/// <summary>
	/// Reads a fixed header and then a nested PlayerInfoState that consumes the rest of the record.
	/// Taking each value at its C# size, the header is 47 bytes: 8 for the id, 12 for the position,
	/// 2 for equipCRC, six single bytes, 4 for power, 4 for faction, 2 for skinId, 8 for spouseId
	/// and 1 for marry_status.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		cid = os.unmarshal_long();
		// pos is a Vector3 field, not a property, so assigning its components updates the stored
		// struct in place.
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		equipCRC = os.unmarshal_ushort();
		dir = os.unmarshal_byte();
		profession = os.unmarshal_byte();
		branch = os.unmarshal_byte();
		level = os.unmarshal_byte();
		pkLevel = os.unmarshal_byte();
		equipHideMask = os.unmarshal_byte();
		power = os.unmarshal_int();
		faction = os.unmarshal_uint();
		skinId = os.unmarshal_ushort();
		spouseId = os.unmarshal_long();
		marry_status = os.unmarshal_byte();
		// A new PlayerInfoState is created on each call, so state from an earlier decode of the
		// same object is replaced, not merged.
		infoState = new PlayerInfoState();
		infoState.UnMarshal(os);
	}
}

/// <summary>
/// Snapshot of one NPC, made of a fixed header plus optional blocks whose presence is flagged in
/// the state word.
/// </summary>
public class InfoNPC
{
	public long nid;
	public uint sourceTid;
	public uint tid;
	public Vector3 pos;
	public ushort seed;
	public byte dir;
	public byte level;
	public float strong_factor;
	public int stand_action;
	public uint faction;
	public byte incombat;
	public long portrait_roleId;
	public ulong state;

	public byte chQuality;
	public String name;
	public ushort idChanged;
	public long idSummonedMaster;
	public long idSummonedTeam;
	public long idSummonedLeague;
	public uint tidSummonPack;
	public bool isAggressive;
	public long attributionPlayer;
	public long attributionTeam;
	public int moveTid;
	public int moveTime;
	public uint affixMask;
	public int extraState;
	public uint shield;

	public int[] clothes = new int[3];

	/// <summary>
	/// After the fixed header, bits of state decide which blocks follow. They are read in this
	/// order: name (bit 43), idChanged (bit 1), summon data (bit 40), attribution (bit 41),
	/// movement (bit 48), affixMask (bit 49) and shield (bit 62). A field whose bit is clear is not
	/// assigned, so it keeps its default or any value left from an earlier decode.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		nid = os.unmarshal_long();
		sourceTid = os.unmarshal_uint();
		tid = os.unmarshal_uint();
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		seed = os.unmarshal_ushort();
		dir = os.unmarshal_byte();
		level = os.unmarshal_byte();
		strong_factor = os.unmarshal_float();
		stand_action = os.unmarshal_int();
		faction = os.unmarshal_uint();
		incombat = os.unmarshal_byte();
		portrait_roleId = os.unmarshal_long();
		state = os.unmarshal_ulong();

		// The name block is one length byte (0–255) counting bytes, not characters, followed by
		// that many bytes decoded as UTF-16 little-endian. For example, length 6 holding 'A', 'b'
		// and a zero pair yields "Ab" once trailing NULs are trimmed.
		if ((state & 0x80000000000UL) > 0)
		{
			byte name_len = os.unmarshal_byte();
			byte[] name_buf = new byte[name_len];
			for (int i = 0; i < name_buf.Length; i++) 
			{
				name_buf[i] = os.unmarshal_byte();
			}
			name = Encoding.Unicode.GetString(name_buf).TrimEnd('\0');
		}
		
		// Bit 1 is tested after bit 43 even though it is lower, so a record with both bits set
		// carries the name bytes first.
		if ((state & 0x2UL) > 0)
		{
			idChanged = os.unmarshal_ushort();
		}
		if ((state & 0x10000000000UL) > 0)
		{
			idSummonedMaster = os.unmarshal_long();
			idSummonedTeam = os.unmarshal_long();
			idSummonedLeague = os.unmarshal_long();
			tidSummonPack = os.unmarshal_uint();
		}

		// Bit 36 is only a flag and consumes no bytes, so where it is tested among the reads does
		// not affect stream position.
		isAggressive = ((state & 0x1000000000UL) > 0) ? true : false;
	
		if ((state & 0x20000000000UL) > 0)
		{
			attributionPlayer = os.unmarshal_long();
			attributionTeam = os.unmarshal_long();
		}

		if ((state & 0x1000000000000UL) > 0)
		{
			moveTid = os.unmarshal_int();
			moveTime = os.unmarshal_int();
		}
		if ((state & 0x2000000000000UL) > 0)
		{
			affixMask = os.unmarshal_uint();
		}
		if ((state & 0x4000000000000000UL) > 0)
		{
			shield = os.unmarshal_uint();
		}
	}
}

public class InfoTask
{
	public uint taskTID;
	public int taskState;
	public uint quality;
	public uint timeStampReceiveTask;
	public uint timeStampLastIO;
	public uint timeUsedOnLastIO;
	public uint timeLimit;
	public long NPCID;
	public List<uint> finishedSubTargetList = new List<uint>();
	public List<uint> subTargetIDList = new List<uint>();
	public List<long> summonedUniteList = new List<long>();
	public Dictionary<uint, uint> slotNumMap = new Dictionary<uint, uint>();

	/// <summary>
	/// Eight fixed fields are followed by four count-prefixed sequences, each a uint count and then
	/// its entries: finished sub-targets (uint), sub-target ids (uint), summoned units (long), and
	/// uint key/value pairs. The lists are created once per object and only appended to, so
	/// decoding into the same object twice accumulates entries.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		taskTID = os.unmarshal_uint();
		taskState = os.unmarshal_int();
		quality = os.unmarshal_uint();
		timeStampReceiveTask = os.unmarshal_uint();
		timeStampLastIO = os.unmarshal_uint();
		timeUsedOnLastIO = os.unmarshal_uint();
		timeLimit = os.unmarshal_uint();
		NPCID = os.unmarshal_long();
		// This one variable is reused for all four counts, whichever sequence it belongs to.
		uint finishedSubTargetCount = os.unmarshal_uint();
		for(uint i = 0; i < finishedSubTargetCount; ++i)
		{
			finishedSubTargetList.Add(os.unmarshal_uint());
		}
		finishedSubTargetCount = os.unmarshal_uint();
		for(uint i = 0; i < finishedSubTargetCount; ++i)
		{
			subTargetIDList.Add(os.unmarshal_uint());
		}
		finishedSubTargetCount = os.unmarshal_uint();
		for(uint i = 0; i < finishedSubTargetCount; ++i)
		{
			summonedUniteList.Add(os.unmarshal_long());
		}
		finishedSubTargetCount = os.unmarshal_uint();
		for(uint i = 0; i < finishedSubTargetCount; ++i)
		{
			// Both halves of a pair are read before the duplicate check, so the stream stays
			// aligned even when the pair is rejected.
			uint key = os.unmarshal_uint();
			uint value = os.unmarshal_uint();
			// On a duplicate key the first value wins and an error is logged. For example, pairs
			// (5,1) and (5,9) leave 5→1 in slotNumMap.
			if(slotNumMap.ContainsKey(key))
			{
				UELogMan.LogError("find the same task key!", LoggerFile.LF_DEFAULT);
			}
			else
			{
				slotNumMap.Add(key, value);
			}
		}
	}
}
/// <summary>
/// Fixed 12-byte record of three uints.
/// </summary>
public class BountyFinishState
{
	public uint taskID;
	public uint subTargetIndex;
	public uint quality;

	public void UnMarshal(OctetsStreamLE os)
	{
		taskID = os.unmarshal_uint();
		subTargetIndex = os.unmarshal_uint();
		quality = os.unmarshal_uint();
	}
}

public class FinishedTaskInfo
{
	public uint taskCount;
	public byte[] arrBitset = new byte[2000];

	/// <summary>
	/// Always reads exactly 2000 raw bytes after the count, whatever taskCount says. taskCount does
	/// not size arrBitset, and arrBitset is overwritten in full on each call.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		taskCount = os.unmarshal_uint();
		for(int i = 0; i < arrBitset.Length; ++i)
		{
			arrBitset[i] = os.unmarshal_byte();
		}
	}
}

public class TaskFinishCounterInfo
{
	public class InnerData
	{
        public uint groupID;
        public uint timeStampDeliver;
        public uint timeStampComplete;
        public uint finishCount;
        public uint updateTime;
	}

	public uint count;
	public List<InnerData> dataList = new List<InnerData>();

	/// <summary>
	/// Each entry is five uints (20 bytes), so a count of 3 consumes 4 + 60 bytes. A count of 0
	/// reads nothing further. dataList is appended to rather than cleared.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		count = os.unmarshal_uint();
		// Comparing int i with uint count promotes both to long, so the loop condition cannot wrap
		// for counts above int.MaxValue.
		for(int i = 0; i < count; ++i)
		{
			InnerData data = new InnerData();
			data.groupID = os.unmarshal_uint();
			data.timeStampDeliver = os.unmarshal_uint();
			data.timeStampComplete = os.unmarshal_uint();
			data.finishCount = os.unmarshal_uint();
			data.updateTime = os.unmarshal_uint();
			dataList.Add(data);
		}
	}
}

public class TaskNotifyBase
{
	public UETaskDef.ServerNotification reason;
	public uint id;

	/// <summary>
	/// The reason byte is cast straight to the enum with no range check, so any byte value 0–255
	/// becomes a reason, named or not.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		byte reasonID = os.unmarshal_byte();
		reason = (UETaskDef.ServerNotification)reasonID;
		id = os.unmarshal_uint();
	}
}

public class TaskSubTags
{
	public byte size;
	public byte[] tagsIndex = new byte[32];

	/// <summary>
	/// Up to 255 tag bytes are consumed as size says, but only the first 32 are kept. With size 40,
	/// indices 0–31 are stored and 32–39 are read and dropped. Slots at or beyond size keep
	/// whatever they held before.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		size = os.unmarshal_byte();
		for(int i = 0; i < size; ++i)
		{
			byte tag = os.unmarshal_byte();
			if (i < tagsIndex.Length)
			{
				tagsIndex[i] = tag;
			}
		}
	}
}

public class NotifyNewTask
{
	public uint curTime;
	public uint quality;
	public TaskSubTags subTags = new TaskSubTags();

	/// <summary>
	/// Reads two uints and then the sub-tags block into the same TaskSubTags instance each time, so
	/// stale tags past the new size can remain.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		curTime = os.unmarshal_uint();
		quality = os.unmarshal_uint();
		subTags.UnMarshal(os);
	}
}

public class NotifySlotSetNum
{
	public uint slotID;
	public uint slotNum;

	public void UnMarshal(OctetsStreamLE os)
	{
		slotID = os.unmarshal_uint();
		slotNum = os.unmarshal_uint();
	}
}
public class NotifyTaskFinished
{
	public uint curTime;
	public int state;

	public void UnMarshal(OctetsStreamLE os)
	{
		curTime = os.unmarshal_uint();
		state = os.unmarshal_int();
	}
}

public class NotifyTaskError
{
	public uint errCode;

	public void UnMarshal(OctetsStreamLE os)
	{
		errCode = os.unmarshal_uint();
	}
}

public class NotifySubTargetFinished
{
	public uint curTime;
	public uint subTargetIdx;

	public void UnMarshal(OctetsStreamLE os)
	{
		curTime = os.unmarshal_uint();
		subTargetIdx = os.unmarshal_uint();
	}
}

public class NotifyProtectObj
{
	public long objID;

	public void UnMarshal(OctetsStreamLE os)
	{
		objID = os.unmarshal_long();
	}
}

public class NotifyFinishTime
{
	public uint timeStampDeliver;
	public uint timeStampComplete;
	public uint finishCount;
	public uint updateTime;

	public void UnMarshal(OctetsStreamLE os)
	{
		timeStampDeliver = os.unmarshal_uint();
		timeStampComplete = os.unmarshal_uint();
		finishCount = os.unmarshal_uint();
		updateTime = os.unmarshal_uint();
	}
}

/// <summary>
/// Unlike InfoNPC, the state word here gates no optional blocks, so the record is a fixed 41 bytes
/// (8+8+8+1+8+8).
/// </summary>
public class NPCInfoChange2
{
	public long nid;
	public long ownerExclusive;
	public long teamExclusive;
	public byte incombat;
	public long portrait_roleId;
	public ulong state;

	public void UnMarshal(OctetsStreamLE os)
	{
		nid = os.unmarshal_long();
		ownerExclusive = os.unmarshal_long();
		teamExclusive = os.unmarshal_long();
		incombat = os.unmarshal_byte();
		portrait_roleId = os.unmarshal_long();
		state = os.unmarshal_ulong();
	}
}

public class InfoMatter
{
	public long mid;
	public uint tid;
	public Vector3 pos;
	public byte sdir;
	public byte rad;
	public float scale;
	public byte positionType;
	public ushort type;
	public byte lootQuality;
	public byte lootCount;
	public byte lootOwnerType;
	public long ownerId;
	public byte matterCount;
	public byte ownerType;
	public uint money;
	public byte moneyOwnerType;
	public long moneyOwner;
	public long occupyLeagueId;

	/// <summary>
	/// A 31-byte common header is followed by an extra block chosen by type. Type 8 carries loot
	/// quality, count and owner type. Type 2 carries matter count and owner type. Type 16 carries a
	/// money amount and owner type. Type 64 carries a league id, and any other type carries nothing
	/// more. Fields of branches not taken are left untouched.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		mid = os.unmarshal_long();
		tid = os.unmarshal_uint();
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		sdir = os.unmarshal_byte();
		rad = os.unmarshal_byte();
		scale = os.unmarshal_float();
		positionType = os.unmarshal_byte();
		type = os.unmarshal_ushort();
		if (type == 8)
		{
			lootQuality = os.unmarshal_byte();
			lootCount = os.unmarshal_byte();
			lootOwnerType = os.unmarshal_byte();
			// For types 8 and 2, an owner id follows only for owner types 0 and 2. For example,
			// lootOwnerType 1 reads 3 bytes in total and sets ownerId to -1 without reading a
			// long.
			if (lootOwnerType == 0 || 
				lootOwnerType == 2)
			{
				ownerId = os.unmarshal_long();
			}
			else
				ownerId = -1L;
		}
		else if (type == 2)
		{
			matterCount = os.unmarshal_byte();
			ownerType = os.unmarshal_byte();
			if (ownerType == 0 || 
				ownerType == 2)
			{
				ownerId = os.unmarshal_long();
			}
			else
				ownerId = -1L;
		}
		else if (type == 16)
		{
			money = os.unmarshal_uint();
			moneyOwnerType = os.unmarshal_byte();
			// The money branch uses the opposite test: an owner id is present for every owner type
			// except 1.
			if (moneyOwnerType != 1)
			{
				moneyOwner = os.unmarshal_long();
			}
			else
				moneyOwner = -1L;
		}
		else if (type == 64)
		{
			occupyLeagueId = os.unmarshal_long();
		}
	}
}

public class InfoSubObj
{
	public const byte EM_WEAPON = 0x1;
	public const byte EM_CIRCLE = 0x2;
	public const byte EM_HITBACK = 0x4;
	public const byte EM_SPECSIZE = 0x8;
	public long sid;
	public uint tid;
	public Vector3 pos;
	public float height;
	public byte dir;
	public ushort dirY;
	public float speed;
	public long owner_id;
	public long target_id;
	public float cur_move_distance;
	public float cur_delay_time;
	public byte extend_mask;
	public uint weapon_tid;
	public int weapon_mid;
	public byte reinforce_level;
	public Vector3 center;
	public float angle_speed;
	public uint hit_back_tid;
	public float custom_scale;

	/// <summary>
	/// Reads a fixed header, then up to four optional blocks gated by the EM_* bits of extend_mask.
	/// </summary>
	public void UnMarshal(OctetsStreamLE os)
	{
		sid = os.unmarshal_long();
		tid = os.unmarshal_uint();
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		height = os.unmarshal_float();
		dir = os.unmarshal_byte();
		// dirY is not in the stream and is reset to zero on each decode.
		dirY = 0;
		speed = os.unmarshal_float();
		owner_id = os.unmarshal_long();
		target_id = os.unmarshal_long();
		cur_move_distance = os.unmarshal_float();
		// The int from the stream is multiplied by 20 before being stored as a float, so a wire
		// value of 3 becomes 60.
		cur_delay_time = os.unmarshal_int()*20;
		// The blocks follow in mask-bit order: weapon, circle, hit-back, special size. For
		// example, mask 0x5 reads the weapon block (uint, int, byte) and then hit_back_tid,
		// skipping the circle data.
		extend_mask = os.unmarshal_byte();
		if ((extend_mask & EM_WEAPON) > 0)
		{
			weapon_tid = os.unmarshal_uint();
			weapon_mid = os.unmarshal_int();
			reinforce_level = os.unmarshal_byte();
		}
		if((extend_mask & EM_CIRCLE) > 0)
		{
			center.x = os.unmarshal_float();
			center.y = os.unmarshal_float();
			center.z = os.unmarshal_float();
			angle_speed = os.unmarshal_float();
		}
		if ((extend_mask & EM_HITBACK) > 0)
		{
			hit_back_tid = os.unmarshal_uint();
		}
		if ((extend_mask & EM_SPECSIZE) > 0)
		{
			custom_scale = os.unmarshal_float();
		}
	}
}

public class UEGSS2CPlayerInfo:UEGSCmd
{
	public InfoPlayer info = new InfoPlayer();

	public UEGSS2CPlayerInfo():base(UEGSCmdS2C.PLAYER_INFO)
	{
	}
	/// <summary>
	/// The same info instance is refilled on each call instead of being replaced.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		info.UnMarshal(os);
	}
}

public class UEGSS2CPlayerInfoList:UEGSCmd
{
	public int count;
	public InfoPlayer[] infoList;

	public UEGSS2CPlayerInfoList():base(UEGSCmdS2C.PLAYER_INFO_LIST)
	{
	}
	/// <summary>
	/// A count of zero or less reads no entries and leaves infoList unassigned, which means null on
	/// a fresh object. Otherwise the players are collected in a list and then copied into an array
	/// of exactly count entries.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count = os.unmarshal_int();
		if(count > 0)
		{
			List<InfoPlayer> players = new List<InfoPlayer>();
			for(int i = 0;i < count;i++)
			{
				InfoPlayer player = new InfoPlayer();
				player.UnMarshal(os);
				players.Add(player);
			}
			infoList = players.ToArray();
		}
	}
}

public class UEGSS2CWorldStatus:UEGSCmd
{
	public byte worldType;
	public int param1;
	public int param2;
	public long param3;
	public long param4;

	public UEGSS2CWorldStatus():base(UEGSCmdS2C.WORLD_STATUS)
	{
	}
	/// <summary>
	/// After the base part, reads a fixed 25-byte body: one byte, two ints and two longs, in that
	/// order.
	/// </summary>
	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		worldType = os.unmarshal_byte();
		param1 = os.unmarshal_int();
		param2 = os.unmarshal_int();
		param3 = os.unmarshal_long();
		param4 = os.unmarshal_long();
	}
}
