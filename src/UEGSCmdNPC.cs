/// <summary>
/// Static handlers for NPC server commands: bulk and single spawns, death, aggression, info and
/// appearance updates, boss break values, strength factor changes and portraits. The spawn and
/// info-change handlers go through the NPC manager's NPCEnter with different flag pairs. The other
/// handlers look up one NPC by id and update it directly. Some handlers return 1 when the manager,
/// a valid NPC id or the target NPC is missing; the rest return 0 in every path. RegistGSCmdNPC
/// binds all of them to their command ids.
/// </summary>
public class UEGSCmdNPC
{
    // NPC 信息列表
    public static int On_GSCmd_NPC_INFO_LIST(UEGSCmd gsCmd)
    {
        UEGSS2CNPCInfoList npcInfoList = gsCmd as UEGSS2CNPCInfoList;
        UENPCMan npcMan = UEGlobal.GetNPCMan();
        if(null == npcMan)
            return 1;
        // Only the first count entries of infoList are entered, each with NPCEnter's default
        // flags. A count of 0 adds nothing.
        for (uint i = 0; i < npcInfoList.count; i++)
        {
            InfoNPC infoNPC = npcInfoList.infoList[i];
            
            npcMan.NPCEnter(infoNPC);
        }
        
        return 0;
    }

    // NPC 出现（离开 AOI 区域后又回来）
    public static int On_GSCmd_NPC_ENTER_SLICE(UEGSCmd gsCmd)
    {
        UEGSS2CNPCEnterSlice npcEnterSlice = gsCmd as UEGSS2CNPCEnterSlice;
        UENPCMan npcMan = UEGlobal.GetNPCMan();
        if (null == npcMan)
            return 1;
        npcMan.NPCEnter(npcEnterSlice.npcInfo);
        return 0;
    }

    // NPC 出现（初始化用）
    public static int On_GSCmd_NPC_ENTER_WORLD(UEGSCmd gsCmd)
    {
        // This handler uses a direct cast, so a command of any other type throws here instead of
        // becoming null.
        UEGSS2CNPCEnterWorld npcEnterWorld = (UEGSS2CNPCEnterWorld)gsCmd;
        UENPCMan npcMan = UEGlobal.GetNPCMan();
        if (null == npcMan)
            return 1;
        InfoNPC infoNPC = npcEnterWorld.npcInfo;
        // A nonzero stand_action uses the default NPCEnter. Zero passes true then false as the two
        // flags, which is the reverse of the pair the info-change handler uses.
        if (0 != infoNPC.stand_action)
        {
            npcMan.NPCEnter(infoNPC);
        }
		else
            npcMan.NPCEnter(infoNPC, true, false);
        return 0;
    }

    // NPC 死亡
    public static int On_GSCmd_NPC_DIED(UEGSCmd gsCmd)
    {
        UEGSS2CNPCDied npcDied = gsCmd as UEGSS2CNPCDied;
        // Ids that UENetDef does not accept as NPC ids are rejected with 1 before any lookup
        // happens.
        if (false == UENetDef.IsNPCID(npcDied.idNPC))
            return 1;

        UENPC npc = UEGlobal.GetNPC(npcDied.idNPC);
        // A dead NPC that is not found locally is ignored. Otherwise the killer id, corpse delay
        // and knockback are passed to Killed.
        if (null != npc)
            npc.Killed(npcDied.idKiller, npcDied.corpse_delay, npcDied.knockBack);

        return 0;
    }

    // NPC 状态发生变化，主要关心主动攻击（由于关心范围外面的怪没有发送信息，主机玩家应使用主玩家 ID 判断）
    public static int On_GSCmd_AGGGRESSIVE_NOTIFY(UEGSCmd gsCmd)
    {
        UEGSS2CAggressiveNotify aggNotify = gsCmd as UEGSS2CAggressiveNotify;
        // 附近怪物
        UENPC npc = UEGlobal.GetNPC(aggNotify.id);
        // The aggression flag is set only on an NPC the client currently finds by this id. For any
        // other id, the message has no effect.
        if (null != npc)
        {
            npc.Aggreessive = aggNotify.isAggressive;
        }

        return 0;
    }

