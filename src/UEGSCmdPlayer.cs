/*
 * Applies server-to-client player commands to client-side players, managers and dialogs.
 * RegistGSCmdPlayer binds each S2C_PLAYER command id to one static handler on a UEGSCmdHandler.
 * Each handler casts the generic UEGSCmd to its message type with as, looks up the affected player
 * or manager through UEGlobal, and does nothing for that part when the lookup returns null. Many
 * handlers split on whether the message concerns the host player or someone else, because only the
 * host drives progress bars, dialogs and SDK reporting. Every handler returns 0 except
 * On_GSCmd_LEVEL_UP, which can also return 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Has no fields, so all state these handlers read or change lives in the players, dialogs and
/// managers reached through UEGlobal and the singleton accessors.
/// </summary>
public class UEGSCmdPlayer {
	#region Handlers

	// 玩家死亡
	public static int On_GSCmd_PLAYER_DIED(UEGSCmd gsCmd) {
		// Death is applied through UEElsePlayer.Killed with the killer's id; when GetElsePlayer
		// returns null the message changes nothing.
		UEGSS2CPlayerDied cmd = gsCmd as UEGSS2CPlayerDied;

		UEElsePlayer player = UEGlobal.GetElsePlayer(cmd.idPlayer, 0, false);
		if (player != null) {
			player.Killed(cmd.idKiller);
		}

		return 0;
	}

	// 玩家复生
	public static int On_GSCmd_PLAYER_REVIVE(UEGSCmd gsCmd) {
		// Three outcomes: the host id gets an effect, fight-power bookkeeping, host.Revive and its
		// revive dialog closed; any other id accepted by UENetDef.IsPlayerID is revived as an
		// else-player; any remaining id is ignored.
		UEGSS2CPlayerRevive cmd = gsCmd as UEGSS2CPlayerRevive;

		if (cmd.idPlayer == UEGlobal.GetHostPlayerID())
		{
			UEHostPlayer host = UEGlobal.GetHostPlayer();
			if (host != null)
			{
				// 主角身上播放全屏特效
				BelraVex.EffectParam effParam = new BelraVex.EffectParam();
				// The effect is attached to the host's active entity before host.Revive(cmd) is
				// called.
				effParam.Name = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_LiKai00";
				effParam.CanRelease = true;
				UEGlobal.AddEntityEffect(host.GetActiveEntity(false),effParam);

				// 服务器中央 血战 战竞不操作功力管理中 
				if(UEGlobal.IsServerCentral() && UEGlobal.GetDungeon() != null 
					&& (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
					) {
					
				}else{
					// The empty branch above skips fight-power handling on the central server
					// inside a BATTLE or CHAOS_WAR dungeon; everywhere else the fight-power
					// manager, if present, is given the revive type from the message.
					if (UEGlobal.GetFightPowerMan() != null) {
						UEGlobal.GetFightPowerMan().setOpenType(UEFightPowerMan.OpenType.REVIVE, cmd.sReviveType);
					}			
				}
				// The revive dialog is closed only when it exists and is showing, so a revive that
				// arrives with no dialog open leaves the UI alone.
				host.Revive(cmd);
				DlgRevive workingDlg = UEGlobal.GetUIMan().GetDialog<DlgRevive>();
				if(workingDlg != null && workingDlg.IsShow()) {
					workingDlg.Close();
				}
			}
		}
		else if(UENetDef.IsPlayerID(cmd.idPlayer))
		{
			// If the player is not found locally, the revive is dropped.
			UEElsePlayer player = UEGlobal.GetElsePlayer(cmd.idPlayer,0,false);
			if(player != null)
			{
				player.Revive(cmd);
			}
		}

		return 0;
	}

	// 玩家升级
	public static int On_GSCmd_LEVEL_UP(UEGSCmd gsCmd) {
		// Only the host's level-up is processed; a message for any other id returns 0 with no
		// change. When the host task manager exists and canRefreshTaskUI is false, the handler
		// returns 2 before any state is touched, so this call does not apply the new level.
		UEGSS2CLevelUp cmd = gsCmd as UEGSS2CLevelUp;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (cmd.idPlayer == host.CID) {
			UEHostTask task = UEGlobal.GetHostTaskMan();
			if (task != null && !task.canRefreshTaskUI) {
				return 2;
			}

			// 主角身上播放特效
			BelraVex.EffectParam effParam = new BelraVex.EffectParam();
			effParam.Name = "Effect&CommonEffect&BUFF&Prefabs&PLAY_ShengJi";
			effParam.CanRelease = true;
			UEGlobal.AddEntityEffect(host.GetActiveEntity(false), effParam);

			// 更新活动的红点
			if (UEGlobal.GetRedPointMan() != null && UEGlobal.GetActivityMan() != null) {
				// GetNewOpen is given the level before (host.Level is still the old value here)
				// and after (cmd.LV), so this must stay ahead of the assignment below; the
				// Activity red point is shown when RedPointActivity is non-empty.
				UEGlobal.GetActivityMan().SetNewActivityRedPoint(UEGlobal.GetActivityMan().GetNewOpen(host.Level,cmd.LV));
				UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Activity,UEGlobal.GetActivityMan().RedPointActivity.Count>0?true:false);
			}

			// 存战竞和血战的等级开放情况
			bool battle_open = true;
			List<UIDataRedPointLevel> lv_ids = UIDataUtil.GetLstRedPointLevel();
			if (lv_ids != null && lv_ids.Count > 0 && UEGlobal.IsLimited(lv_ids[0].battle_limit)){
				battle_open = false;
			}
			bool chaos_war_open = true;
			if (lv_ids != null && lv_ids.Count > 0 && UEGlobal.IsLimited(lv_ids[0].ChaosWar_limit)){
				chaos_war_open = false;
			}

			// IsLimited is evaluated once before and once after this assignment; the comparison
			// below depends on that order.
			host.Level = cmd.LV;

			//升级飘字提示 (after the new level is set: the banner shows the host's level)
            if (UEGlobal.GetTipTweenMan() != null)
            {
                UEGlobal.GetTipTweenMan().AddTween(UETipTweenMan.TipTweenType.LvlUp);
            }

			// 血战 战竞因本次升级开放时显示红点
			if (UEGlobal.GetRedPointMan() != null && !battle_open && lv_ids != null && lv_ids.Count > 0 && !UEGlobal.IsLimited(lv_ids[0].battle_limit)){
				// Example: battle_limit limited before (battle_open false) and not limited after
				// gives a Battle red point; if it was already open, or is still limited, nothing
				// is shown.
				UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Battle, true);
			}
			// Same before/after test for the ChaosWar limit, independent of the battle result.
			if (UEGlobal.GetRedPointMan() != null && !chaos_war_open && lv_ids != null && lv_ids.Count > 0 && !UEGlobal.IsLimited(lv_ids[0].ChaosWar_limit)){
				UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.ChaosWar, true);
			}

			// 解锁符文槽位
			UESkillRuneMan skill_rune_man = UEGlobal.GetSkillRuneMan();
			if (skill_rune_man != null) {
				// Rune-slot unlocking, UI lock checks, forced help and fight-power cool-down all
				// run after host.Level holds the new value.
				skill_rune_man.UnlockSkills();
			}
            // 更新界面锁
            UIUnlockMan.GetInstance().CheckLock();

			// 强制帮助
			if (UEGlobal.GetHelpMan() != null) {
				UEGlobal.GetHelpMan().OnHelpEvent(0,cmd.LV,-1);
			}

			//冷却战力管理
			UEFightPowerMan fightPowerMan = UEGlobal.GetFightPowerMan();
			if (fightPowerMan != null) {
				fightPowerMan.SetCoolDownFightPower();
			}

            // SDK
            UEGameRun gameRun = UEGlobal.GetGameRun();
            // Reporting happens only when a channel SDK is in use and the game-run object exists;
            // id, name and league come from the selected role info, while the level is the freshly
            // set host.Level.
            if (UEGlobal.IsUseChannelSDK() && gameRun != null)
            {                  
                SDKMan.GetInstance().LoginRoleInfo(RoleInfoSendType.INFO_CHANGE, gameRun.SelRoleInfo.id,
                                          UEDataUtil.UnmarshalString(gameRun.SelRoleInfo.name),
                                          Convert.ToByte(host.Level), gameRun.SelRoleInfo.league_id, 
                                          string.Empty, UETimeUtil.GetServerTimeInTen());

                // The server id is sent as the string form of the current server's cluster id.
                string server_id = UEGlobal.GetSession().curSever.ServerClusterId.ToString();
                SDKMan.GetInstance().UpdateRoleLevelInfo(server_id, gameRun.SelRoleInfo.id, host.Level);
            }
		}

		return 0;
	}

	// 玩家治疗他人开始
	public static int On_GSCmd_PLAYER_CURE_START(UEGSCmd gsCmd) {
		// The duration arrives in seconds and is converted to milliseconds for the player objects,
		// e.g. use_time_in_sec 3 gives timeOfCure 3000; the progress bar below is given the
		// seconds value directly.
		UEGSS2CPlayerCureStart cmd = gsCmd as UEGSS2CPlayerCureStart;

		long idDoctor = cmd.idDoctor;
		long idDyingPlayer = cmd.idDyingPlayer;

		uint timeOfCure = (uint) (cmd.use_time_in_sec * 1000);

		UEPlayer psDying = null; // 受疗者
		UEPlayer psDoctor = null; // 治疗者

		// Patient and healer are updated independently, each with the other's id; either may be
		// missing locally and is then skipped.
		psDying = UEGlobal.GetPlayer(idDyingPlayer, 0, false);
		if (psDying != null) {
			psDying.SetBeingCured(idDoctor, timeOfCure);
		}
		psDoctor = UEGlobal.GetPlayer(idDoctor, 0, false);
		if (psDoctor != null) {
			psDoctor.SetCuringDying(idDyingPlayer, timeOfCure);
		}
		long hostId = UEGlobal.GetHostPlayerID(); // 主角ID
		// 进度条显示
		if (hostId == cmd.idDoctor || hostId == cmd.idDyingPlayer) {
			UEProgressDescriptorBase curedDesc = DlgProgressBar.GetDescriptorByType(DlgProgressBar.DlgProgressType.Operateing);
			if (curedDesc != null) {
				curedDesc.Show(0, cmd.use_time_in_sec, UEGlobal.GetString("PROGRESS_CURE"));
			}
		}
		return 0;
	}

	// 玩家治疗他人中止
	public static int On_GSCmd_PLAYER_CURE_STOP(UEGSCmd gsCmd) {
		// The host's progress bar is hidden first, whatever the stop reason.
		UEGSS2CPlayerCureStop cmd = gsCmd as UEGSS2CPlayerCureStop;

		long idDoctor = cmd.idDoctor;
		long idDyingPlayer = cmd.idDyingPlayer;

		// 进度条隐藏
		long hostId = UEGlobal.GetHostPlayerID(); // 主角ID
		if (hostId == cmd.idDoctor || hostId == cmd.idDyingPlayer) {
			UEProgressDescriptorBase curedDesc = DlgProgressBar.GetDescriptorByType(DlgProgressBar.DlgProgressType.Operateing);
			if (curedDesc != null) {
				curedDesc.Hide();
			}
		}

		UENetDef.CURE_STOP_REASON reason = (UENetDef.CURE_STOP_REASON) cmd.reason;
		UEPlayer psDying = null; // 受疗者
		UEPlayer psDoctor = null; // 治疗者

		psDying = UEGlobal.GetPlayer(idDyingPlayer, 0, false);
		// When the message carries no healer id (zero or negative), the healer is found through
		// the patient's CureParam.idDoctorPlayer; either way a healer that is found stops curing.
		if (idDoctor > 0) {
			psDoctor = UEGlobal.GetPlayer(idDoctor, 0, false);
		} else if (psDying != null) {
			psDoctor = UEGlobal.GetPlayer(psDying.CureParam.idDoctorPlayer, 0, false);
		}
		if (psDoctor != null) {
			psDoctor.StopCuringDying();
		}
		// Only a NORMAL stop fully ends the patient's cure and notifies its state machine; for any
		// other reason the patient's cure record is cleared only if the message names the same
		// healer CureParam holds, so a stop naming a different healer leaves the record untouched.
		if (reason == UENetDef.CURE_STOP_REASON.NORMAL) {
			if (psDying != null) {
				psDying.StopBeingCured();
				// IsHostPlayer picks which FSM type to cast to; each cast is null-checked, so a
				// player whose runtime type does not match gets no notification.
				if (psDying.IsHostPlayer()) {
					UEHostPlayer host = psDying as UEHostPlayer;
					if (host != null && host.FSM != null) {
						host.FSM.OnDyingStateChanged();
					}
				} else {
					UEElsePlayer player = psDying as UEElsePlayer;
					if (player != null && player.FSM != null) {
						player.FSM.OnDyingStateChanged();
					}
				}
			}
		} else if (psDying != null && idDoctor == psDying.CureParam.idDoctorPlayer) { // 如果参数指定了治疗者
			psDying.CureParam.isBeingCured = false;
			psDying.CureParam.idDoctorPlayer = -1;
		}

		return 0;
	}

	// 玩家进入特殊状态
	public static int On_GSCmd_PLAYER_ENTER_SPEC_STATE(UEGSCmd gsCmd) {
		// Each special state maps to one bit of the ulong States mask, set with |=, so a repeated
		// enter message leaves the mask unchanged. DYING and FLOATING also notify the state
		// machine, DART also sets a follow target, COMBAT sets no bit, and a state not listed in
		// the switch is ignored.
		UEGSS2CPlayerEnterSpecState cmd = gsCmd as UEGSS2CPlayerEnterSpecState;

		UEPlayer pPlayer = UEGlobal.GetPlayer(cmd.playerId, 0, false);
		if (pPlayer != null) {
			UENetDef.SPEC_STATE state = (UENetDef.SPEC_STATE) cmd.state;
			switch (state) {
				case UENetDef.SPEC_STATE.DYING:
					// The bit is set before the FSM callback, so OnDyingStateChanged runs with the
					// player already marked dying.
					pPlayer.States |= (ulong) UEPlayer.STATE.BF_DYING;
					if (pPlayer.IsHostPlayer()) {
						UEHostPlayer host = pPlayer as UEHostPlayer;
						if (host != null && host.FSM != null) {
							host.FSM.OnDyingStateChanged();
						}
						// 刷新时间
						DlgInstanceTime dInsTime = UEGlobal.GetUIMan().GetDialog<DlgInstanceTime>();
						if(dInsTime != null) {
							dInsTime.DyingTimeInc();
						}
					} else {
						UEElsePlayer player = pPlayer as UEElsePlayer;
						if (player != null && player.FSM != null) {
							player.FSM.OnDyingStateChanged();
						}
					}
					break;
				case UENetDef.SPEC_STATE.FLOATING:
					pPlayer.States |= (ulong) UEPlayer.STATE.BF_FLOATING;
					if (pPlayer.IsHostPlayer()) {
						UEHostPlayer host = pPlayer as UEHostPlayer;
						if (host != null && host.FSM != null) {
							host.FSM.OnFloatingStateChanged();
						}
					} else {
						UEElsePlayer player = pPlayer as UEElsePlayer;
						if (player != null && player.FSM != null) {
							player.FSM.OnFloatingStateChanged();
						}
					}
					break;
				case UENetDef.SPEC_STATE.LEAGUE_WAR:
					pPlayer.States |= (ulong) UEPlayer.STATE.BF_LEAGUE_WAR;
					break;
				case UENetDef.SPEC_STATE.DART:
					pPlayer.States |= (ulong) UEPlayer.STATE.DART;
					// cmd.param is narrowed to uint and used as the follow target; leaving DART
					// resets it with SetFollowing(0).
					pPlayer.SetFollowing((uint) cmd.param);
					break;
				case UENetDef.SPEC_STATE.COMBAT:
					// Combat is tracked only for other players through their out-of-fighting
					// counter: entering combat resets and pauses it, and Fighting is switched on
					// with an FSM notification only on the false-to-true change, so repeated
					// combat messages do not notify again.
					if (pPlayer.IsElsePlayer() && pPlayer.CntOutOfFighting != null) {
						UEElsePlayer player = pPlayer as UEElsePlayer;
						if (player != null) {
							// 收到战斗状态进入消息，计时器暂停
							player.CntOutOfFighting.Reset(false);
							player.CntOutOfFighting.pause = true;
							if (!player.Fighting) {
								player.Fighting = true;
								if (player.FSM != null) {
									player.FSM.OnFighingStateChanged();
								}
							}
						}
					}
					break;
				case UENetDef.SPEC_STATE.LEAGUE_WAR_SCORE:
					pPlayer.States |= (ulong) UEPlayer.STATE.BF_IN_WAR_SCORE;
					break;
			}
		}

		return 0;
	}

	// 玩家离开特殊状态
	public static int On_GSCmd_PLAYER_LEAVE_SPEC_STATE(UEGSCmd gsCmd) {
		// Mirrors the enter handler: each bit is cleared with &= ~, so leaving a state the player
		// is not in leaves the mask unchanged.
		UEGSS2CPlayerLeaveSpecState cmd = gsCmd as UEGSS2CPlayerLeaveSpecState;

		UEPlayer pPlayer = UEGlobal.GetPlayer(cmd.playerId, 0, false);
		if (pPlayer != null) {
			UENetDef.SPEC_STATE state = (UENetDef.SPEC_STATE) cmd.state;
			switch (state) {
				case UENetDef.SPEC_STATE.DYING:
					// The cure is stopped before the dying bit is cleared and before the state
					// machine is told.
					pPlayer.StopBeingCured(); // 特殊状态变化时要打断施救（对内存有操作）
					pPlayer.States &= ~(ulong) UEPlayer.STATE.BF_DYING;
					if (pPlayer.IsHostPlayer()) {
						UEHostPlayer host = pPlayer as UEHostPlayer;
						if (host != null && host.FSM != null) {
							host.FSM.OnDyingStateChanged();
						}
					} else {
						UEElsePlayer player = pPlayer as UEElsePlayer;
						if (player != null && player.FSM != null) {
							player.FSM.OnDyingStateChanged();
						}
					}
					break;
				case UENetDef.SPEC_STATE.FLOATING:
					pPlayer.States &= ~(ulong) UEPlayer.STATE.BF_FLOATING;
					if (pPlayer.IsHostPlayer()) {
						UEHostPlayer host = pPlayer as UEHostPlayer;
						if (host != null && host.FSM != null) {
							host.FSM.OnFloatingStateChanged();
						}
					} else {
						UEElsePlayer player = pPlayer as UEElsePlayer;
						if (player != null && player.FSM != null) {
							player.FSM.OnFloatingStateChanged();
						}
					}
					break;
				case UENetDef.SPEC_STATE.LEAGUE_WAR:
					pPlayer.States &= ~(ulong) UEPlayer.STATE.BF_LEAGUE_WAR;
					break;
				case UENetDef.SPEC_STATE.DART:
					pPlayer.States &= ~(ulong) UEPlayer.STATE.DART;
					pPlayer.SetFollowing(0);
					break;
				case UENetDef.SPEC_STATE.COMBAT:
					// Fighting is not changed by this message; only the other player's counter is
					// reset and unpaused.
					if (pPlayer.IsElsePlayer() && pPlayer.CntOutOfFighting != null) {
						// 收到离开战斗状态消息，计时器继续计时
						pPlayer.CntOutOfFighting.Reset(false);
						pPlayer.CntOutOfFighting.pause = false;
					}
					break;
				case UENetDef.SPEC_STATE.LEAGUE_WAR_SCORE:
					pPlayer.States &= ~(ulong) UEPlayer.STATE.BF_IN_WAR_SCORE;
					break;
			}
		}

		return 0;
	}

	// 开始采集
	public static int On_GSCmd_PLAYER_GATHER_OP_START(UEGSCmd gsCmd) {
		// The mine configuration supplies both the action passed to StartGatherOperation and the
		// text id for the host's progress bar; for other players only the action starts.
		UEGSS2CPlayerGatherOpStart cmd = gsCmd as UEGSS2CPlayerGatherOpStart;

		UEMatter pMatter = UEGlobal.GetMatter(cmd.mid, 0);
		if (pMatter != null) {
			UEMatterMine pMatterMine = (UEMatterMine) pMatter;
			if (pMatterMine != null) {
				MINE_CONFIG pMineConf = pMatterMine.MineConf;
				UEPlayer pPlayer = UEGlobal.GetPlayer(cmd.pid, 0, false);
				if (pPlayer != null) {
					pPlayer.StartGatherOperation(cmd.mid, actionSkill: pMineConf.player_action);
					if (pPlayer.CID == UEGlobal.GetHostPlayerID()) {
                        string info = UEGlobal.GetDataMan().GetTextByID(pMineConf.progress_text_id);
						UEProgressDescriptorBase gatheredDesc = DlgProgressBar.GetDescriptorByType(DlgProgressBar.DlgProgressType.Gather);
                        if (gatheredDesc != null)
                        {
                            // With an empty text the two-argument Show is used, so no empty label
                            // is passed to the bar.
                            if (info == string.Empty)
                            {
                                gatheredDesc.Show(0, cmd.use_time_in_sec);
                            }
                            else
                            {
                                gatheredDesc.Show(0, cmd.use_time_in_sec, info);
                            }
						}
					}
				}
			}
		}

		return 0;
	}

	// 停止采集
	public static int On_GSCmd_PLAYER_GATHER_OP_STOP(UEGSCmd gsCmd) {
		// Stop and end differ only in the player method called (StopGatherOperation here,
		// EndGatherOperation in the next handler); both hide the host's Gather bar.
		UEGSS2CPlayerGatherOpStop cmd = gsCmd as UEGSS2CPlayerGatherOpStop;

		UEPlayer pPlayer = UEGlobal.GetPlayer(cmd.pid, 0, false);
		if (pPlayer != null) {
			pPlayer.StopGatherOperation(); // 角色切换回站立姿态
			if (pPlayer.CID == UEGlobal.GetHostPlayerID()) {
				UEProgressDescriptorBase gatheredDesc = DlgProgressBar.GetDescriptorByType(DlgProgressBar.DlgProgressType.Gather);
                if (gatheredDesc != null)
                {
                    gatheredDesc.Hide();
				}
			}
		}
		return 0;
	}

	// 采集操作结束
	public static int On_GSCmd_PLAYER_GATHER_END(UEGSCmd gsCmd) {
		UEGSS2CPlayerGatherEnd cmd = gsCmd as UEGSS2CPlayerGatherEnd;

		UEPlayer pPlayer = UEGlobal.GetPlayer(cmd.pid, 0, false);
		if (pPlayer != null) {
			pPlayer.EndGatherOperation(); // 角色切换回站立姿态
			if (pPlayer.CID == UEGlobal.GetHostPlayerID()) {
				UEProgressDescriptorBase gatheredDesc = DlgProgressBar.GetDescriptorByType(DlgProgressBar.DlgProgressType.Gather);
				if (gatheredDesc != null) {
					gatheredDesc.Hide();
				}
			}
		}
		return 0;
	}

	public static int On_GSCmd_PLAYER_SWITCH_SKIN_RE(UEGSCmd gsCmd) {
		// Runs for any player in the message, not only the host.
		UEGSS2CPlayerSwitchSkinRe cmd = gsCmd as UEGSS2CPlayerSwitchSkinRe;

		UEPlayer player = UEGlobal.GetPlayer(cmd.player_id, 0, false);
		if (player != null) {
			player.SetNewSkin(cmd.skin_id);

			// 更新demos
			UEDemoPlayer pd = UEGlobal.GetDemoPlayerMan() != null ? UEGlobal.GetDemoPlayerMan().GetDemoPlayer(29) : null;
			if (pd != null) {
				pd.SetNewSkin(player.SkinID);
			}
		}

		return 0;
	}

	// 玩家寻路开始
	public static int On_GSCmd_PLAYER_PATHMOVE_START(UEGSCmd gsCmd) {
		// The host starts a path move from the template id and segment; other players are found
		// with SeekOutElsePlayer and only told which segment is next.
		UEGSS2CPlayerPathmoveStart cmd = gsCmd as UEGSS2CPlayerPathmoveStart;

		if (cmd.pid == UEGlobal.GetHostPlayerID()) {
			UEGlobal.GetHostPlayer().StartPathMove(cmd.path_tid, cmd.path_segment);
		} else {
			UEElsePlayer player = UEGlobal.SeekOutElsePlayer(cmd.pid);
			if (player != null) {
				player.SetPathMoveNextSeg(cmd.path_tid, cmd.path_segment);
			}
		}

		return 0;
	}

	// 玩家寻路段落完成
	public static int On_GSCmd_PLAYER_PATHMOVE_SEGMENT_END(UEGSCmd gsCmd) {
		// The host's path move is force-ended only if its FSM is currently in the PathMove state;
		// another player advances to path_segment + 1, e.g. segment 2 ending queues segment 3.
		UEGSS2CPlayerPathmoveSegmentEnd cmd = gsCmd as UEGSS2CPlayerPathmoveSegmentEnd;

		if (cmd.pid == UEGlobal.GetHostPlayerID()) { // 主角
			UEHostPlayer host = UEGlobal.GetHostPlayer();
			UEHostFSM ths = host != null ? host.FSM : null;
			if (ths != null) {
				UEHostStatePathMove pathMov = ths.GetCurStateAs_PathMove();
				if (pathMov != null) {
					pathMov.ForceEndPathMove();
				}
			}
		} else { // 别的玩家
			UEElsePlayer player = UEGlobal.SeekOutElsePlayer(cmd.pid);
			if (player != null) {
				player.SetPathMoveNextSeg(cmd.path_tid, cmd.path_segment + 1);
			}
		}

		return 0;
	}

	// 玩家寻路路线修正（主角）
	public static int On_GSCmd_PLAYER_PATHMOVE_CORRECT(UEGSCmd gsCmd) {
		// Corrections are applied only to the host; messages for any other pid are ignored, and
		// time_acc is passed through unchanged.
		UEGSS2CPlayerPathmoveCorrect cmd = gsCmd as UEGSS2CPlayerPathmoveCorrect;

		if (cmd.pid == UEGlobal.GetHostPlayerID()) { // 主角
			UEGlobal.GetHostPlayer().CorrectPathMove(cmd.path_tid, cmd.path_segment, cmd.time_acc);
		}

		return 0;
	}

	// 玩家改名
	public static int On_GSCmd_PLAYER_RENAME(UEGSCmd gsCmd) {
		// Name, rename counter, cached name and head label are all updated from the same
		// cmd.newName, and the counter grows by one per message.
		UEGSS2CPlayerRename cmd = gsCmd as UEGSS2CPlayerRename;

		UEElsePlayer player = UEGlobal.GetElsePlayer(cmd.playerID, 0, false);
		if (player != null) {
            player.Name = cmd.newName;
			player.RenameTime++;

			// 改名后对应缓存也要修改
			if (UEGlobal.GetPlayerInfoCache() != null) {
	            UEGlobal.GetPlayerInfoCache().CachePlayerName(cmd.playerID, cmd.newName, true);
			}
			// 更新头顶名称
			if (player.HeadDlgMan != null) {
                player.HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Name, cmd.newName);
			}
			// SDK LTV
			SDKMan.GetInstance().LineSequentialEvent("NICKNAME_E", "INFLOW_SEQUENTIAL");
		}
		
		return 0;
	}

	public static int On_GSCmd_PLAYER_ACHIEVEMENTPOINT(UEGSCmd gsCmd) {
		// The tip shows new total minus stored total, e.g. stored 120 and message 150 give 30. It
		// needs the host, a positive delta and isFirstAchievementSyn unset; the flag is cleared
		// after storing, so the message that clears it raises no tip.
		UEGSS2CPlayerAchievementPoint cmd = gsCmd as UEGSS2CPlayerAchievementPoint;

		int achievementDelta = 0;

		UEPlayer player = UEGlobal.GetPlayer(cmd.playerID, 0, false);
		if (player != null) {
			achievementDelta = cmd.achievementPoint - player.Achievement;
			if(player.IsHostPlayer() && achievementDelta > 0 && !player.isFirstAchievementSyn) {
				DlgTipMan dlg = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
				if(dlg != null)
				{
					dlg.ShowAchievePointTip(achievementDelta);
				}
			}
			player.Achievement = cmd.achievementPoint;
			player.isFirstAchievementSyn = false;
		}
		// The adventure dialog is refreshed even when the player was not found.
		DlgAdventureMain adventureDlg = UEGlobal.GetUIMan().GetDialog<DlgAdventureMain>();
		if(null != adventureDlg) {
			adventureDlg.RefreshAchievementPoint();
		}
		return 0;
	}

    public static int On_GSCmd_SELF_POWER(UEGSCmd gsCmd)
    {
        // Per-category powers are stored before setFPDifferList runs; the SKILL slot stores
        // skill_power_for_helper while the host total below adds skill_power.
        UEGSS2CPlayerFightValue cmd = gsCmd as UEGSS2CPlayerFightValue;
		UEFightPowerMan fpMan = UEGlobal.GetFightPowerMan();
		if(fpMan != null){
			fpMan.mFightPower[UEFightPowerMan.FPType.EQUIP] = cmd.equip_power;
			fpMan.mFightPower[UEFightPowerMan.FPType.SERVANT] = cmd.servant_power;
			fpMan.mFightPower[UEFightPowerMan.FPType.GEM] = cmd.gem_power;
			//技能战力只记录了伙伴本身的技能战力
			fpMan.mFightPower[UEFightPowerMan.FPType.SKILL] = cmd.skill_power_for_helper;
			fpMan.mFightPower[UEFightPowerMan.FPType.WING] = cmd.wing_power;
			fpMan.mFightPower[UEFightPowerMan.FPType.MOUNT] = cmd.mount_power;
			fpMan.setFPDifferList();
		}
        UEPlayer player_self = UEGlobal.GetHostPlayer();
        if (player_self != null && fpMan != null)
        {
            // Example: self 100, equip 50, servant 20, gem 10, skill 30, mount 5, wing 5 sum to
            // 220.
            int officalFightPower = cmd.self_power + cmd.equip_power + cmd.servant_power + cmd.gem_power + cmd.skill_power + cmd.mount_power + cmd.wing_power;

            // The rise tween from old to new total plays only when power increases and the stored
            // value is non-zero; a stored 0 is replaced without a tween.
            if (player_self.FightPower < officalFightPower && player_self.FightPower != 0)
            {
                if (UEGlobal.GetTipTweenMan() != null && player_self.FightPower != officalFightPower)
                {
                    UEGlobal.GetTipTweenMan().AddTween(UETipTweenMan.TipTweenType.FightPoint, player_self.FightPower, officalFightPower);
                }                
            }
            player_self.FightPower = officalFightPower;
        }

        return 0;
    }

    // 广播战力
    public static int On_GSCmd_BROAD_FIGHT_VALUE(UEGSCmd gsCmd)
    {
        return 0;
    }

    public static int On_GSCmd_PLAYER_INVADER_STATE(UEGSCmd gsCmd)
    {
        // true sets BF_INVADER and false clears it, so this one registration handles both
        // directions.
        UEGSS2CPlayerInvaderState cmd = gsCmd as UEGSS2CPlayerInvaderState;

        UEPlayer player = UEGlobal.GetPlayer(cmd.who, 0, false);
        if (player != null)
        {
            if (cmd.bState)
            {
                player.States |= (ulong)UEPlayer.STATE.BF_INVADER;
            }
            else
            {
                player.States &= ~(ulong)UEPlayer.STATE.BF_INVADER;
            }
        }

        return 0;
    }

	public static int On_GSCmd_PLAYER_UNLOCK_EFFECT_LV(UEGSCmd gsCmd) {
		// After the host's max effect level is set, every cell in DlgFlash's scroll view is
		// redrawn before RefreshUI; the SKIN_EQUIP_GET notice is shown even when no host or dialog
		// is found.
		UEGSS2CPlayerUnlockEffectLVLRe cmd = gsCmd as UEGSS2CPlayerUnlockEffectLVLRe;

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if (host != null) {
			host.SetMaxActiveEffectLv(cmd.maxActiveEffectLV);
		}

		// 如果外观界面是打开的，则刷新UI
		DlgFlash dlg = UEGlobal.GetUIMan().GetDialog<DlgFlash>();
		if (dlg != null) {
			for (int i = 0; i < dlg._scrollView.GetCellCount(); i++) {
				dlg.UpdateScrollViewCell(dlg._scrollView.GetCell(i), i);
			}
			dlg.RefreshUI();
		}

		// 提示
		UEGlobal.ShowNotify(UEGlobal.GetString("SKIN_EQUIP_GET"), DlgTipMan.MessageType.SPECIAL, false);

		return 0;
	}

	public static int On_GSCmd_PLAYER_SWITCH_EFFECT_LV(UEGSCmd gsCmd) {
		// Switching the current effect level applies to any player and touches no UI.
		UEGSS2CPlayerSwitchEffectLVLRe cmd = gsCmd as UEGSS2CPlayerSwitchEffectLVLRe;

		UEPlayer player = UEGlobal.GetPlayer(cmd.playerID, 0, false);
		if (player != null) {
			player.SetServerEffectLv(cmd.curEffectLV);
		}

		return 0;
	}
	
	public static int On_GSCmd_PK_Level_Notify(UEGSCmd gsCmd)
	{
		// Only the stored PK level changes; no UI is refreshed.
		UEGSS2CPK_LEVEL_NOTIFY cmd = gsCmd as UEGSS2CPK_LEVEL_NOTIFY;
		
		UEPlayer player = UEGlobal.GetPlayer(cmd.roleId, 0, false);
		if (player != null)
		{
			player.PKLevel = cmd.pkLevel;
		}
		
		return 0;
	}
	
	public static int On_GSCmd_PK_Value_Notify(UEGSCmd gsCmd)
	{
		// The host info dialog is refreshed only when the value belongs to the host.
		UEGSS2CPK_VALUE_NOTIFY cmd = gsCmd as UEGSS2CPK_VALUE_NOTIFY;
		
		UEPlayer player = UEGlobal.GetPlayer(cmd.roleId, 0, false);
		if (player != null)
		{
			player.PKValue = cmd.pkValue;
			
			// 刷新主角信息界面
			if (player.IsHostPlayer())
			{
			    DlgHostInfo dlg = UEGlobal.GetUIMan().GetDialog<DlgHostInfo>();
				if (dlg != null)
				{
					dlg.RefreshPkValue();
				}
			}
		}
		return 0;
	} 
	
	private static int On_GSCmd_League_info_Notify(UEGSCmd gsCmd)
	{
	    // Without a league manager the message is dropped before any player lookup.
	    UEGSS2CLeagueInfoNotify cmd = gsCmd as UEGSS2CLeagueInfoNotify;
        if (UEGlobal.GetLeagueMan() == null)
        {
            return 0;
        }

		UEPlayer player = UEGlobal.GetPlayer(cmd.pid, 0, false);
		if (player != null)
		{
			// A non-zero league_id binds league and rank only if the manager returns the league,
			// requesting its brief when not ready; league_id 0 clears it. The host's league-war
			// task eligibility is rechecked even if the league was not found.
			if (cmd.league_id != 0)
			{
                UELeague league = UEGlobal.GetLeagueMan().GetLeague(cmd.league_id);
				if (league != null)
				{
					player.SetLeague(league);
                    player.LeagueCaste = (LEAGUE_CASTES)cmd.league_rank;
					if (!league.IsBriefReady())
					{
                        UEGlobal.GetLeagueMan().RequestElsePlayerLeague(cmd.league_id);
					}
				}
			}
			else
			{
			    player.SetLeague(null);
			}

			if (player.IsHostPlayer())
			{
				UEPlayerUtil.CheckCanReceiveLeagueWarTask();
			}
		}
		
        return 0;
	}
	
	/// <summary>
	/// 属性变化的广播消息 42#
	/// </summary>
	private static int On_GSCmd_Player_Prop(UEGSCmd gsCmd)
	{
		// Observing a player needs this message and the observe-info one; both feed UEObserveMan
		// and open DlgObserveMain on whichever one leaves is_getAllInfo true.
		UEGSS2CPlayerExtProp cmd = gsCmd as UEGSS2CPlayerExtProp;

		UEObserveMan.Get().setExtPropInfo(cmd);
		if(UEObserveMan.Get().is_getAllInfo()) {
			DlgObserveMain dlg= UEGlobal.GetUIMan().OpenDialog<DlgObserveMain>(false);
		}
		
		return 0;
	}
	
	/// <summary>
	/// 观察到的玩家信息
	/// </summary>
	private static int On_GSCmd_Player_ObserveInfo(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerInfoForObserve cmd = gsCmd as UEGSS2CPlayerInfoForObserve;
		
		UEObserveMan.Get().setDemoPlayerInfo(cmd);
		if(UEObserveMan.Get().is_getAllInfo()) {
			DlgObserveMain dlg =UEGlobal.GetUIMan().OpenDialog<DlgObserveMain>(false);
		}
		return 0;
	}
	
	/// <summary>
	/// 玩家的称号列表  玩家的不包括全民的
	/// </summary>
	private static int On_GSCmd_PLAYER_TITLE_LIST(UEGSCmd gsCmd)
	{
		// Replacing, adding and removing titles all go through UETitleMan and then refresh
		// DlgAdventureName if it exists.
		UEGSS2CTitleList cmd = gsCmd as UEGSS2CTitleList;
		
		UETitleMan.Get().getList(cmd);
		DlgAdventureName dlg = UEGlobal.GetUIMan().GetDialog<DlgAdventureName>();
		if(dlg != null) {
			dlg.UpdateView();
		}
		
		return 0;
	}
	
	// 增加称号
	private static int On_GSCmd_PLAYER_ADD_TITLE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerAddTitle cmd = gsCmd as UEGSS2CPlayerAddTitle;
		
		UETitleMan.Get().AddTitle(cmd);
		DlgAdventureName dlg = UEGlobal.GetUIMan().GetDialog<DlgAdventureName>();
		if(dlg != null) {
			dlg.UpdateView();
		}
		
		return 0;
	}
	
	// 删除称号
	private static int On_GSCmd_PLAYER_DEL_TITLE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerDelTitle cmd = gsCmd as UEGSS2CPlayerDelTitle;
		
		UETitleMan.Get().DeleteTitle(cmd);
		DlgAdventureName dlg = UEGlobal.GetUIMan().GetDialog<DlgAdventureName>();
		if(dlg != null) {
			dlg.UpdateView();
		}
		
		return 0;
	}
	
	/// <summary>
	/// 更换称号
	/// </summary>
	private static int On_GSCmd_PLAYER_CHANGE_TITLE(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerChangeTitle cmd = gsCmd as UEGSS2CPlayerChangeTitle;
		
		// mTitleInfo is looked up for any player; only for the host is the manager's current title
		// set and the dialog refreshed.
		UEPlayer player = UEGlobal.GetPlayer(cmd.who, 0, false);
		if(player != null) {
			
			player.mTitleInfo = UETitleMan.Get().getTitleInfo(cmd.title);
			if(cmd.who == UEGlobal.GetHostPlayerID()) {
				UETitleMan.Get().setCurTitle(cmd.title);
				
				DlgAdventureName dlg = UEGlobal.GetUIMan().GetDialog<DlgAdventureName>();
				if(dlg != null) {
					dlg.UpdateView();
				}
			}
		}
		
		return 0;
	}
	
	/// <summary>
    /// 玩家 花轿开始
	/// </summary>
	private static int On_GSCmd_Player_Cruise_Start(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerCruiseStart cmd = gsCmd as UEGSS2CPlayerCruiseStart;

        // Start and position messages are handled the same way, passing bride, groom, start time
        // and wedding index to Parade.
        UEWeddingCarMan wmc = UEGlobal.GetWeddingCarMan();
        if (wmc != null)
        {
            wmc.Parade(cmd.BrideId, cmd.GroomId, cmd.StartTime, cmd.WeddingIndex);
        }

		return 0;
	}
	
	/// <summary>
	/// 玩家 花轿位置
	/// </summary>
	private static int On_GSCmd_Player_Cruise_Pos(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerCruisePos cmd = gsCmd as UEGSS2CPlayerCruisePos;
		
        UEWeddingCarMan wmc = UEGlobal.GetWeddingCarMan();
        if (wmc != null)
        {
            wmc.Parade(cmd.BrideId, cmd.GroomId, cmd.StartTime, cmd.WeddingIndex);
        }
		return 0;
	}
	
	/// <summary>
	/// 玩家 花轿结束
	/// </summary>
	private static int On_GSCmd_Player_Cruise_End(UEGSCmd gsCmd)
	{
		UEGSS2CPlayerCruiseEnd cmd = gsCmd as UEGSS2CPlayerCruiseEnd;
		
		return 0;
	}

	/// <summary>
	/// 元宝换魂石列表
	/// </summary>
	private static int On_GSCmd_RANDOM_STORE_DATA(UEGSCmd gsCmd) {
		// Delegates to the exchange manager's handler of the same name, only when that manager
		// exists.
		UEGSS2CRandomStoreData cmd = gsCmd as UEGSS2CRandomStoreData;

		if (UEGlobal.GetExchangeRandomMan() != null) {
			UEGlobal.GetExchangeRandomMan().On_GSCmd_RANDOM_STORE_DATA(cmd);
		}

		return 0;
	}

	#endregion

	#region Regist

	public static void RegistGSCmdPlayer(UEGSCmdHandler handler) {
		// A null handler registers nothing. Each S2C_PLAYER value is cast to int and bound to one
		// method; the private handlers are reachable only through these registrations.
		if (handler == null) {
			return;
		}
		
		// 玩家开始出Dying状态
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_DIED,
			On_GSCmd_PLAYER_DIED);
		// 玩家复生
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_REVIVE,
			On_GSCmd_PLAYER_REVIVE);

		// 玩家升级
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.LEVEL_UP,
			On_GSCmd_LEVEL_UP);
		// 玩家治疗他人（含自己）开始
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_CURE_START,
			On_GSCmd_PLAYER_CURE_START);
		// 玩家治疗他人（含自己）结束
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_CURE_STOP,
			On_GSCmd_PLAYER_CURE_STOP);
		// 玩家进入某种状态
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_ENTER_SPEC_STATE,
			On_GSCmd_PLAYER_ENTER_SPEC_STATE);
		// 玩家离开某种状态
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_LEAVE_SPEC_STATE,
			On_GSCmd_PLAYER_LEAVE_SPEC_STATE);
		// 开始采集
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_GATHER_OP_START,
			On_GSCmd_PLAYER_GATHER_OP_START);
		// 停止采集
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_GATHER_OP_STOP,
			On_GSCmd_PLAYER_GATHER_OP_STOP);
		// 采集结束
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_GATHER_END,
			On_GSCmd_PLAYER_GATHER_END);

		// 广播换装
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_SWITCH_SKIN_RE,
			On_GSCmd_PLAYER_SWITCH_SKIN_RE);

		// 玩家寻路
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_PATHMOVE_START,
			On_GSCmd_PLAYER_PATHMOVE_START);
		// 玩家寻路段落完成
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_PATHMOVE_SEGMENT_END,
			On_GSCmd_PLAYER_PATHMOVE_SEGMENT_END);
		// 玩家寻路路线修正（主角）
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_PATHMOVE_CORRECT,
			On_GSCmd_PLAYER_PATHMOVE_CORRECT);

		// 玩家改名
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_RENAME,
			On_GSCmd_PLAYER_RENAME);
		
		// 机缘点
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.PLAYER_ACHIEVEMENTPOINT, 
			On_GSCmd_PLAYER_ACHIEVEMENTPOINT);
		// 自己刷新战力
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.PLAYER_SELF_FIGHT_VALUE,
		On_GSCmd_SELF_POWER);
		// 广播战力
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.PLAYER_BROAD_FIGHT_VALUE,
		On_GSCmd_BROAD_FIGHT_VALUE);

        //活跃太低：挂机状态
        handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.PLAYER_FROM_INVADER_TO_NORMAL,
        On_GSCmd_PLAYER_INVADER_STATE);
		
		// 技能光效
		// 服务器解锁
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.UNLOCK_EFFECT_LV, 
			On_GSCmd_PLAYER_UNLOCK_EFFECT_LV);
		// 切换
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.SWITCH_EFFECT_LV, 
			On_GSCmd_PLAYER_SWITCH_EFFECT_LV);
		
		// Pk等级广播
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.PK_LEVEL_NOTIFY, On_GSCmd_PK_Level_Notify);
		// Pk值广播
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.PK_VALUE_NOTIFY, On_GSCmd_PK_Value_Notify);
		
		//帮会 帮会升级广播
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.LEAGUE_INFO_NOTIFY, On_GSCmd_League_info_Notify);
		
		//玩家自己的属性广播 42#
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.PLAYER_EXT_PROP, On_GSCmd_Player_Prop);
		// Pairs with PLAYER_EXT_PROP above; both feed UEObserveMan before the observe dialog can
		// open.
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.PLAYER_INFO_FOR_OBSERVE,On_GSCmd_Player_ObserveInfo);
		
		//玩家的称号列表  玩家的不包括全民的
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.TITLE_LIST, On_GSCmd_PLAYER_TITLE_LIST);
		// 增加称号
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.ADD_TITLE, On_GSCmd_PLAYER_ADD_TITLE);
		// 删除称号
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.DEL_TITLE, On_GSCmd_PLAYER_DEL_TITLE);
		// 改变当前的称号
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.CHANGE_TITLE, On_GSCmd_PLAYER_CHANGE_TITLE);
		
		// 玩家 花轿开始
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.CRUISE_START, On_GSCmd_Player_Cruise_Start);
		// 玩家 花轿位置
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.CRUISE_POS, On_GSCmd_Player_Cruise_Pos);
		// 玩家 花轿结束
		handler.RegisterCmdHandler((int)UENetDef.S2C_PLAYER.CRUISE_END, On_GSCmd_Player_Cruise_End);

		// 元宝换魂石列表
		handler.RegisterCmdHandler((int) UENetDef.S2C_PLAYER.RANDOM_STORE_DATA, 
			On_GSCmd_RANDOM_STORE_DATA);
	}

	#endregion
}
