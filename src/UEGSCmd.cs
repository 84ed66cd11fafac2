/*
 * Defines the base for game-server commands that carry a 16-bit id, plus two factories that turn
 * an id into a new command object of the matching subclass. Marshal starts a new stream holding
 * only the id, and UnMarshal reads the id back as an unsigned short. Both methods are virtual, so
 * subclasses can override them. CreateC2SCmd covers client-to-server ids and CreateS2CCmd covers
 * server-to-client ids. The same number maps to unrelated types in each factory, so a caller must
 * pick the factory by message direction. An id with no case yields null, and the caller has to
 * check for that before using the result.
 */
using System;
using System.Runtime.CompilerServices;
using LANRAREL.Common;
using UnityEngine;

/// <summary>
/// Base command that holds only the id. Both factories return their subclasses typed as this base,
/// so callers reach subclass behaviour through the virtual Marshal and UnMarshal.
/// </summary>
public class UEGSCmd  {
    /// <summary>
    /// Message id, range 0 to 65535. It is public and writable, so UnMarshal or any caller can
    /// replace it after construction. The only constructor assigns it, so the initial 0 survives
    /// only when 0 is passed in.
    /// </summary>
    public UInt16 idCmd = 0;
    /// <summary>
    /// This is the only constructor, so every subclass must pass an id through it. The factories
    /// never set idCmd themselves, so the id a created object carries is whatever its subclass
    /// constructor hands in here.
    /// </summary>
    public UEGSCmd(UInt16 id){
        idCmd = id;
    }
	
    /// <summary>
    /// Serializes the id alone into a newly created stream. Each call allocates its own stream, so
    /// two calls never share buffer state. The value returned is whatever the stream's marshal call
    /// returns, and the method's declared type requires it to be an OctetsStreamLE.
    /// </summary>
    public virtual OctetsStreamLE Marshal(){
		OctetsStreamLE os = new OctetsStreamLE ();
        return os.marshal(idCmd);
    }

    /// <summary>
    /// Reads an unsigned short from the stream's current position and overwrites idCmd, mirroring
    /// Marshal, which writes the id first. The stream must be positioned at the id; otherwise this
    /// value and any field read after it would be misaligned.
    /// </summary>
    public virtual void UnMarshal(OctetsStreamLE os){
        idCmd = os.unmarshal_ushort ();
    }

    /// <summary>
    /// Example: an object with idCmd 9 gives "CMD:9". The subclass type is not included, so
    /// commands from the two factories with the same id print alike.
    /// </summary>
    public override string ToString ()
    {
        return "CMD:" + idCmd.ToString ();
    }

