/// <summary>
/// Defines the numeric opcodes for game commands sent from client to server, plus command classes
/// that each pack one request into a little-endian OctetsStreamLE. Most classes pass their opcode
/// to the UEGSCmd constructor, and their Marshal override first takes the stream from
/// base.Marshal(), then appends fields in a fixed order and width. Changing a field's order or type
/// changes the bytes sent. Classes with no Marshal override, or one that only returns
/// base.Marshal(), send just what the base writes. Lists are written as a count followed by the
/// elements, and UEDebugCmdSend bypasses the base stream entirely.
/// </summary>
public class UEGSCmdC2S {
    /// <summary>
    /// Opcodes are ushort values, so each fits in two bytes; a command class hands one of these to
    /// the UEGSCmd constructor, so two classes sharing a value would be indistinguishable by
    /// opcode.
    /// </summary>
    public const ushort LOGOUT = 0;
    public const ushort PLAYER_MOVE = 1;
	public const ushort SELECT_TARGET = 2;
	public const ushort UNSELECT = 3;
	public const ushort BACK_TOWN = 4;
	public const ushort NPCSEV_HELLO = 5;
	public const ushort NPCSEV_GETCONTENT    = 6;
	public const ushort NPCSEV_SERVE         = 7;

	public const ushort GET_ALL_DATA		= 8;
    public const ushort CAST_SKILL			= 9;

	public const ushort DEBUG_GS_CMD		= 10;
	public const ushort DEBUG_DEL_CMD		= 11;
	public const ushort TIME_CHECK          = 12;
	public const ushort STOP_CHARGE			= 13;
	public const ushort QUERY_OBJECT_INFO   = 14;

    public const ushort MOVE_ITEM = 15;
    public const ushort SWAP_ITEM = 16;
    public const ushort MOVE_MULTI_ITEM     = 17;
    public const ushort SORT_INVENTORY      = 18;
    public const ushort GET_INVENTORY_DATA = 19;
    public const ushort GET_ITEM_INFO       = 20;
    public const ushort GET_ITEM_INFO_LIST  = 21;
	public const ushort PICKUP_MATTER       = 22;
	public const ushort DESTROY_ITEM        = 23;
	public const ushort COMPOSE_EQUIP       = 24;
    public const ushort DECOMPOSE_EQUIP     = 25;
	public const ushort REINFORCE           = 26;
    public const ushort USE_ITEM_WITH_TARGET = 27;
    public const ushort USE_ITEM_WITH_ARG = 28;
	public const ushort SET_INVENTORY_SIZE = 29;
	public const ushort GET_ELSEPLAYER_EQUIP = 30;
	public const ushort ITEM_TO_MONEY	=	31;
	public const ushort GATHER_MATTER	=	32;
	public const ushort GET_EXT_PROP	=	33;

	public const ushort PATH_MOVE_SEGEND = 34;
    public const ushort PATH_MOVE_CHECKPOINT = 35;
	public const ushort PATH_MOVE_QTE = 36;
	public const ushort TRANSPORT = 37;

	public const ushort QUERY_LUCKY_DRAW_DATA = 38;
	public const ushort LUCKY_DRAW = 39;

	public const ushort CREATE_INSTANCE = 40;
	public const ushort LEAVE_INSTANCE = 41;

	public const ushort QUERY_INSTANCE_PLAYER = 42;
	public const ushort INSTANCE_CREATE_ACK = 43;
	public const ushort INSTANCE_CREATE_REQ = 44;
	public const ushort INSTANCE_OP = 45;
	public const ushort INSTANCE_WIPEOUT = 46;
    public const ushort TEAM_GET_TEAMMATE_POS = 47;

	public const ushort PAY_ADD_VITAL = 48;
	public const ushort GET_PLAYER_EQUIP_DETAIL = 49;
	public const ushort LEARN_SKILL = 50;
    public const ushort BATCH_LEARN_SKILL        = 51;
	public const ushort ACTIVATE_RUNE_SKILL = 52;
	public const ushort SWITCH_BRANCH = 53;
	public const ushort RESET_INSTANCE_TIMES	= 54;
	public const ushort TASK_NOTIFY = 55;
	public const ushort RESURRECT_AT_ONCE = 56;

	public const ushort RENAME_ROLE = 57;
	public const ushort MAIL_OP = 58;
	public const ushort CLEAR_FATIGUE			= 59;

	public const ushort AUCTION_OP = 60;
	public const ushort GET_MIDAS_INFO = 61;
	public const ushort PLAYER_MIDAS = 62;

	public const ushort LEAGUE_OP = 63;
	public const ushort BIND_PLAYER_INVITE = 64;
	public const ushort BIND_PLAYER_INVITE_RE = 65;
	public const ushort BIND_PLAYER_CANCEL = 66;

	public const ushort PLAYER_UNLOCK_SKIN = 67;
	public const ushort PLAYER_SWITCH_SKIN = 68;
	
	public const ushort PLAYER_UNLOCK_EFFECT_LVL = 69;
	public const ushort PLAYER_SWITCH_EFFECT_LVL = 70;

