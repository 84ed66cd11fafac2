/// <summary>
/// Copies server commands about players, NPCs and the host into client objects found through
/// UEGlobal, skipping the copy when the target is missing; RegistGSCmdInfo binds each handler to a
/// numeric id and ignores a null handler. Entries carrying the host's own cid are ignored, while
/// other players pass through ElsePlayerEnter and get base-info and equipment requests only while
/// those are not ready, batched into one call each by the list handler. A title is looked up only
/// for a positive show_title. A change in the host's fight flag resets the out-of-fighting counter
/// and pauses or resumes it. HOST_EXP returns 2, applying nothing, while the task manager cannot
/// refresh task UI; the others return 0.
/// </summary>
public class UEGSCmdInfo {
	public static int On_GSCmd_PLAYER_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInfo uEGSS2CPlayerInfo = gsCmd as UEGSS2CPlayerInfo;
		UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
		if (playerMan == null)
		{
			return 0;
		}
		if (uEGSS2CPlayerInfo.info.cid != UEGlobal.GetHostPlayerID())
		{
			UEElsePlayer uEElsePlayer = playerMan.ElsePlayerEnter(uEGSS2CPlayerInfo.info, false);
			if (uEElsePlayer != null)
			{
				uEElsePlayer.CampMask = uEGSS2CPlayerInfo.info.faction;
				if (!uEElsePlayer.BaseInfoReady) {
					LANRAREL.Common.LongVector longVector = new LANRAREL.Common.LongVector();
					longVector.Add(uEElsePlayer.CID);
					UEC2SDlv.GetPlayerBaseInfo(longVector);
				}
				if (!uEElsePlayer.EquipInfoReady) {
					UEC2SCmd.CmdGetElsePlayerEquip(new System.Collections.Generic.List<long>
					{
						uEElsePlayer.CID
					});
				}
				if (0 < uEGSS2CPlayerInfo.info.infoState.show_title) {
					uEElsePlayer.mTitleInfo = UETitleMan.Get().getTitleInfo(uEGSS2CPlayerInfo.info.infoState.show_title);
				}
			}
			return 0;
		}
		return 0;
	}

	public static int On_GSCmd_PLAYER_INFO_LIST(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInfoList uEGSS2CPlayerInfoList = gsCmd as UEGSS2CPlayerInfoList;
		if (uEGSS2CPlayerInfoList.count == 0)
		{
			return 0;
		}
		UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
		if (playerMan == null)
		{
			return 0;
		}
		System.Collections.Generic.List<long> equipIds = new System.Collections.Generic.List<long>();
		System.Collections.Generic.List<long> baseInfoIds = new System.Collections.Generic.List<long>();
		for (int i = 0; i < uEGSS2CPlayerInfoList.count; i++)
		{
			if (UEGlobal.GetHostPlayerID() != uEGSS2CPlayerInfoList.infoList[i].cid)
			{
				UEElsePlayer uEElsePlayer = playerMan.ElsePlayerEnter(uEGSS2CPlayerInfoList.infoList[i], false);
				if (uEElsePlayer != null)
				{
					uEElsePlayer.CampMask = uEGSS2CPlayerInfoList.infoList[i].faction;
					if (!uEElsePlayer.BaseInfoReady)
					{
						baseInfoIds.Add(uEGSS2CPlayerInfoList.infoList[i].cid);
					}
					if (!uEElsePlayer.EquipInfoReady)
					{
						equipIds.Add(uEGSS2CPlayerInfoList.infoList[i].cid);
					}
					if (0 < uEGSS2CPlayerInfoList.infoList[i].infoState.show_title)
					{
						uEElsePlayer.mTitleInfo = UETitleMan.Get().getTitleInfo(uEGSS2CPlayerInfoList.infoList[i].infoState.show_title);
					}
					if (uEGSS2CPlayerInfoList.infoList[i].infoState.bindType == 1)
					{
						uEElsePlayer.StartHug(uEElsePlayer.CID, uEGSS2CPlayerInfoList.infoList[i].infoState.idBuddy);
					}
					if (uEGSS2CPlayerInfoList.infoList[i].infoState.bindType == 2)
					{
						uEElsePlayer.StartHug(uEGSS2CPlayerInfoList.infoList[i].infoState.idBuddy, uEElsePlayer.CID);
					}
				}
			}
		}
		if (baseInfoIds.Count > 0)
		{
			LANRAREL.Common.LongVector longVector = new LANRAREL.Common.LongVector();
			longVector.AddRange(baseInfoIds);
			UEC2SDlv.GetPlayerBaseInfo(longVector);
		}
		if (equipIds.Count > 0)
		{
			UEC2SCmd.CmdGetElsePlayerEquip(equipIds);
		}
		return 0;
	}

	public static int On_GSCmd_SELF_INFO(UEGSCmd gsCmd)
	{
		UEGlobal.GetSession().DoOvertimeCheck(false, 1, 0u);
		UEGSS2CSelfInfo uEGSS2CSelfInfo = gsCmd as UEGSS2CSelfInfo;
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			hostPlayer.Init(uEGSS2CSelfInfo);
		}
		UEGlobal.GetGame().reconnectInfo.roleId = uEGSS2CSelfInfo.cid;
		UEGlobal.GetSession().ReconnectTimes = 0u;
		return 0;
	}

	public static int On_GSCmd_PLAYER_ENTER_WORLD(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerEnterWorld uEGSS2CPlayerEnterWorld = gsCmd as UEGSS2CPlayerEnterWorld;
		UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
		if (playerMan == null)
		{
			return 0;
		}
		if (uEGSS2CPlayerEnterWorld.playerInfo.cid != UEGlobal.GetHostPlayerID())
		{
			UEElsePlayer uEElsePlayer = playerMan.ElsePlayerEnter(uEGSS2CPlayerEnterWorld.playerInfo, true);
			if (uEElsePlayer != null)
			{
				uEElsePlayer.CampMask = uEGSS2CPlayerEnterWorld.playerInfo.faction;
				if (!uEElsePlayer.BaseInfoReady) {
					LANRAREL.Common.LongVector longVector = new LANRAREL.Common.LongVector();
					longVector.Add(uEElsePlayer.CID);
					UEC2SDlv.GetPlayerBaseInfo(longVector);
				}
				if (!uEElsePlayer.EquipInfoReady) {
					UEC2SCmd.CmdGetElsePlayerEquip(new System.Collections.Generic.List<long>
					{
						uEElsePlayer.CID
					});
				}
				if (0 < uEGSS2CPlayerEnterWorld.playerInfo.infoState.show_title) {
					uEElsePlayer.mTitleInfo = UETitleMan.Get().getTitleInfo(uEGSS2CPlayerEnterWorld.playerInfo.infoState.show_title);
				}
			}
		}
		return 0;
	}

	public static int On_GSCmd_PLAYER_INFO_0(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInfo0 uEGSS2CPlayerInfo = gsCmd as UEGSS2CPlayerInfo0;
		UEElsePlayer elsePlayer = UEGlobal.GetElsePlayer(uEGSS2CPlayerInfo.idPlayer, 0u, false);
		if (elsePlayer != null)
		{
			elsePlayer.Level = uEGSS2CPlayerInfo.sLevel;
			elsePlayer.CurHP = uEGSS2CPlayerInfo.hp;
			elsePlayer.MaxHP = uEGSS2CPlayerInfo.maxHp;
			elsePlayer.CurMP = uEGSS2CPlayerInfo.mp;
			elsePlayer.MaxMP = uEGSS2CPlayerInfo.maxMp;
			elsePlayer.SetSelTarget(uEGSS2CPlayerInfo.target);
		}
		return 0;
	}

	public static int On_GSCmd_NPC_INFO_0(UEGSCmd gsCmd)
	{
		UEGSS2CNPCInfo0 uEGSS2CNPCInfo = gsCmd as UEGSS2CNPCInfo0;
		UENPC uENPC = UEGlobal.SeekOutNPC(uEGSS2CNPCInfo.idNPC);
		if (uENPC != null)
		{
			uENPC.SetNPCInfo0(uEGSS2CNPCInfo);
		}
		return 0;
	}

	public static int On_GSCmd_SELF_INFO_0(UEGSCmd gsCmd)
	{
		UEGSS2CSelfInfo0 uEGSS2CSelfInfo = gsCmd as UEGSS2CSelfInfo0;
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		DlgMainSkill dialog = UEGlobal.GetUIMan().GetDialog<DlgMainSkill>();
		if (hostPlayer != null && hostPlayer.ExtProp != null)
		{
			hostPlayer.Level = uEGSS2CSelfInfo.level;
			hostPlayer.CurHP = uEGSS2CSelfInfo.hp;
			hostPlayer.MaxHP = uEGSS2CSelfInfo.maxHp;
			hostPlayer.CurMP = uEGSS2CSelfInfo.mp;
			hostPlayer.MaxMP = uEGSS2CSelfInfo.maxMp;
			hostPlayer.ExtProp.curXP = uEGSS2CSelfInfo.xp;
			hostPlayer.ExtProp.maxXP = uEGSS2CSelfInfo.maxXp;
			bool fighting = hostPlayer.Fighting;
			hostPlayer.Fighting = (0 != uEGSS2CSelfInfo.fight);
			if (fighting != hostPlayer.Fighting)
			{
				if (hostPlayer.Fighting)
				{
					hostPlayer.CntOutOfFighting.Reset(false);
					hostPlayer.CntOutOfFighting.pause = true;
					hostPlayer.CntPrepareFighting.pause = true;
					hostPlayer.EnterPrepareFighting();
				}
				else
				{
					hostPlayer.CntOutOfFighting.Reset(false);
					hostPlayer.CntOutOfFighting.pause = false;
				}
			}
			UEFightPowerMan fightPowerMan = UEGlobal.GetFightPowerMan();
			if (fightPowerMan != null)
			{
				fightPowerMan.SetCoolDownFightPower();
			}
		}
		return 0;
	}

	public static int On_GSCmd_PLAYER_ENTER_SLICE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerEnterSlice uEGSS2CPlayerEnterSlice = gsCmd as UEGSS2CPlayerEnterSlice;
		UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
		if (playerMan == null)
		{
			return 0;
		}
		if (uEGSS2CPlayerEnterSlice.info.cid != UEGlobal.GetHostPlayerID())
		{
			UEElsePlayer uEElsePlayer = playerMan.ElsePlayerEnter(uEGSS2CPlayerEnterSlice.info, false);
			if (uEElsePlayer != null)
			{
				uEElsePlayer.CampMask = uEGSS2CPlayerEnterSlice.info.faction;
				if (!uEElsePlayer.BaseInfoReady) {
					LANRAREL.Common.LongVector longVector = new LANRAREL.Common.LongVector();
					longVector.Add(uEElsePlayer.CID);
					UEC2SDlv.GetPlayerBaseInfo(longVector);
				}
				if (!uEElsePlayer.EquipInfoReady) {
					UEC2SCmd.CmdGetElsePlayerEquip(new System.Collections.Generic.List<long>
					{
						uEElsePlayer.CID
					});
				}
				if (0 < uEGSS2CPlayerEnterSlice.info.infoState.show_title) {
					uEElsePlayer.mTitleInfo = UETitleMan.Get().getTitleInfo(uEGSS2CPlayerEnterSlice.info.infoState.show_title);
				}
			}
		}
		return 0;
	}

	public static int On_GSCmd_HOST_MONEY(UEGSCmd gsCmd)
	{
		UEGSS2CGetHostMoney uEGSS2CGetHostMoney = gsCmd as UEGSS2CGetHostMoney;
		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (hostTreasure != null)
		{
			hostTreasure.Money = uEGSS2CGetHostMoney.amount;
			hostTreasure.MoneyCapacity = uEGSS2CGetHostMoney.capacity;
		}
		return 0;
	}

	public static int On_GSCmd_HOST_EXP(UEGSCmd gsCmd)
	{
		UEGSS2CHostExp uEGSS2CHostExp = gsCmd as UEGSS2CHostExp;
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
		if (hostTaskMan != null && !hostTaskMan.canRefreshTaskUI)
		{
			return 2;
		}
		if (hostPlayer != null && hostPlayer.ExtProp != null)
		{
			hostPlayer.ExtProp.exp = uEGSS2CHostExp.exp;
		}
		DlgMainMenu dialog = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
		if (dialog != null && dialog.IsShow())
		{
			dialog.DisplayExp();
		}
		return 0;
	}

	public static void RegistGSCmdInfo(UEGSCmdHandler handler)
	{
		if (handler == null)
		{
			return;
		}
		handler.RegisterCmdHandler(0, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_PLAYER_INFO));
		handler.RegisterCmdHandler(2, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_PLAYER_INFO_LIST));
		handler.RegisterCmdHandler(3, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_SELF_INFO));
		handler.RegisterCmdHandler(7, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_PLAYER_ENTER_SLICE));
		handler.RegisterCmdHandler(12, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_PLAYER_ENTER_WORLD));
		handler.RegisterCmdHandler(27, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_PLAYER_INFO_0));
		handler.RegisterCmdHandler(28, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_NPC_INFO_0));
		handler.RegisterCmdHandler(34, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_SELF_INFO_0));
		handler.RegisterCmdHandler(126, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_HOST_MONEY));
		handler.RegisterCmdHandler(32, new UEGSCmdHandler.GSCmdHandler(UEGSCmdInfo.On_GSCmd_HOST_EXP));
	}
}
