/*
 * Defines client-to-server command messages, each a UEGSCmd subclass whose constructor hands a
 * numeric command id to the base and whose Marshal override takes the stream from base.Marshal()
 * and appends its own public fields in declaration order. Callers fill the public fields first and
 * then call Marshal. Nothing is validated here, so any count or length written ahead of an array
 * must be set by the caller to match it. Classes with no payload either return the base stream
 * unchanged or inherit Marshal outright. No two classes here share a command id.
 */
using UnityEngine;
using System.Net.Sockets;
using LANRAREL.Common;

#region UEGSCmd

/*胯浇创芒座伴露*/
public class UEGSC2SMountBreak : UEGSCmd
{
	public int tid;		/*膏碌AID*/

	public UEGSC2SMountBreak() : base(109) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		// Starting from the stream that base.Marshal() returns puts whatever the base class writes
		// ahead of tid, so the payload always follows it; every Marshal in this file uses the same
		// pattern.
		OctetsStreamLE os = base.Marshal();
		os.marshal(tid);
		return os;
	}
}

/*入鎷*/
public class UEGSC2SMountRide : UEGSCmd
{
	public int tid;		/*马鎷＄AID*/
	/// <summary>
	/// ride is a byte, so it can only hold 0 to 255; it is written right after tid.
	/// </summary>
	public byte ride;		/*0拔，1鎷，2变*/

	public UEGSC2SMountRide() : base(110) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(tid);
		// The receiver reads fields by position, so the order tid then ride is part of the message
		// layout; swapping these calls changes the message even though the fields stay the same.
		os.marshal(ride);
		return os;
	}
}

/*赐媚录鉴贡*/
public class UEGSC2SLuckyDraw : UEGSCmd
{
	public byte fund_type;		/*0嫡芒1胯2枚*/
	public byte draw_type;		/*0潞、1回*/

	public UEGSC2SLuckyDraw() : base(39) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// fund_type is always written before draw_type; both are single bytes and are sent exactly
		// as set.
		os.marshal(fund_type);
		os.marshal(draw_type);
		return os;
	}
}

/*贡潞梅卤茂ector*/
public class UEGSC2SQueryLuckyDrawData : UEGSCmd
{
	/// <summary>
	/// No fields: the message holds only what the base class writes, and the override below adds
	/// nothing to it.
	/// </summary>
	public UEGSC2SQueryLuckyDrawData() : base(38) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}


/*袙懈薪魑谐*/
public class UEGSC2SComposeEquip : UEGSCmd
{
	public uint equip_tid;		/*小小AID*/
	/// <summary>
	/// item_count is sent as given and is not derived from items; the loop below writes every
	/// element of items whatever this value is, so the caller keeps item_count equal to
	/// items.Length.
	/// </summary>
	public byte item_count;		/*占亩*/
	public uint[] items;		/*占AID*/

	public UEGSC2SComposeEquip() : base(24) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(equip_tid);
		os.marshal(item_count);
		// A null items array writes no elements, but item_count is still sent. Example: items =
		// {7, 9, 12} with item_count 3 goes out as equip_tid, the byte 3, then 7, 9, 12.
		if(items != null)
		{
			for(int i = 0; i < items.Length; i++)
			{
				os.marshal(items[i]);
			}
		}
		return os;
	}
}

/*媚录Midas*/
public class UEGSC2SGetMidasInfo : UEGSCmd
{
	public UEGSC2SGetMidasInfo() : base(61) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

/*录没梅zie*/
public class UEGSC2SDecomposeEquip : UEGSCmd
{
	/// <summary>
	/// One entry of the request; Marshal writes index then tid for each entry, so the field order
	/// here is also the order on the wire.
	/// </summary>
	public struct EQUIP
	{
		public short index;		/*-1录没录no锭*/
		public uint tid;		/*录没色襟录no锭*/

	};
	/// <summary>
	/// As with the compose command, equip_count is independent of equips and the caller sets it to
	/// equips.Length; as a ushort it can describe at most 65535 entries.
	/// </summary>
	public ushort equip_count;		/*录没色襟录bud*/
	public UEGSC2SDecomposeEquip.EQUIP[] equips;

