/*
 * Builds client-to-server game commands and sends them. Most methods ask UEGSCmd.CreateC2SCmd for
 * a message by numeric id and cast it to the matching message type. They then fill its fields from
 * the arguments, often with narrowing casts, and pass it to SendGSCmd, which hands it to the
 * current session or drops it when there is none. Some calls go to the UEC2SCmdCache singleton
 * instead. Mail, league, auction and wedding requests are built as LANRAREL protocol objects,
 * marshalled into bytes and wrapped in an envelope command, while inventory moves and swaps freeze
 * the affected slots in the host pack set before sending.
 */
using UnityEngine;
using System.Collections.Generic;
using BelraVex;
using LANRAREL.Common;
using LANRAREL;

/// <summary>
/// Static facade with no fields of its own, so every call builds a fresh command object; the only
/// shared state it touches is reached through UEGlobal and the cache singleton.
/// </summary>
public class UEC2SCmd
{
    /// <summary>
    /// Every cache-backed wrapper in this class goes through this accessor, so they all work on the
    /// one instance that UEC2SCmdCache.GetInstance returns.
    /// </summary>
    public static UEC2SCmdCache GetCmdCache()
    {
        return UEC2SCmdCache.GetInstance();
    }

    /// <summary>
    /// Single exit point for the commands built here. When UEGlobal has no session the command is
    /// dropped with no error and nothing is stored, so callers cannot tell whether it went out.
    /// </summary>
    public static void SendGSCmd(UEGSCmd gsCmd)
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
            session.SendGameData(gsCmd);
    }

    /// <summary>
    /// Payload of debug command 10 is the type as a ushort followed by each int parameter in array
    /// order; for example, type 5 with {7, 9} marshals 5, 7, 9. A null array sends nothing, while
    /// an empty array still sends the type alone.
    /// </summary>
    public static void CmdDebugGSCmd(int type, int[] pLst)
    {
        if (pLst == null)
            return;
        
        // The `as` cast yields null if the factory returns a different type for this id, and the
        // next field access would then throw. The id and the cast type must stay paired here and
        // in every CreateC2SCmd call below.
        UEDebugCmdSend cmd = UEGSCmd.CreateC2SCmd(10) as UEDebugCmdSend;
        cmd.actualData.marshal((ushort)type);
        for (int i = 0; i < pLst.Length; ++i)
        {
            int param = pLst[i];
            cmd.actualData.marshal(param);
        }
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Uses command id 11 and writes 11 again as the leading ushort, then the caller's type
    /// narrowed to a short, then the encoded bytes.
    /// </summary>
    public static void CmdDebugDelCmd(int type, byte[] encoded)
    {
        UEDebugCmdSend cmd=UEGSCmd.CreateC2SCmd(11) as UEDebugCmdSend;
        cmd.actualData.marshal((ushort)11);
        cmd.actualData.marshal((short)type);
        cmd.actualData.marshal(encoded);

        SendGSCmd(cmd);
    }

    /// <summary>
    /// Reuses the id-10 debug message of CmdDebugGSCmd. After the ushort type, each character of
    /// the text is marshalled on its own as a char, so the receiver gets the text one char at a
    /// time.
    /// </summary>
    public static void CmdDebugRawCmd(int type, string rawcmd)
    {
        UEDebugCmdSend cmd = UEGSCmd.CreateC2SCmd(10) as UEDebugCmdSend;
        cmd.actualData.marshal((ushort)type);
        char[] msg = rawcmd.ToCharArray();
        for (int i = 0; i < msg.Length; i++ )
        {
            cmd.actualData.marshal(msg[i]);
        }
        SendGSCmd(cmd);
    }

    /// <summary>
    /// The logout type travels as a ushort, so only values 0–65535 arrive unchanged.
    /// </summary>
    public static void CmdLogout(int type)
    {
        UEGSC2SLogout cmd = UEGSCmd.CreateC2SCmd(0) as UEGSC2SLogout;
        cmd.logoutType = (ushort)type;
        SendGSCmd(cmd); 
    }

    /// <summary>
    /// The current world's instance id is filled in only when a world exists; otherwise the field
    /// keeps whatever the factory gave it.
    /// </summary>
    public static void CmdPlayerMove(Vector3 pos, Vector3 faceDir,uint time,float speed,ushort flags)
    {
        UEGSC2SPlayerMove cmd = UEGSCmd.CreateC2SCmd(1) as UEGSC2SPlayerMove;

        UEWorld world = UEGlobal.GetCurWorld();
        if(world != null)
            cmd.instanceID = world.InstanceID;

        cmd.pos = pos;
        // Speed goes through UEMathUtil.FloatToFix8 before it is stored.
        cmd.speed = UEMathUtil.FloatToFix8(speed);
        cmd.flags = flags;
        // use_time keeps only the low 16 bits of time; for example, 70000 becomes 70000 − 65536 =
        // 4464.
        cmd.use_time =(ushort)time;
        // Only the x and z of faceDir reach CompressDirH, so any vertical part of the direction is
        // dropped.
        cmd.face_dir = UEMathUtil.CompressDirH(faceDir.x, faceDir.z);
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Selection goes through the cache, and the cache's boolean result is returned to the caller
    /// unchanged.
    /// </summary>
    public static bool CmdSelectTarget(long idTarget)
    {
        return GetCmdCache().CmdSelectTarget(idTarget);
    }

    public static void CmdUnselect()
    {
        // Carries no fields, so the command id alone tells the server what is asked; the back-town
        // and time-check commands below work the same way.
        UEGSC2SUnselect cmd = UEGSCmd.CreateC2SCmd(3) as UEGSC2SUnselect;
        SendGSCmd(cmd);
    }
    
    public static void CmdBackTown()
    {
        UEGSC2SBackTown cmd = UEGSCmd.CreateC2SCmd(4) as UEGSC2SBackTown;
        SendGSCmd(cmd);
    }

    public static void CmdTimeCheck()
    {
        UEGSC2STimeCheck cmd = UEGSCmd.CreateC2SCmd(12) as UEGSC2STimeCheck;
        SendGSCmd(cmd);
    }

	/// <summary>
	/// NPC service commands use ids 5, 6 and 7: this one names the NPC, the next asks for a
	/// service's content by id, and the third sends a service object back.
	/// </summary>
	public static void CmdNPCSevHello(long idNPC)
	{
		UEGSC2SNPCSevHello cmd = UEGSCmd.CreateC2SCmd(5) as UEGSC2SNPCSevHello;
		cmd.idNPC = idNPC;
		SendGSCmd(cmd);
	}

	public static void CmdNPCSevGetContent(ushort sev)
	{
        UEGSC2SNPCSevGetContent cmd = UEGSCmd.CreateC2SCmd(6) as UEGSC2SNPCSevGetContent;        
        cmd.idService = sev;
		SendGSCmd(cmd);
	}

	public static void CmdNPCSerServe(UENPCSev content)
	{
        // The service object is assigned by reference, not rebuilt.
        UEGSC2SNPCSevServ cmd = UEGSCmd.CreateC2SCmd(7) as UEGSC2SNPCSevServ;       
        cmd.npcSev = content;
		SendGSCmd(cmd);		
	}

    /// <summary>
    /// Each flag asks for one block of host data: pack, equipped pack and task details. Any mix of
    /// them, including all false, is sent as given.
    /// </summary>
    public static void CmdGetAllData(bool pack, bool equip, bool task)
    {
        UEGSC2SGetAllData cmd = UEGSCmd.CreateC2SCmd(8) as UEGSC2SGetAllData;
        cmd.detail_pack = pack;
        cmd.detail_equippack = equip;
        cmd.detail_task = task;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Forwards to the cache's CmdCastSkill. The skill id is narrowed to ushort, so ids above 65535
    /// wrap, and the cache's int result is returned unchanged.
    /// </summary>
    public static int CmdCaskSkill(bool bFromUser, int idSkill, long targetId, Vector3 pos, Vector3 pushDir, bool isIgnoreInnerCnt, int qteLevel)
    {
        return GetCmdCache().CmdCastSkill(bFromUser, (ushort)idSkill, targetId, pos, pushDir, isIgnoreInnerCnt, qteLevel);
    }

    
    /// <summary>
    /// The skill id is already a ushort here, so it is stored without conversion.
    /// </summary>
    public static void CmdStopCharge(ushort idSkill)
    {
        UEGSC2SStopCharge cmd = UEGSCmd.CreateC2SCmd(13) as UEGSC2SStopCharge;
        cmd.skill_id = idSkill;
        SendGSCmd(cmd);

    }
    

    /// <summary>
    /// The id array is assigned by reference, so the command and the caller share the same array
    /// object.
    /// </summary>
    public static void CmdQueryObjectInfo(long[] lstID)
    {
        UEGSC2SQueryObjectInfo cmd = UEGSCmd.CreateC2SCmd(14) as UEGSC2SQueryObjectInfo;
        cmd.lstID = lstID;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Curing is handled by the cache, as are the inventory request and the gather request further
    /// down.
    /// </summary>
    public static void CmdCureFriendPlayer(long idPlayer)
    {
        GetCmdCache().CmdCureFriendPlayer(idPlayer);
    }

    public static void CmdGetInventoryData(int package)
    {
        GetCmdCache().CmdGetInventoryData(package);
    }
    /// <summary>
    /// Freezes both the source and the destination slot in the host pack set before the move is
    /// sent. Without a host pack set, nothing is frozen or sent.
    /// </summary>
    public static void CmdMoveItem(IVTR_TYPE packType, int src, int dest, int amount)
    {
        if (UEGlobal.GetHostPackSet() == null)
            return;
        UEGlobal.GetHostPackSet().FreezeItem(packType, src, true);
        UEGlobal.GetHostPackSet().FreezeItem(packType, dest, true);
        UEGSC2SMoveItem cmd = UEGSCmd.CreateC2SCmd(15) as UEGSC2SMoveItem;
        // Pack type and both slot indexes are narrowed to bytes, so slots above 255 wrap; amount
        // is narrowed to ushort.
        cmd.where = (byte)packType;
        cmd.src = (byte)src;
        cmd.dest = (byte)dest;
        cmd.amount = (ushort)amount;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Batch form of CmdMoveItem. It returns before any freezing when the list is empty or there is
    /// no host pack set. Otherwise it freezes every listed source and destination slot, then copies
    /// each entry into a request array of the same length.
    /// </summary>
    public static void CmdMoveMultiItem(IVTR_TYPE packType, int count, List<MoveItemInfo> lstMoveInfo)
    {
        if (lstMoveInfo.Count == 0)
            return;

        if (UEGlobal.GetHostPackSet() == null)
            return;
        // A slot that appears in several entries is frozen once for each appearance.
        for (int i = 0; i < lstMoveInfo.Count; ++i)
        {
            UEGlobal.GetHostPackSet().FreezeItem(packType, lstMoveInfo[i].src_index, true);
            UEGlobal.GetHostPackSet().FreezeItem(packType, lstMoveInfo[i].dst_index, true);
        }

        UEGSC2SMoveMultiItem cmd = UEGSCmd.CreateC2SCmd(17) as UEGSC2SMoveMultiItem;
        cmd.where = (byte)packType;
        cmd.req_total_count = (ushort)lstMoveInfo.Count;
        cmd.req = new UEGSC2SMoveMultiItem.Request[lstMoveInfo.Count];
        // req_total_count and the array length both come from lstMoveInfo.Count, so they always
        // agree.
        for (int i = 0; i < lstMoveInfo.Count; ++i )
        {
            cmd.req[i] = new UEGSC2SMoveMultiItem.Request();
            cmd.req[i].src_index = lstMoveInfo[i].src_index;
            cmd.req[i].dst_index = lstMoveInfo[i].dst_index;
            cmd.req[i].amount = lstMoveInfo[i].amount;
        }
        
        SendGSCmd(cmd);
    }

	/// <summary>
	/// The two slots may lie in different packs, and each one is frozen in its own pack before the
	/// swap is sent. Indexes travel as ushort and pack types as bytes.
	/// </summary>
	public static void CmdSwapItem(IVTR_TYPE packType1, IVTR_TYPE packType2, int index1, int index2)
	{
        if (UEGlobal.GetHostPackSet() == null)
            return;

        UEGlobal.GetHostPackSet().FreezeItem(packType1, index1, true);
        UEGlobal.GetHostPackSet().FreezeItem(packType2, index2, true);
		UEGSC2SSwapItem cmd=UEGSCmd.CreateC2SCmd(16) as UEGSC2SSwapItem;
		cmd.where1=(byte)packType1;
        cmd.where2 = (byte)packType2;
		cmd.index1=(ushort)index1;
		cmd.index2=(ushort)index2;
		SendGSCmd(cmd);
	}	

    /// <summary>
    /// Unlike the move and swap commands, sorting freezes no slots and does not check the host pack
    /// set; it rejects only an empty list. Each pair keeps its ushort indexes unchanged.
    /// </summary>
    public static void CmdSortInventory(IVTR_TYPE packType, List<UEC2SCmd.SortIvtrInfo> lstSwapInfo)
    {
        if (lstSwapInfo.Count == 0)
            return;

        UEGSC2SSortInventory cmd = UEGSCmd.CreateC2SCmd(18) as UEGSC2SSortInventory;
        cmd.where = (byte)packType;
        cmd.req_total_count = (ushort)lstSwapInfo.Count;
        cmd.req = new UEGSC2SSortInventory.Request[lstSwapInfo.Count];
        for (int i = 0; i < lstSwapInfo.Count; ++i)
        {
            cmd.req[i] = new UEGSC2SSortInventory.Request();
            cmd.req[i].src_index = lstSwapInfo[i].src_index;
            cmd.req[i].dst_index = lstSwapInfo[i].dst_index;
        }
        SendGSCmd(cmd);
    }

	public static void CmdGetItemInfo(IVTR_TYPE ivtr,int slot)
	{		
		// Single-slot item query; the slot is narrowed to ushort.
		UEGSC2SGetItemInfo cmd=UEGSCmd.CreateC2SCmd(20) as UEGSC2SGetItemInfo;
		cmd.where=(byte)ivtr;
		cmd.index=(ushort)slot;
		SendGSCmd(cmd);
	}	

	public static void CmdGetItemInfoList(int iPackage, int iCount)
	{
		// Both the pack and the count are narrowed to bytes, so counts above 255 wrap.
		UEGSC2SGetItemInfoList cmd=UEGSCmd.CreateC2SCmd(21) as UEGSC2SGetItemInfoList;
		cmd.where=(byte)iPackage;
		cmd.count=(byte)iCount;
		SendGSCmd(cmd);
	}

	public static void CmdDestroyItem(IVTR_TYPE packType, ushort index, ushort tid)
	{        
		// The item's tid is sent together with its pack and slot.
		UEGSC2SDestroyItem cmd=UEGSCmd.CreateC2SCmd(23) as UEGSC2SDestroyItem;
        cmd.where = (byte)packType;
        cmd.index = index;
        cmd.tid = tid;
		SendGSCmd(cmd);
	}

    public static void CmdSetInventorySize(IVTR_TYPE packType, int size)
    {
        // Pack type goes out as location; the size stays a full int.
        UEGSC2SSetInventorySize cmd = UEGSCmd.CreateC2SCmd(29) as UEGSC2SSetInventorySize;
        cmd.location = (byte)packType;
        cmd.size = size;
        SendGSCmd(cmd);
    }
	
	/// <summary>
	/// A null or empty list sends nothing. Otherwise the ids are copied into a new array with
	/// ToArray, so later changes to the list do not reach the command.
	/// </summary>
	public static void CmdGetElsePlayerEquip(List<long> lstID)
	{
		if(lstID == null || lstID.Count <= 0)
        	return;
        UEGSC2SGetElsePlayerEquip cmd=UEGSCmd.CreateC2SCmd(30) as UEGSC2SGetElsePlayerEquip;
		cmd.count = (ushort)lstID.Count;
		cmd.aIds = lstID.ToArray();
        SendGSCmd(cmd);
	}

    public static void CmdItemToMoney(IVTR_TYPE pack, int slot, uint tid, int count)
    {
        // The slot is narrowed to ushort, while the tid and count keep their full width.
        UEGSC2SItemToMoney cmd = UEGSCmd.CreateC2SCmd(31) as UEGSC2SItemToMoney;
        cmd.location = (byte)pack;
        cmd.index = (ushort)slot;
        cmd.tid = tid;
        cmd.count = count;
        SendGSCmd(cmd);
    }

    public static void CmdGatherMatter(long mid, uint idTask, uint idTask2)
    {
        GetCmdCache().CmdGatherMatter(mid, idTask, idTask2);
    }

    public static void CmdPathMoveSegEnd(uint tid, int index)
    {
        // Path-move commands 34, 35 and 36 each carry a single value: a path id with segment
        // index, a checkpoint index, or a QTE parameter.
        UEGSC2SPathMoveSegEnd cmd = UEGSCmd.CreateC2SCmd(34) as UEGSC2SPathMoveSegEnd;
        cmd.path_id = tid;
        cmd.path_seg = index;
        SendGSCmd(cmd);
    }

    public static void CmdPathMoveCheckPoint(int idx)
    {
        UEGSC2SPathMoveCheckPoint cmd = UEGSCmd.CreateC2SCmd(35) as UEGSC2SPathMoveCheckPoint;
        cmd.point_idx = idx;
        SendGSCmd(cmd);
    }

    public static void CmdPathMoveQTE(int param)
    {
        UEGSC2SPathMoveQTE cmd = UEGSCmd.CreateC2SCmd(36) as UEGSC2SPathMoveQTE;
        cmd.param = param;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// The instance id is reinterpreted as int, so values above int.MaxValue become negative. The
    /// two extra parameters default to 0; the wipe-out, query and ack commands below use the same
    /// int conversion.
    /// </summary>
    public static void CmdCreateInstance(uint instanceID, long param1 = 0, long param2 = 0)
    {
        UEGSC2SCreateInstance cmd = UEGSCmd.CreateC2SCmd(40) as UEGSC2SCreateInstance;
        cmd.tid = (int)instanceID;
        cmd.param1 = param1;
        cmd.param2 = param2;
        SendGSCmd(cmd);
    }

    public static void CmdWipeOut(uint instanceID, byte times)
    {
        UEGSC2SWipeout cmd = UEGSCmd.CreateC2SCmd(46) as UEGSC2SWipeout;
        cmd.inst_id = (int)instanceID;
        // times is a byte, so at most 255 can be requested.
        cmd.times = times;
        SendGSCmd(cmd);
    }

    public static void CmdLeaveInstance()
    {
        UEGSC2SLeaveInstance cmd = UEGSCmd.CreateC2SCmd(41) as UEGSC2SLeaveInstance;
        SendGSCmd(cmd);
    }

    public static void CmdQueryInstancePlayer(uint instanceID)
    {
        UEGSC2SQueryInstancePlayer cmd = UEGSCmd.CreateC2SCmd(42) as UEGSC2SQueryInstancePlayer;
        cmd.inst_id = (int)instanceID;
        SendGSCmd(cmd);
    }

    public static void CmdInstanceCreateAck(uint instanceID)
    {
        UEGSC2SInstanceCreateAck cmd = UEGSCmd.CreateC2SCmd(43) as UEGSC2SInstanceCreateAck;
        cmd.inst_id = (int)instanceID;
        SendGSCmd(cmd);
    }

    public static void CmdPlayerSwitchSkin(ushort skinId)
    {
        // Skin switch (68) and unlock (67) both send the skin id as a ushort; the unlock also
        // passes two byte type codes as given.
        UEGSC2SPlayerSwitchSkin cmd = UEGSCmd.CreateC2SCmd(68) as UEGSC2SPlayerSwitchSkin;
        cmd.skinId = skinId;
        SendGSCmd(cmd);
    }

    public static void CmdPlayerUnlockSkin(ushort skinId, byte unlock_type, byte limit_type)
    {
        UEGSC2SPlayerUnlockSkin cmd = UEGSCmd.CreateC2SCmd(67) as UEGSC2SPlayerUnlockSkin;
        cmd.skinId = skinId;
        cmd.unlock_type = unlock_type;
        cmd.limit_type = limit_type;
        SendGSCmd(cmd);
    }

    public static void CmdBuyVital(bool useitem)
    {
        // The flag is 1 when an item is used and 0 otherwise.
        UEGSC2SPayAddVital cmd = UEGSCmd.CreateC2SCmd(48) as UEGSC2SPayAddVital;
        cmd.flag = useitem ? (byte)1 : (byte)0;
        SendGSCmd(cmd);
    }

    public static void CmdPlayerEquipDetail(long playerId)
    {
        UEGSC2SGetPlayerEquipDetail cmd = UEGSCmd.CreateC2SCmd(49) as UEGSC2SGetPlayerEquipDetail;
        cmd.playerID = playerId;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Learning is routed through the cache; CmdUnlockSkill below calls the same method with
    /// isUnlock true and useContribute false.
    /// </summary>
    public static void CmdLearnSkill(int skillId, bool isUnlock, bool useContribute)
    {
        GetCmdCache().CmdLearnSkill(skillId, isUnlock, useContribute);
        
    }

    public static void CmdBatchLearnSkill()
    {
        // Carries no skill list; the command id alone requests the batch.
        UEGSC2SBatchLearnSkill cmd = UEGSCmd.CreateC2SCmd(51) as UEGSC2SBatchLearnSkill;
        SendGSCmd(cmd);

    }

    /// <summary>
    /// Both type values are narrowed to bytes and the rune skill id to ushort.
    /// </summary>
    public static void CmdActivateRuneSkill(int runeSkillId,int runeType,int skill_type)
    {
         UEGSC2SActivateRuneSkill cmd = UEGSCmd.CreateC2SCmd(52) as UEGSC2SActivateRuneSkill;
         cmd.rune_type = (byte)runeType;
         cmd.skill_type = (byte)skill_type;
         cmd.rune_skill_id = (ushort)runeSkillId;
         SendGSCmd(cmd);
    }

    public static void CmdSwitchBranch(int branch)
    {
        // The branch id is narrowed to a byte.
        UEGSC2SSwitchBrnach cmd = UEGSCmd.CreateC2SCmd(53) as UEGSC2SSwitchBrnach;
        cmd.branch_id = (byte)branch;
        SendGSCmd(cmd);
    }

    public static void CmdResetInstanceTimes(uint instanceId)
    {
        UEGSC2SResetInstanceTimes cmd = UEGSCmd.CreateC2SCmd(54) as UEGSC2SResetInstanceTimes;
        cmd.instance_tid = instanceId;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// A task notify with reason 1 is refused while the host player's state machine is in its
    /// path-move state: an error tip is shown and nothing is sent. Any other reason, or a missing
    /// host player, goes straight to the server.
    /// </summary>
    public static void UEGSC2STaskNotify(byte reason, uint tid)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (reason == 1 && player != null && player.FSM.GetCurStateAs_PathMove() != null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TASK_FORBID_GET_AWARD_PATHMOVE"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        UEGSC2STaskNotify cmd = UEGSCmd.CreateC2SCmd(55) as UEGSC2STaskNotify;
        cmd.baseData.reason = reason;
        cmd.baseData.tid = tid;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// The count is passed in by the caller rather than taken from aIds, and the array is assigned
    /// by reference.
    /// </summary>
    public static void UEGSC2SGetTeamMatePos(ushort count, long[] aIds)
    {
        UEGSC2STeamGetTeammatePos cmd = UEGSCmd.CreateC2SCmd(47) as UEGSC2STeamGetTeammatePos;
        cmd.count = count;
        cmd.aIds = aIds;
        SendGSCmd(cmd);
    }

    public static void UEGSC2SReinforce(ushort index, int itemId)
    {
        // Slot index and item id are stored as given.
        UEGSC2SReinforce cmd = UEGSCmd.CreateC2SCmd(26) as UEGSC2SReinforce;
        cmd.item_index = index;
        cmd.item_id = itemId;
        SendGSCmd(cmd);
    }

    public static void UEGSC2SRessurect(byte free)
    {
        // The free flag is forwarded as a raw byte.
        UEGSC2SResurrect cmd = UEGSCmd.CreateC2SCmd(56) as UEGSC2SResurrect;
        cmd.free = free;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// random defaults to false; the name string is stored without MarshalString, unlike the mail
    /// and league helpers.
    /// </summary>
    public static void UEGSC2SRename(string name, bool random=false)
    {
        UEGSC2SRename cmd = UEGSCmd.CreateC2SCmd(57) as UEGSC2SRename;
        cmd.isRandom = random;
        cmd.newName = name;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Sends the transport request first and then updates the host locally. It stops an active
    /// trace move, stops an auto move that has not reached its destination, and marks the host as
    /// transporting, without waiting for a reply.
    /// </summary>
    public static void UEGSC2STransport(int instanceID, int transPointID)
    {
        UEGSC2STransport cmd = UEGSCmd.CreateC2SCmd(37) as UEGSC2STransport;
        cmd.instanceID = instanceID;
        cmd.transPointID = transPointID;
        SendGSCmd(cmd);
        //FSM transit
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // With no host player, only the request is sent; with a host but no FSM, only
        // SetTransporting runs.
        if (host != null)
        {
            if (host.FSM != null)
            {
                if (host.FSM.TraceMove.Tracing)
                    host.FSM.StopTraceMove(true);
                if (!host.FSM.IsReachAutoMoveDest())
                    host.FSM.StopAutoMove(true);
            }
            host.SetTransporting(true);
        }
    }

    public static void CmdUnlockSkill(int skillId)
    {
        GetCmdCache().CmdLearnSkill(skillId, true, false);
    }

    public static void CmdPlayerChangeServantShape(uint shapeID)
    {
        // Sends command 103 with the shape id as a uint.
        UEGSC2SPlayerUnlockServantShape cmd = UEGSCmd.CreateC2SCmd(103) as UEGSC2SPlayerUnlockServantShape;
        cmd.servantShapeID = shapeID;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Envelope for mail protocols: the protocol's type becomes mailCmdID, its marshalled bytes
    /// become content, and len is set to their byte count. When the protocol is null the envelope
    /// is created but never sent. The direct cast throws if the factory returns another type,
    /// instead of yielding null as the `as` casts do.
    /// </summary>
    public static void CmdMailOp(LANRAREL.Protocol mailProtocol)
    {
        UEGSC2SMailOP op = (UEGSC2SMailOP)UEGSCmd.CreateC2SCmd(58);
        if (null != mailProtocol)
        {
          op.mailCmdID = (uint)mailProtocol.type;
          OctetsStream os = new OctetsStream();
          mailProtocol.marshal(os);
          op.content = os.getBytes();
          op.len = (uint)(op.content.Length);
          SendGSCmd(op);
        }
    }

    public static void CmdClearFatigue()
    {
        // Fatigue clearing goes through the cache.
        GetCmdCache().CmdCacheClearFatigue();
    }

    //the special mail functions below this line

    public static void GetMailList()
    {
        // Each mail helper below needs a session for the character id and stops without sending
        // when there is none. uclient_sid is always 0, and the protocol goes out through
        // CmdMailOp.
        UESession s = UEGlobal.GetSession();
        if (null == s)
            return;
        LANRAREL.GetMailList cmd = new LANRAREL.GetMailList();
        cmd.roleid = s.CharacterID;
        cmd.uclient_sid = 0;
        CmdMailOp(cmd);
    }

    public static void DeleteMail(ushort mailID)
    {
        UESession s = UEGlobal.GetSession();
        if (null == s)
            return;
        // Delete, get and get-attachment requests differ only in protocol type; each names one
        // mail by its ushort id.
        LANRAREL.DeleteMail cmd = new LANRAREL.DeleteMail();
        cmd.roleid = s.CharacterID;
        cmd.uclient_sid = 0;
        cmd.mail_id = mailID;
        CmdMailOp(cmd);
    }
    public static void GetMail(ushort mailID)
    {
        UESession s = UEGlobal.GetSession();
        if (null == s)
            return;
        LANRAREL.GetMail cmd = new LANRAREL.GetMail();
        cmd.roleid = s.CharacterID;
        cmd.mail_id = mailID;
        cmd.uclient_sid = 0;
        CmdMailOp(cmd);
    }

    public static void GetMailAttach(ushort mailID)
    {
        UESession s = UEGlobal.GetSession();
        if (null == s)
            return;
        LANRAREL.GetMailAttach cmd = new LANRAREL.GetMailAttach();
        cmd.roleid = s.CharacterID;
        cmd.mail_id = mailID;
        cmd.uclient_sid = 0;
        CmdMailOp(cmd);
    }

    public static void GetAllMailAttach()
    {
        UESession s = UEGlobal.GetSession();
        if (null == s)
            return;
        // Asks for every attachment at once, so no mail id is set.
        LANRAREL.GetAllMailAttach cmd = new LANRAREL.GetAllMailAttach();
        cmd.roleid = s.CharacterID;
        cmd.uclient_sid = 0;
        CmdMailOp(cmd);
    }

    /// <summary>
    /// Strings pass through UEDataUtil.MarshalString before they are stored. The pack type and slot
    /// are sent even when no item is attached.
    /// </summary>
    public static void PlayerSendMail(long receiverID, string receiverName, string context, IVTR_TYPE packType, int slot, int itemCount)
    {
        UESession s = UEGlobal.GetSession();
        if (null == s)
            return;
        LANRAREL.PlayerSendMail cmd = new LANRAREL.PlayerSendMail();
        cmd.roleid = s.CharacterID;
        cmd.uclient_sid = 0;
        cmd.receiver = receiverID;
        cmd.receiver_name = UEDataUtil.MarshalString(receiverName, false);
        cmd.title = UEDataUtil.MarshalString(receiverName, false);
        cmd.context = UEDataUtil.MarshalString(context, false);
        cmd.location = (int)packType;
        cmd.attach_obj_pos = (slot);
        cmd.attach_obj_num = itemCount;
        // An item is described only when itemCount is positive and the slot actually holds one;
        // vdata then carries just the item's Tid. Otherwise vdata is left as the protocol created
        // it.
        if (itemCount > 0)
        {
            UEIvtrItem item = UEGlobal.GetPackItem(packType, slot);
            if (item != null)
            {
                OctetsStream os = new OctetsStream();
                os.marshal(item.Tid);
                cmd.vdata = os;
            }
        }
        CmdMailOp(cmd);
    }

    public static void CmdMountUnlock(int mountID)
    {
        // Mount commands 107–110 carry the mount template id as an int; the ride byte is passed
        // through as given.
        UEGSC2SMountUnlock cmd = UEGSCmd.CreateC2SCmd(107) as UEGSC2SMountUnlock;
        cmd.tid = mountID;
        SendGSCmd(cmd);
    }
    public static void CmdMountUpgrade(int mountID)
    {
        UEGSC2SMountUpgrade cmd = UEGSCmd.CreateC2SCmd(108) as UEGSC2SMountUpgrade;
        cmd.tid = mountID;
        SendGSCmd(cmd);
    }

    public static void CmdMountBreak(int mountID)
    {
        UEGSC2SMountBreak cmd = UEGSCmd.CreateC2SCmd(109) as UEGSC2SMountBreak;
        cmd.tid = mountID;
        SendGSCmd(cmd);
    }

    public static void CmdMountRide(int mountID, byte ride)
    {
        UEGSC2SMountRide cmd = UEGSCmd.CreateC2SCmd(110) as UEGSC2SMountRide;
        cmd.tid = mountID;
        cmd.ride = ride;
        SendGSCmd(cmd);
    }

    public static void CmdWingSwitch(int wingID, byte ride)
    {
        // The byte named ride becomes the oper field, and the wing id is reinterpreted as uint.
        UEGSC2SPlayerWing cmd = UEGSCmd.CreateC2SCmd(121) as UEGSC2SPlayerWing;
        cmd.wingID = (uint)(wingID);
        cmd.oper = ride;
        SendGSCmd(cmd);
    }

    public static void CmdMountTimeLimitActive(uint mountID)
    {
        // Time-limit activation uses its own command (117) and sends the mount id as a uint.
        UEGSC2SMountTimeLimitActive cmd = UEGSCmd.CreateC2SCmd(117) as UEGSC2SMountTimeLimitActive;
        cmd.mountID = mountID;
        SendGSCmd(cmd);
    }

    public static void CmdWingUnlock(uint wingID)
    {
        // Wing commands 118, 119, 120 and 122 each carry only the wing id.
        UEGSC2SWingUnlock cmd = UEGSCmd.CreateC2SCmd(118) as UEGSC2SWingUnlock;
        cmd.wingID = wingID;
        SendGSCmd(cmd);
    }

    public static void CmdWingUpgrade(uint wingID)
    {
        UEGSC2SWingTrain cmd = UEGSCmd.CreateC2SCmd(119) as UEGSC2SWingTrain;
        cmd.wingID = wingID;
        SendGSCmd(cmd);
    }

    public static void CmdWingBreak(uint wingID)
    {
        UEGSC2SWingUpgrade cmd = UEGSCmd.CreateC2SCmd(120) as UEGSC2SWingUpgrade;
        cmd.wingID = wingID;
        SendGSCmd(cmd);
    }

    public static void CmdWingTimeLimitActive(uint wingID)
    {
        UEGSC2SWingTimeLimitActive cmd = UEGSCmd.CreateC2SCmd(122) as UEGSC2SWingTimeLimitActive;
        cmd.wingID = wingID;
        SendGSCmd(cmd);
    }
    public static void CmdServantUpgrade(uint tid)
    {
        // Servant upgrade (106) sends just the template id.
        UEGSC2SServantUpgrade cmd = UEGSCmd.CreateC2SCmd(106) as UEGSC2SServantUpgrade;
        cmd.tid = tid;
        SendGSCmd(cmd);
    }
    /// <summary>
    /// With a null or empty array the command is still sent, with count 0 and summon_info left
    /// untouched. Otherwise count is the array length as a byte, so more than 255 entries wrap.
    /// </summary>
    public static void CmdSummonServant(UEGSC2SSummonServant.SUMMON_INFO[] info)
    {
        UEGSC2SSummonServant cmd = UEGSCmd.CreateC2SCmd(104) as UEGSC2SSummonServant;
        if (info == null || info.Length <= 0)
            cmd.count = 0;
        else
        {
            cmd.count = (byte)info.Length;
            cmd.summon_info = info;
        }
        SendGSCmd(cmd);
    }
    public static void CmdSummonLocationUnlock()
    {
        // Carries no fields; the command id alone requests the unlock.
        UEGSC2SSummonLocationUnlock cmd = UEGSCmd.CreateC2SCmd(105) as UEGSC2SSummonLocationUnlock;
        SendGSCmd(cmd);
    }

    public static void CmdPlayerFeedServant(uint tid,int num,uint stoneTid)
    {
        UEGSC2SPlayerFeedServant cmd = UEGSCmd.CreateC2SCmd(102) as UEGSC2SPlayerFeedServant;
        cmd.tid = tid;
        // num is narrowed to short, so counts above 32767 wrap to negative values.
        cmd.num = (short)num;
        cmd.stoneTid = stoneTid;
        SendGSCmd(cmd);
    }

    public static void CmdLuckyDraw(int fundType, int drawType)
    {
        // Both the fund and draw types are narrowed to bytes.
        UEGSC2SLuckyDraw cmd = UEGSCmd.CreateC2SCmd(39) as UEGSC2SLuckyDraw;
        cmd.fund_type = (byte)fundType;
        cmd.draw_type = (byte)drawType;
        SendGSCmd(cmd);
    }

    public static void CmdQueryLuckyDrawData()
    {
        UEGSC2SQueryLuckyDrawData cmd = UEGSCmd.CreateC2SCmd(38) as UEGSC2SQueryLuckyDrawData;
        SendGSCmd(cmd);
    }

    public static void CmdMidasGetMidasInfo()
    {
        // Midas info (61) and Midas money (62) requests carry no fields.
        UEGSC2SGetMidasInfo cmd = UEGSCmd.CreateC2SCmd(61) as UEGSC2SGetMidasInfo;
        SendGSCmd(cmd);
    }
    public static void CmdMidasGetMoney()
    {
        UEGSC2SPlayerMidas cmd = UEGSCmd.CreateC2SCmd(62) as UEGSC2SPlayerMidas;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// The material count is the array length narrowed to a byte, and the array is attached as is.
    /// </summary>
    public static void CmdEquipCompose(uint equipTid, uint[] matrials)
    {
        UEGSC2SComposeEquip cmd = (UEGSC2SComposeEquip)UEGSCmd.CreateC2SCmd(24);
        cmd.equip_tid = equipTid;
        cmd.item_count = (byte)matrials.Length;
        cmd.items = matrials;
        SendGSCmd(cmd);

        // After sending, a log line naming the equipment tid and each material tid is queued with
        // UEUploadLog; for example, tid 100 with {5, 6} gives "compose equip 100 using 5 6 ".
        string log = "compose equip " + cmd.equip_tid.ToString() + " using ";
        for (int i = 0; i < cmd.item_count; i++)
            log += matrials[i].ToString() + " ";
        UEUploadLog.Get().AddUploadLog(log, new string[0]);
    }

    public static void CmdEquipDeCompose(UEGSC2SDecomposeEquip.EQUIP[] equips)
    {
        // equip_count is the array length as a ushort, and the array is assigned by reference.
        UEGSC2SDecomposeEquip cmd = (UEGSC2SDecomposeEquip)UEGSCmd.CreateC2SCmd(25);
        cmd.equip_count = (ushort)equips.Length;
        cmd.equips = equips;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Same envelope pattern as CmdMailOp, using command 63 and storing the type id in leagueCmdID.
    /// </summary>
    public static void CmdLeagueOp(LANRAREL.Protocol leagueProtocol)
    {
        UEGSC2SLeagueOP op = (UEGSC2SLeagueOP)UEGSCmd.CreateC2SCmd(63);
        if (null != leagueProtocol)
        {
            op.leagueCmdID = (uint)leagueProtocol.type;
            OctetsStream os = new OctetsStream();
            leagueProtocol.marshal(os);
            op.content = os.getBytes();
            op.len = (uint)(op.content.Length);
            SendGSCmd(op);
        }
    }

    /// <summary>
    /// cost_type is 1 when paying with cash and 0 otherwise. Like the mail helpers, it stops
    /// without a session and sets uclient_sid to 0.
    /// </summary>
    public static void CreateLeague(string leagueName, bool costCash)
    {
        UESession accountSession = UEGlobal.GetSession();
        if (null == accountSession)
            return;
        LANRAREL.CreateLeague cmd = new LANRAREL.CreateLeague();
        cmd.roleid = accountSession.CharacterID;
        cmd.cost_type = (byte)(costCash ? 1 : 0);
        cmd.uclient_sid = 0;
        cmd.league_name = UEDataUtil.MarshalString(leagueName, false);
        CmdLeagueOp(cmd);
    }

    /// <summary>
    /// Needs a session like CreateLeague, but fills only the marshalled name before sending.
    /// </summary>
    public static void LeagueRename(string leagueName)
    {
        UESession accountSession = UEGlobal.GetSession();
        if (null == accountSession)
            return;
        LANRAREL.LeagueRename cmd = new LANRAREL.LeagueRename();
        cmd.league_name = UEDataUtil.MarshalString(leagueName, false);
        CmdLeagueOp(cmd);
    }

    public static void CmdBindPlayerInvite(long invitee)
    {
        // Invite (64), reply (65) and cancel (66) make up the binding exchange.
        UEGSC2SBindPlayerInvite cmd = UEGSCmd.CreateC2SCmd(64) as UEGSC2SBindPlayerInvite;
        cmd.invitee = invitee;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// The mapping is inverted: agreeing sends param 0 and refusing sends 1.
    /// </summary>
    public static void CmdBindPlayerInviteRe(long inviter, bool agree)
    {
        UEGSC2SBindPlayerInviteRe cmd = UEGSCmd.CreateC2SCmd(65) as UEGSC2SBindPlayerInviteRe;
        cmd.inviter = inviter;
        cmd.param = agree ? 0:1;
        SendGSCmd(cmd);
    }

    public static void CmdBindPlayerCancel()
    {
        UEGSC2SBindPlayerCancel cmd = UEGSCmd.CreateC2SCmd(66) as UEGSC2SBindPlayerCancel;
        SendGSCmd(cmd);
    }

    public static void CmdSetPvPModel(sbyte mask)
    {
        // The PvP mask is a signed byte forwarded as given.
        UEGSC2SSetPVPModel cmd = UEGSCmd.CreateC2SCmd(111) as UEGSC2SSetPVPModel;
        cmd.pvpMask = mask;
        SendGSCmd(cmd);
    }

    public static void CmdQueryPvpLadderData()
    {
        UEGSC2SQueryPvpLadderData cmd = UEGSCmd.CreateC2SCmd(112) as UEGSC2SQueryPvpLadderData;
        SendGSCmd(cmd);
    }

    public static void CmdQueryPortraitInfo(long npcId)
    {
        // The NPC id is sent as a long in the id field.
        UEGSC2SQueryPortraitInfo cmd = UEGSCmd.CreateC2SCmd(113) as UEGSC2SQueryPortraitInfo;
        cmd.id = npcId;
        SendGSCmd(cmd);
    }

    public static void CmdPlayerUnlockEffectLv(int effectLV)
    {
        // Effect-level unlock (69) and switch (70) both narrow the level to a byte.
        UEGSC2SPlayerUnlockEffectLv cmd = UEGSCmd.CreateC2SCmd(69) as UEGSC2SPlayerUnlockEffectLv;
        cmd.effectLv = (byte)effectLV;
        SendGSCmd(cmd);
    }

    public static void CmdPlayerSwitchEffectLv(int effectLV)
    {
        UEGSC2SPlayerSwitchEffectLv cmd = UEGSCmd.CreateC2SCmd(70) as UEGSC2SPlayerSwitchEffectLv;
        cmd.effectLv = (byte)effectLV;
        SendGSCmd(cmd);
    }

    public static void CmdFastShopping(uint itemId, int count)
    {
        // Item id and count are stored as given, in the itemId and amount fields.
        UEGSC2SFastShopping cmd = UEGSCmd.CreateC2SCmd(71) as UEGSC2SFastShopping;
        cmd.itemId = itemId;
        cmd.amount = count;
        SendGSCmd(cmd);
    }

    public static void CmdPlayerEnterPvPCombat()
    {
        // PvP ladder enter (114), offline-arena leave (115) and ladder charge (116) carry no
        // fields.
        UEGSC2SEnterPVPLadderCombat cmd = UEGSCmd.CreateC2SCmd(114) as UEGSC2SEnterPVPLadderCombat;
        SendGSCmd(cmd);
    }

    public static void CmdPlayerLeaveOfflineArena()
    {
        UEGSC2SPlayerLeaveOfflineArena cmd = UEGSCmd.CreateC2SCmd(115) as UEGSC2SPlayerLeaveOfflineArena;
        SendGSCmd(cmd);
    }

    public static void CmdPlayerChargePvpladderCount()
    {
        UEGSC2SPlayerChargePvpladderCount cmd = UEGSCmd.CreateC2SCmd(116) as UEGSC2SPlayerChargePvpladderCount;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Same envelope pattern as CmdMailOp, using command 60 and storing the type id in cmdID.
    /// </summary>
    public static void CmdAuctionOP(LANRAREL.Protocol protocol)
    {
        UEGSC2SAuctionOP op = (UEGSC2SAuctionOP)UEGSCmd.CreateC2SCmd(60);
        if (null != protocol)
        {
            op.cmdID = (uint)protocol.type;
            OctetsStream os = new OctetsStream();
            protocol.marshal(os);
            op.content = os.getBytes();
            op.len = (uint)(op.content.Length);
            SendGSCmd(op);
        }
    }

    /// <summary>
    /// Auction helpers take the role id from UEGlobal.GetHostPlayerID instead of the session, and
    /// they make no session check of their own.
    /// </summary>
    public static void AuctionOpen(uint tid, int bagIndex, uint itemPos,
        uint itemCount, uint price)
    {
        LANRAREL.AuctionOpen protocol = new LANRAREL.AuctionOpen();
        protocol.roleid = UEGlobal.GetHostPlayerID();
        protocol.info.item_id = tid;
        protocol.info.price = price;
        protocol.info.count = itemCount;
        protocol.info.item_pos = itemPos;
        protocol.info.item_location = bagIndex;
        CmdAuctionOP(protocol);
    }

    public static void AuctionOpen_Unlock(byte bars)
    {
        // bars is the number of auction slots to unlock, passed as a byte.
        LANRAREL.UnlockAuctionBar protocol = new UnlockAuctionBar();
        protocol.bars = bars;
        protocol.roleid = UEGlobal.GetHostPlayerID();
        CmdAuctionOP(protocol);
    }

    public static void AuctionBuy(uint auction_id)
    {
        // A purchase is sent as an AuctionBid naming the auction id.
        LANRAREL.AuctionBid protocol = new LANRAREL.AuctionBid();
        protocol.roleid = UEGlobal.GetHostPlayerID();
        protocol.auction_id = auction_id;
        CmdAuctionOP(protocol);
    }

    public static void AuctionPutBag(ushort mailId)
    {
        // Claims an auction mail's attachment by mail id.
        LANRAREL.GetAuctionMailAttach protocol = new LANRAREL.GetAuctionMailAttach();
        protocol.roleid = UEGlobal.GetHostPlayerID();
        protocol.mail_id = mailId;
        CmdAuctionOP(protocol);
    }



    public static void AuctionReOpen(ushort mailId, uint itemId, uint count, uint price)
    {
        // Relists an item from an auction mail with a new count and price.
        LANRAREL.AuctionReOpen protocol = new LANRAREL.AuctionReOpen();
        protocol.roleid = UEGlobal.GetHostPlayerID();
        protocol.mail_id = mailId;
        protocol.item_id = itemId;
        protocol.item_count = count;
        protocol.price = price;
        CmdAuctionOP(protocol);
    }

    /// <summary>
    /// Checks run before anything is sent. A null or empty index list, or an unknown activity, logs
    /// an error and stops; a missing welfare manager or pack set stops silently.
    /// </summary>
    public static void CmdAcceptActivityAward(int tid, params int[] indexArray)
    {
        if (null == indexArray || indexArray.Length == 0)
        {
            UELogMan.LogError("CmdAcceptActivityAward Error , indexArray == null || indexArray.Length == 0, tid == " + tid);
            return;
        }

        if (null == UEGlobal.GetWelfareMan())
            return;

        UEWelfareActivity activity = UEGlobal.GetWelfareMan().GetActivityByID(tid);
        if (activity == null)
        {
            UELogMan.LogError("activity == null, tid == " + tid);
            return;
        }

        if (null == UEGlobal.GetHostPackSet())
            return;
        // The item award count for the chosen indexes must fit in the host packs. CheckPackRoom
        // receives that same count in all three count arguments, and nothing is sent if the check
        // fails.
        int count = activity.GetItemAwardCount(indexArray);
        if (!UEGlobal.GetHostPackSet().CheckPackRoom(count, count, count, true))
        {
            return;
        }

        // The chosen indexes become a 32-bit mask, each reduced to 0–31 with & 0x1F. For example,
        // {0, 3} gives 1 | 8 = 9, index 35 maps to bit 3, duplicates set the same bit once, and
        // index 31 sets the sign bit, making the mask negative.
        int index = 0;
        for(int i=0; i < indexArray.Length; ++i)
        {
            index |= (1 << (indexArray[i] & 0x1F));
        }

        UEGSC2SAcceptActivityAward cmd = UEGSCmd.CreateC2SCmd(72) as UEGSC2SAcceptActivityAward;
        cmd.tid = (uint)tid;
        cmd.index_mask = index;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Builds the command with new instead of CreateC2SCmd, as Exchange below also does.
    /// </summary>
    public static void PayActivityAward(uint tid)
    {
        UEGSC2SPayActivityAward cmd = new UEGSC2SPayActivityAward();
        cmd.tid = tid;
        SendGSCmd(cmd);
    }

    public static void Exchange(int storeTid,int itemTid)
    {
        UEGSC2SPlayerExchange cmd = new UEGSC2SPlayerExchange();
        cmd.store_tid = storeTid;
        cmd.item_tid = itemTid;
        SendGSCmd(cmd);
    }

    public static void TitleSelect(byte show,int title)
    {
        // The op byte is passed through as given.
        UEGSC2STitleSelect cmd = UEGSCmd.CreateC2SCmd(73) as UEGSC2STitleSelect;
        cmd.op = show;
        cmd.title = title;
        SendGSCmd(cmd);
    }
    public static void TitleView(int[] title)
    {
        // count is the array length as a short, and the array is assigned by reference.
        UEGSC2STitleView cmd = UEGSCmd.CreateC2SCmd(74) as UEGSC2STitleView;
        cmd.count = (short)title.Length;
        cmd.title = title;
        SendGSCmd(cmd);
    }

    public static void Arena3V3PayTicket(UEArenaMan.TICKET_TYPE type)
    {
        // The ticket type enum is narrowed to sbyte.
        UEGSC2SPayArenaTicket cmd = UEGSCmd.CreateC2SCmd(75) as UEGSC2SPayArenaTicket;
        cmd.type = (sbyte)type;
        SendGSCmd(cmd);
    }

    public static void Arena3V3ResetRecord()
    {
        // Arena reset (76) and league dinner donation (124) carry no fields.
        UEGSC2SResetArenaRecord cmd = UEGSCmd.CreateC2SCmd(76) as UEGSC2SResetArenaRecord;
        SendGSCmd(cmd);
    }

    public static void LeagueDinnerDonate()
    {
        UEGSC2SLeagueDinnerDonate cmd = UEGSCmd.CreateC2SCmd(124) as UEGSC2SLeagueDinnerDonate;
        SendGSCmd(cmd);
    }

    public static void GemInlay(IVTR_TYPE equipPackType, short equipIndex, short gemIndex, int slot)
    {
        // The pack type goes out as a byte location; the gem slot is narrowed to a byte.
        UEGSC2SGemInlay cmd = UEGSCmd.CreateC2SCmd(77) as UEGSC2SGemInlay;
        cmd.equip_location = (byte)equipPackType;
        cmd.equip_index = equipIndex;
        cmd.gem_index = gemIndex;
        cmd.slot = (byte)slot;
        SendGSCmd(cmd);
    }

    public static void GemCompose(uint gemTid, DlgGemCompose.GEM_COMPOSE_TYPE type)
    {
        // The compose type enum is narrowed to a byte flag.
        UEGSC2SGemCompose cmd = UEGSCmd.CreateC2SCmd(79) as UEGSC2SGemCompose;
        cmd.gem_tid = gemTid;
        cmd.flag = (byte)type;
        SendGSCmd(cmd);
    }

    public static void GemRemove(IVTR_TYPE equipPackType, short equipIndex, byte slot)
    {
        // Gem removal mirrors inlay: pack as byte, equipment index as short, and the slot byte.
        UEGSC2SGemUnlay cmd = UEGSCmd.CreateC2SCmd(78) as UEGSC2SGemUnlay;
        cmd.location = (byte)equipPackType;
        cmd.index = equipIndex;
        cmd.slot = slot;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// size is the byte count of nums, and the array is attached as is; BindSpreadCode below uses
    /// the same layout under command 84.
    /// </summary>
    public static void UseGiftCard(byte[] nums)
    {
        UEGSC2SUseGiftCard cmd = UEGSCmd.CreateC2SCmd(80) as UEGSC2SUseGiftCard;
        cmd.size= (uint)nums.Length;
        cmd.num = nums;
        SendGSCmd(cmd);
    }

    public static void RefineEquip(IVTR_TYPE packType, int slotIndex, int refineIndex)
    {
        // Pack type is narrowed to sbyte, the slot to ushort and the refine index to a byte.
        UEGSC2SRefineEquip cmd = UEGSCmd.CreateC2SCmd(125) as UEGSC2SRefineEquip;
        cmd.packType = (sbyte)packType;
        cmd.index = (ushort)slotIndex;
        cmd.refineIndex = (byte)refineIndex;
        SendGSCmd(cmd);
    }

    public static void SendFlowers(long targetPlayerID, int num)
    {
        // Target player id and flower count are stored as given.
        UEGSC2SSendFlowers cmd = UEGSCmd.CreateC2SCmd(126) as UEGSC2SSendFlowers;
        cmd.target = targetPlayerID;
        cmd.num = num;
        SendGSCmd(cmd);
    }

    public static void BuyVipGift(byte level)
    {
        // VIP gift level (82) and compensation type (127) are single bytes.
        UEGSC2SBuyVipGift cmd = UEGSCmd.CreateC2SCmd(82) as UEGSC2SBuyVipGift;
        cmd.level = level;
        SendGSCmd(cmd);
    }

    public static void GainCompensateExp(byte type)
    {
        UEGSC2SGainCompensateExp cmd = UEGSCmd.CreateC2SCmd(127) as UEGSC2SGainCompensateExp;
        cmd.type = type;
        SendGSCmd(cmd);
    }

    public static void CmdClearPKValue()
    {
        // PK reset carries no fields.
        UEGSC2SResetPKValue cmd = UEGSCmd.CreateC2SCmd(128) as UEGSC2SResetPKValue;
        SendGSCmd(cmd); 
    }

    public static void CmdActiveServantSkill(uint servantShapeID)
    {
        // The servant shape template id is sent as a uint.
        UEGSC2SActiveServantSkill cmd = UEGSCmd.CreateC2SCmd(129) as UEGSC2SActiveServantSkill;
        cmd.servant_shape_tid = servantShapeID;
        SendGSCmd(cmd);
    }

    public static void GetLeagueKillerTopList(long leagueId)
    {
        // The league id is sent as a long.
        UEGSC2SGetLeagueKillerTopList cmd = UEGSCmd.CreateC2SCmd(130) as UEGSC2SGetLeagueKillerTopList;
        cmd.league_id = leagueId;
        SendGSCmd(cmd);
    }

    public static void GetBattleInfo()
    {
        // Battle info request carries no fields.
        UEGSC2SGETBATTLEINFO cmd = UEGSCmd.CreateC2SCmd(131) as UEGSC2SGETBATTLEINFO;
        SendGSCmd(cmd);
    }

    public static void BindItem(byte location, ushort index)
    {
        // The index is stored in the src field.
        UEGSC2SBindItem cmd = UEGSCmd.CreateC2SCmd(133) as UEGSC2SBindItem;
        cmd.location = location;
        cmd.src = index;
        SendGSCmd(cmd);
    }

    public static void BindSpreadCode(byte[] nums)
    {
        UEGSC2SBindSpreadCode cmd = UEGSCmd.CreateC2SCmd(84) as UEGSC2SBindSpreadCode;
        cmd.size = (uint)nums.Length;
        cmd.num = nums;
        SendGSCmd(cmd);
    }

    public static void GetSacrificeData()
    {
        // Sacrifice data (85) needs no fields; sacrifice (86) and help release (87) name the altar
        // by id.
        UEGSC2SGetSacrificeData cmd = UEGSCmd.CreateC2SCmd(85) as UEGSC2SGetSacrificeData;
        SendGSCmd(cmd);
    }

    public static void Sacrifice(int altarId)
    {
        UEGSC2SSacrifice cmd = UEGSCmd.CreateC2SCmd(86) as UEGSC2SSacrifice;
        cmd.altar_id = altarId;
        SendGSCmd(cmd);
    }

    public static void ReleaseSacrificeHelpInfo(int altarId)
    {
        UEGSC2SReleaseSacrificeHelpInfo cmd = UEGSCmd.CreateC2SCmd(87) as UEGSC2SReleaseSacrificeHelpInfo;
        cmd.altar_id = altarId;
        SendGSCmd(cmd);
    }

    public static void SwitchSkillBlood(uint src, uint to)
    {
        // Sends the source and target blood skill ids as uints.
        UEGSC2SSwitchBloodSKill cmd = UEGSCmd.CreateC2SCmd(132) as UEGSC2SSwitchBloodSKill;
        cmd.src = src;
        cmd.to = to;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Reports a UI gesture: the gesture type as a byte, the event id, and the touch position's x
    /// and y in separate float fields.
    /// </summary>
    public static void UIOpenEventNotify(UIManager.UIGestureType type, int eventID, Vector2 pos)
    {
        UEGSC2SUIOpenEventNotify cmd = UEGSCmd.CreateC2SCmd(134) as UEGSC2SUIOpenEventNotify;
        cmd.event_type = (byte)type;
        cmd.event_id = eventID;
        cmd.touch_pos_x = pos.x;
        cmd.touch_pos_y = pos.y;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// pay_type is 0 when an item pays for the trip and 1 otherwise. The target position is split
    /// into x, y and z.
    /// </summary>
    public static void QuickGoto(bool isUseItem, int worldID, int lineID, Vector3 targetPos)
    {
        UEGSC2SQuickGoto cmd = UEGSCmd.CreateC2SCmd(101) as UEGSC2SQuickGoto;
        cmd.pay_type = isUseItem ? 0 : 1;
        cmd.world_tid = worldID;
        cmd.line_id = lineID;
        cmd.x = targetPos.x;
        cmd.y = targetPos.y;
        cmd.z = targetPos.z;
        SendGSCmd(cmd);
    }

    public static void Engaged(long targetId)
    {
        // Target id goes out in TargetId.
        UEGSC2SEngaged cmd = UEGSCmd.CreateC2SCmd(135) as  UEGSC2SEngaged;
        cmd.TargetId = targetId;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// flag is fixed at 1; the old index goes into the type field and the selection into index.
    /// </summary>
    public static void SelectWedding(int oldIndex, int selectIndex)
    {
        UEGSC2SSelectWedding cmd = UEGSCmd.CreateC2SCmd(136) as UEGSC2SSelectWedding;
        cmd.flag = 1;
        cmd.type = oldIndex;
        cmd.index = selectIndex;
        SendGSCmd(cmd);
    }

    public static void GetMarry(long spouseId)
    {
        // The spouse id is sent as a long.
        UEGSC2SGetMarried cmd = UEGSCmd.CreateC2SCmd(137) as UEGSC2SGetMarried;
        cmd.spouseId = spouseId;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Builds a WeddingInvitation with mail-style fields: receiver 0, an empty receiver name, no
    /// attached object and an empty vdata stream, plus the title, content and time. It is not sent
    /// through an op envelope; its marshalled bytes go into command 138 together with isFirst and
    /// the wedding index.
    /// </summary>
    public static void SendInvitation(bool isFirst, int weddIndex,long time, string title, string content)
    {
        UESession s = UEGlobal.GetSession();
        if (null == s)
            return;
        LANRAREL.WeddingInvitation cmd = new WeddingInvitation();
        cmd.roleid = s.CharacterID;
        cmd.uclient_sid = 0;
        cmd.receiver = 0;
        cmd.receiver_name = UEDataUtil.MarshalString(string.Empty, false);
        cmd.title = UEDataUtil.MarshalString(title, false);
        cmd.context = UEDataUtil.MarshalString(content, false);
        cmd.location = 0;
        cmd.attach_obj_pos = 0;
        cmd.attach_obj_num = 0;
        cmd.time = time;
        cmd.vdata = new LANRAREL.Common.OctetsStream();


        UEGSC2SSendInvitation cmd2 = UEGSCmd.CreateC2SCmd(138) as UEGSC2SSendInvitation;
        // isFirst maps true to 0 and false to 1.
        cmd2.isFirst = (byte)(isFirst ? 0 : 1);
        cmd2.wedding_index = (byte)weddIndex;

        LANRAREL.Common.OctetsStream os = new LANRAREL.Common.OctetsStream();
        cmd.marshal(os);
        cmd2.content = os.getBytes();
        cmd2.len = (uint)(cmd2.content.Length);
        SendGSCmd(cmd2);
    }

    public static void RefreshRandomStore(int storeID)
    {
        // Store id is sent as an int.
        UEGSC2SRefreshRandomStore cmd = UEGSCmd.CreateC2SCmd(88) as UEGSC2SRefreshRandomStore;
        cmd.store_id = storeID;
        SendGSCmd(cmd);
    }

    public static void GOTOCouple()
    {
        // Couple teleport carries no fields.
        UEGSC2SGOTOCouple cmd = UEGSCmd.CreateC2SCmd(139) as UEGSC2SGOTOCouple;
        SendGSCmd(cmd);
    }

    /// <summary>
    /// Sent with SendNetData directly on the session rather than through SendGSCmd. It returns
    /// false only when there is no session, and true once the request is handed over, not when an
    /// order id comes back.
    /// </summary>
    public static bool GetLineShopOrderID(string userkey, string itemid)
    {
        UESession s = UEGlobal.GetSession();
        if (null == s)
        {
            UELogMan.LogError("GetLineShopOrderID error: no session!");
            return false;
        }

        LANRAREL.GetLineShopOrderID protocol = new LANRAREL.GetLineShopOrderID();
        protocol.accountid = UEDataUtil.MarshalString(s.AccountID, false);
        protocol.roleid = s.CharacterID;
        // The game and channel ids from SDKMan are read with int.Parse, which throws
        // FormatException when they are not numeric.
        protocol.game_id = int.Parse(SDKMan.GetInstance().GetGameID());
        protocol.channel_id = int.Parse(SDKMan.GetInstance().GetChannelID());
        // cluster_id comes from the zone id of the session's net manager.
        protocol.cluster_id = s.NetManager.idZone;
        protocol.goods_id = UEDataUtil.MarshalString(itemid, false);
        s.SendNetData(protocol);
        return true;
    }

    /// <summary>
    /// Entry type for CmdMoveMultiItem; byte indexes limit slots to 0–255 and amount to 0–65535.
    /// </summary>
    public class MoveItemInfo
    {
        public byte src_index;
        public byte dst_index;
        public ushort amount;
    }

    /// <summary>
    /// Entry type for CmdSortInventory; ushort indexes allow slots up to 65535.
    /// </summary>
    public class SortIvtrInfo
    {
        public ushort src_index;
        public ushort dst_index;
    }



}