	public const ushort FAST_SHOPPING = 71;
	public const ushort ACCEPT_ACTIVITY_AWARD = 72;

	public const ushort SELECT_TITLE	=	73;
	public const ushort VIEW_TITLE = 74;
	public const ushort PAY_ARENA_TICKET = 75;

	public const ushort RESET_ARENA_RECORD = 76;

	public const ushort GEM_INLAY = 77;
	public const ushort GEM_REMOVE = 78;
	public const ushort GEM_COMPOSE = 79;
	public const ushort USE_GIFT_CARD = 80;
	public const ushort PAY_ACTIVITY_AWARD = 81;
	public const ushort VIP_AWARD_GIFT = 82;

	/// <summary>
	/// No constant uses 83, so the sequence jumps from 82 to 84.
	/// </summary>
	public const ushort BIND_SPREAD_CODE = 84;

	public const ushort GET_SACRIFICE_DATA = 85;//获取千金铸财数据
	public const ushort SACRIFICE = 86;//千金铸财操作
	public const ushort RELEASE_SACRIFICE_HELP_INFO = 87;//发布千金铸财帮助信息
	public const ushort REFRESH_RANDOM_STORE = 88;//随机商店查询

	/// <summary>
	/// Values 89 to 99 are unassigned here; this group restarts at 100.
	/// </summary>
	public const ushort CURE_FRIEND_PLAYER	= 100;	//治疗好友
	public const ushort QUICK_GOTO = 101;//快捷传送

	public const ushort PLAYER_FEED_SERVANT = 102;//喂养仆从
	public const ushort PLAYER_UNLOCK_SERVANT_SHAPE = 103;//解锁仆从

	public const ushort SUMMON_SERVANT = 104;//召唤仆从
	public const ushort SUMMON_LOCATION_UNLOCK = 105;//召唤位解锁

	public const ushort SERVANT_UPGRADE = 106;//提升仆从等阶

	public const ushort MOUNT_UNLOCK = 107;//解锁坐骑
	public const ushort MOUNT_UPGRADE = 108;//升级坐骑
	public const ushort MOUNT_BREAK = 109;//突破坐骑
	public const ushort MOUNT_RIDE = 110;//装备坐骑

	public const ushort PLAYER_SET_FORCE_ATTACK = 111;//设置强制攻击模式
    public const ushort QUERY_PVPLADDER_DATA = 112;//查询天梯数据
	public const ushort QUERY_PORTRAIT_INFO = 113;//查询天梯小人的玩法详细信息

	public const ushort ENTER_PVPLADDER_COMBA = 114;//请求进入天梯副本
	public const ushort PVPLADDER_LEAVE = 115;//天梯副本离开

	public const ushort charge_PVPLADDER_COUNT = 116;//充值天梯战斗次数
	public const ushort MOUNT_TIME_LIMIT_ACTIVE = 117;//限时坐骑激活

	public const ushort WING_UNLOCK = 118;//解锁翅膀
	public const ushort WING_TRAIN = 119;//翅膀培养
	public const ushort WING_UPGRADE = 120;//翅膀升级
	public const ushort PLAYER_WING = 121;//穿上翅膀
	public const ushort WING_TIME_LIMIT_ACTIVE = 122;//限时翅膀激活

	public const ushort PLAYER_EXCHANGE = 123;//切磋

	public const ushort LEAGUE_DINNER_DONATE	= 124;// 捐献宴席点数
	
	public const ushort REFINE_EQUIP = 125;//锻造
	
	public const ushort SEND_FLOWERS = 126;//送花
	public const ushort GAIN_COMPENSATE_EXP = 127;//梦境修炼经验领取
	public const ushort RESET_PKVALUE = 128;//重置pk值

	public const ushort ACTIVE_SERVANT_SKILL = 129;//激活仆从技能
	public const ushort GET_LEAGUE_KILLER_TOP_LIST		= 130;		// 获取情绪恶气榜
	public const ushort GET_BATTLE_INFO	= 131;	// 查询战斗力
	public const ushort SWITCH_BLOOD_SKILL = 132;//切换血脉技能

	public const ushort BIND_ITEM = 133;//绑定物品
	public const ushort UI_OPEN_EVENT_NOTIFY = 134;	//UI打开事件通知	

	public const ushort ENGAGED = 135; // 求婚请求
	public const ushort SELECT_WEDDING = 136; // 选择婚礼
	public const ushort GET_MARRIED = 137;  // 请求结婚
	public const ushort SEND_INVITATION = 138; // 发送邀请函
	public const ushort GOTO_COUPLE = 139; // 传送至情人共度

	/// <summary>
	/// Stands far apart from the other opcodes, leaving 140 to 969 unassigned in this list.
	/// </summary>
	public const ushort LEAGUE_RENAME = 970;

	/// <summary>
	/// Ceiling for this opcode list; every value defined above, including 970, is below it.
	/// </summary>
	public const ushort C2S_COMMAND_MAX =	1000;
}


/// <summary>
/// Logout request whose only payload is one ushort.
/// </summary>
public class UEGSC2SLogout : UEGSCmd {
    /// <summary>
    /// Defaults to 0, so a caller that never sets it still sends a defined two-byte value.
    /// </summary>
    public ushort logoutType = 0;

