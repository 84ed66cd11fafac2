/*
 * Plays the client-side visuals of one creature's skill process. ShowSkillVisual turns the
 * creature, adjusts the host player's camera, starts the skill action and sets up any skill move;
 * Tick then advances the process timer and the move every frame. playInfo tracks the current
 * process until its duration counter runs out or StopSkill is called, which restores the saved
 * camera. StopSkill stops the skill action layer only on the last process or when forced. moveInfo
 * holds the active move, either a linear ground move or a jump arc, and lastHeight carries an
 * interrupted move's height so the next move can blend down from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UESkillVisual
{	
	public enum MoveType
	{
		LINEAR,
		TELEPORT,
		JUMP,
		NONE
	};

	public enum MoveSourceType
	{
		NONE,
		SKILL,
		CONTROLLED,
	};

	public enum MoveDir
	{
		forward,
		backward,
	};

	/// <summary>
	/// State of the current process: isInitOver and isFinished together decide IsCurSkillValid, and
	/// the saved_cam fields hold the camera that StopSkill restores.
	/// </summary>
	public class CurSkillInfo
	{
		public int idSkill;
		public bool isLastProcess;
		public bool isCtrlCameraFace;
		public SkillCameraFaceAdjustType curSkillCamAdjType;
		public float cam_modify_pitch;
		public float cam_modify_yaw;
		public float cam_modify_distance;
		public float cam_modify_pitch_speed;
		public float cam_modify_yaw_speed;
		public float cam_modify_distance_speed;
		public float saved_cam_dis;
		public float saved_cam_yaw;
		public float saved_cam_pitch;
		public bool isInitOver;
		public bool isFinished;
		public UECounter _processCounter = new UECounter();
	};

	/// <summary>
	/// Times are seconds from the move start; downTime is the end time of the fall, not its length.
	/// </summary>
	public class MoveParam
	{
		public MoveSourceType moveSrcType;
		public MoveDir moveDir;
		public bool isPlayedOnGround;
		public MoveType moveType;
		public Vector3 fromPos;
		public Vector3 toPos;
		public Vector3 moveDirH;
		public Vector3 lastRealPos;
		public float speedH;
		public float speedVStart;
		public float upTime;
		public float floatTime;
		public float downTime;
		public float gravityUp;
		public float gravityDown;
		public float maxHeight;
		public float curHeight;
		public UECounter moveCnt = new UECounter();
	};

	private CurSkillInfo playInfo;
	private MoveParam moveInfo;
	private UEObject creature;
	/// <summary>
	/// Height left over from an interrupted move; -1, or any value not above 0, means there is
	/// nothing to blend from.
	/// </summary>
	private float lastHeight;
				
	public UESkillVisual(UEObject creature)
	{
		this.creature = creature;
		playInfo = new CurSkillInfo();
		moveInfo = new MoveParam();
		lastHeight = -1;
	}

	/// <summary>
	/// True only between a completed ShowSkillVisual and the next StopSkill.
	/// </summary>
	public bool IsCurSkillValid()
	{
		if (playInfo.isInitOver && !playInfo.isFinished)
		{
			return true;
		}
		return false;
	}

	public bool IsControlCamFace()
	{
		if (!IsCurSkillValid())
		{
			return false;
		}
		else
			return playInfo.isCtrlCameraFace;
	}

	public void ShowSkillVisual(EventParamPerform param)
	{
		if (param == null)
		{
			return;
		}

		// Ends a still-running process unforced, so its action layer keeps running unless that
		// process was the last one. If the skill data below is missing, the method returns with
		// isInitOver false, and the new process does not count as valid.
		StopSkill(false);
		playInfo.isFinished = false;

		SkillExpTypes.SKILL_ESSENCE se = param.skill.GetEssence();
		SkillExpTypes.SKILL_PROCESS sp = param.skill.GetProcessByIndex(param.nPerform);
		if (se == null || sp == null)
		{
			return;
		}

		playInfo.idSkill = param.skill.GetSkillID();
		// With three processes, nPerform 2 is the last one.
		playInfo.isLastProcess = (param.nPerform == se.process_id.Length - 1);

        // Turns the creature toward the move target when it is more than 0.01 away horizontally.
        // Otherwise, on the first process of a target-selected skill, it turns toward the selected
        // target. Players pass 0 and others 100 as the second SetDestDir argument.
        if (sp.player_dir_adjust == 1)
		{
			creature.LockFaceTo(0, 0);
			if (param.movePos != UEGlobal.INVALID_POS)
			{
				Vector3 deltaMove = param.movePos - creature.GetPos();
				deltaMove.y = 0;
				if (deltaMove.magnitude > 0.01f)
				{
					if (creature.IsPlayer())
					{
						creature.SetDestDir(deltaMove, 0);
					}
					else
					{
						creature.SetDestDir(deltaMove, 100);
					}
				}
			}
			else if (param.skill.GetSelectType() == GNETSKILL.SKILL_SELECT_TYPE.SELECT_TARGET_BEGIN && param.nPerform == 0)
			{
				Vector3 dir = creature.GetDir();
				creature.GetHDirToSelTarget(ref dir);

                if (creature.IsPlayer())
                {
                    creature.SetDestDir(dir, 0);                    
                }
                else
                {
                    creature.SetDestDir(dir, 100);
                }

			}
		}
		else if (param.nPerform == 0 && param.skill.GetSelectType() == GNETSKILL.SKILL_SELECT_TYPE.SELECT_TARGET_BEGIN)
		{
			// Without direction adjustment, the first process of a target-selected skill locks the
			// face onto the target, and only players also turn to it at once.
			uint lastTime = 10000;
			creature.LockFaceTo(param.idTarget, lastTime);
			if (creature.IsPlayer())
			{
				Vector3 dir = creature.GetDir();
				creature.GetHDirToSelTarget(ref dir);
				creature.SetDestDir(dir);
			}
		}

		// Camera changes apply only to the host player. The current distance, pitch and yaw are
		// saved so StopSkill can put them back for the distance and RESERVED adjust types.
		if (creature.IsHostPlayer())
		{
			if (UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill)
			{
				playInfo.curSkillCamAdjType = (SkillCameraFaceAdjustType)sp.camera_adjust;
				if (playInfo.curSkillCamAdjType != SkillCameraFaceAdjustType.NONE && 
					playInfo.curSkillCamAdjType != SkillCameraFaceAdjustType.RESERVED)
				{
					playInfo.isCtrlCameraFace = true;
					UEGameCamCtrl gameCam = UEGlobal.GetCamCtrlMan().GetGameCamCtrl();
					if (gameCam != null)
					{
						playInfo.saved_cam_dis = gameCam.GetDestDistance();
						playInfo.saved_cam_pitch = gameCam.GetDestPitch();
						playInfo.saved_cam_yaw = gameCam.GetDestYaw();
					}
				}
				else
				{
					playInfo.isCtrlCameraFace = false;
				}
			}

			if (playInfo.curSkillCamAdjType == SkillCameraFaceAdjustType.CAM_ANIMATION)
			{
				string camAnimName = sp.GetName();
				if (!System.String.IsNullOrEmpty(camAnimName))
				{
					UEGlobal.GetGameRun().CamCtrlMan.PlayCamAnimation(new List<string> { camAnimName }, UEGlobal.GetHostPlayer(), true, false, false);
				}
			}
		}

		// TickProcessTime ends the process when this counter reaches dwDuration.
		playInfo._processCounter.Reset(false);
		playInfo._processCounter.period = param.dwDuration;

		string sActionName = param.skill.GetActName(param.nPerform);
		if (!System.String.IsNullOrEmpty(sActionName))
		{
			BelraVex.UEEntity targetObj = null;
			UEPlayer targetPlayer = null;
			// The target is looked up as an NPC or a player. For a player target, that player's
			// servant and following, when present, also play their own actions.
			if (param.idTarget > 0)
			{
				if (UENetDef.IsNPCID(param.idTarget))
				{
					UENPC targetNPC = UEGlobal.GetNPC(param.idTarget);
					if (targetNPC != null)
					{
						targetObj = targetNPC.GetActiveEntity();
					}
				}
				else if (UENetDef.IsPlayerID(param.idTarget))
				{
					targetPlayer = UEGlobal.GetPlayer(param.idTarget);
					if (targetPlayer != null)
					{
						targetObj = targetPlayer.PlayerEntity;
					}
				}
			}

			SkillATTParam actParam = new SkillATTParam(targetObj, param.castPos);
			creature.PlaySkillAction(sActionName, true, param.skill.GetActTime(param.nPerform), actParam);

			if (targetPlayer != null)
			{
				SkillATTParam servantActParam = new SkillATTParam(targetObj, param.castPos);
				if (targetPlayer.Servant != null)
				{
					targetPlayer.Servant.PlaySkillAction(param.skill.GetServantActName(param.nPerform), true, param.skill.GetServantActTime(-1), servantActParam);
				}

				SkillATTParam followingActParam = new SkillATTParam(targetObj, param.castPos);
				if (targetPlayer.Following != null)
				{
					targetPlayer.Following.PlaySkillAction(param.skill.GetFollowingActName(param.nPerform), true, param.skill.GetFollowingActTime(-1), followingActParam);
				}							
			}
		}
					
		// A move is set up only when the process has a move type and a valid destination.
		if (sp.move_type != (int)GNETSKILL.SKILLMOVE_TYPE.MOVE_NONE && param.movePos != UEGlobal.INVALID_POS)
		{
			MoveParam moveParam = new MoveParam();
            moveParam.moveSrcType = UESkillVisual.MoveSourceType.SKILL;
			moveParam.moveType = (MoveType)sp.move_style;
			moveParam.moveCnt.period = param.dwDuration;

			float secTime = (param.dwDuration * 0.001f);

			moveParam.fromPos = creature.GetPos();
			moveParam.toPos = param.movePos;
			moveParam.lastRealPos = moveParam.fromPos;
			moveParam.moveDirH = moveParam.toPos - moveParam.fromPos;
			moveParam.moveDirH.y = 0;
			// The horizontal speed covers the whole distance over the duration: 6 units over 1500
			// ms gives 6 / 1.5 = 4 units per second.
			moveParam.speedH = moveParam.moveDirH.magnitude / secTime;
			moveParam.moveDirH.Normalize();

			// With 1000 ms and height 2: upTime is 0.7, gravityUp is 4 / 0.49 ≈ 8.16 and
			// speedVStart ≈ 5.71, so the height at 0.7 s is 5.71 * 0.7 - 0.5 * 8.16 * 0.49 ≈ 2.
			// gravityDown is 4 / 0.0225 ≈ 177.8, floatTime is 0.85 and downTime is 1.0, so at 1.0
			// s the height is 2 - 0.5 * 177.8 * 0.0225 ≈ 0.
			if (moveParam.moveType == UESkillVisual.MoveType.JUMP)
			{
				moveParam.upTime = secTime * 0.7f;
				float downTime = secTime * 0.15f;
				moveParam.maxHeight = sp.move_param;
				moveParam.gravityUp = moveParam.maxHeight * 2 / (moveParam.upTime * moveParam.upTime);
				moveParam.speedVStart = moveParam.gravityUp * moveParam.upTime;
				moveParam.gravityDown = moveParam.maxHeight * 2 / (downTime * downTime);
				moveParam.floatTime = secTime - downTime;
				moveParam.downTime = moveParam.floatTime + downTime;
			}

			PlayMoveParam(moveParam);
		}

		playInfo.isInitOver = true;
	}

	public void PlayMoveParam(MoveParam moveParam)
	{
		if (moveParam == null)
		{
			return;
		}
		// The server position is set to the destination at once; only the drawn position travels
		// over time.
		creature.SetServerPos(moveParam.toPos);

		// When a move is replaced mid-way, its current height is kept in lastHeight, so the new
		// move starts from that height instead of dropping to the ground.
		if (moveInfo.moveSrcType != MoveSourceType.NONE)
		{
			lastHeight = moveInfo.curHeight;
		}
		else
		{
			lastHeight = -1;
		}

		// Controlled moves face along the move, or opposite to it for backward moves.
		if (moveParam.moveSrcType == UESkillVisual.MoveSourceType.CONTROLLED)
		{
			Vector3 moveDir = moveParam.toPos - moveParam.fromPos;
			moveDir.y = 0;
			if (moveDir.magnitude >= 0.01f)
			{
				if (moveParam.moveDir == MoveDir.backward)
				{
					moveDir *= -1;
				}
				
				creature.LockFaceTo(0, 0);
				creature.SetDestDir(moveDir);
			}
		}

		// The passed object becomes the live move state, and TickMove changes it from here on.
		moveInfo = moveParam;
	}

	public bool IsCtrlCamDist()
	{
		if (!IsCurSkillValid() || !playInfo.isCtrlCameraFace)
		{
			return false;
		}

		if (playInfo.curSkillCamAdjType == SkillCameraFaceAdjustType.FAR_CAM_DISTANCE
			|| playInfo.curSkillCamAdjType == SkillCameraFaceAdjustType.NEAR_CAM_DISTANCE)
		{
			return true;
		}
			
		return false;
	}

	/// <summary>
	/// Returns farDist or nearDist while a valid process controls the camera with the matching
	/// adjust type; otherwise it returns curDist.
	/// </summary>
	public float SetCamDist(float curDist, float farDist, float nearDist)
	{		
		if (!IsCurSkillValid() || !playInfo.isCtrlCameraFace)
		{
			return curDist;
		}

		if (playInfo.curSkillCamAdjType == SkillCameraFaceAdjustType.FAR_CAM_DISTANCE)
		{			
			return farDist;
		}
		else if(playInfo.curSkillCamAdjType == SkillCameraFaceAdjustType.NEAR_CAM_DISTANCE)
		{			
			return nearDist;
		}

		return curDist;
	}

	/// <summary>
	/// The process counter runs before the move, so a process that ends on this tick still lets its
	/// move advance.
	/// </summary>
	public void Tick(uint delTime)
	{		
		TickProcessTime(delTime);
		TickMove(delTime);
	}

	private void TickMove(uint delTime)
	{
		if (moveInfo.moveSrcType == MoveSourceType.NONE)
		{
			return;
		}

		// A false IncCounter keeps the move going; a true one ends the move below by snapping to
		// toPos.
		if (!moveInfo.moveCnt.IncCounter(delTime))
		{
			switch (moveInfo.moveType)
			{
				case UESkillVisual.MoveType.LINEAR:
				case UESkillVisual.MoveType.JUMP:

					// deltaSec is the time since the move started and drives the height phases;
					// horizontal motion uses this tick's delTime instead.
					float deltaSec = moveInfo.moveCnt.counter * 0.001f;

					float curHeight = 0;
					Vector3 curPos = creature.GetPos();

					if (moveInfo.moveType == UESkillVisual.MoveType.JUMP)
					{
						// In the rising phase the height follows speedVStart·t - ½·gravityUp·t².
						// If an earlier move left a height, the height blends linearly from it
						// toward the arc and meets the arc at upTime.
						if (deltaSec <= moveInfo.upTime && deltaSec > 0)
						{
							curHeight = moveInfo.speedVStart * deltaSec - 0.5f * moveInfo.gravityUp * deltaSec * deltaSec;

							if (lastHeight > 0)
							{
								curHeight = lastHeight + (curHeight - lastHeight) * deltaSec / moveInfo.upTime;
							}
						}
						else if (deltaSec <= moveInfo.floatTime)
						{
							lastHeight = -1;
							curHeight = moveInfo.maxHeight;
						}
						else if (deltaSec > moveInfo.floatTime && deltaSec <= moveInfo.downTime)
						{
							// The landing action plays once, when 0.3 s or less of the fall
							// remain; isPlayedOnGround guards the repeat.
							if (!moveInfo.isPlayedOnGround && (moveInfo.downTime - deltaSec <= 0.3f))
							{
								if (creature.IsPlayer())
								{
									UEPlayer player = creature as UEPlayer;
									if (player != null)
									{
										player.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_LIE_TO_STAND, false, false);
									}
								}
								else if (creature.IsNPC())
								{
									UENPC npc = creature as UENPC;
									if (npc != null)
									{
										npc.PlayAction(UENPCDef.NPC_ACTION.ACT_LIE_TO_STAND, false, false);
									}
								}

								moveInfo.isPlayedOnGround = true;
							}

							lastHeight = -1;
							float downTime = deltaSec - moveInfo.floatTime;
							curHeight = moveInfo.maxHeight - 0.5f * moveInfo.gravityDown * downTime * downTime;
						}

						moveInfo.curHeight = curHeight;
					}
					else
					{
						// For a linear move interrupted in the air, the leftover height shrinks
						// linearly to 0 over the first half of the period. With period 1000 and
						// counter 250, half of lastHeight remains. Once it reaches 0, lastHeight
						// is reset and no height is added.
						if (lastHeight > 0)
						{
							curHeight = lastHeight * (1 - moveInfo.moveCnt.counter / (moveInfo.moveCnt.period * 0.5f));
							if (curHeight <= 0)
							{
								lastHeight = -1;
							}
							else
							{
								moveInfo.curHeight = curHeight;
							}
						}
					}

					// ObjectGroundMove starts from lastRealPos, the position without added height,
					// and traces the ground. Its result is stored before height is added, so
					// heights never feed into the next step.
					ObjectMoveCD mcd = new ObjectMoveCD();
					mcd.Pos = moveInfo.lastRealPos;
					mcd.Dir = moveInfo.moveDirH;
					mcd.Velocity = moveInfo.speedH;
					mcd.TimeSec = delTime * 0.001f;//时间默认是秒
					mcd.TraceGnd = true;//跟随地面
					    
					UECollision.ObjectGroundMove(mcd);                            
					    
					curPos = mcd.Pos;              
					moveInfo.lastRealPos=curPos;              
					if (moveInfo.moveType == UESkillVisual.MoveType.JUMP || lastHeight > 0)
					{
						curPos.y+= curHeight;
					}				

					creature.SetPos(curPos);
					break;

				// A teleport snaps to toPos on the first tick that does not end the counter, then
				// stops.
				case UESkillVisual.MoveType.TELEPORT:
					creature.SetPos(moveInfo.toPos);
					moveInfo.moveSrcType = UESkillVisual.MoveSourceType.NONE;
					lastHeight = -1;
					break;

				default:
					break;
			}
		}
		else
		{
			// The move ends exactly on toPos; controlled moves then face the selected target
			// again.
			creature.SetPos(moveInfo.toPos);
			if (moveInfo.moveSrcType == MoveSourceType.CONTROLLED)
			{
				creature.LockFaceTo(creature.GetSelTarget(), 400);
			}
			moveInfo.moveSrcType = UESkillVisual.MoveSourceType.NONE;
			lastHeight = -1;
		}
	}

	/// <summary>
	/// Ends any active move by snapping to its destination.
	/// </summary>
	public void StopSkillMove()
	{
		if (moveInfo.moveSrcType != UESkillVisual.MoveSourceType.NONE)
		{
			creature.SetPos(moveInfo.toPos);
			lastHeight = -1;
			moveInfo.moveSrcType = UESkillVisual.MoveSourceType.NONE;
		}
	}

	private void TickProcessTime(uint delTime)
	{
		if (!IsCurSkillValid())
		{
			return;
		}

		// When the duration runs out, camera control is cleared and the process stops unforced.
		if (playInfo._processCounter.IncCounter(delTime))
		{
			playInfo.isCtrlCameraFace = false;
			StopSkill();
		}
	}

	public bool IsMoving()
	{
		return moveInfo.moveSrcType != MoveSourceType.NONE;
	}

	public void StopSkill(bool forceStop = false)
	{
		if (!IsCurSkillValid())
		{
			return;
		}

		// The saved camera is restored for every process that changes distance or uses RESERVED.
		// The camera animation and the skill action layer stop only after the last process or when
		// forced, so chained processes run on without a break.
		if (creature.IsHostPlayer())
		{
			// 必须恢复摄像机的朝向 
			if (playInfo.curSkillCamAdjType == SkillCameraFaceAdjustType.FAR_CAM_DISTANCE ||
				playInfo.curSkillCamAdjType == SkillCameraFaceAdjustType.NEAR_CAM_DISTANCE ||
				playInfo.curSkillCamAdjType == SkillCameraFaceAdjustType.RESERVED)
			{
				UEGameCamCtrl gameCam = UEGlobal.GetCamCtrlMan().GetGameCamCtrl();
				if (gameCam != null)
				{
					gameCam.SetGameCamParam(playInfo.saved_cam_dis, playInfo.saved_cam_yaw, playInfo.saved_cam_pitch);
				}
			}

			if (playInfo.isLastProcess || forceStop)
			{	
				if (playInfo.curSkillCamAdjType == SkillCameraFaceAdjustType.CAM_ANIMATION)
				{
					UEGlobal.GetGameRun().CamCtrlMan.StopCamAnimation();
				}
			}
		}

		if (playInfo.isLastProcess || forceStop)
		{
			creature.StopLayerAction(BelraVex.UEACTIONLAYER.SKILL_LAYER);	
		}

		playInfo.isInitOver = false;
		playInfo.isFinished = true;
	}

	/// <summary>
	/// Stops the skill action layer of a running process but leaves playInfo, the camera and any
	/// move as they are; the process stays valid until its counter runs out.
	/// </summary>
	public void StopSkillVisualForDead()
	{
		if (!playInfo.isInitOver || playInfo.isFinished)
		{
			return;
		}
		creature.StopLayerAction(BelraVex.UEACTIONLAYER.SKILL_LAYER);
	}
}
