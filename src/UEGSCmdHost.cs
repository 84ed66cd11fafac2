/*
 * Static handlers for server-to-client game commands about the local host player: each one casts
 * the incoming UEGSCmd to its concrete command type and pushes the data into managers, the host
 * player and dialogs, all reached through UEGlobal. RegistGSCmdHost passes every handler in the
 * class, keyed by its GS_COMMAND id, to UEGSCmdHandler.RegisterCmdHandler. Most handlers first
 * look up the host player, host user or a manager and skip their work when it is null. They
 * refresh a dialog only if the UI manager already holds it, and call OpenDialog where a tip or
 * panel has to appear. Several handlers read the host's stored value before overwriting it, so the
 * rise can be shown as a gain tip. Handlers return 0 or UEGlobal.S_OK when they finish normally,
 * and 1 or 2 on some early exits.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so instances hold no state and the empty constructor does nothing.
/// </summary>
public class UEGSCmdHost
{
	public UEGSCmdHost()
	{
	}

	static public int On_GSCmd_NOTIFY_HOST_POS(UEGSCmd gsCmd)
	{
		// The game run gets the position first; the reason field then decides whether a play-end
		// event is also reported.
		UEGSS2CNotifyHostPos cmd = gsCmd as UEGSS2CNotifyHostPos;

		UEGameRun gameRun = UEGlobal.GetGameRun();
		if (gameRun != null)
		{
			gameRun.OnCmdHstGoto(cmd);
			
			// Only reason 0 sends the play-end event; for any other reason, the game-run update is
			// the only effect.
			if (cmd.reason.Equals(0))
			{
				// The event carries the host level in both ULV and ULVS, the instance id as
				// PlayedStage, the MAP_ENTER tag and FIELD_PLAY mode. For example, level 25 and
				// inst_id 1001 give "25" in both level fields and "1001" as the stage.
				UEPlayEndParam gsInfo = new UEPlayEndParam();
				gsInfo.ULV = UEGlobal.GetHostPlayerLevel().ToString();
				gsInfo.ULVS = UEGlobal.GetHostPlayerLevel().ToString();
				gsInfo.PlayedStage = cmd.inst_id.ToString();
				gsInfo.LTG = GROWTHY_PLAYEND_TAG.MAP_ENTER.ToString();
				gsInfo.Mod = GROWTHY_PLAYEND_GMOD.FIELD_PLAY;
				UEGrowthyMan.SendGrowthyPlayEndEvent(gsInfo);
			}
		}

		return 0;
	}

	static public int On_GSCmd_NOTIFY_HOST_STOP_ATTACK(UEGSCmd gsCmd)
	{
		UEGSS2CHostStopAttack cmd = gsCmd as UEGSS2CHostStopAttack;

		return 0;
	}

	static public int On_GSCmd_NOTIFY_HOST_DIED(UEGSCmd gsCmd)
	{
		UEGSS2CHostDied cmd = gsCmd as UEGSS2CHostDied;

		// Killed is called whether or not autoRevive is set; the revive dialog below is opened
		// only for a death without auto revive.
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			host.Killed(cmd.idKiller, cmd.autoRevive);
		}

		if (!cmd.autoRevive)
		{
			string strKiller = string.Empty;
			// The killer id is looked up among NPCs first and then among other players. If neither
			// finds it, the dialog gets an empty name.
			UENPC npc = UEGlobal.GetNPCMan().GetNPC(cmd.idKiller);
			if (npc != null)
			{
				strKiller = npc.Name;
			}
			else
			{
				UEElsePlayer otherPlayer = UEGlobal.GetPlayerMan().GetElsePlayer(cmd.idKiller);
				if (otherPlayer != null)
				{
					strKiller = otherPlayer.Name;
				}
			}

			DlgRevive dlgRevive = UEGlobal.GetUIMan().OpenDialog<DlgRevive>(false);
			if (dlgRevive != null)
			{
				dlgRevive.SetName(strKiller);
			}
		}

		return 0;
	}

	static public int On_GSCmd_RECEIVE_EXP(UEGSCmd gsCmd)
	{
		UEGSS2CReceiveExp cmd = gsCmd as UEGSS2CReceiveExp;

		// host is fetched once and used throughout. The exp dialog receives the host's exp before
		// this command's amount is added at the end, so it sees the pre-gain total next to cmd.
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		// Reason 4 also forwards the amount and cmd.param to the league activity manager. This is
		// an extra step: the common exp display below still runs.
		if (cmd.reason == 4 && UEGlobal.GetLeagueActivityMan() != null)
		{
			//军团讨伐结算经验倍数特殊处理
			UEGlobal.GetLeagueActivityMan().OnReceiveTaskExp(cmd.exp, cmd.param);
		}

		// The two reason checks are separate ifs, so after the compensation manager fetches its
		// compensation the shared display path still runs.
		if (cmd.reason == 24 )
		{
			//经验补偿
			UEExpCompensationMan expComMan = UEGlobal.GetExpCompensation();
			if (expComMan != null)
			{
				expComMan.GetCompensation();
			}
		}

		// The exp dialog is opened for every exp command, but ReceiveExp is called only when the
		// host and its ExtProp both exist.
		DlgCommonExp dlgExp = UEGlobal.GetUIMan().OpenDialog<DlgCommonExp>(false);
		if (dlgExp != null && host != null && host.ExtProp != null)
		{
			dlgExp.ReceiveExp(cmd, host.ExtProp.exp, host.Level);
		}

		//显示都缩放出来的progress
		DlgExpProgress expUI = UEGlobal.GetUIMan().GetDialog<DlgExpProgress>();
		if (expUI != null)
		{
			if (!expUI.IsShow())
			{
				if (dlgExp != null && dlgExp._largeExp != null && dlgExp._largeExp.IsPlaying)
				{
					expUI.Show();
					expUI.Once = true;
				}
			}

			DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
			// When the main dialog is missing or hidden, the progress dialog's main label is
			// turned off whatever happened in the branch above.
			if (dlgMain == null || !dlgMain.IsShow())
			{
				expUI.ShowLabelInMain(false);
			}
		}

		if (host != null)
		{
			// The gain is added last, so every display call above read the old total: with exp 500
			// and cmd.exp 120, the dialog saw 500 and ExtProp.exp ends at 620.
			host.ExtProp.exp += cmd.exp;
		}

		return 0;
	}

	static public int On_GSCmd_UNSELECT(UEGSCmd gsCmd)
	{
		UEGSS2CUnselect cmd = gsCmd as UEGSS2CUnselect;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// Setting target id 0 clears the selection; the unselect command's own fields are not
			// read.
			host.SetSelTarget(0);
		}

		return 0;
	}

	static public int On_GSCmd_SELECT_TARGET(UEGSCmd gsCmd)
	{
		UEGSS2CSelectTarget cmd = gsCmd as UEGSS2CSelectTarget;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// The server's idTarget replaces the current selection directly.
			host.SetSelTarget(cmd.idTarget);
		}

		return 0;
	}

	static public int On_GSCmd_Own_Ext_Prop(UEGSCmd gsCmd)
	{
		UEGSS2COwnExtProp cmd = gsCmd as UEGSS2COwnExtProp;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// The gain tips compare the host's current values with the command's values. That is
			// why this runs before host.OnMsgSetExtentProp receives the command and before
			// ShowRevive.
			HandlePlayerPropInc(cmd);

			host.OnMsgSetExtentProp(cmd);
			host.ShowRevive();
		}

		return 0;
	}

	/// <summary>
	/// Collects the stats that rose between the host's current extended properties and the incoming
	/// command. It then hands the list to the tip-tween manager as one Prop tween.
	/// </summary>
	private static void HandlePlayerPropInc(UEGSS2COwnExtProp cmd)
	{
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host == null || cmd == null)
		{
			return;
		}

		//null == host.ExtProp时会在Player::SetExtentProp中创建host.ExtProp
		if (host.ExtProp == null || !host.ExtProp.IsInited)
		{
			return;
		}

		// A zero diffTip in the command turns off the tips for this update even when stats rose.
		if (cmd.diffTip == 0)
		{
			return;
		}
		// Only positive deltas are appended, so the list keeps the fixed call order among the
		// stats that actually rose.
		List<DlgTipProp.PlayerPropInc> incList = new List<DlgTipProp.PlayerPropInc>();
		// Max HP is the one entry compared through host.MaxHP rather than an ExtProp field.
		AddProp(incList, host.MaxHP, cmd.maxHp, "HOST_PROP_MAX_HP", true);
		// The first damage entry uses the spread, high minus low; the second uses the midpoint.
		// With low 10 and high 20 before and low 12 and high 26 after, the spread goes from 10 to
		// 14 and the midpoint from 15 to 19, so each adds a gain of 4.
		AddProp(incList, host.ExtProp.dmgHigh - host.ExtProp.dmgLow, cmd.dmgHigh - cmd.dmgLow, "HOST_PROP_DMG_HIGH", true);
		AddProp(incList, (host.ExtProp.dmgHigh + host.ExtProp.dmgLow) * 0.5f, (cmd.dmgHigh + cmd.dmgLow) * 0.5f, "HOST_PROP_DMG_LOW", true);
		// Indexes 0 to 4 of propDmg, master and resist are paired with the WATER, FIRE, WIND,
		// BRIGHT and DARK keys in that same order throughout.
		AddProp(incList, host.ExtProp.propDmg[0], cmd.propDmg[0], "HOST_PROP_DMG_WATER", true);
		AddProp(incList, host.ExtProp.propDmg[1], cmd.propDmg[1], "HOST_PROP_DMG_FIRE", true);
		AddProp(incList, host.ExtProp.propDmg[2], cmd.propDmg[2], "HOST_PROP_DMG_WIND", true);
		AddProp(incList, host.ExtProp.propDmg[3], cmd.propDmg[3], "HOST_PROP_DMG_BRIGHT", true);
		AddProp(incList, host.ExtProp.propDmg[4], cmd.propDmg[4], "HOST_PROP_DMG_DARK", true);
		AddProp(incList, host.ExtProp.def, cmd.def, "HOST_PROP_DEF", true);
		AddProp(incList, host.ExtProp.attack, cmd.attack, "HOST_PROP_ATTACK", true);
		AddProp(incList, host.ExtProp.armor, cmd.armor, "HOST_PROP_ARMOR", true);
		AddProp(incList, host.ExtProp.luckDmgRate, cmd.luckDmgRate, "HOST_PROP_LUCK_DMG_RATE", true);
		AddProp(incList, host.ExtProp.critRate, cmd.critRate, "HOST_PROP_CRIT_RATE", true);
		AddProp(incList, host.ExtProp.impairCritRate, cmd.impairCritRate, "HOST_PROP_IMPAIR_CRIT_RATE", true);
		AddProp(incList, host.ExtProp.critDmgRatio, cmd.critDmgRatio, "HOST_PROP_CRIT_DMG_RATIO", true);
		AddProp(incList, host.ExtProp.impairCritDmgRatio, cmd.impairCritDmgRatio, "HOST_PROP_IMPAIR_CRIT_DMG_RATIO", true);
		// Both regeneration entries pass isSpeed true, and hpGen[1] is added before hpGen[0].
		AddProp(incList, host.ExtProp.hpGen[1], cmd.hpGen[1], "HOST_PROP_HP_GEN1", true, true);
		AddProp(incList, host.ExtProp.hpGen[0], cmd.hpGen[0], "HOST_PROP_HP_GEN0", true, true);
		// Mastery and resistance entries pass isInt false, which AddProp turns into isPercent
		// true.
		AddProp(incList, host.ExtProp.master[0], cmd.master[0], "HOST_PROP_MATSTER_WATER", false);
		AddProp(incList, host.ExtProp.master[1], cmd.master[1], "HOST_PROP_MATSTER_FIRE", false);
		AddProp(incList, host.ExtProp.master[2], cmd.master[2], "HOST_PROP_MATSTER_WIND", false);
		AddProp(incList, host.ExtProp.master[3], cmd.master[3], "HOST_PROP_MATSTER_BRIGHT", false);
		AddProp(incList, host.ExtProp.master[4], cmd.master[4], "HOST_PROP_MATSTER_DARK", false);
		AddProp(incList, host.ExtProp.resist[0], cmd.resist[0], "HOST_PROP_RESIST_WATER", false);
		AddProp(incList, host.ExtProp.resist[1], cmd.resist[1], "HOST_PROP_RESIST_FIRE", false);
		AddProp(incList, host.ExtProp.resist[2], cmd.resist[2], "HOST_PROP_RESIST_WIND", false);
		AddProp(incList, host.ExtProp.resist[3], cmd.resist[3], "HOST_PROP_RESIST_BRIGHT", false);
		AddProp(incList, host.ExtProp.resist[4], cmd.resist[4], "HOST_PROP_RESIST_DARK", false);

		// An empty list means nothing rose, and no tween is queued.
		if (incList == null || incList.Count <= 0)
		{
			return;
		}

		if (UEGlobal.GetTipTweenMan() != null)
		{
			UEGlobal.GetTipTweenMan().AddTween(UETipTweenMan.TipTweenType.Prop, incList);
		}
	}

	/// <summary>
	/// Appends an entry only for a strict increase: old 100 and new 130 give num 30, while equal
	/// values or a drop add nothing. The name is the localised string for the key, and isPercent is
	/// the inverse of isInt.
	/// </summary>
	public static void AddProp(List<DlgTipProp.PlayerPropInc> incList, float oldValue, float newValue, string name,
		 bool isInt, bool isSpeed = false)
	{
		float diff = newValue - oldValue;

		if (diff <= 0f)
		{
			return;
		}

		DlgTipProp.PlayerPropInc inc = new DlgTipProp.PlayerPropInc();
		inc.num = diff;
		inc.name = UEGlobal.GetString(name);
		inc.isPercent = !isInt;
		inc.isSpeed = isSpeed;

		incList.Add(inc);
	}

	static public int On_GSCmd_Host_Skill_Data(UEGSCmd gsCmd)
	{
		// The same skillData goes to the user skill manager, the passive manager and the
		// blood-skill manager. Each has its own null check, so a missing one does not stop the
		// others.
		UEGSS2CHostSkillData cmd = gsCmd as UEGSS2CHostSkillData;

		UEHostUser host = UEGlobal.GetHostUser();
		if (host != null)
		{
			host.UserSkillMan.InitSkillMap(cmd.skillData);
		}

		UEPassiveSkillMan passiveSkillMan = UEGlobal.GetPassiveSkillMan();
		if (passiveSkillMan != null)
		{
			passiveSkillMan.InitSkillMap(cmd.skillData);
		}

		UESkillBloodMan bloodSkillMan = UEGlobal.GetSkillBloodMan();
		if (bloodSkillMan != null)
		{
			bloodSkillMan.InitSkillMap(cmd.skillData);
		}

		return 0;
	}

	static public int On_GSCmd_Host_Learn_Skill(UEGSCmd gsCmd)
	{
		UEGSS2CHostLearnSkill cmd = gsCmd as UEGSS2CHostLearnSkill;

		// Only ret 0 is handled; for any other value the handler does nothing and returns 0.
		if (cmd.ret == 0)
		{
			UEHostUser host = UEGlobal.GetHostUser();
			if (host != null)
			{
				// 学习技能
				UEItemParam iParam = new UEItemParam();
				iParam.TAG = GROWTHY_ITEM_TAG.CHANGE;
				iParam.CAT = GROWTHY_ITEM_ICAT.SKILL;
				iParam.RSLT = GROWTHY_ITEM_RSLT.SUCCESS;
				iParam.RSN = GROWTHY_ITEM_RSN.G_UNLOCK_SKILL_TREE;
				iParam.ITEM_ID = cmd.skill_id.ToString();
				iParam.ITEM_C = 1;
				iParam.ITEM_NM = "SKILL";
				iParam.ILV = cmd.real_level.ToString();
				// The skill is read before OnHostLearnSkill below, so ILV_S records the level held
				// before this learn, or "0" when the host did not have the skill yet. ILV carries
				// cmd.real_level.
				UESkill skill = host.UserSkillMan.GetSkill(cmd.skill_id);
				if (skill != null)
				{
					iParam.ILV_S = skill.GetBaseLevel().ToString();
				}
				else
				{
					iParam.ILV_S = "0";
				}
				UEGrowthyMan.SendGrowthyItemEvent(iParam);

				// The user skill manager is updated only after the event has captured the previous
				// level.
				host.UserSkillMan.OnHostLearnSkill(cmd.skill_id, cmd.base_level);
			}

			SkillsMan sm = UEGlobal.GetSkillMan();
			if (sm != null)
			{
				//被动技能
				if (sm.IsPassiveSkill(cmd.skill_id))
				{
					DlgSkillPassive dlgSkillUp = UEGlobal.GetUIMan().GetDialog<DlgSkillPassive>();
					if (dlgSkillUp != null)
					{
						UEPassiveSkillMan passiveSkillMan = UEGlobal.GetPassiveSkillMan();
						if (passiveSkillMan != null)
						{
							passiveSkillMan.LearnSkillRe(cmd.skill_id, cmd.base_level);
						}
						dlgSkillUp.PlayUpgradeEffect(cmd.skill_id);						
						dlgSkillUp.UpdateShow();
					}

					DlgSkillBlood dlgSkillBlood = UEGlobal.GetUIMan().GetDialog<DlgSkillBlood>();
					if (dlgSkillBlood != null)
					{
						UESkillBloodMan skillBloodMan = UEGlobal.GetSkillBloodMan();
						if (skillBloodMan != null)
						{
							skillBloodMan.LearnSkillRe(cmd.skill_id, cmd.base_level);
						}
						dlgSkillBlood.PlayUpgradeEffect(cmd.skill_id);
						dlgSkillBlood.UpdateShow();
					}
				}
				//主动技能
				else
				{
					// Active skills are passed to the rune manager with cmd.base_level.
					UESkillRuneMan skillRuneMan = UEGlobal.GetSkillRuneMan();
					if ( skillRuneMan != null )
					{
						skillRuneMan.LearnSkill(cmd.skill_id, cmd.base_level);
					}

					//帮助引导
					if (cmd.base_level == 1 &&
						UEGlobal.GetHelpHintMan() != null &&
						UEGlobal.GetHelpHintMan().CanGuideSkill)
					{
						UEGlobal.GetHelpHintMan().SetGuideSkill(cmd.skill_id);
					}
				}
				
				// DlgSkillActive plays the effect and refreshes after either branch, for passive
				// and active skills alike.
				DlgSkillActive dlgSkill = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
				if (dlgSkill != null)
				{
					dlgSkill.PlayUpgradeEffect(cmd.skill_id);
					dlgSkill.UpdateShow();
				}
			}
		}

		return 0;
	}

	static public int On_GSCmd_Stop_Skill(UEGSCmd gsCmd)
	{
		UEGSS2CStopSkill cmd = gsCmd as UEGSS2CStopSkill;

		// The id is tested in order: host id first, then player ids, then NPC ids. An id that
		// matches none of these is ignored.
		if (cmd.who == UEGlobal.GetHostPlayerID())
		{
			UEHostPlayer host = UEGlobal.GetHostPlayer();
			if (host != null)
			{
				host.OnGSCmdStopSkill(cmd);
			}
		}
		else if(UENetDef.IsPlayerID(cmd.who))
		{
			UEElsePlayer elsePlayer = UEGlobal.GetElsePlayer(cmd.who);
			if (elsePlayer != null)
			{
				elsePlayer.OnGSCmdStopSkill(cmd);
			}
		}
		else if(UENetDef.IsNPCID(cmd.who))
		{
			UENPC npc = UEGlobal.GetNPC(cmd.who);
			if (npc != null)
			{
				npc.OnGSCmdStopSkill(cmd);
			}
		}

		return 0;
	}

	static public int On_GSCmd_CoolDown_Data(UEGSCmd gsCmd)	// CoolDown
	{
		UEGSS2CCoolDownData cmd = gsCmd as UEGSS2CCoolDownData;

		// A missing host user or cool-time manager makes the handler return 1 without applying any
		// entry.
		UEHostCoolTime coolTimeMan = UEGlobal.GetHostUser() == null ? null : UEGlobal.GetHostUser().CoolTimeMan;
		if (coolTimeMan == null)
		{
			return 1;
		}

		// cmd.count bounds the loop, so itemList is read for exactly that many entries. Each entry
		// sets both the current and the maximum time for its index.
		for (int i = 0; i < cmd.count; ++i)
		{
			UEGSS2CCoolDownData.item CDItem = cmd.itemList[i];

			coolTimeMan.SetCoolTime(CDItem.idx, CDItem.cdTime, CDItem.maxCDTime);
		}

		return 0;
	}

	static public int On_GSCmd_Set_CoolDown(UEGSCmd gsCmd)	// CoolDown
	{
		UEGSS2CSetCoolDown cmd = gsCmd as UEGSS2CSetCoolDown;

		UEHostCoolTime coolTimeMan = UEGlobal.GetHostUser() == null ? null : UEGlobal.GetHostUser().CoolTimeMan;
		if (coolTimeMan == null)
		{
			return 1;
		}

		// The single cooldown uses cdTime as both the remaining and the maximum time, unlike the
		// bulk handler, which receives a separate maxCDTime.
		coolTimeMan.SetCoolTime(cmd.idx, cmd.cdTime, cmd.cdTime);

		return 0;
	}

	static public int On_GSCmd_Notify_Seal(UEGSCmd gsCmd)	// 发送主角的状态
	{
		UEGSS2CHostNotifySeal cmd = gsCmd as UEGSS2CHostNotifySeal;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// The server's flag set replaces host.States as a whole rather than being merged.
			host.States = cmd.hostStateFlag;
			// When either checked state is present, the FSM gets EVENT_CONTROLLED unless its
			// current state is already the controlled state. That check keeps the event from being
			// sent again while the host is controlled.
			if (host.DoHaveState(2147483648ul) || host.DoHaveState(268435456ul))
			{
				UEHostStateControlled stateControlled = host.FSM.GetCurStateAs_Controlled();
				if (stateControlled == null)
				{
					host.FSM.OnEvent(EVENT_ID.EVENT_CONTROLLED);
				}
			}
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_Dispel_Seal(UEGSCmd gsCmd)	// 发送驱散状态
	{
		UEGSS2CHostDispelSeal cmd = gsCmd as UEGSS2CHostDispelSeal;
		
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// Dispel only replaces the flags; unlike the seal handler, it sends no FSM event.
			host.States = cmd.hostStateFlag;
		}
		
		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_Update_Self_Speed(UEGSCmd gsCmd)
	{
		UEGSS2CUpdateSelfSpeed cmd = gsCmd as UEGSS2CUpdateSelfSpeed;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null && host.ExtProp != null)
		{
			// Run, mount and fly speeds are all overwritten together, and only when ExtProp
			// exists.
			host.ExtProp.runSpeed = cmd.speed;
			host.ExtProp.mountSpeed = cmd.mount_speed;
			host.ExtProp.flySpeed = cmd.fly_speed;
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_PLAYER_QTE_NOTIFY(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerQTENotify cmd = gsCmd as UEGSS2CPlayerQTENotify;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			host.OnCmdQteNotify(cmd);
		}

		return UEGlobal.S_OK;
	}

	#region 皮肤
	static public int On_GSCmd_Player_Skin_Data(UEGSCmd gsCmd)
	{
		// The skin, mount and wing handlers use a direct cast, so a command of another type raises
		// InvalidCastException rather than giving null.
		UEGSS2CPlayerSkinData cmd = (UEGSS2CPlayerSkinData)gsCmd;

		UEHostUserSkin skin = UEGlobal.GetUserSkin();
		if (skin != null)
		{
			skin.SetSkinData(cmd);
		}
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// OnAllDataReady runs after the skin data is stored, and the user info report follows
			// it; both need the host player to exist.
			host.OnAllDataReady();

			//关键资料状态上报（皮肤）
			UEGrowthyMan.SendUserInfo();
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_Player_Unlock_Skin(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerUnlockSkin cmd = (UEGSS2CPlayerUnlockSkin)gsCmd;

		//解锁皮肤
		UEHostUserSkin skin = UEGlobal.GetUserSkin();
		if (skin != null)
		{
			// The unlock is recorded with its end time before the skin dialog, if present,
			// redraws.
			skin.OnMsgUnlockSkin(cmd.skin_id, cmd.end_time);
		}

		DlgSkin dlgSkin = UEGlobal.GetUIMan().GetDialog<DlgSkin>();
		if(dlgSkin != null)
		{
			dlgSkin.UpdateView();
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region 坐骑
	static public int On_GSCmd_Mount_Info(UEGSCmd gsCmd)
	{
		UEGSS2CMountInfo cmd = (UEGSS2CMountInfo)gsCmd;

		UEHostMount mount = UEGlobal.GetHostMount();
		if (mount != null)
		{
			//切换坐骑
			if (cmd.switch_tid > 0)
			{
				// A positive switch_tid becomes the active mount before OnMsgMountInfo runs, so
				// that call already sees the switched mount. Zero or a negative value leaves the
				// active mount unchanged.
				mount.ActiveMount = (uint)cmd.switch_tid;
			}

			mount.OnMsgMountInfo(cmd);
		}

		return UEGlobal.S_OK;
	}

	static public int On_GsCmd_Mount_Unlock(UEGSCmd gsCmd)
	{
		UEGSS2CMountUnlock cmd = (UEGSS2CMountUnlock)gsCmd;

		UEHostMount mount = UEGlobal.GetHostMount();
		if (mount != null)
		{
			//切换坐骑
			if (cmd.switch_tid > 0)
			{
				// The same switch rule as the info handler applies here, before the unlock itself
				// is recorded.
				mount.ActiveMount = (uint)cmd.switch_tid;
			}

			//解锁座驾         
			mount.OnMsgMountUnlock(cmd);

			//关键资料状态上报（坐骑）
			UEHostMount.MountInfo.UnLockMount pet = mount.GetUnlockMountInfo(cmd.tid);
			// The report is sent only when the mount manager has unlock info for cmd.tid, and it
			// carries that entry's MountLevel.
			if (pet != null)
			{
				UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.RIDING,
					GROWTHY_USERITEM_STATETYPE.OWN,
					cmd.tid.ToString(), pet.MountLevel.ToString());
			}
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_Mount_Time_Limit_Active(UEGSCmd gsCmd)
	{
		UEGSS2CMount_Time_Limit_Active cmd = (UEGSS2CMount_Time_Limit_Active)gsCmd;

		UEHostUser user = UEGlobal.GetHostUser();
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (user != null && host != null)
		{
			// Both the host user and the host player must exist before the time-limit info is
			// stored.
			user.HostMount.OnMsgMountTimeLimitActiveInfo(cmd);
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_Mount_Upgrade(UEGSCmd gsCmd)
	{
		UEGSS2CMountUpgrade cmd = (UEGSS2CMountUpgrade)gsCmd;

		UEHostUser user = UEGlobal.GetHostUser();
		if (user != null)
		{
			// The upgrade and break handlers need only the host user and pass the command straight
			// to its HostMount.
			user.HostMount.OnMsgMountUpgrade(cmd);
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_Mount_Break(UEGSCmd gsCmd)
	{
		UEGSS2CMountBreak cmd = (UEGSS2CMountBreak)gsCmd;

		UEHostUser user = UEGlobal.GetHostUser();
		if (user != null)
		{
			user.HostMount.OnMsgMountBreak(cmd);
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_Mount_Ride(UEGSCmd gsCmd)
	{
		UEGSS2CMountRide cmd = (UEGSS2CMountRide)gsCmd;

		// cmd.tid selects the rider and is also the key used to look up the host's unlocked-mount
		// info for the report. Type values other than 0 and 1 do nothing.
		UEPlayer user = UEGlobal.GetPlayer(cmd.tid);
		if (user != null)
		{
			//下坐骑
			if (cmd.type == 0)
			{
				user.MountPet(0);

				if (user.IsHostPlayer())
				{
					//使用暗属性坐骑立即施放暗属性技能
					UEHostPlayer host = user as UEHostPlayer;
					// A pending skillToCast is cast with the last argument true and then cleared,
					// so it fires at most once.
					if (host != null && host.skillToCast > 0)
					{
						host.skillHandeler.CastSkill(host.skillToCast, false, 0, true);
						host.skillToCast = 0;
					}
				}

				//关键资料状态上报（坐骑）
				if (UEGlobal.GetHostMount() != null)
				{
					UEHostMount.MountInfo.UnLockMount pet = UEGlobal.GetHostMount().GetUnlockMountInfo((int)cmd.tid);
					if (pet != null)
					{
						UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.RIDING,
							GROWTHY_USERITEM_STATETYPE.EQUIP,
							cmd.tid.ToString(), pet.MountLevel.ToString());
					}
				}
			}
			//上坐骑
			else if (cmd.type == 1)
			{
				if (user.IsHostPlayer())
				{
					UEHostPlayer host = user as UEHostPlayer;
					UEHostUser hostUser = UEGlobal.GetHostUser();
					if (host != null && hostUser != null)
					{
						//骑宠飞行期间，禁止骑宠
						if (host.PrepareFighting)
						{
							// While PrepareFighting is set, the host does not mount locally; a
							// mount request with 0 as its first argument and the same mountID is
							// sent instead.
							hostUser.HostMount.RequestMount(0, cmd.mountID);
						}
						else
						{
							// active > 0 turns the command's numeric flag into the bool that
							// MountPet takes.
							host.MountPet((uint)cmd.mountID, cmd.active > 0);
						}
					}
				}
				else
				{
					user.MountPet((uint)cmd.mountID, cmd.active > 0);
				}

				//关键资料状态上报（坐骑）
				if (UEGlobal.GetHostMount() != null)
				{
					UEHostMount.MountInfo.UnLockMount pet = UEGlobal.GetHostMount().GetUnlockMountInfo((int)cmd.tid);
					if (pet != null)
					{
						UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.RIDING,
							GROWTHY_USERITEM_STATETYPE.DELETE,
							cmd.tid.ToString(), pet.MountLevel.ToString());
					}
				}
			}
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region 声望
	static public int On_GSCmd_Player_Reputation(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerReputation cmd = (UEGSS2CPlayerReputation)gsCmd;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// Both values are replaced as sent; Reputation is the array that the change handlers
			// index.
			host.Reputation = cmd.reputation;
			host.ReputationFlag = cmd.flag;
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_Player_Reputation_Change(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerReputationChange cmd = (UEGSS2CPlayerReputationChange)gsCmd;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// 02-177:满级后，获取军团功勋年的休提示框
			if (cmd.index == 61)
			{
				DlgTipMan tipMan = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
				// The gain is computed from host.Reputation before the assignment at the end of
				// the block. Old 100 and new 130 show a tip of 30; no rise shows nothing.
				if (tipMan != null && (cmd.new_reputation - host.Reputation[cmd.index]) > 0)
				{                                                   
					tipMan.ShowLeagueContribution(cmd.new_reputation - host.Reputation[cmd.index]);
				}
			}

            // Index 58 follows the same gain rule but shows ShowPlayerRepuSpread.
            if (cmd.index == 58)
            {
                DlgTipMan tipMan = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
                if (tipMan != null && (cmd.new_reputation - host.Reputation[cmd.index]) > 0)
                {
                    tipMan.ShowPlayerRepuSpread(cmd.new_reputation - host.Reputation[cmd.index]);
                }
            }

			// This store must stay after both tip checks, or their differences would always be
			// zero.
			host.Reputation[cmd.index] = cmd.new_reputation;
		}

		// 02-128：转职声望达标显示转职面板
		if (cmd.index == 62 && cmd.new_reputation == 3)
		{
			// This check reads only the command, so it runs even without a host player.
			DlgSwitchProf dlgSwitchPro = UEGlobal.GetUIMan().OpenDialog<DlgSwitchProf>(false);
			if (dlgSwitchPro != null)
			{
				dlgSwitchPro.ShowTip();
			}
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region 安全区域
	static public int On_GSCmd_HOST_ENTER_SANCTUARY(UEGSCmd gsCmd)
	{
		UEGSS2CHostEnterSanctuary cmd = (UEGSS2CHostEnterSanctuary)gsCmd;
		
		if ( UEGlobal.GetCurWorld() != null )
		{
			// A command for another instance returns 2 before InSanctuary is touched; with no
			// current world, the check is skipped.
			if ( cmd.instancesId != UEGlobal.GetCurWorld().InstanceID )
			{
				return 2;
			}
		}		

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// The flag is set before the dialog checks, so during loading or scene opening the
			// state still changes and only the notice is skipped, with return 2.
			host.InSanctuary = true;

			DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
			if (dlgLoading != null && dlgLoading.IsShow())
			{
				return 2;
			}

			DlgSceneOpen dlgSceneOpen = UEGlobal.GetUIMan().GetDialog<DlgSceneOpen>();
			if (dlgSceneOpen != null && dlgSceneOpen.IsShow())
			{
				return 2;
			}

			// Players below level 30 get no notice.
			if (host.Level >= 30)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("HOST_IN_SANCTUARY"), DlgTipMan.MessageType.ERROR);
			}
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_HOST_LEAVE_SANCTUARY(UEGSCmd gsCmd)
	{
		UEGSS2CHostLeaveSanctuary cmd = (UEGSS2CHostLeaveSanctuary)gsCmd;
		
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// As with entering, the flag changes even when the loading or scene-open dialog then
			// causes an early return 2.
			host.InSanctuary = false;

			DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
			if (dlgLoading != null && dlgLoading.IsShow())
			{
				return 2;
			}

			DlgSceneOpen dlgSceneOpen = UEGlobal.GetUIMan().GetDialog<DlgSceneOpen>();
			if (dlgSceneOpen != null && dlgSceneOpen.IsShow())
			{
				return 2;
			}

			//出安全区提示
			if (host.Level >= 30)
			{
				// At level 30 or above, free PVP picks a different notice from the plain leave
				// notice.
				if (host.InFreePVP)
				{
					UEGlobal.ShowNotify(UEGlobal.GetString("IN_PVP_MODEL_FREE"), DlgTipMan.MessageType.ERROR);
				}
				else
				{
					UEGlobal.ShowNotify(UEGlobal.GetString("HOST_OUT_SANCTUARY"), DlgTipMan.MessageType.ERROR);
				}
			}
		}

		return UEGlobal.S_OK;
	}

	#endregion 安全区域

	#region 疲劳值

	static public int On_GSCmd_VITAL_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CVitalInfo cmd = gsCmd as UEGSS2CVitalInfo;

		UEHostTreasure treasure = UEGlobal.GetHostTreasure();
		if (treasure == null)
		{
			return 1;
		}

		// Reason 6 shows the amount cleared as the old CurVital minus cmd.vital, so it must run
		// before CurVital is overwritten. CurVital 80 and cmd.vital 50 give 30, shown both as a
		// notify and as a system chat line.
		if (cmd.reason == 6)
		{
			string strText = string.Format(UEGlobal.GetString("CLEAR_FATIGUE_SUCCESS"), treasure.CurVital - cmd.vital);
			UEGlobal.ShowNotify(strText, DlgTipMan.MessageType.ERROR);
			UEGlobal.AddChatMessage(strText, UENetDef.ChatChannel.SYSTEM);
		}

		treasure.CurVital = cmd.vital;
		treasure.VitalBuyTimes = cmd.times_today;

		DlgStrengthPoint dlgVital = UEGlobal.GetUIMan().GetDialog<DlgStrengthPoint>();
		if (dlgVital != null && dlgVital.IsShow())
		{
			// The vital dialog is updated only while shown, whereas the dungeon label and the
			// Midas display refresh whenever their dialogs exist.
			dlgVital.SetVital(cmd.vital, cmd.times_today, cmd.delta, cmd.reason);
		}

		DlgDungeon dlgDungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
		if(dlgDungeon != null)
		{
			dlgDungeon._vitalLabel.text = UEGlobal.GetHostTreasure().GetVitalStr();
		}

		DlgMidas dlgMidas = UEGlobal.GetUIMan().GetDialog<DlgMidas>();
		if (dlgMidas != null)
		{
			dlgMidas.DisplayVital();
		}

		return UEGlobal.S_OK;
	}

	#endregion

	#region 元宝
	static public int On_GSCmd_HOST_BIND_CASH(UEGSCmd gsCmd)
	{
		UEGSS2CHostBindCash cmd = gsCmd as UEGSS2CHostBindCash;

		// Both bound-cash commands go through _HOST_BIND_CASH, which stores the amount and decides
		// on the tip.
		return _HOST_BIND_CASH(cmd.amount);
	}

	static public int On_GSCmd_GET_OWN_BIND_CASH(UEGSCmd gsCmd)
	{
		UEGSS2CGetOwnbindCash cmd = gsCmd as UEGSS2CGetOwnbindCash;

		return _HOST_BIND_CASH(cmd.bind_cash);
	}

	/// <summary>
	/// Stores the new bound cash and shows a tip for a rise: stored 100 and incoming 150 give diff
	/// 50, while a drop or no change shows nothing. When the stored value is negative, diff stays 0
	/// and only the store happens.
	/// </summary>
	static private int _HOST_BIND_CASH(int bindCash)
	{
		long diff = 0;

		UEHostTreasure treasureMan = UEGlobal.GetHostTreasure();
		if (treasureMan == null)
		{
			return 2;
		}
		if (treasureMan.BindCash >= 0)
		{
			diff = bindCash - treasureMan.BindCash;
		}
		treasureMan.BindCash = bindCash;

		if (diff > 0)
		{
			DlgTipMan tipMan = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
			if (tipMan != null)
			{
				tipMan.ShowBindCashTip(diff);
			}
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_HOST_CASH(UEGSCmd gsCmd)
	{
		// The same store-and-tip rule as _HOST_BIND_CASH, applied to Cash with ShowCashTip.
		UEGSS2CHostCash cmd = gsCmd as UEGSS2CHostCash;

		long diff = 0;

		UEHostTreasure treasureMan = UEGlobal.GetHostTreasure();
		if (treasureMan == null)
		{
			return 2;
		}
		if (treasureMan.Cash >= 0)
		{
			diff = cmd.amount - treasureMan.Cash;
		}
		treasureMan.Cash = cmd.amount;

		if (diff > 0)
		{
			DlgTipMan tipMan = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
			if (tipMan != null)
			{
				tipMan.ShowCashTip(diff);
			}
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region 账号声望
	static public int On_GSCmd_PLAYER_ACCOUNT_REPUTATION(UEGSCmd gsCmd)
	{
		UEGSS2CAccountReputation cmd = gsCmd as UEGSS2CAccountReputation;

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_PLAYER_CHANGE_ACCOUNT_REPUTATION(UEGSCmd gsCmd)
	{
		UEGSS2CAccountReputationChange cmd = gsCmd as UEGSS2CAccountReputationChange;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// The account change writes into the same host.Reputation array as character
			// reputation, with no tip and no index checks.
			host.Reputation[cmd.index] = cmd.new_reputation;
		}

		return UEGlobal.S_OK;
	}
	#endregion

	//----------------------------竞技场、地下城----------------------
	

	#region 反击
	static public int On_GSCmd_PLAYER_SET_FORCE_ATTACK_RE(UEGSCmd gsCmd)
	{
		// froce_attack becomes the host's PK mask. The host-info dialog then refreshes its PVP
		// display if shown, and this refresh runs even without a host.
		UEGSS2CPlayerSetForceAttackRe cmd = gsCmd as UEGSS2CPlayerSetForceAttackRe;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if ( host != null )
		{
			host.SetPkMask(cmd.froce_attack);
		}

		// hostmask改变，通知界面更新显示
		DlgHostInfo dlg = UEGlobal.GetUIMan().GetDialog<DlgHostInfo>();
		if (dlg != null && dlg.IsShow())
		{
			dlg.RefreshPVPModel();
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region // 自动复活
	static public int On_GSCmd_Host_Resurrect_Info(UEGSCmd gsCmd)
	{
		UEGSS2CHostResurrectInfo cmd = gsCmd as UEGSS2CHostResurrectInfo;

		// OpenDialog is called here rather than GetDialog, and the dialog then receives the death
		// count and resurrect delay.
		DlgRevive dlgRevive = UEGlobal.GetUIMan().OpenDialog<DlgRevive>(false);
		if (dlgRevive != null)
		{
			dlgRevive.SetTimes(cmd.dead_count, cmd.resurrect_delay);
		}

		return UEGlobal.S_OK;
	}
	#endregion 自动复活

	#region 离线竞技场数据 挑战开关

	static public int On_GSCmd_HOST_OFFLINE_ARENA_INFO( UEGSCmd gsCmd)
	{
		UEGSS2CPvpLadderChallengeData cmd = gsCmd as UEGSS2CPvpLadderChallengeData;

		DlgArenaOffLine dlgOffLineArena = UEGlobal.GetUIMan().GetDialog <DlgArenaOffLine>();
		
		if( dlgOffLineArena != null)
		{
			// Challenge availability, charge count and challenge count are forwarded only when the
			// offline arena dialog exists.
			dlgOffLineArena.RefreshChallengeTimes( cmd.challenge_avaible, cmd.charge_count, cmd.challenge_count);
		}

		return UEGlobal.S_OK;
	}
	#endregion 离线竞技场数据 挑战开关

	#region 离线竞技场 挑战等待界面
	static public int On_GSCmd_HOST_OFFLINE_ARENA_OPEN( UEGSCmd gsCmd)
	{
		UEGSS2CPvpladderCombatOpen cmd = gsCmd as UEGSS2CPvpladderCombatOpen;

		UEDungeon dungeon = UEGlobal.GetDungeon();

		if( dungeon != null)
		{
			// open_duration is cast to uint for the dungeon countdown, and the start dialog is
			// closed if it exists.
			dungeon.CountDownTime = (uint)cmd.open_duration;
		}

		DlgArenaStart dlgOffLineArenaStart = UEGlobal.GetUIMan().GetDialog<DlgArenaStart>();

		if( dlgOffLineArenaStart != null)
		{
			dlgOffLineArenaStart.Close();
		}

		return UEGlobal.S_OK;
	}
	#endregion 离线竞技场 挑战等待界面

	#region 自由PVP模式

	static public int On_GSCmd_Enable_Free_Pvp_Model( UEGSCmd gsCmd)
	{
		UEGSS2CENABLE_FREE_PVP_MODE cmd = gsCmd as UEGSS2CENABLE_FREE_PVP_MODE;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if ( host != null )
		{
			// isFreePvp is stored as sent; the sanctuary leave handler reads it to choose its
			// notice.
			host.InFreePVP = cmd.isFreePvp;
		}

		return UEGlobal.S_OK;
	}

	#endregion 自由PVP模式

	#region 无尽之塔 试练里程碑
	//试炼里程碑定时器结束,弹出选择框
	static public int On_GSCmd_INSTANCE_EVA_TIMEOUT(UEGSCmd gsCmd)
	{
		// No command field is read; the timer dialog is told to time out at once if it exists.
		DlgInstanceTime dlgInstanceTime = UEGlobal.GetUIMan().GetDialog<DlgInstanceTime>();

		if(dlgInstanceTime != null)
		{
			dlgInstanceTime.FastTimeout();
		}

		return UEGlobal.S_OK;
	}
	#endregion 无尽之塔 试练里程碑

	#region 快捷购买
	//快捷购买道具成功
	static public int On_GSCmd_FAST_SHOPPING_RE(UEGSCmd gsCmd)
	{
		// The buy dialog, if present, is told the purchase succeeded; the command's fields are not
		// read.
		DlgGeneralItemBuy dlgBuy = UEGlobal.GetUIMan().GetDialog<DlgGeneralItemBuy>();

		if(dlgBuy != null)
		{
			dlgBuy.BuySucceed();
		}

		return UEGlobal.S_OK;
	}


	//出售
	static public int On_GSCmd_ITEM_TO_MONEY(UEGSCmd gsCmd)
	{
		UEGSS2CItemToMoney cmd = gsCmd as UEGSS2CItemToMoney;
		// This handler checks the cast result. The money goes to MoneyDeal, and the notice formats
		// item name, count and money in that order.
		if (cmd != null)
		{
			UEHostTreasure treasure = UEGlobal.GetHostTreasure();
			if (treasure != null)
			{
				treasure.MoneyDeal(cmd.money);
			}

			string strText = string.Format(UEGlobal.GetString("ITEM_HOVER_SELL_RESULT"), UEDataUtil.GetItemName(cmd.tid), cmd.count, cmd.money);
			UEGlobal.ShowNotify(strText, DlgTipMan.MessageType.SUCCES);
		}

		return UEGlobal.S_OK;
	}

	#endregion 快捷购买

	//--------------------------------战翼-------------------------------
	#region 战翼
	static public int On_GSCmd_WING_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CWingInfo cmd = (UEGSS2CWingInfo)gsCmd;

		UEHostUser user = UEGlobal.GetHostUser();
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if( user != null && host != null)
		{
            // The host's wing is set with its current ChangedShapeConf before the wing manager
            // stores the full info.
            host.SetWing((uint)cmd.wingID, host.ChangedShapeConf);

			user.HostWing.SetWingInfo(cmd);
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_WING_TRAIN_RE(UEGSCmd gsCmd)
	{
		UEGSS2CWingTrain_Re cmd = (UEGSS2CWingTrain_Re)gsCmd;

		UEHostUser user = UEGlobal.GetHostUser();
		if (user != null)
		{
			user.HostWing.SetUpgradeInfo(cmd);
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_WING_UPGRADE_RE(UEGSCmd gsCmd)
	{
		UEGSS2CWingUpgrade_Re cmd = (UEGSS2CWingUpgrade_Re)gsCmd;

		UEHostUser user = UEGlobal.GetHostUser();
		if (user != null)
		{
			user.HostWing.SetBreakInfo(cmd);
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_PLAYER_WING(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerWing cmd = (UEGSS2CPlayerWing)gsCmd;

		// cmd.tid can name any player, the host included; the wing dialog's left scroll refreshes
		// only if that player was found.
		UEPlayer player = UEGlobal.GetPlayer(cmd.tid);
		if (player != null)
		{
		   player.SetWing((uint)cmd.wingID, player.ChangedShapeConf);

		   DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
		   if(dlg != null)
		   {
			   dlg.UpdateLeftScroll();
		   }
		}

		return UEGlobal.S_OK;
	}

	static public int On_GSCmd_WING_TIME_LIMIT_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CWing_Time_Limit_Active cmd = (UEGSS2CWing_Time_Limit_Active)gsCmd;

		UEHostUser user = UEGlobal.GetHostUser();
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if ( user != null && host != null )
		{
			// Both the host user and the host player must exist before the time-limit wing info is
			// stored.
			user.HostWing.SetWingTimeLimitActiveInfo(cmd);
		}

		return UEGlobal.S_OK;
	}
	#endregion
	//--------------------------------战翼-------------------------------

	#region 长冷却倒计时
	static private int On_GSCmd_LONG_COOLDONW_DATA(UEGSCmd gsCmd)
	{
        // The cool-time manager comes from UEGlobal.GetCoolTimeMan here rather than through the
        // host user as in the short cooldown handlers. The random exchange dialog is refreshed
        // with true afterwards.
        UEGSS2CLongCoolDown lCoolDown = gsCmd as UEGSS2CLongCoolDown;

		UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
		if (coolTimeMan != null)
		{
			coolTimeMan.MsgLongCoolDownData(lCoolDown);
		}


		DlgExchangeRandom dlgRandom = UEGlobal.GetUIMan().GetDialog<DlgExchangeRandom>();
		if (dlgRandom != null)
		{
			dlgRandom.Refresh(true);
		}

		return UEGlobal.S_OK;
	}

	static private int On_GSCmd_SET_LONG_COOLDOWN(UEGSCmd gsCmd)
	{
        UEGSS2CSetLongCoolDown cmd = gsCmd as UEGSS2CSetLongCoolDown;

		UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
		if (coolTimeMan != null)
		{
			coolTimeMan.SetLongCoolDown(cmd);
		}

		// After the long cooldown is set, both exchange dialogs are refreshed, each only if it
		// exists.
		DlgExchange dlgSpendHuman = UEGlobal.GetUIMan().GetDialog<DlgExchange>();
		if (dlgSpendHuman != null)
		{
			dlgSpendHuman.Refresh();
		}

		DlgExchangeRandom dlgRandom = UEGlobal.GetUIMan().GetDialog<DlgExchangeRandom>();
		if (dlgRandom != null)
		{
			dlgRandom.Refresh(true);
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region 疲劳

	static private int On_GSCmd_FATIGUE_INFO(UEGSCmd gsCmd)
	{
		UEGSS2CFatigueInfo cmd = gsCmd as UEGSS2CFatigueInfo;
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host == null)
		{
			return 2;
		}

		// Fatigue and clear count are stored first, because the auto-clear check below reads them
		// from the host.
		host.Fatigue = cmd.fatigue;
		host.FatigueClearTimes = cmd.clear_times;

		UERobot robot = UEGlobal.GetRobot();
		// An automatic clear is considered only when a robot exists and is running,
		// autoFatigueClear is on, and the fatigue level computed from host.Fatigue is 2 or more.
		if (robot != null && 
			UEGlobal.GetConfig().GameSet.autoFatigueClear &&
			robot.IsRunning() &&
			UEPlayerUtil.GetFatigueLevel(host.Fatigue) >= 2)
		{
			VIP_CONFIG vipProp = UEDataUtil.GetVipConfig();
			FATIGUE_CONFIG fati = UEDataUtil.GetFatigueConfig();

			if (vipProp == null || fati == null)
			{
				return UEGlobal.S_OK;
			}

			int vipLevel = UEGlobal.GetVipInfo() == null ? 0 : UEGlobal.GetVipInfo().VipLevel;
			// VIP level 6 or above is required, and the clears already used must be under that
			// level's max_fatigue_clear_times; missing VIP info counts as level 0.
			if (vipLevel >= 6 && host.FatigueClearTimes < vipProp.level_conf[vipLevel].max_fatigue_clear_times)
			{
				// The vital cost is looked up by the number of clears already made, and the
				// request is sent only if CurVital is strictly above it. With 1 clear done and a
				// cost of 20 at index 1, vital 25 sends CmdClearFatigue and vital 20 does not.
				int fTimes = fati.clear_times_cost_vital[host.FatigueClearTimes];

				UEHostTreasure treasure = UEGlobal.GetHostTreasure();
				if (treasure == null)
				{
					return UEGlobal.S_OK;
				}

				if (treasure.CurVital > fTimes)
				{
					UEC2SCmd.CmdClearFatigue();
				}
			}
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region 装备宝石
	static private int On_GSCmd_INLAY_GEM_RESULT(UEGSCmd gsCmd)
	{
		UEGSS2CGemInlayResult cmd = gsCmd as UEGSS2CGemInlayResult;

		// A non-zero result is shown as the server error message; only result 0 reaches the
		// dialog. The remove and compose handlers follow the same rule.
		if (cmd.result != 0)
		{
			UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((LANRAREL.GS_ERROR)cmd.result), DlgTipMan.MessageType.ERROR);
		}
		else
		{
			DlgGemInlay dlgGemInlay = UEGlobal.GetUIMan().GetDialog<DlgGemInlay>();
			if (dlgGemInlay != null)
			{
				dlgGemInlay.InlayResult((int)cmd.index, (int)cmd.gem_Index, cmd.slot);
			}
		}

		return UEGlobal.S_OK;
	}

	static private int On_GSCmd_REMOVE_GEM_REUSLT(UEGSCmd gsCmd)
	{
		UEGSS2CGemRemoveResult cmd = gsCmd as UEGSS2CGemRemoveResult;

		if (cmd.result != 0)
		{
			UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((LANRAREL.GS_ERROR)cmd.result), DlgTipMan.MessageType.ERROR);
		}
		else
		{
			DlgGemInlay dlgGemInlay = UEGlobal.GetUIMan().GetDialog<DlgGemInlay>();
			if (dlgGemInlay != null)
			{
				dlgGemInlay.UnlayResult((int)cmd.index, cmd.slot, cmd.packSlot);
			}
		}

		return UEGlobal.S_OK;
	}

	static private int On_GSCmd_COMPOSE_GEM_RESULT(UEGSCmd gsCmd)
	{
		UEGSS2CGemComposeResult cmd = gsCmd as UEGSS2CGemComposeResult;

		if (cmd.result != 0)
		{
			UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((LANRAREL.GS_ERROR)cmd.result), DlgTipMan.MessageType.ERROR);
		}
		else
		{
			DlgGemCompose dlgGemCompose = UEGlobal.GetUIMan().GetDialog<DlgGemCompose>();
			if (dlgGemCompose != null)
			{
				dlgGemCompose.ComposeResult();
			}
		}

		return UEGlobal.S_OK;
	}

	static private int On_GSCmd_REFINE_RESULT(UEGSCmd gsCmd)
	{
		UEGSS2CRefineResult cmd = gsCmd as UEGSS2CRefineResult;

		if (cmd.result != 0)
		{
			UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((LANRAREL.GS_ERROR)cmd.result), DlgTipMan.MessageType.ERROR);
		}
		else
		{
			DlgGemSlotRefine dlgGemRefine = UEGlobal.GetUIMan().GetDialog<DlgGemSlotRefine>();
			// The refine result reaches the dialog only while it is shown, unlike the gem
			// handlers, which need only that the dialog exists.
			if (dlgGemRefine != null && dlgGemRefine.IsShow())
			{
				dlgGemRefine.RefineResult(cmd);
			}
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region Player被治疗

	static private int On_GSCmd_Player_Be_Healed(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerBeHealed cmd = gsCmd as UEGSS2CPlayerBeHealed;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// The healer id and heal amount are passed to the host, which handles the rest.
			host.Healed(cmd.healer, cmd.heal_life);
		}

		return UEGlobal.S_OK;
	}

	static private int On_GSCmd_Notify_Healer(UEGSCmd gsCmd)
	{
		UEGSS2CNotifyHealer cmd = gsCmd as UEGSS2CNotifyHealer;

		// The other player named by cmd.who is marked as healed, with the host's id as healer and
		// the command's heal amount.
		UEElsePlayer player = UEGlobal.GetElsePlayer(cmd.who);
		long lID = UEGlobal.GetHostPlayerID();
		if (player != null)
		{
			player.Healed(lID, cmd.heal_life);
		}

		return UEGlobal.S_OK;
	}

	#endregion

	#region 某物体变为无效的

	static private int On_GSCmd_Object_Is_Invalid(UEGSCmd gsCmd)
	{
		UEGSS2CObjectIsInvalid cmd = gsCmd as UEGSS2CObjectIsInvalid;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null)
		{
			// The selection is dropped only when the invalid object is the current target.
			if (host.GetSelTarget() == cmd.target)
			{
				host.UNSelectTarget();
			}
		}

		return UEGlobal.S_OK;
	}

	#endregion

	#region 场景变量信息更新
	static private int On_GSCmd_Scene_Var_Update(UEGSCmd gsCmd)
	{
		UEGSS2CSceneVarUpdate cmd = gsCmd as UEGSS2CSceneVarUpdate;

		if (cmd != null)
		{
			UEWorld world = UEGlobal.GetCurWorld();
			if (world != null)
			{
				// Merges the command's pairs into world.sceneVarInfo, updating changed keys and
				// adding new ones; keys absent from the command are kept. bChange turns true if
				// any value was added or changed.
				bool bChange = false;
				Dictionary<int, int>.Enumerator it = cmd.data.GetEnumerator();
				int lastValue = 0;
				while (it.MoveNext())
				{
					KeyValuePair<int, int> pair = it.Current;
					// lastValue keeps the value of whichever pair the enumerator returns last, and
					// that value is what the chaos-war manager receives.
					lastValue = pair.Value;
					if (world.sceneVarInfo.ContainsKey(pair.Key))
					{
						if (world.sceneVarInfo[pair.Key] != pair.Value)
						{
							bChange = true;
							world.sceneVarInfo[pair.Key] = pair.Value;
						}
					}
					else
					{
						bChange = true;
						world.sceneVarInfo.Add(pair.Key, pair.Value);
					}
				}

				// The task dialog and the chaos-war count are refreshed only when something
				// changed, so a repeat of the same values triggers nothing.
				if (bChange)
				{
					//Dialog数据更新
					DlgMainTask dlgTask = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
					if ( dlgTask != null)
					{
						dlgTask.RefreshSceneVarData();
					}

					//乱战的存活人数 中途进入获取
					if (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR
						&& UEGlobal.GetChaorsWarMan() != null)
					{
						UEGlobal.GetChaorsWarMan().SetSaveArean(lastValue);
					}
				}
			}
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region 收到有人赠送的花
	static private int On_GSCmd_Receive_Flowers(UEGSCmd gsCmd)
	{
		UEGSS2CReceiveFlowers cmd = gsCmd as UEGSS2CReceiveFlowers;
		if (cmd != null)
		{
			if (UEGlobal.GetHostPlayer() != null)
			{
				// total_flowers replaces the host's count, while the dialog and the tip use
				// recv_flowers, the amount in this command.
				UEGlobal.GetHostPlayer().Flowers = (uint)cmd.total_flowers;
			}

			DlgFlowerReceive dlg = UEGlobal.GetUIMan().OpenDialog<DlgFlowerReceive>(false);
			if (dlg != null)
			{
				dlg.SetData(cmd.recv_flowers, cmd.sender_name);
				dlg.ShowTip(true);
				dlg.PlayEffect(cmd.recv_flowers);
			}

			//获取祝福提示
			DlgTipMan tip = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
			if (tip != null)
			{
				string strTip = string.Format(UEGlobal.GetString("SEND_FLOWER_RECEIVE_SUCCESS"), cmd.sender_name, cmd.recv_flowers);
				tip.ShowFlowerTip(strTip);
			}
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region 收到经验补偿信息
	static private int On_GSCmd_Compensate_Exp_Info(UEGSCmd gsCmd)
	{
		UEGSS2CCompensateExpInfo cmd = gsCmd as UEGSS2CCompensateExpInfo;
		if (cmd != null)
		{
			UEExpCompensationMan expComMan = UEGlobal.GetExpCompensation();
			if (expComMan != null)
			{
				// The whole compensation command is handed to the manager; the exp handler's
				// reason 24 path later calls GetCompensation.
				expComMan.ExpCompensationComming(cmd);
			}
		}

		return UEGlobal.S_OK;
	}
	#endregion

	#region 收到血脉技能信息
	private static int On_GSCmd_Spare_Blood_Skills(UEGSCmd gsCmd)
	{
		UEGSS2CSpareBloodSkills cmd = gsCmd as UEGSS2CSpareBloodSkills;
		if (cmd != null)
		{
			UESkillBloodMan skillMan = UEGlobal.GetSkillBloodMan();
			if (skillMan != null)
			{
				// The spare blood skills are stored before the blood dialog, if present,
				// refreshes.
				skillMan.InitSpareSkill(cmd.data);
			}

			DlgSkillBlood dialog = UEGlobal.GetUIMan().GetDialog<DlgSkillBlood>();
			if (dialog != null)
			{
				dialog.UpdateShow();
			}
		}

		return UEGlobal.S_OK;
	}
	#endregion

	/// <summary>
	/// Binds each command id to its handler on the given dispatcher and returns at once for a null
	/// dispatcher. Every handler in this class, private ones included, is registered here.
	/// </summary>
	static public void RegistGSCmdHost(UEGSCmdHandler handler)
	{
		if (handler == null)
		{
			return;
		}

		//主角位置
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_NOTIFY_HOST_POS, On_GSCmd_NOTIFY_HOST_POS);
		//停止攻击
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_NOTIFY_HOST_STOP_ATTACK, On_GSCmd_NOTIFY_HOST_STOP_ATTACK);
		//主角死亡
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_NOTIFY_HOST_DIED, On_GSCmd_NOTIFY_HOST_DIED);
		//接收到经验
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_RECEIVE_EXP, On_GSCmd_RECEIVE_EXP);
		//不在选中一个怪物
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_UNSELECT, On_GSCmd_UNSELECT);
		//选中一个怪物
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_SELECT_TARGET, On_GSCmd_SELECT_TARGET);
		//主角属性
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_OWN_EXT_PROP, On_GSCmd_Own_Ext_Prop);
		//技能数据（仅主角）
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_HOST_SKILL_DATA, On_GSCmd_Host_Skill_Data);
		//学习技能结果
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_HOST_LEARN_SKILL, On_GSCmd_Host_Learn_Skill);
		//停止技能
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_STOP_SKILL, On_GSCmd_Stop_Skill);
		//CoolDown数据
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_COOLDOWN_DATA, On_GSCmd_CoolDown_Data);
		//设置主角的一个CoolDown
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_SET_COOLDOWN, On_GSCmd_Set_CoolDown);
		//发送主角的状态
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_NOTIFY_SEAL, On_GSCmd_Notify_Seal);
		//驱散状态
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_DISPEL_SEAL, On_GSCmd_Dispel_Seal);
		//更新自身速度
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_UPDATE_SELF_SPEED, On_GSCmd_Update_Self_Speed);
		//QTE通知
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_QTE_NOTIFY, On_GSCmd_PLAYER_QTE_NOTIFY);
		//玩家外观数据
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_SKIN_DATA, On_GSCmd_Player_Skin_Data);
		//解锁皮肤
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_UNLOCK_SKIN, On_GSCmd_Player_Unlock_Skin);
		//坐骑数据
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_MOUNT_DATA, On_GSCmd_Mount_Info);
		//坐骑升级信息
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_MOUNT_UP_RE, On_GSCmd_Mount_Upgrade);
		//进阶坐骑
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_MOUNT_BREAK_RE, On_GSCmd_Mount_Break);
		//坐骑骑乘
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_MOUNT_RIDE_RE, On_GSCmd_Mount_Ride);
		//坐骑时限激活信息
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_MOUNT_TIME_LIMIT_ACTIVE, On_GSCmd_Mount_Time_Limit_Active);
		//解锁坐骑
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_MOUNT_UNLOCK_RE, On_GsCmd_Mount_Unlock);
		//上线
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_REPUTATION, On_GSCmd_Player_Reputation);
		//声望改变
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_REPUTATION_CHANGE, On_GSCmd_Player_Reputation_Change);
		//进入安全区
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_HOST_ENTER_SANCTUARY, On_GSCmd_HOST_ENTER_SANCTUARY);
		//离开安全区
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_HOST_LEAVE_SANCTUARY, On_GSCmd_HOST_LEAVE_SANCTUARY);

		//疲劳值信息
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_VITAL_INFO, On_GSCmd_VITAL_INFO);

		//绑定游戏币数量
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_HOST_BIND_CASH, On_GSCmd_HOST_BIND_CASH);
		//获取绑定元宝数量
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_GET_OWN_BIND_CASH, On_GSCmd_GET_OWN_BIND_CASH);
		//赌钱金额相应
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_HOST_CASH, On_GSCmd_HOST_CASH);
		//账号声望
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_ACCOUNT_REPUTATION, On_GSCmd_PLAYER_ACCOUNT_REPUTATION);
		//账号声望改变提示
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_CHANGE_ACCOUNT_REPUTATION, On_GSCmd_PLAYER_CHANGE_ACCOUNT_REPUTATION);

		//竞技场、地下城数据-----------------------
		
		//反击开启/关闭通知
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_SET_FORCE_ATTACK_RE, On_GSCmd_PLAYER_SET_FORCE_ATTACK_RE);
		//自动复活
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_HOST_RESURRECT_INFO, On_GSCmd_Host_Resurrect_Info);
		//离线竞技场数据 挑战开关
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_HOST_OFFLINE_ARENA_INFO, On_GSCmd_HOST_OFFLINE_ARENA_INFO);
		//离线竞技场 挑战等待界面
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_HOST_OFFLINE_ARENA_OPEN, On_GSCmd_HOST_OFFLINE_ARENA_OPEN);
		//自由PVP模式进入和离开
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_ENABLE_FREE_PVP_MODE, On_GSCmd_Enable_Free_Pvp_Model);
		//无尽之塔 试练里程碑
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_INSTANCE_EVA_TIMEOUT, On_GSCmd_INSTANCE_EVA_TIMEOUT);

		//商店---------------------------------
		//快捷购买道具成功
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_FAST_SHOPPING_RE, On_GSCmd_FAST_SHOPPING_RE);
		//出售
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_ITEM_TO_MONEY, On_GSCmd_ITEM_TO_MONEY);

		//战翼--------------------------------
		//战翼数据
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_WING_INFO, On_GSCmd_WING_INFO);
		//战翼修炼返回
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_WING_TRAIN_RE, On_GSCmd_WING_TRAIN_RE);
		//战翼进阶返回
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_WING_UPGRADE_RE, On_GSCmd_WING_UPGRADE_RE);
		//他人战翼通知
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_WING, On_GSCmd_PLAYER_WING);
		//战翼时限外形激活通知
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_WING_TIME_LIMIT_INFO, On_GSCmd_WING_TIME_LIMIT_INFO);

		//冷却
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_LONG_COOLDOWN_DATA, On_GSCmd_LONG_COOLDONW_DATA);
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_SET_LONG_COOLDOWN, On_GSCmd_SET_LONG_COOLDOWN);

		// Fatigue updates go to On_GSCmd_FATIGUE_INFO, which may also send an automatic clear
		// request.
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_FATIGUE_INFO, On_GSCmd_FATIGUE_INFO);
		//装备宝石
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_INLAY_GEM_RESULT, On_GSCmd_INLAY_GEM_RESULT);
		//摘掉宝石
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_REMOVE_GEM_RESULT, On_GSCmd_REMOVE_GEM_REUSLT);
		//合成宝石
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_COMPOSE_GEM_RESULT, On_GSCmd_COMPOSE_GEM_RESULT);
		// 精炼
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_REFINE_RESULT, On_GSCmd_REFINE_RESULT);

		// Player Be Healed 可能是治疗型物品（比如治疗药水），Buff型或者其它型。当前用治疗型物品来测试
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_PLAYER_BE_HEALED, On_GSCmd_Player_Be_Healed);
		// Notify Healer
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_NOTIFY_HEALER, On_GSCmd_Notify_Healer);
		// 某物体变为无效的
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_OBJECT_IS_INVALID, On_GSCmd_Object_Is_Invalid);

		// 场景变量信息更新
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_SCENE_VAR_UPDATE, On_GSCmd_Scene_Var_Update);

		//花
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_RECEIVE_FLOWERS, On_GSCmd_Receive_Flowers);

		//经验补偿
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_COMPENSATE_EXP_INFO, On_GSCmd_Compensate_Exp_Info);

		//收到血脉技能
		handler.RegisterCmdHandler((int)UEGlobal.GS_COMMAND.GS_CMD_SPARE_BLOOD_SKILLS, On_GSCmd_Spare_Blood_Skills);
	}
}