    public UEGSC2SLogout() :
        base(UEGSCmdC2S.LOGOUT) {
    }

    /// <summary>
    /// The stream from base.Marshal() is extended in place and returned; callers get the base data
    /// followed by logoutType.
    /// </summary>
    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(logoutType);
        return os;
    }
}

/// <summary>
/// Movement report carrying position, instance, timing and packed speed and facing.
/// </summary>
public class UEGSC2SPlayerMove : UEGSCmd {
    public UnityEngine.Vector3 pos;
    public int instanceID;
    public ushort flags;
    public ushort use_time;
    /// <summary>
    /// Stored in fixed-point form; ToString turns it back into a float with UEMathUtil.Fix8ToFloat
    /// for display.
    /// </summary>
    public short speed;
    /// <summary>
    /// Facing packed into one byte; ToString expands it with UEMathUtil.DecompressDirH.
    /// </summary>
    public byte face_dir;

    public UEGSC2SPlayerMove() :
        base(UEGSCmdC2S.PLAYER_MOVE) {
    }

    /// <summary>
    /// Layout after the base data: three floats for x, y, z, then int instanceID, ushort flags,
    /// ushort use_time, short speed, byte face_dir.
    /// </summary>
    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        // The vector is written one component at a time, in x, y, z order.
        os.marshal(pos.x);
        os.marshal(pos.y);
        os.marshal(pos.z);
        os.marshal(instanceID);
        os.marshal(flags);
        os.marshal(use_time);
        os.marshal(speed);
        os.marshal(face_dir);
        return os;
    }

    /// <summary>
    /// Debug text decodes speed and face into readable numbers; instanceID is not included.
    /// </summary>
    public override string ToString() {
        return base.ToString() + ", pos:" + pos.ToString()
            + ", flags:" + flags.ToString() + ", time:" + use_time.ToString()
            + ", speed:" + BelraVex.UEMathUtil.Fix8ToFloat(speed).ToString()
            + ", face:" + BelraVex.UEMathUtil.DecompressDirH(face_dir).ToString();
    }
}

/// <summary>
/// Target selection, carrying the chosen object's 64-bit id.
/// </summary>
public class UEGSC2SSelectTarget : UEGSCmd {
    public long idTarget;

    public UEGSC2SSelectTarget() :
        base(UEGSCmdC2S.SELECT_TARGET) {
    }
    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(idTarget);
        return os;
    }
};

/// <summary>
/// No payload of its own; the opcode from the base constructor is the whole request.
/// </summary>
public class UEGSC2SUnselect : UEGSCmd {
    public UEGSC2SUnselect() :
        base(UEGSCmdC2S.UNSELECT) {
    }
};

/// <summary>
/// Carries no fields; only the base data is sent.
/// </summary>
public class UEGSC2SBackTown : UEGSCmd {
    public UEGSC2SBackTown() :
        base(UEGSCmdC2S.BACK_TOWN) {
    }
};

/// <summary>
/// Another payload-free command; Marshal is inherited unchanged.
/// </summary>
public class UEGSC2STimeCheck : UEGSCmd {
    public UEGSC2STimeCheck() :
        base(UEGSCmdC2S.TIME_CHECK) {
    }
};

/// <summary>
/// Opens an NPC service exchange by sending the NPC's 64-bit id.
/// </summary>
public class UEGSC2SNPCSevHello : UEGSCmd {
    public long idNPC;

    public UEGSC2SNPCSevHello() :
        base(UEGSCmdC2S.NPCSEV_HELLO) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(idNPC);
        return os;
    }
}

/// <summary>
/// Sends a single int service id after the base data.
/// </summary>
public class UEGSC2SNPCSevGetContent : UEGSCmd {
    public int idService;

    public UEGSC2SNPCSevGetContent() :
        base(UEGSCmdC2S.NPCSEV_GETCONTENT) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(idService);
        return os;
    }
}

/// <summary>
/// Serve request whose body is produced by the UENPCSev object rather than by fields here.
/// </summary>
public class UEGSC2SNPCSevServ : UEGSCmd {
    public UENPCSev npcSev;

    public UEGSC2SNPCSevServ() :
        base(UEGSCmdC2S.NPCSEV_SERVE) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        // npcSev must be assigned before Marshal runs, or this call throws a
        // NullReferenceException; the stream it returns replaces os.
        os = npcSev.Marshal(os);
        return os;
    }
}

/// <summary>
/// Requests the full data set with three optional detail switches, all false by default.
/// </summary>
public class UEGSC2SGetAllData : UEGSCmd {
    public bool detail_pack = false;
    public bool detail_equippack = false;
    public bool detail_task = false;

    public UEGSC2SGetAllData() :
        base(UEGSCmdC2S.GET_ALL_DATA) {
    }

    /// <summary>
    /// The three flags are written as bools in the order pack, equippack, task.
    /// </summary>
    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(detail_pack);
        os.marshal(detail_equippack);
        os.marshal(detail_task);
        return os;
    }
}