	public UEGSC2SDecomposeEquip() : base(25) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(equip_count);
		// Null equips sends only the count. Example: entries {index 3, tid 500} and {index 5, tid
		// 501} go out as 2, 3, 500, 5, 501, interleaved per entry rather than as two separate
		// arrays.
		if(equips != null)
		{
			for(int i = 0; i < equips.Length; i++)
			{
				os.marshal(equips[i].index);
				os.marshal(equips[i].tid);
			}
		}
		return os;
	}
}

/*篓
Playerナ遥*/
public class UEGSC2SPlayerMidas : UEGSCmd
{
	public UEGSC2SPlayerMidas() : base(62) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

    /*﹏藏鹆-驴祷*/
    public class UEGSC2SLeagueOP : UEGSCmd
    {
        public uint leagueCmdID;	/*驴祷*/
        public uint len;			/*log内data[]之长度*/
        public byte[] content;

        public UEGSC2SLeagueOP()
            : base(63)
        { }

        //氓get
        public override OctetsStreamLE Marshal()
        {
            OctetsStreamLE os = base.Marshal();
            os.marshal(leagueCmdID);
            os.marshal(len);
            // The loop is bounded by len, not content.Length. content must hold at least len bytes
            // or indexing throws, and bytes past len are not sent. Example: len 4 with a 10-byte
            // content sends only content[0] to content[3]; len 0 sends no bytes even when content
            // is null.
            for (int i = 0; i < (int)len; i++)
            {
                os.marshal(content[i]);
            }
            return os;
        }
    }
	
//鬃PVPMODEL
public class UEGSC2SSetPVPModel : UEGSCmd
{
	public sbyte pvpMask;	// -1表示还没有模式 枚举类PVPMask     APP端必须预防 -1

	public UEGSC2SSetPVPModel() : base(111) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// pvpMask is signed, so the -1 value named in the field's comment can be carried as is.
		os.marshal(pvpMask);
		return os;
	}
}

/*鸲职オ*/
public class UEGSC2SQueryPvpLadderData : UEGSCmd
{
	/// <summary>
	/// No Marshal override: this class inherits the base implementation, so the message carries
	/// only what the base class writes.
	/// </summary>
	public UEGSC2SQueryPvpLadderData() : base(112) {}
}

/*私*/
public class UEGSC2SQueryPortraitInfo : UEGSCmd
{
	/// <summary>
	/// id is a long, unlike the int and uint ids used by most other commands here.
	/// </summary>
	public long id;		/*彖ID*/

	public UEGSC2SQueryPortraitInfo() : base(113) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(id);
		return os;
	}
}

/*贤桥舜*/
public class UEGSC2SPlayerUnlockEffectLv : UEGSCmd
{
	/// <summary>
	/// The unlock and switch commands carry the same one-byte payload; only their command ids, 69
	/// and 70, tell the receiver which action is meant.
	/// </summary>
	public byte effectLv;		/*效等*/

	public UEGSC2SPlayerUnlockEffectLv() : base(69) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(effectLv);
		return os;
	}
}

/*切效*/
public class UEGSC2SPlayerSwitchEffectLv : UEGSCmd
{
	public byte effectLv;		/*效等*/

	public UEGSC2SPlayerSwitchEffectLv() : base(70) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(effectLv);
		return os;
	}
}

/*怨*/
public class UEGSC2SFastShopping : UEGSCmd
{
	public uint itemId;		/*锤ID*/
	/// <summary>
	/// amount is a signed int and no range check happens here, so zero or negative values are sent
	/// unchanged.
	/// </summary>
	public int amount;		/*锤*/

	public UEGSC2SFastShopping() : base(71) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(itemId);
		os.marshal(amount);
		return os;
	}
}

/*doc*/
public class UEGSC2SEnterPVPLadderCombat : UEGSCmd
{
	/// <summary>
	/// Like the two classes that follow, this one inherits Marshal and has no payload of its own.
	/// </summary>
	public UEGSC2SEnterPVPLadderCombat() : base(114) {}
}

/*doc*/
public class UEGSC2SPlayerLeaveOfflineArena : UEGSCmd
{
	public UEGSC2SPlayerLeaveOfflineArena() : base(115) {}
}

/*回h*/
public class UEGSC2SPlayerChargePvpladderCount : UEGSCmd
{
	public UEGSC2SPlayerChargePvpladderCount() : base(116) {}
}