    // NPC信息变化
    public static int On_GSCmd_NPC_INFO_CHANGE(UEGSCmd gsCmd)
    {
        UEGSS2CNpcInfoChange npcInfoChange = gsCmd as UEGSS2CNpcInfoChange;
        UENPCMan npcMan = UEGlobal.GetNPCMan();
        if (null == npcMan)
            return 1;

        // Info changes reuse the spawn path NPCEnter, passing false then true as its two flags.
        npcMan.NPCEnter(npcInfoChange.npcInfo, false, true);
        
        return 0;
    }

    // NPC信息变化, 外观
    public static int On_GSCmd_NPC_INFO_CHANGE_2(UEGSCmd gsCmd)
    {
        UEGSS2CNpcInfoChange2 npcInfoChange = gsCmd as UEGSS2CNpcInfoChange2;

        // Appearance changes bypass the manager. The NPC is found by the nid inside the payload,
        // and 1 is returned when it is absent.
        UENPC npc = UEGlobal.GetNPC(npcInfoChange.npcInfo.nid);
        if (null == npc)
            return 1;

        npc.OnNPCInfoChange(npcInfoChange.npcInfo);

        return 0;
    }

    //boss护盾值
    public static int On_GSCmd_BOSS_BREAK_NOTIFY(UEGSCmd gsCmd)
    {
        UEGSS2CBossBreakNotify bossBreak = gsCmd as UEGSS2CBossBreakNotify;
        // This lookup uses SeekOutNPC rather than GetNPC, and the whole command is passed to
        // SetBossBreak.
        UENPC npc = UEGlobal.SeekOutNPC(bossBreak.bossId);
        if (npc != null)
        {
            npc.SetBossBreak(bossBreak);
        }
        
        return 0;
    }

    // NPC 状态因子变化
    public static int On_GSCmd_NPC_STRONG_FACTOR_CHANGE(UEGSCmd gsCmd)
    {
        UEGSS2CNpcStrongFactorChange strongFactorChange = gsCmd as UEGSS2CNpcStrongFactorChange;
        UENPC npc = UEGlobal.GetNPC(strongFactorChange.nid);
        if (null != npc)
        {
            // strong_factor and time_cnt are passed together to SetDestStrongFactor for every NPC
            // found, whether or not it is a monster.
            npc.SetDestStrongFactor(strongFactorChange.strong_factor, strongFactorChange.time_cnt);

            if (npc.IsMonsterNPC())
            {
                // IsMonsterNPC is confirmed by a checked cast before UpdateTouchRadius runs with
                // the same strong factor.
                UENPCMonster npcMonster = npc as UENPCMonster;
                if (null != npcMonster)
                {
                    // 更新自己身上的用于探测玩家的触手半径
                    npcMonster.UpdateTouchRadius(strongFactorChange.strong_factor);
                }
            }
        }

        return 0;
    }

    // NPC 头像
    public static int On_GSCmd_NPC_PLAYER_PORTRAIT(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerPortraitInfo playerPortraitInfo = gsCmd as UEGSS2CPlayerPortraitInfo;
        UENPC npc = UEGlobal.GetNPC(playerPortraitInfo.npcid);
        if (null != npc)
            npc.SetPlayerShadowInfo(playerPortraitInfo);

        return 0;
    }

	// 注册NPC相关协议处理函数
	public static void RegistGSCmdNPC(UEGSCmdHandler handler)
    {
        if (null == handler)
            return;

        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_NPC_INFO_LIST, On_GSCmd_NPC_INFO_LIST);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_NPC_ENTER_SLICE, On_GSCmd_NPC_ENTER_SLICE);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_NPC_ENTER_WORLD, On_GSCmd_NPC_ENTER_WORLD);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_NPC_DIED, On_GSCmd_NPC_DIED);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_AGGGRESSIVE_NOTIFY, On_GSCmd_AGGGRESSIVE_NOTIFY);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_NPC_INFO_CHANGE, On_GSCmd_NPC_INFO_CHANGE);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_NPC_INFO_CHANGE_2, On_GSCmd_NPC_INFO_CHANGE_2);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_BOSS_BREAK_NOTIFY, On_GSCmd_BOSS_BREAK_NOTIFY);
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_NPC_STRONG_FACTOR_CHANGE, On_GSCmd_NPC_STRONG_FACTOR_CHANGE);
        
        // The portrait command id is PLAYER_PORTRAIT_INFO, and its handler applies the command to
        // the NPC named by npcid.
        handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_PLAYER_PORTRAIT_INFO, On_GSCmd_NPC_PLAYER_PORTRAIT);
    }
}