/// <summary>
/// Skill cast carrying skill id, target id, a position and a direction.
/// </summary>
public class UEGSC2SCastSkill : UEGSCmd {
    public ushort skill_id;
    public long target_id;
    public UnityEngine.Vector3 pos;
    public UnityEngine.Vector3 dir;
    public byte qteLevel;

    public UEGSC2SCastSkill() :
        base(UEGSCmdC2S.CAST_SKILL) {
    }

    /// <summary>
    /// Layout: ushort skill_id, long target_id, three floats of pos, three floats of dir, then byte
    /// qteLevel.
    /// </summary>
    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(skill_id);
        os.marshal(target_id);
        os.marshal(pos.x);
        os.marshal(pos.y);
        os.marshal(pos.z);
        os.marshal(dir.x);
        os.marshal(dir.y);
        os.marshal(dir.z);
        os.marshal(qteLevel);
        return os;
    }
}

/// <summary>
/// Debug sender that passes 0 as its opcode and ships a hand-built payload.
/// </summary>
public class UEDebugCmdSend : UEGSCmd {

	/// <summary>
	/// Filled by the caller with the complete payload; created empty, so sending without filling it
	/// sends nothing.
	/// </summary>
	public LANRAREL.Common.OctetsStreamLE actualData = new LANRAREL.Common.OctetsStreamLE();
	public UEDebugCmdSend() :
		base(0) {
	}

	/// <summary>
	/// Returns the actualData instance itself and never calls base.Marshal(), so none of the base
	/// data is written ahead of it.
	/// </summary>
	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		return actualData;
	}
}

/// <summary>
/// Stops a charging skill, identified by its ushort id.
/// </summary>
public class UEGSC2SStopCharge : UEGSCmd {
	public ushort skill_id;
	public UEGSC2SStopCharge() :
        base(UEGSCmdC2S.STOP_CHARGE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(skill_id);
		return os;
	}
}

/// <summary>
/// Asks for information on a list of objects by their 64-bit ids.
/// </summary>
public class UEGSC2SQueryObjectInfo : UEGSCmd {
	public long[] lstID;
	public UEGSC2SQueryObjectInfo() :
        base(UEGSCmdC2S.QUERY_OBJECT_INFO) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		// A null lstID is sent as an empty list: the count is 0 and no ids follow.
		int nLength = lstID != null ? lstID.Length : 0;
		// The count goes out as a ushort; for three ids the body is 3 followed by three longs.
		os.marshal((ushort)nLength);
		for (int i = 0; i < nLength; i++) {
			os.marshal(lstID[i]);
		}
		return os;
	}
}

/// <summary>
/// Invite for a player binding, naming the invitee by 64-bit id.
/// </summary>
public class UEGSC2SBindPlayerInvite : UEGSCmd {
	public long invitee;
	public UEGSC2SBindPlayerInvite() :
        base((ushort)UEGSCmdC2S.BIND_PLAYER_INVITE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(invitee);
		return os;
	}
}

/// <summary>
/// Reply to a binding invite: the inviter's id, then an int param.
/// </summary>
public class UEGSC2SBindPlayerInviteRe : UEGSCmd {
	public long inviter;
    public int param;
	public UEGSC2SBindPlayerInviteRe() :
        base((ushort)UEGSCmdC2S.BIND_PLAYER_INVITE_RE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(inviter);
        os.marshal(param);
		return os;
	}
}

/// <summary>
/// Cancels a binding; no fields beyond the base data.
/// </summary>
public class UEGSC2SBindPlayerCancel : UEGSCmd {
	public UEGSC2SBindPlayerCancel() :
        base((ushort)UEGSCmdC2S.BIND_PLAYER_CANCEL) {
	}
}

/// <summary>
/// Heals a friend, identified by a 64-bit player id.
/// </summary>
public class UEGSC2SCureFriendPlayer : UEGSCmd {
	public long idPlayer;
	public UEGSC2SCureFriendPlayer() :
        base(UEGSCmdC2S.CURE_FRIEND_PLAYER) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(idPlayer);
		return os;
	}
}

/// <summary>
/// Requests the contents of one inventory location, given as a byte.
/// </summary>
public class UEGSC2SGetInventoryData : UEGSCmd {
    public byte location;
    public UEGSC2SGetInventoryData() :
        base((ushort)UEGSCmdC2S.GET_INVENTORY_DATA) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(location);
        return os;
    }
}

/// <summary>
/// Moves an amount from slot src to slot dest within location where.
/// </summary>
public class UEGSC2SMoveItem : UEGSCmd {
    public byte where;
    public byte src;
    public byte dest;
    public ushort amount;

    public UEGSC2SMoveItem() :
        base((ushort)UEGSCmdC2S.MOVE_ITEM) {
    }

    /// <summary>
    /// Layout: three bytes (where, src, dest) then a ushort amount, so slot indices here are
    /// limited to 0 to 255.
    /// </summary>
    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(where);
        os.marshal(src);
        os.marshal(dest);
        os.marshal(amount);
        return os;
    }
}

/// <summary>
/// Batch move inside one location; each Request is three ushorts.
/// </summary>
public class UEGSC2SMoveMultiItem : UEGSCmd {
    public class Request {
        public ushort src_index;
        public ushort dst_index;
        public ushort amount;
    }
    