/*玫鬏﹍*/
public class UEGSC2SAuctionOP : UEGSCmd
{
	public uint cmdID;		/*玫鬏*/
	public uint len;		/*log内data[]之长度*/
	public byte[] content;

	public UEGSC2SAuctionOP() : base(60) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(cmdID);
		os.marshal(len);
		// Same length-prefixed layout as the league command: len bytes of content follow cmdID and
		// len, and content must hold at least len entries.
		for(int i = 0; i < (int)len; i++)
		{
			os.marshal(content[i]);
		}
		return os;
	}
}

/*啮鹌焱棵馓*/
public class UEGSC2SMountTimeLimitActive : UEGSCmd
{
	public uint mountID;		/*啮鹌TID*/

	public UEGSC2SMountTimeLimitActive() : base(117) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(mountID);
		return os;
	}
}

/*翅*/
public class UEGSC2SWingUnlock : UEGSCmd
{
	/// <summary>
	/// Unlock, train, upgrade and time-limit activation of wings share this single uint payload;
	/// their command ids 118, 119, 120 and 122 are what tell them apart.
	/// </summary>
	public uint wingID;		/*翅TID*/

	public UEGSC2SWingUnlock() : base(118) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(wingID);
		return os;
	}
}

/*鸺匐*/
public class UEGSC2SWingTrain : UEGSCmd
{
	public uint wingID;		/*翅TID*/

	public UEGSC2SWingTrain() : base(119) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(wingID);
		return os;
	}
}

/*翅*/
public class UEGSC2SWingUpgrade : UEGSCmd
{
	public uint wingID;		/*翅TID*/

	public UEGSC2SWingUpgrade() : base(120) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(wingID);
		return os;
	}
}

/*鸴俗*/
public class UEGSC2SPlayerWing : UEGSCmd
{
	public uint wingID;		/*翅TID*/
	public byte oper;		/*0为不戴，1为佩戴*/

	public UEGSC2SPlayerWing() : base(121) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(wingID);
		os.marshal(oper);
		return os;
	}
}

/*翅馓*/
public class UEGSC2SWingTimeLimitActive : UEGSCmd
{
	public uint wingID;		/*翅TID*/

	public UEGSC2SWingTimeLimitActive() : base(122) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(wingID);
		return os;
	}
}

/*滑瞒影*/
public class UEGSC2SAcceptActivityAward : UEGSCmd
{
	public uint tid;		/*恧递绽AID*/
	public int index_mask;		/*有效位 为取一代乖件bitMask（0位 一代乖件[0]...以此类推）为取绽乖件bitMask*/

	public UEGSC2SAcceptActivityAward() : base(72) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(tid);
		// index_mask is sent as one int, so the caller can set any of its 32 bits independently;
		// no bits are checked here.
		os.marshal(index_mask);
		return os;
	}
}

/*馈*/
public class UEGSC2SPayActivityAward : UEGSCmd
{
	public uint tid;		/*AID*/

	public UEGSC2SPayActivityAward() : base(81) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(tid);
		return os;
	}
}

/*诠弧*/
public class UEGSC2SPlayerExchange : UEGSCmd
{
	public int store_tid;		/*tidTAG憔AID 0*/
	public int item_tid;		/*慷药AID*/

	public UEGSC2SPlayerExchange() : base(123) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(store_tid);
		os.marshal(item_tid);
		return os;
	}
}

/*骧艏*/
public class UEGSC2SLeagueDinnerDonate : UEGSCmd
{
	/// <summary>
	/// Inherits Marshal, so only what the base class writes is sent.
	/// </summary>
	public UEGSC2SLeagueDinnerDonate() : base(124) {}
}

/*称谓选*/
public class UEGSC2STitleSelect : UEGSCmd
{
	public byte op;		/*æ缀捶（0.选 1.0）*/
	public int title;		/*称谓id*/

	public UEGSC2STitleSelect() : base(73) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// op is written before title; both are sent as set.
		os.marshal(op);
		os.marshal(title);
		return os;
	}
}

/*称谓预览取*/
public class UEGSC2STitleView : UEGSCmd
{
	/// <summary>
	/// count is a short and drives the loop below. title must have at least count entries or
	/// indexing throws, extra entries are not sent, and a zero or negative count sends no ids.
	/// </summary>
	public short count;		/*称谓列表count*/
	public int[] title;		/*称谓id*/