    /// <summary>
    /// Maps a client-to-server id to a new command instance. A new object is created on every call,
    /// so a caller can fill and send it without affecting any other instance. C# rejects repeated
    /// case labels in one switch, so each id here selects exactly one type.
    /// </summary>
    public static UEGSCmd CreateC2SCmd(UInt16 idCmd){
		// Stays null unless a case matches, and is then the value returned for the unknown id.
		UEGSCmd cmd = null;
		// The switch takes any UInt16 value without a range check; values without a case reach
		// default.
		switch (idCmd)
		{
			// Example: CreateC2SCmd(0) returns a UEGSC2SLogout, while CreateS2CCmd(0) returns a
			// UEGSS2CPlayerInfo.
			case 0:
				cmd = new UEGSC2SLogout();
				break;
			case 1:
				cmd = new UEGSC2SPlayerMove();
				break;
			case 2:
				cmd = new UEGSC2SSelectTarget();
				break;
			case 3:
				cmd = new UEGSC2SUnselect();
				break;
			case 4:
				cmd = new UEGSC2SBackTown();
				break;
			// Id 12 sits between 4 and 5. A switch matches by value, so case placement has no
			// effect on which type is returned.
			case 12:
				cmd = new UEGSC2STimeCheck();
				break;
			case 5:
				cmd = new UEGSC2SNPCSevHello();
				break;
			case 6:
				cmd = new UEGSC2SNPCSevGetContent();
				break;
			case 7:
				cmd = new UEGSC2SNPCSevServ();
				break;
			case 8:
				cmd = new UEGSC2SGetAllData();
				break;
			case 9:
				cmd = new UEGSC2SCastSkill();
				break;
			// Ids 10 and 11 both create UEDebugCmdSend. The factory does not pass the requested id
			// to it, so the created object cannot tell whether 10 or 11 was asked for.
			case 10:
				cmd = new UEDebugCmdSend();
				break;
			case 11:
				cmd = new UEDebugCmdSend();
				break;
			case 13:
				cmd = new UEGSC2SStopCharge();
				break;
			case 14:
				cmd = new UEGSC2SQueryObjectInfo();
				break;
			// Id 100 is placed among the low ids; the rest of the 100 to 139 range is listed
			// further down.
			case 100:
				cmd = new UEGSC2SCureFriendPlayer();
				break;
			case 15:
				cmd = new UEGSC2SMoveItem();
				break;
			case 16:
				cmd = new UEGSC2SSwapItem();
				break;
			case 17:
				cmd = new UEGSC2SMoveMultiItem();
				break;
			case 18:
				cmd = new UEGSC2SSortInventory();
				break;
			case 19:
				cmd = new UEGSC2SGetInventoryData();
				break;
			case 20:
				cmd = new UEGSC2SGetItemInfo();
				break;
			case 21:
				cmd = new UEGSC2SGetItemInfoList();
				break;
			// There is no case for 22, so CreateC2SCmd(22) falls to default and returns null. Ids
			// 27 and 28 likewise have no case.
			case 23:
				cmd = new UEGSC2SDestroyItem();
				break;
			case 29:
				cmd = new UEGSC2SSetInventorySize();
				break;
			case 30:
				cmd = new UEGSC2SGetElsePlayerEquip();
				break;
			case 31:
				cmd = new UEGSC2SItemToMoney();
				break;
			case 32:
				cmd = new UEGSC2SGatherMatter();
				break;
			case 33:
				cmd = new UEGSC2SGetExtProp();
				break;
			case 34:
				cmd = new UEGSC2SPathMoveSegEnd();
				break;
			case 35:
				cmd = new UEGSC2SPathMoveCheckPoint();
				break;
			case 36:
				cmd = new UEGSC2SPathMoveQTE();
				break;
			case 40:
				cmd = new UEGSC2SCreateInstance();
				break;
			case 41:
				cmd = new UEGSC2SLeaveInstance();
				break;
			case 42:
				cmd = new UEGSC2SQueryInstancePlayer();
				break;
			case 43:
				cmd = new UEGSC2SInstanceCreateAck();
				break;
			// 68 appears ahead of 46 here. Ids 44, 45 and 47 have no case and return null.
			case 68:
				cmd = new UEGSC2SPlayerSwitchSkin();
				break;
			case 46:
				cmd = new UEGSC2SWipeout();
				break;
			case 48:
				cmd = new UEGSC2SPayAddVital();
				break;
			case 49:
				cmd = new UEGSC2SGetPlayerEquipDetail();
				break;
			case 50:
				cmd = new UEGSC2SLearnSkill();
				break;
			case 51:
				cmd = new UEGSC2SBatchLearnSkill();
				break;
			case 52:
				cmd = new UEGSC2SActivateRuneSkill();
				break;
			case 53:
				cmd = new UEGSC2SSwitchBrnach();
				break;
			case 54:
				cmd = new UEGSC2SResetInstanceTimes();
				break;
			case 55:
				cmd = new UEGSC2STaskNotify();
				break;
			// Id 26 appears far from 25; matching by value makes its position irrelevant.
			case 26:
				cmd = new UEGSC2SReinforce();
				break;
			case 56:
				cmd = new UEGSC2SResurrect();
				break;
			case 57:
				cmd = new UEGSC2SRename();
				break;
			case 37:
				cmd = new UEGSC2STransport();
				break;
			case 103:
				cmd = new UEGSC2SPlayerUnlockServantShape();
				break;
			case 58:
				cmd = new UEGSC2SMailOP();
				break;
			case 59:
				cmd = new UEGSC2SClearFatigue();
				break;
			case 107:
				cmd = new UEGSC2SMountUnlock();
				break;
			case 110:
				cmd = new UEGSC2SMountRide();
				break;
			case 108:
				cmd = new UEGSC2SMountUpgrade();
				break;
			case 109:
				cmd = new UEGSC2SMountBreak();
				break;
			case 106:
				cmd = new UEGSC2SServantUpgrade();
				break;
			case 104:
				cmd = new UEGSC2SSummonServant();
				break;
			case 105:
				cmd = new UEGSC2SSummonLocationUnlock();
				break;
			case 102:
				cmd = new UEGSC2SPlayerFeedServant();
				break;
			case 39:
				cmd = new UEGSC2SLuckyDraw();
				break;
			case 38:
				cmd = new UEGSC2SQueryLuckyDrawData();
				break;
			case 24:
				cmd = new UEGSC2SComposeEquip();
				break;
			case 25:
				cmd = new UEGSC2SDecomposeEquip();
				break;
			case 61:
				cmd = new UEGSC2SGetMidasInfo();
				break;
			case 62:
				cmd = new UEGSC2SPlayerMidas();
				break;
			case 63:
				cmd = new UEGSC2SLeagueOP();
				break;
			case 64:
				cmd = new UEGSC2SBindPlayerInvite();
				break;
			case 65:
				cmd = new UEGSC2SBindPlayerInviteRe();
				break;
			case 66:
				cmd = new UEGSC2SBindPlayerCancel();
				break;
			case 111:
				cmd = new UEGSC2SSetPVPModel();
				break;
			case 112:
				cmd = new UEGSC2SQueryPvpLadderData();
				break;
			case 113:
				cmd = new UEGSC2SQueryPortraitInfo();
				break;
			case 67:
				cmd = new UEGSC2SPlayerUnlockSkin();
				break;
			case 69:
				cmd = new UEGSC2SPlayerUnlockEffectLv();
				break;
			case 70:
				cmd = new UEGSC2SPlayerSwitchEffectLv();
				break;
			case 71:
				cmd = new UEGSC2SFastShopping();
				break;
			case 114:
				cmd = new UEGSC2SEnterPVPLadderCombat();
				break;
			case 115:
				cmd = new UEGSC2SPlayerLeaveOfflineArena();
				break;
			case 116:
				cmd = new UEGSC2SPlayerChargePvpladderCount();
				break;
			case 60:
				cmd = new UEGSC2SAuctionOP();
				break;
			case 117:
				cmd = new UEGSC2SMountTimeLimitActive();
				break;
			case 118:
				cmd = new UEGSC2SWingUnlock();
				break;
			case 119:
				cmd = new UEGSC2SWingTrain();
				break;
			case 120:
				cmd = new UEGSC2SWingUpgrade();
				break;
			case 121:
				cmd = new UEGSC2SPlayerWing();
				break;
			case 122:
				cmd = new UEGSC2SWingTimeLimitActive();
				break;
			case 72:
				cmd = new UEGSC2SAcceptActivityAward();
				break;
			case 123:
				cmd = new UEGSC2SPlayerExchange();
				break;
			case 73:
				cmd = new UEGSC2STitleSelect();
				break;
			case 74:
				cmd = new UEGSC2STitleView();
				break;
			case 75:
				cmd = new UEGSC2SPayArenaTicket();
				break;
			case 124:
				cmd = new UEGSC2SLeagueDinnerDonate();
				break;
			case 76:
				cmd = new UEGSC2SResetArenaRecord();
				break;
			case 77:
				cmd = new UEGSC2SGemInlay();
				break;
			case 78:
				cmd = new UEGSC2SGemUnlay();
				break;
			case 79:
				cmd = new UEGSC2SGemCompose();
				break;
			case 80:
				cmd = new UEGSC2SUseGiftCard();
				break;
			// 970 is the largest id this factory handles and still fits UInt16. Ids from 140 to
			// 969 have no case and yield null.
			case 970:
				cmd = new UEGSC2SLeagueRename();
				break;
			case 125:
				cmd = new UEGSC2SRefineEquip();
				break;
			case 126:
				cmd = new UEGSC2SSendFlowers();
				break;
			// 82 is listed among the 120s. Ids 81 and 83 have no case, and neither do 89 to 99.
			case 82:
				cmd = new UEGSC2SBuyVipGift();
				break;
			case 127:
				cmd = new UEGSC2SGainCompensateExp();
				break;
			case 128:
				cmd = new UEGSC2SResetPKValue();
				break;
			case 129:
				cmd = new UEGSC2SActiveServantSkill();
				break;
			case 131:
				cmd = new UEGSC2SGETBATTLEINFO();
				break;
			case 133:
				cmd = new UEGSC2SBindItem(); 
				break;
			case 130:
				cmd = new UEGSC2SGetLeagueKillerTopList();
				break;
			case 84:
				cmd = new UEGSC2SBindSpreadCode();
				break;
			case 85:
				cmd = new UEGSC2SGetSacrificeData();
				break;
			case 86:
				cmd = new UEGSC2SSacrifice();
				break;
			case 87:
				cmd = new UEGSC2SReleaseSacrificeHelpInfo();
				break;
			case 132:
				cmd = new UEGSC2SSwitchBloodSKill();
				break;
			case 134:
				cmd = new UEGSC2SUIOpenEventNotify();
				break;
			case 101:
				cmd = new UEGSC2SQuickGoto();
				break;
			case 135:
				cmd = new UEGSC2SEngaged();
				break;
			case 136:
				cmd = new UEGSC2SSelectWedding();
				break;
			case 137:
				cmd = new UEGSC2SGetMarried();
				break;
			case 138:
				cmd = new UEGSC2SSendInvitation();
				break;
			case 88:
				cmd = new UEGSC2SRefreshRandomStore();
				break;
			case 139:
				cmd = new UEGSC2SGOTOCouple();
				break;
			// Any id without a case, including every value above 970, leaves cmd null.
			default:
				break;
		}

		// May return null. Calling Marshal or UnMarshal on the result without a check would throw
		// a NullReferenceException.
		return cmd;
	}