	public byte where;
	public ushort req_total_count;
	/// <summary>
	/// Must be non-null: Marshal reads req.Length without a check.
	/// </summary>
	public UEGSC2SMoveMultiItem.Request[] req;
    public UEGSC2SMoveMultiItem() :
        base((ushort)UEGSCmdC2S.MOVE_MULTI_ITEM) {
    }

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(where);
		// Sent exactly as the caller set it, while the loop below writes every element of req, so
		// the caller keeps req_total_count equal to req.Length; two requests give a byte, ushort
		// 2, then 12 bytes of entries.
		os.marshal(req_total_count);
		for (int i = 0; i < req.Length; i++) {
			os.marshal(req[i].src_index);
			os.marshal(req[i].dst_index);
            os.marshal(req[i].amount);
		}
		return os;
	}
}

public class UEGSC2SSwapItem : UEGSCmd {
    public byte where1;
    public byte where2;
    public ushort index1;
    public ushort index2;

    public UEGSC2SSwapItem() :
        base((ushort)UEGSCmdC2S.SWAP_ITEM) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(where1);
        os.marshal(where2);
        os.marshal(index1);
        os.marshal(index2);
        return os;
    }
}

/// <summary>
/// Reorders slots in one location; each Request is a source and destination ushort.
/// </summary>
public class UEGSC2SSortInventory : UEGSCmd {
    public class Request {
        public ushort src_index;
        public ushort dst_index;
    }
    
	public byte where;
	/// <summary>
	/// As in the batch move, the caller keeps this equal to req.Length, because the count is
	/// written as given and the loop runs over the whole array.
	/// </summary>
	public ushort req_total_count;
	public UEGSC2SSortInventory.Request[] req;
    public UEGSC2SSortInventory() :
        base((ushort)UEGSCmdC2S.SORT_INVENTORY) {
    }

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(where);
		os.marshal(req_total_count);
		// Each entry adds four bytes, so two requests give a byte, ushort 2, then 8 bytes.
		for (int i = 0; i < req.Length; i++) {
			os.marshal(req[i].src_index);
			os.marshal(req[i].dst_index);
		}
		return os;
	}
}

/// <summary>
/// Asks for one item's details by location byte and ushort slot index.
/// </summary>
public class UEGSC2SGetItemInfo : UEGSCmd {
	public byte where;
	public ushort index;
	public UEGSC2SGetItemInfo() :
        base((ushort)UEGSCmdC2S.GET_ITEM_INFO) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(where);
		os.marshal(index);
		return os;
	}
};

/// <summary>
/// Sends a location and a byte count, so at most 255 can be expressed.
/// </summary>
public class UEGSC2SGetItemInfoList : UEGSCmd {
	public byte where;
    public byte count;
	public UEGSC2SGetItemInfoList() :
        base((ushort)UEGSCmdC2S.GET_ITEM_INFO_LIST) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(where);
        os.marshal(count);
		return os;
	}
};

/// <summary>
/// Destroys the item at where and index; tid is sent as a ushort here.
/// </summary>
public class UEGSC2SDestroyItem : UEGSCmd {
    public byte where;
    public ushort index;
	public ushort tid;
	public UEGSC2SDestroyItem() :
        base(UEGSCmdC2S.DESTROY_ITEM) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(where);
		os.marshal(index);
		os.marshal(tid);
		return os;
	}
};

/// <summary>
/// Sets the size of one inventory location; size is a full int.
/// </summary>
public class UEGSC2SSetInventorySize : UEGSCmd {
	public byte location;
	public int size;
	public UEGSC2SSetInventorySize() :
		base((ushort)UEGSCmdC2S.SET_INVENTORY_SIZE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(location);
        os.marshal(size);
		return os;
	}
}

/// <summary>
/// Requests equipment for several other players by 64-bit id.
/// </summary>
public class UEGSC2SGetElsePlayerEquip : UEGSCmd {
	public ushort count;
	public long[] aIds;
	public UEGSC2SGetElsePlayerEquip() :
        base((ushort)UEGSCmdC2S.GET_ELSEPLAYER_EQUIP) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(count);
		// The loop is driven by count, not by aIds.Length, so aIds needs at least count entries; a
		// null aIds or count 0 sends only the count.
		if (count > 0 && aIds != null) {
			for (int i = 0; i < count; i++) {
				os.marshal(aIds[i]);
			}
		}
		return os;
	}
};

/// <summary>
/// Sells items for money; here tid is a uint, wider than the ushort tid in UEGSC2SDestroyItem.
/// </summary>
public class UEGSC2SItemToMoney : UEGSCmd {
	public byte location;
	public ushort index;
	public uint tid;
	public int count;
	public UEGSC2SItemToMoney() :
		base((ushort)UEGSCmdC2S.ITEM_TO_MONEY) {
	}

	/// <summary>
	/// Layout: byte location, ushort index, uint tid, int count.
	/// </summary>
	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(location);
        os.marshal(index);
        os.marshal(tid); 
		os.marshal(count);
		return os;
	}
}