	public UEGSC2STitleView() : base(74) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(count);
		for(int i = 0; i < count; i++)
		{
			os.marshal(title[i]);
		}
		return os;
	}
}

/*取竞技场券*/
public class UEGSC2SPayArenaTicket : UEGSCmd
{
	/// <summary>
	/// type is a signed byte, so values outside -128 to 127 cannot be stored.
	/// </summary>
	public sbyte type;		/*1为竞技场券2为跨服荣耀券*/

	public UEGSC2SPayArenaTicket() : base(75) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(type);
		return os;
	}
}

/*置竞技场直*/
public class UEGSC2SResetArenaRecord : UEGSCmd
{
	public UEGSC2SResetArenaRecord() : base(76) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

/*yL囟腿10*/
public class UEGSC2SGemInlay : UEGSCmd
{
	public byte equip_location;		/*left_hand/bodyLローoいCACHET_LEGéEQUIPMENT_REGION_DEFT*/
	public short equip_index;		/*ほべ录士装備*/
	public short gem_index;		/*go叔ぷ*/
	public byte slot;		/*丕坤slot*/

	public UEGSC2SGemInlay() : base(77) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// Location, equipment index, gem index and slot are written in that order with mixed
		// widths (byte, short, short, byte), so changing any field's type shifts everything
		// written after it.
		os.marshal(equip_location);
		os.marshal(equip_index);
		os.marshal(gem_index);
		os.marshal(slot);
		return os;
	}
}

/*邯囟腿握*/
public class UEGSC2SGemUnlay : UEGSCmd
{
	public byte location;		/*left_hand/bodyLローoいCACHEGET_LOACT爷通EQUIPMENT_REGION_DEFT*/
	public short index;
	public byte slot;

	public UEGSC2SGemUnlay() : base(78) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(location);
		// Removal addresses the gem by location, index and slot only; unlike the inlay command it
		// carries no gem index.
		os.marshal(index);
		os.marshal(slot);
		return os;
	}
}

/*邯囟腿悉
diamondヤ*/
public class UEGSC2SGemCompose : UEGSCmd
{
	public uint gem_tid;		/*ぇgo錢次TID*/
	public byte flag;		/*任偭 0：按竞技场战斗宝石悉
	 1：按竞技场战斗和非竞技场战斗宝石*/

	public UEGSC2SGemCompose() : base(79) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(gem_tid);
		// flag is a single byte written after the gem's uint id.
		os.marshal(flag);
		return os;
	}
}

/*使用代金券*/
public class UEGSC2SUseGiftCard : UEGSCmd
{
	public uint size;		/*代金券卡号长度*/
	public byte[] num;		/*代金券卡号*/

	public UEGSC2SUseGiftCard() : base(80) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(size);
		// Unlike the league and auction commands, this loop is bounded by num.Length, so every
		// byte of num is sent and size must be set by the caller to match. num must not be null or
		// the loop throws. Example: a 12-byte code goes out as size 12 followed by those 12 bytes.
		for(int i = 0; i < num.Length; i++)
		{
			os.marshal(num[i]);
		}
		return os;
	}
}

public class UEGSC2SLeagueRename : UEGSCmd
{
	public string name;			

	/// <summary>
	/// Command id 970 lies far outside the range the other commands in this file use.
	/// </summary>
	public UEGSC2SLeagueRename() : base(970) { }

	/*铸get*/
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// The name goes through the stream's string overload in one call, so how its length and
		// characters appear on the wire depends on that overload.
		os.marshal(name);
		return os;
	}
}

/*匈貔装备*/
public class UEGSC2SRefineEquip : UEGSCmd
{
	public sbyte packType;		/*ktPackDefT_EQUIPMENT背包*/
	public ushort index;		/*kh库位置*/
	public byte refineIndex;		/*0洗练孔0，1洗练孔1，2为合并至孔02*/

	public UEGSC2SRefineEquip() : base(125) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// packType is signed and index unsigned; both are written without conversion, followed by
		// refineIndex.
		os.marshal(packType);
		os.marshal(index);
		os.marshal(refineIndex);
		return os;
	}
}

/*鲜花*/
public class UEGSC2SSendFlowers : UEGSCmd
{
	public long target;		/*涑RoleId*/
	public int num;		/*鲜花擞*/