	/// <summary>
	/// Maps a server-to-client id to a new command instance, in the same way as CreateC2SCmd but
	/// with its own numbering. Ids run up to 262, with gaps.
	/// </summary>
	public static UEGSCmd CreateS2CCmd(UInt16 idCmd){
		// Null until a case matches; an unmatched id returns it unchanged.
		UEGSCmd cmd = null;
		// Each id appears once in this switch as well. A value present in both factories means
		// unrelated things: for example, 9 is UEGSC2SCastSkill in the client factory and
		// UEGSS2CNotifyHostPos here.
		switch (idCmd)
		{
			case 0:
				cmd = new UEGSS2CPlayerInfo();
				break;
			case 2:
				cmd = new UEGSS2CPlayerInfoList();
				break;
			case 1:
				cmd = new UEGSS2CWorldStatus();
				break;
			case 3:
				cmd = new UEGSS2CSelfInfo();
				break;
			case 4:
				cmd = new UEGSS2CNPCInfoList();
				break;
			case 5:
				cmd = new UEGSS2CMatterInfoList();
				break;
			case 6:
				cmd = new UEGSS2CNPCEnterSlice();
				break;
			case 7:
				cmd = new UEGSS2CPlayerEnterSlice();
				break;
			case 8:
				cmd = new UEGSS2CLeaveSlice();
				break;
			case 9:
				cmd = new UEGSS2CNotifyHostPos();
				break;
			case 10:
				cmd = new UEGSS2CObjectMove();
				break;
			case 11:
				cmd = new UEGSS2CNPCEnterWorld();
				break;
			case 12:
				cmd = new UEGSS2CPlayerEnterWorld();
				break;
			case 13:
				cmd = new UEGSS2CMatterEnterWorld();
				break;
			case 14:
				cmd = new UEGSS2CObjectLeaveWorld();
				break;
			case 15:
				cmd = new UEGSS2CNPCDied();
				break;
			case 16:
				cmd = new UEGSS2CObjectDisappear();
				break;
			case 17:
				cmd = new UEGSS2CObjectStartAttack();
				break;
			case 18:
				cmd = new UEGSS2CHostStopAttack();
				break;
			case 19:
				cmd = new UEGSS2CAggressiveNotify();
				break;
			case 20:
				cmd = new UEGSS2CErrorMessage();
				break;
			case 21:
				cmd = new UEGSS2CPlayerEquipmentHide();
				break;
			case 22:
				cmd = new UEGSS2CPlayerDied();
				break;
			case 23:
				cmd = new UEGSS2CHostDied();
				break;
			case 24:
				cmd = new UEGSS2CPlayerRevive();
				break;
			case 25:
				cmd = new UEGSS2CMatterPickup();
				break;
			case 26:
				cmd = new UEGSS2CObjectSneak();
				break;
			// 78 and 79 appear between 26 and 27; the order of cases does not matter.
			case 78:
				cmd = new UEGSS2CPickupMoney();
				break;
			case 79:
				cmd = new UEGSS2CPickupItem();
				break;
			case 27:
				cmd = new UEGSS2CPlayerInfo0();
				break;
			case 28:
				cmd = new UEGSS2CNPCInfo0();
				break;
			case 29:
				cmd = new UEGSS2COutofSightList();
				break;
			case 30:
				cmd = new UEGSS2CObjectStopMove();
				break;
			case 31:
				cmd = new UEGSS2CReceiveExp();
				break;
			case 33:
				cmd = new UEGSS2CLevelUp();
				break;
			case 34:
				cmd = new UEGSS2CSelfInfo0();
				break;
			case 35:
				cmd = new UEGSS2CUnselect();
				break;
			case 36:
				cmd = new UEGSS2CSelectTarget();
				break;
			case 37:
				cmd = new UEGSS2COwnExtProp();
				break;
			case 38:
				cmd = new UEGSS2CObjectChangeShape();
				break;
			case 42:
				cmd = new UEGSS2CObjPerformSkill();
				break;
			case 45:
				cmd = new UEGSS2CObjBeAttacked();
				break;
			case 40:
				cmd = new UEGSS2CHostSkillData();
				break;
			case 41:
				cmd = new UEGSS2CHostLearnSkill();
				break;
			case 44:
				cmd = new UEGSS2CStopSkill();
				break;
			case 39:
				cmd = new UEGSS2CServerTimeStamp();
				break;
			case 43:
				cmd = new UEGSS2CInterruptSkill();
				break;
			case 47:
				cmd = new UEGSS2CSkillMoveNotify();
				break;
			case 53:
				cmd = new UEGSS2CCoolDownData();
				break;
			case 54:
				cmd = new UEGSS2CSetCoolDown();
				break;
			case 55:
				cmd = new UEGSS2CSubObjInfoList();
				break;
			case 57:
				cmd = new UEGSS2CSubObjEnterWorld();
				break;
			case 56:
				cmd = new UEGSS2CSubObjEnterSlice();
				break;
			case 48:
				cmd = new UEGSS2CSkillCastError();
				break;
			case 58:
				cmd = new UEGSS2CHostNotifySeal();
				break;
			case 59:
				cmd = new UEGSS2CHostDispelSeal();
				break;
			case 60:
				cmd = new UEGSS2CObjetSealChange();
				break;
			case 61:
				cmd = new UEGSS2CUpdateBuffVisualState();
				break;
			// There is no case for 62, so that id returns null. Ids 66, 68 and 69 are also absent.
			case 63:
				cmd = new UEGSS2CNpcInfoChange();
				break;
			case 64:
				cmd = new UEGSS2CNpcInfoChange2();
				break;
			case 65:
				cmd = new UEGSS2CNpcStrongFactorChange();
				break;
			// 143 and 144 are listed between 65 and 200; values in that span that lack a case
			// still return null.
			case 143:
				cmd = new UEGSS2CHostEnterSanctuary();
				break;
			case 144:
				cmd = new UEGSS2CHostLeaveSanctuary();
				break;
			case 200:
				cmd = new UEGSS2CPlayerCureStart();
				break;
			case 201:
				cmd = new UEGSS2CPlayerCureStop();
				break;
			case 205:
				cmd = new UEGSS2CPlayerEnterSpecState();
				break;
			case 67:
				cmd = new UEGSS2CUpdateSelfSpeed();
				break;
			case 206:
				cmd = new UEGSS2CPlayerLeaveSpecState();
				break;
			case 49:
				cmd = new UEGSS2CSubObjTakeEffect();
				break;
			case 70:
				cmd = new UEGSS2CMoveItem();
				break;
			case 77:
				cmd = new UEGSS2CObtainItem();
				break;
			case 71:
				cmd = new UEGSS2CSwapItem();
				break;
			case 72:
				cmd = new UEGSS2CMoveMultiItem();
				break;
			case 74:
				cmd = new UEGSS2CSortInventory();
				break;
			case 73:
				cmd = new UEGSS2CSelfItemInfo();
				break;
			case 75:
				cmd = new UEGSS2CSelfInventoryData();
				break;
			case 76:
				cmd = new UEGSS2CSelfInventoryDetailData();
				break;
			case 86:
				cmd = new UEGSS2CUnlockInventorySlot();
				break;
			case 87:
				cmd = new UEGSS2CPlayerEquipDetail();
				break;
			case 88:
				cmd = new UEGSS2CEquipData();
				break;
			case 89:
				cmd = new UEGSS2CEquipInfoChanged();
				break;
			case 90:
				cmd = new UEGSS2CPlayerChangeInventorySize();
				break;
			// 84 and 85 are listed after 90. Ids 80 to 83 have no case.
			case 84:
				cmd = new UEGSS2CSpendMoney();
				break;
			case 85:
				cmd = new UEGSS2CPlayerDropItem();
				break;
			case 91:
				cmd = new UEGSS2CPlayerGatherOpStart();
				break;
			case 92:
				cmd = new UEGSS2CPlayerGatherOpStop();
				break;
			case 93:
				cmd = new UEGSS2CPlayerGatherEnd();
				break;
			case 94:
				cmd = new UEGSS2CMineStatusNotify();
				break;
			case 95:
				cmd = new UEGSS2CDynRegionInfo();
				break;
			case 96:
				cmd = new UEGSS2CDynRegionChgInfo();
				break;
			case 97:
				cmd = new UEGSS2CPlayerPathmoveStart();
				break;
			case 98:
				cmd = new UEGSS2CPlayerPathmoveSegmentEnd();
				break;
			case 99:
				cmd = new UEGSS2CPlayerPathmoveCorrect();
				break;
			case 50:
				cmd = new UEGSS2CObjectBuffNotify();
				break;
			case 51:
				cmd = new UEGSS2CObjectBuffTakeEffect();
				break;
			case 52:
				cmd = new UEGSS2CPlayerExtraSkill();
				break;
			case 202:
				cmd = new UEGSS2CObjectFightBubbleNotify();
				break;
			case 203:
				cmd = new UEGSS2CBossBreakNotify();
				break;
			case 100:
				cmd = new UEGSS2CInstanceCreateResult();
				break;
			case 101:
				cmd = new UEGSS2CInstanceCreateAsk();
				break;
			case 102:
				cmd = new UEGSS2CInstanceCreateNotify();
				break;
			case 103:
				cmd = new UEGSS2CInstanceEnterResult();
				break;
			case 104:
				cmd = new UEGSS2CInstanceLeaveTimeNotify();
				break;
			case 105:
				cmd = new UEGSS2CInstanceAward();
				break;
			case 106:
				cmd = new UEGSS2CInstanceEnterFirstTime();
				break;
			case 107:
				cmd = new UEGSS2CPlayerInstanceInfo();
				break;
			case 108:
				cmd = new UEGSS2CInstanceGrade();
				break;
			case 109:
				cmd = new UEGSS2CPlayerInstanceGradesData();
				break;
			case 110:
				cmd = new UEGSS2CPlayerInstanceTimesData();
				break;
			case 111:
				cmd = new UEGSS2CInstanceWipeoutRe();
				break;
			// 46 is placed after 111, filling the gap between 45 and 47 from this later position.
			case 46:
				cmd = new UEGSS2CObjectBeHurt();
				break;
			case 204:
				cmd = new UEGSS2CPlayerQTENotify();
				break;
			case 207:
				cmd = new UEGSS2CPlayerSkinData();
				break;
			case 208:
				cmd = new UEGSS2CPlayerUnlockSkin();
				break;
			case 209:
				cmd = new UEGSS2CPlayerSwitchSkinRe();
				break;
			case 115:
				cmd = new UEGSS2CTaskList();
				break;
			case 117:
				cmd = new UEGSS2CTaskDeliverExp();
				break;
			case 118:
				cmd = new UEGSS2CDeliverMoney();
				break;
			case 119:
				cmd = new UEGSS2CTaskDeliverReputation();
				break;
			case 116:
				cmd = new UEGSS2CTaskVARData();
				break;
			case 120:
				cmd = new UEGSS2CBatchLearnSkillRe();
				break;
			case 121:
				cmd = new UEGSS2CActivateRuneSkillRe();
				break;
			case 122:
				cmd = new UEGSS2CSwitchBranchRe();
				break;
			case 123:
				cmd = new UEGSS2CBranchData();
				break;
			case 124:
				cmd = new UEGSS2CHostBindCash();
				break;
			case 220:
				cmd = new UEGSS2CGetOwnbindCash();
				break;
			case 125:
				cmd = new UEGSS2CHostCash();
				break;
			// 112 is listed here. Ids 113 and 114 have no case and return null.
			case 112:
				cmd = new UEGSS2CPlayerInTeam();
				break;
			case 127:
				cmd = new UEGSS2CPlayerReinforceResult();
				break;
			case 128:
				cmd = new UEGSS2CPlayerRename();
				break;
			case 126:
				cmd = new UEGSS2CGetHostMoney();
				break;
			// 32 fills the gap between 31 and 33 from this later position.
			case 32:
				cmd = new UEGSS2CHostExp();
				break;
			case 137:
				cmd = new UEGSS2CPlayerAchievementPoint();
				break;
			case 210:
				cmd = new UEGSS2CPlayerChangeServantShape();
				break;
			case 129:
				cmd = new UEGSS2CPlayerFightValue();
				break;
			case 130:
				cmd = new UEGSS2CPlayerBroadFightValue();
				break;
			case 211:
				cmd = new UEGSS2CServantData();
				break;
			case 212:
				cmd = new UEGSS2CServantInfoChange();
				break;
			case 213:
				cmd = new UEGSS2CServantGainExp();
				break;
			case 214:
				cmd = new UEGSS2CServantPayback();
				break;
			case 215:
				cmd = new UEGSS2CServantUnlockSummonLocationRe();
				break;
			case 216:
				cmd = new UEGSS2CServantSummonRe();
				break;
			case 217:
				cmd = new UEGSS2CServantUpgradeRe();
				break;
			case 218:
				cmd = new UEGSS2CServantUnlockShape();
				break;
			case 138:
				cmd = new UEGSS2CPlayerReputation();
				break;
			case 139:
				cmd = new UEGSS2CPlayerReputationChange();
				break;
			// There is no case for 140, so it returns null even though 139 and 141 are handled.
			case 141:
				cmd = new UEGSS2CAccountReputation();
				break;
			case 142:
				cmd = new UEGSS2CAccountReputationChange();
				break;
			case 222:
				cmd = new UEGSS2CVitalInfo();
				break;
			case 225:
				cmd = new UEGSS2CMountInfo();
				break;
			// 258 is listed next to 225. Ids 224 and 229 have no case.
			case 258:
				cmd = new UEGSS2CMountUnlock();
				break;
			case 226:
				cmd = new UEGSS2CMountUpgrade();
				break;
			case 227:
				cmd = new UEGSS2CMountBreak();
				break;
			case 228:
				cmd = new UEGSS2CMountRide();
				break;
			case 145:
				cmd = new UEGSS2CLuckyDrawData();
				break;
			case 146:
				cmd = new UEGSS2CLuckyDrawResult();
				break;
			case 147:
				cmd = new UEGSS2CEquipCompose();
				break;
			case 148:
				cmd = new UEGSS2CEquipDecompose();
				break;
			case 230:
				cmd = new UEGSS2CMidasInfo();
				break;
			case 231:
				cmd = new UEGSS2CMidasGetMoney();
				break;
			case 223:
				cmd = new UEGSS2CVIPInfo();
				break;
			case 232:
				cmd = new UEGSS2CPlayerBindInvite();
				break;
			case 233:
				cmd = new UEGSS2CPlayerBindInviteRe();
				break;
			case 234:
				cmd = new UEGSS2CPlayerBindStart();
				break;
			case 235:
				cmd = new UEGSS2CPlayerBindStop();
				break;
			case 236:
				cmd = new UEGSS2CPlayerSetForceAttackRe();
				break;
			case 237:
				cmd = new UEGSS2CPlayerInvaderState();
				break;
			case 238:
				cmd = new UEGSS2CPvpLadderChallengeData();
				break;
			case 149:
				cmd = new UEGSS2CHostResurrectInfo();
				break;
			case 239:
				cmd = new UEGSS2CPlayerPortraitInfo();
				break;
			case 150:
				cmd = new UEGSS2CPlayerUnlockEffectLVLRe();
				break;
			case 151:
				cmd = new UEGSS2CPlayerSwitchEffectLVLRe();
				break;
			case 240:
				cmd = new UEGSS2CPvpladderCombatOpen();
				break;
			case 241:
				cmd = new UEGSS2CPvpladderChallengeAward();
				break;
			case 131:
				cmd = new UEGSS2CPK_LEVEL_NOTIFY();
				break;
			case 132:
				cmd = new UEGSS2CPK_VALUE_NOTIFY();
				break;
			case 152:
				cmd = new UEGSS2CENABLE_FREE_PVP_MODE();
				break;
			case 153:
				cmd = new UEGSS2CInstanceEVATimeOut();
				break;
			case 154:
				cmd = new UEGSS2CFastShoppingRE();
				break;
			case 242:
				cmd = new UEGSS2CLeagueInfoNotify();
				break;
			case 156:
				cmd = new UEGSS2CArenaResult();
				break;
			case 155:
				cmd = new UEGSS2CArenaStart();
				break;
			case 157:
				cmd = new UEGSS2CItemToMoney();
				break;
			case 158:
				cmd = new UEGSS2CCameraCtrlStart();
				break;
			case 159:
				cmd = new UEGSS2CTransport_RE();
				break;
			case 244:
				cmd = new UEGSS2CMount_Time_Limit_Active();
				break;
			case 251:
				cmd = new UEGSS2CPlayerExtProp();
				break;
			case 252:
				cmd = new UEGSS2CPlayerInfoForObserve();
				break;
			case 161:
				cmd = new UEGSS2CFatigueInfo();
				break;
			case 245:
				cmd = new UEGSS2CWingInfo();
				break;
			case 246:
				cmd = new UEGSS2CWingTrain_Re();
				break;
			case 247:
				cmd = new UEGSS2CWingUpgrade_Re();
				break;
			case 249:
				cmd = new UEGSS2CWing_Time_Limit_Active();
				break;
			case 248:
				cmd = new UEGSS2CPlayerWing();
				break;
			case 160:
				cmd = new UEGSS2CActivityAwardInfo();
				break;
			case 250:
				cmd = new UEGSS2CLongCoolDown();
				break;
			case 253:
				cmd = new UEGSS2CSetLongCoolDown();
				break;
			case 133:
				cmd = new UEGSS2CTitleList();
				break;
			case 134:
				cmd = new UEGSS2CPlayerAddTitle();
				break;
			case 135:
				cmd = new UEGSS2CPlayerDelTitle();
				break;
			case 136:
				cmd = new UEGSS2CPlayerChangeTitle();
				break;
			case 163:
				cmd = new UEGSS2CLeagueFreeWarInfo();
				break;
			case 164:
				cmd = new UEGSS2CLeagueFreeWarResult();
				break;
			case 167:
				cmd = new UEGSS2CLEAGUE_ACTIVITY_EXP();
				break;
			case 165:
				cmd = new UEGSS2CLEAGUE_FREEWAR_SELF();
				break;
			case 243:
				cmd = new UEGSS2CScenePKMask();
				break;
			case 162:
				cmd = new UEGSS2CArenaInfo();
				break;
			case 168:
				cmd = new UEGSS2CLeagueDinnerInfo();
				break;
			case 166:
				cmd = new UEGSS2CInstanceBattleInfo();
				break;
			// 254 has no case, though 253 and 255 do.
			case 255:
				cmd = new UEGSS2CGemInlayResult();
				break;
			case 256:
				cmd = new UEGSS2CGemRemoveResult();
				break;
			case 257:
				cmd = new UEGSS2CGemComposeResult();
				break;
			case 169:
				cmd = new UEGSS2CPlayerBeHealed();
				break;
			case 170:
				cmd = new UEGSS2CNotifyHealer();
				break;
			case 171:
				cmd = new UEGSS2CObjectIsInvalid();
				break;
			case 259:
				cmd = new UEGSS2CRefineResult();
				break;
			case 221:
				cmd = new UEGSS2CSceneVarUpdate();
				break;
			case 260:
				cmd = new UEGSS2CReceiveFlowers();
				break;
			case 261:
				cmd = new UEGSS2CCompensateExpInfo();
				break;
			// 173 has no case, so it returns null between the handled 172 and 174.
			case 172:
				cmd = new UEGSS2CAcceptChargeAwardResult();
				break;
			case 174:
				cmd = new UEGSS2CBattleBriefInfo();
				break;
			case 175:
				cmd = new UEGSS2CBattleStart();
				break;
			case 176:
				cmd = new UEGSS2CBattleResult();
				break;
			case 177:
				cmd = new UEGSS2CLeagueKillerTopList();
				break;
			case 182:
				cmd = new UEGSS2CLeagueBossActivityInfo();
				break;
			case 183:
				cmd = new UEGSS2CLeagueBossActivityResult();
				break;
			case 180:
				cmd = new UEGSS2CChaosWarStart();
				break;
			case 181:
				cmd = new UEGSS2CChaosWarResult();
				break;
			case 178:
				// 178 and 179 follow 181 in the list; position has no effect.
				cmd = new UEGSS2CSacrifiteData();
				break;
			case 179:
				cmd = new UEGSS2CSacrifiteRe();
				break;
			case 184:
				cmd = new UEGSS2CChaosWarInfo();
				break;
			case 262:
				cmd = new UEGSS2CSpareBloodSkills();
				break;
			case 185:
				cmd = new UEGSS2CPlayerCruiseStart();
				break;
			case 186:
				cmd = new UEGSS2CPlayerCruisePos();
				break;
			case 187:
				cmd = new UEGSS2CPlayerCruiseEnd();
				break;
			case 188:
				cmd = new UEGSS2CRandomStoreData();
				break;
			case 189:
				cmd = new UEGSS2CArenaKillInfo();
				break;
			// 190 is the last case below 200. Ids 191 to 199 have no case.
			case 190:
				cmd = new UEGSS2CBattleKillInfo();
				break;
			// An unknown id, such as 140, 173 or any value above 262, leaves cmd null.
			default:
				break;
		}

		// Returns null for an unmatched id, so a receiver must check before unmarshalling;
		// otherwise the call on the result throws.
		return cmd;
	}
}