/// <summary>
/// Gathers the matter with 64-bit id mid, passing two uint task ids after it.
/// </summary>
public class UEGSC2SGatherMatter : UEGSCmd {
	public long mid;
	public uint task_id;
	public uint task_id_2;
	public UEGSC2SGatherMatter() :
		base((ushort)UEGSCmdC2S.GATHER_MATTER) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(mid);
		os.marshal(task_id);
		os.marshal(task_id_2);
		return os;
	}
}

/// <summary>
/// Carries no fields; only the base data is sent.
/// </summary>
public class UEGSC2SGetExtProp : UEGSCmd {
	public UEGSC2SGetExtProp() :
        base((ushort)UEGSCmdC2S.GET_EXT_PROP) {
	}
}

/// <summary>
/// Reports the end of a path segment: uint path id, then int segment.
/// </summary>
public class UEGSC2SPathMoveSegEnd : UEGSCmd {
	public uint path_id;
	public int path_seg;
	public UEGSC2SPathMoveSegEnd() :
        base((ushort)UEGSCmdC2S.PATH_MOVE_SEGEND) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(path_id);
		os.marshal(path_seg);
		return os;
	}
}

/// <summary>
/// Reports reaching a path checkpoint by its int index.
/// </summary>
public class UEGSC2SPathMoveCheckPoint : UEGSCmd {
    public int point_idx;
    public UEGSC2SPathMoveCheckPoint()
        : base((ushort)UEGSCmdC2S.PATH_MOVE_CHECKPOINT) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(point_idx);
        return os;
    }
}

/// <summary>
/// Sends a single int result during path movement.
/// </summary>
public class UEGSC2SPathMoveQTE : UEGSCmd {
	public int param;
	public UEGSC2SPathMoveQTE()
		: base((ushort)UEGSCmdC2S.PATH_MOVE_QTE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(param);
		return os;
	}
}

/// <summary>
/// Instance creation: int tid followed by two 64-bit parameters.
/// </summary>
public class UEGSC2SCreateInstance : UEGSCmd {
	public int tid;
	public long param1;
	public long param2;
	public UEGSC2SCreateInstance() :
        base((ushort)UEGSCmdC2S.CREATE_INSTANCE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(tid);
		os.marshal(param1);
        os.marshal(param2);
		return os;
	}
}

/// <summary>
/// Leaves the current instance; no payload of its own.
/// </summary>
public class UEGSC2SLeaveInstance : UEGSCmd {
	public UEGSC2SLeaveInstance() :
        base((ushort)UEGSCmdC2S.LEAVE_INSTANCE) {
	}
}

/// <summary>
/// Queries players of an instance by its int id.
/// </summary>
public class UEGSC2SQueryInstancePlayer : UEGSCmd {
	public int inst_id;
	public UEGSC2SQueryInstancePlayer() :
        base((ushort)UEGSCmdC2S.QUERY_INSTANCE_PLAYER) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(inst_id);
		return os;
	}
}

/// <summary>
/// Acknowledges instance creation, echoing the int instance id.
/// </summary>
public class UEGSC2SInstanceCreateAck : UEGSCmd {
	public int inst_id;
	public UEGSC2SInstanceCreateAck() :
        base((ushort)UEGSCmdC2S.INSTANCE_CREATE_ACK) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(inst_id);
		return os;
	}
}

/// <summary>
/// Instance wipeout with a byte repeat count, so 0 to 255 times.
/// </summary>
public class UEGSC2SWipeout : UEGSCmd {
	public int inst_id;
	public byte times;
	public UEGSC2SWipeout() :
        base((ushort)UEGSCmdC2S.INSTANCE_WIPEOUT) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(inst_id);
		os.marshal(times);
		return os;
	}
}

/// <summary>
/// Asks for teammates' positions by 64-bit id.
/// </summary>
public class UEGSC2STeamGetTeammatePos : UEGSCmd {
	public ushort count;
	public long[] aIds;
	public UEGSC2STeamGetTeammatePos() :
        base(UEGSCmdC2S.TEAM_GET_TEAMMATE_POS) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(count);
		// Same rule as UEGSC2SGetElsePlayerEquip: count decides how many ids are read from aIds,
		// and a null aIds leaves only the count.
		if (count > 0 && aIds != null) {
			for (int i = 0; i < count; i++) {
				os.marshal(aIds[i]);
			}
		}
		return os;
	}
}

/// <summary>
/// Unlocks a skin: ushort skin id, then two byte type codes.
/// </summary>
public class UEGSC2SPlayerUnlockSkin : UEGSCmd {
	public ushort skinId;
    public byte unlock_type;
    public byte limit_type;
	public UEGSC2SPlayerUnlockSkin() :
		base(UEGSCmdC2S.PLAYER_UNLOCK_SKIN) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(skinId);
        os.marshal(unlock_type);
        os.marshal(limit_type);
		return os;
	}
}

/// <summary>
/// Switches to a skin by its ushort id.
/// </summary>
public class UEGSC2SPlayerSwitchSkin : UEGSCmd {
	public ushort skinId;
	public UEGSC2SPlayerSwitchSkin() :
		base(UEGSCmdC2S.PLAYER_SWITCH_SKIN) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(skinId);
		return os;
	}
}