	public UEGSC2SSendFlowers() : base(126) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// target is a long id, written before the int num.
		os.marshal(target);
		os.marshal(num);
		return os;
	}
}

/*vip*/
public class UEGSC2SBuyVipGift : UEGSCmd
{
	public byte level;

	public UEGSC2SBuyVipGift() : base(82) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// level is one byte, so only levels 0 to 255 can be requested.
		os.marshal(level);
		return os;
	}
}

/*领取补偿经验*/
public class UEGSC2SGainCompensateExp : UEGSCmd
{
	public byte type;		/*领取类型 EXPINNERLIMIT_COMPENSATE补偿分成EXPINNERLIMIT_COMPENSATE_1.5补偿分成1.5倍EXPINNERLIMIT_COMPENSATE_2补偿分成2倍EXPINNERLIMIT_COMPENSATE_3补偿分成3倍*/

	public UEGSC2SGainCompensateExp() : base(127) {}

	/*氓get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(type);
		return os;
	}
}

/*清除杀气值*/
public class UEGSC2SResetPKValue : UEGSCmd
{

	/// <summary>
	/// No payload; the override returns the base stream as is.
	/// </summary>
	public UEGSC2SResetPKValue() : base(128) {}
	
	/*铸get*/
	public	override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

//激活战骑技能
public class UEGSC2SActiveServantSkill : UEGSCmd
{
	public uint servant_shape_tid;

	public UEGSC2SActiveServantSkill(): base(129){}

	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// The single uint servant_shape_tid is the whole payload.
		os.marshal(servant_shape_tid);
		return os;
	}
}


//获取驴祷氐穆勘?
public class UEGSC2SGetLeagueKillerTopList : UEGSCmd
{
	public long league_id;

	public UEGSC2SGetLeagueKillerTopList()
        : base(130) { }

	/*get*/
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// league_id is written as a long.
		os.marshal(league_id);
		return os;
	}
}

//获取卡牌图鉴信息
public class UEGSC2SGETBATTLEINFO : UEGSCmd
{

	/// <summary>
	/// No payload; the override returns the base stream unchanged.
	/// </summary>
	public UEGSC2SGETBATTLEINFO() : base(131) {}
	
	/*铸get*/
	public	override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

//切换血脉技能
public class UEGSC2SSwitchBloodSKill : UEGSCmd
{
	public uint src;
	public uint to;
	
	public UEGSC2SSwitchBloodSKill() : base(132) {}
	
	/*铸get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(src);
		// src is written before to; swapping the two assignments reverses which value the receiver
		// reads first.
		os.marshal(to);
		return os;
	}
}

//绑定物品
public class UEGSC2SBindItem : UEGSCmd
{
	public byte location;
	public ushort src;

	public UEGSC2SBindItem() : base(133) { }

	/*铸get*/
	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// A byte location followed by a ushort slot number make up the payload.
		os.marshal(location);
		os.marshal(src);
		return os;
	}
}

/*使用推广码*/
public class UEGSC2SBindSpreadCode : UEGSCmd
{
	public uint size;		/*推广码长度*/
	public byte[] num;		/*推广码*/

	public UEGSC2SBindSpreadCode() : base(84) {}

	/*T get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(size);
		// Same layout as the gift-card command: size is written as set, then every byte of num, so
		// size must match num.Length and num must not be null.
		for(int i = 0; i < num.Length; i++)
		{
			os.marshal(num[i]);
		}
		return os;
	}
}

/*请求圣坛求助玩家数据*/
public class UEGSC2SGetSacrificeData : UEGSCmd
{

	/// <summary>
	/// No payload; only what the base class writes is sent.
	/// </summary>
	public UEGSC2SGetSacrificeData() : base(85) {}
	
	/*get*/
	public	override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}

/*献祭圣坛*/
public class UEGSC2SSacrifice : UEGSCmd
{
	public int altar_id;		/*献祭圣坛ID*/

	public UEGSC2SSacrifice() : base(86) {}

	/*get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(altar_id);
		return os;
	}
}

/*解除圣坛求助信息发布（解除后其他玩家无法帮助你）*/
public class UEGSC2SReleaseSacrificeHelpInfo : UEGSCmd
{
	/// <summary>
	/// Shares the single int altar_id payload with the sacrifice command; only the ids 86 and 87
	/// differ.
	/// </summary>
	public int altar_id;		/*献祭圣坛ID*/