/// <summary>
/// Sends one byte flag after the base data.
/// </summary>
public class UEGSC2SPayAddVital : UEGSCmd {
	public byte flag;
	public UEGSC2SPayAddVital() :
        base((ushort)UEGSCmdC2S.PAY_ADD_VITAL) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(flag);
		return os;
	}
}

/// <summary>
/// Requests another player's equipment detail by 64-bit id.
/// </summary>
public class UEGSC2SGetPlayerEquipDetail : UEGSCmd {
	public long playerID;
	public UEGSC2SGetPlayerEquipDetail() :
		base((ushort)UEGSCmdC2S.GET_PLAYER_EQUIP_DETAIL) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(playerID);
		return os;
	}
}

/// <summary>
/// Learns a skill; the two options are sent as bytes rather than bools.
/// </summary>
public class UEGSC2SLearnSkill : UEGSCmd {
	public ushort skill_id;
	public byte is_unLock;
	public byte is_useContribute;
	public UEGSC2SLearnSkill() :
		base((ushort)UEGSCmdC2S.LEARN_SKILL) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(skill_id);
		os.marshal(is_unLock);
		os.marshal(is_useContribute);
		return os;
	}
}

/// <summary>
/// The override appends nothing, so the request is identical to the base data.
/// </summary>
public class UEGSC2SBatchLearnSkill : UEGSCmd {
    public UEGSC2SBatchLearnSkill()
        : base((ushort)UEGSCmdC2S.BATCH_LEARN_SKILL) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        return os;
    }
}

/// <summary>
/// Layout: byte rune_type, byte skill_type, ushort rune_skill_id.
/// </summary>
public class UEGSC2SActivateRuneSkill : UEGSCmd {
	public byte rune_type;
	public byte skill_type;
	public ushort rune_skill_id;

	public UEGSC2SActivateRuneSkill() :
		base((ushort)UEGSCmdC2S.ACTIVATE_RUNE_SKILL)
	{
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal()
	{
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(rune_type);
		os.marshal(skill_type);
		os.marshal(rune_skill_id);
		return os;
	}
}

/// <summary>
/// Switches to the branch given by a single byte id.
/// </summary>
public class UEGSC2SSwitchBrnach : UEGSCmd {
	public byte branch_id;
	public UEGSC2SSwitchBrnach() :
        base((ushort)UEGSCmdC2S.SWITCH_BRANCH) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(branch_id);
		return os;
	}
}

/// <summary>
/// Resets entry counts for the instance with this uint tid.
/// </summary>
public class UEGSC2SResetInstanceTimes : UEGSCmd {
	public uint instance_tid;
	public UEGSC2SResetInstanceTimes() :
		base((ushort)UEGSCmdC2S.RESET_INSTANCE_TIMES) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(instance_tid);
		return os;
	}
}

/// <summary>
/// Shared task-notify body, not a command itself; it writes into a stream owned by the caller.
/// </summary>
public class UEGSC2STaskNotifyBase {
	public byte reason; // 消息原因
	public uint tid; // 事件ID

	public UEGSC2STaskNotifyBase() {
	}

	/// <summary>
	/// Appends reason then tid to the given os and returns that same stream.
	/// </summary>
	public LANRAREL.Common.OctetsStreamLE Marshal(LANRAREL.Common.OctetsStreamLE os) {
		os.marshal(reason);
		os.marshal(tid);
		return os;
	}
}

/// <summary>
/// Task notification whose body comes from baseData.
/// </summary>
public class UEGSC2STaskNotify : UEGSCmd {
	/// <summary>
	/// Initialised on construction, so Marshal works without setup unless a caller assigns null.
	/// </summary>
	public UEGSC2STaskNotifyBase baseData = new UEGSC2STaskNotifyBase();

	public UEGSC2STaskNotify()
		: base(UEGSCmdC2S.TASK_NOTIFY) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		// The returned stream is the same os passed in, so the result can be ignored.
		baseData.Marshal(os);
		return os;
	}
};

/// <summary>
/// Reinforces the item at a ushort slot, also sending its int id.
/// </summary>
public class UEGSC2SReinforce : UEGSCmd {
	public ushort item_index;
	public int item_id;
	
	public UEGSC2SReinforce()
		: base((ushort)UEGSCmdC2S.REINFORCE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal()
	{
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(item_index);
		os.marshal(item_id);
		return os;
	}
};


/// <summary>
/// Immediate resurrection; free is sent as one byte.
/// </summary>
public class UEGSC2SResurrect : UEGSCmd {
	public byte free;

	public UEGSC2SResurrect()
		: base((ushort)UEGSCmdC2S.RESURRECT_AT_ONCE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal()
	{
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(free);
		return os;
	}
};


/// <summary>
/// Rename request, either random or to newName.
/// </summary>
public class UEGSC2SRename : UEGSCmd {
	public bool isRandom;
	public string newName;

	public UEGSC2SRename()
		: base((ushort)UEGSCmdC2S.RENAME_ROLE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(isRandom);		
		// The string encoding, including what the true argument selects, is decided by
		// UEDataUtil.MarshalString.
		UEDataUtil.MarshalString(newName, ref os, true);
		return os;
	}
};

/// <summary>
/// Transport to a point: int instance id, then int transport point id.
/// </summary>
public class UEGSC2STransport : UEGSCmd {
	public int instanceID;
	public int transPointID;

	public UEGSC2STransport()
		: base((ushort)UEGSCmdC2S.TRANSPORT) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(instanceID);
		os.marshal(transPointID);
		return os;
	}
};

/// <summary>
/// Unlocks a servant shape by uint id.
/// </summary>
public class UEGSC2SPlayerUnlockServantShape : UEGSCmd {
	public uint servantShapeID;

	public UEGSC2SPlayerUnlockServantShape()
		: base((ushort)UEGSCmdC2S.PLAYER_UNLOCK_SERVANT_SHAPE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(servantShapeID);
		return os;
	}
};

/// <summary>
/// Mail operation with a sub-command id and a raw byte body.
/// </summary>
public class UEGSC2SMailOP : UEGSCmd {
    public uint mailCmdID;
    public uint len;
    public byte[] content;
    public UEGSC2SMailOP() :
base(UEGSCmdC2S.MAIL_OP) {
    }

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		os.marshal(mailCmdID);  
		// len is sent as given and then used as the loop bound, so content must hold at least len
		// bytes; len 3 gives two uints followed by 3 bytes, and len 0 sends no body bytes.
		os.marshal(len);
        // Comparing through long lets the int index be checked against the uint length without
        // sign trouble.
        for (int j = 0; j < (long)len; j++)
        {
            os.marshal(content[j]);
        }
		return os;
    }
};

/// <summary>
/// The override writes nothing past the base data.
/// </summary>
public class UEGSC2SClearFatigue : UEGSCmd {
	public UEGSC2SClearFatigue() :
		base((ushort)UEGSCmdC2S.CLEAR_FATIGUE) {
	}

	public override LANRAREL.Common.OctetsStreamLE Marshal() {
		LANRAREL.Common.OctetsStreamLE os = base.Marshal();
		return os;
	}
}

/// <summary>
/// Upgrades the servant with this uint tid.
/// </summary>
public class UEGSC2SServantUpgrade : UEGSCmd {
    public uint tid;
    public UEGSC2SServantUpgrade()
        : base((ushort)UEGSCmdC2S.SERVANT_UPGRADE) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(tid);
        return os;
    }
}

/// <summary>
/// Summons servants, each given as a tid and a location.
/// </summary>
public class UEGSC2SSummonServant : UEGSCmd {
    public byte count;
    public SUMMON_INFO[] summon_info;
    
    /// <summary>
    /// One summon entry; location is signed, unlike the byte locations elsewhere in this file.
    /// </summary>
    public struct SUMMON_INFO
    {
        public uint tid;
        public sbyte location;
    }
    
    public UEGSC2SSummonServant()
        : base((ushort)UEGSCmdC2S.SUMMON_SERVANT) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        // Written as given, but the loop below runs over summon_info.Length, so the caller keeps
        // them equal.
        os.marshal(count);
        // Entries are written only when the array is non-null and count is above 0; count 2 with
        // two entries gives a byte 2, then uint and sbyte twice, 10 bytes.
        if (summon_info != null && count > 0)
        {
            for (int i = 0; i < summon_info.Length; i++)
            {
                os.marshal(summon_info[i].tid);
                os.marshal(summon_info[i].location);
            }
        }

        return os;
    }
}

/// <summary>
/// Unlocks a summon slot; nothing is written past the base data.
/// </summary>
public class UEGSC2SSummonLocationUnlock : UEGSCmd {
    public UEGSC2SSummonLocationUnlock()
        : base((ushort)UEGSCmdC2S.SUMMON_LOCATION_UNLOCK) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        return os;
    }
}

/// <summary>
/// Feeds a servant: uint servant tid, uint stone tid, then a short quantity.
/// </summary>
public class UEGSC2SPlayerFeedServant : UEGSCmd {
    public uint tid;
    public uint stoneTid;
    public short num;
    public UEGSC2SPlayerFeedServant() : base((ushort)UEGSCmdC2S.PLAYER_FEED_SERVANT) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(tid);
        os.marshal(stoneTid);
        os.marshal(num);
        return os;
    }
}

/// <summary>
/// Unlocks a mount by int tid.
/// </summary>
public class UEGSC2SMountUnlock : UEGSCmd
{
    public int tid;
    public UEGSC2SMountUnlock() : base((ushort)UEGSCmdC2S.MOUNT_UNLOCK) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(tid);
        return os;
    }
}

/// <summary>
/// Upgrades a mount by int tid, with the same layout as UEGSC2SMountUnlock under a different
/// opcode.
/// </summary>
public class UEGSC2SMountUpgrade : UEGSCmd {
    public int tid;
    public UEGSC2SMountUpgrade()
        : base((ushort)UEGSCmdC2S.MOUNT_UPGRADE) {
    }

    public override LANRAREL.Common.OctetsStreamLE Marshal() {
        LANRAREL.Common.OctetsStreamLE os = base.Marshal();
        os.marshal(tid);
        return os;
    }
}