	public UEGSC2SReleaseSacrificeHelpInfo() : base(87) {}

	/*get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(altar_id);
		return os;
	}
}
//王城信息点击事件通知
public class UEGSC2SUIOpenEventNotify : UEGSCmd
{
	public int event_type;
	public int event_id;
	public float touch_pos_x;
	public float touch_pos_y;
		
	public UEGSC2SUIOpenEventNotify() : base(134) { }

	public override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// Two ints then two floats; the touch coordinates are sent as raw floats with no
		// conversion.
		os.marshal(event_type);
		os.marshal(event_id);
		os.marshal(touch_pos_x);
		os.marshal(touch_pos_y);
		return os;
	}
}

public class UEGSC2SQuickGoto : UEGSCmd
{
	public int  pay_type;
	public int  world_tid;
	public int  line_id;
	public float x;
	public float y;
	public float z;

	public UEGSC2SQuickGoto() : base(101) { }

	public override OctetsStreamLE Marshal()
	{
		// pay_type, world_tid and line_id come before the x, y, z position, which is sent as three
		// floats exactly as set.
		OctetsStreamLE os = base.Marshal();
		os.marshal(pay_type);
		os.marshal(world_tid);
		os.marshal(line_id);
		os.marshal(x);
		os.marshal(y);
		os.marshal(z);
		return os;
	}
}

/*愿疟司*/
public class UEGSC2SEngaged : UEGSCmd
{
	public long TargetId;
	
	public UEGSC2SEngaged(): base(135) {}
	
	/*get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// TargetId is written as a long.
		os.marshal(TargetId);
		return os;
	}
}

/*选择婚礼场景*/
public class UEGSC2SSelectWedding : UEGSCmd
{
	public int flag;		/*0选1定*/
	public int type;		/*WEDDING_TIER_1_WEDDING_TIER_5婚礼等*/
	public int index;		/*本服婚礼地图中的第n个*/

	public UEGSC2SSelectWedding(): base(136) {}

	/*get*/
	public	override OctetsStreamLE Marshal()
	{
		// flag, type and index are all ints and are written in that order.
		OctetsStreamLE os = base.Marshal();
		os.marshal(flag);
		os.marshal(type);
		os.marshal(index);
		return os;
	}
}

/*获取婚礼赠品*/
public class UEGSC2SGetMarried : UEGSCmd
{
	public long spouseId;
	
	public UEGSC2SGetMarried(): base(137) {}
	
	/*求*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// spouseId is written as a long.
		os.marshal(spouseId);
		return os;
	}
}

/*发送婚礼请帖*/
public class UEGSC2SSendInvitation : UEGSCmd
{
	public byte isFirst;		/*第一次为1，并且需要发送内容*/
	public byte wedding_index;		/*本服婚礼地图中的第n个*/
	public uint len;		/*内容长度*/
	public byte[] content;		/*非第一次为空*/

	public UEGSC2SSendInvitation(): base(138) {}

	/*求*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		os.marshal(isFirst);
		os.marshal(wedding_index);
		os.marshal(len);
		// content is passed to the byte-array overload in one call rather than byte by byte as in
		// the gift-card command, and len is written separately, so the caller keeps len and
		// content in agreement; what goes out for content depends on that overload.
		os.marshal(content);
		return os;
	}
}

/*商城刷新*/
public class UEGSC2SRefreshRandomStore : UEGSCmd
{
	public int store_id;		/*STORE_SPECIAL_STORE特殊商店STORE_RECOMMEND_STORE推荐商店STORE_HOT_STORE热卖商店*/

	public UEGSC2SRefreshRandomStore() : base(88) {}

	/*T get*/
	public	override OctetsStreamLE Marshal()
	{
		OctetsStreamLE os = base.Marshal();
		// store_id is a single int.
		os.marshal(store_id);
		return os;
	}
}


/*胯浇入表*/
public class UEGSC2SGOTOCouple : UEGSCmd
{
	/// <summary>
	/// No payload; the override returns the base stream unchanged.
	/// </summary>
	public UEGSC2SGOTOCouple() : base(139) {}
	
	/*t get*/
	public	override OctetsStreamLE Marshal()
	{
		return base.Marshal();
	}
}
#endregion UEGSCmd
