/*
 * Casts the host player's skills and reacts to the server's skill messages. A cast request runs in
 * a fixed order: target and position are resolved, cast conditions and the target are checked, and
 * then either a cast command is sent or a trace toward an out-of-range target begins. Server
 * perform and interrupt messages drive the host state machine, the shortcut timers, the
 * skill-sequence dialog and the progress bar. The state machine's CurCastSkill is shared with
 * InnerCastSkill: it is set on non-instant perform stages and cleared on interrupt.
 */
using UnityEngine;
using System.Collections.Generic;

using LANRAREL;

public class UEHostSkillHandler
{
	protected UEHostPlayer hostPlayer;

	/// <summary>
	/// Combo fields are only read and added to by OnAttackDamage in this class.
	/// </summary>
	protected bool m_bInComboState;         // TRUE---正在处理连招
	protected int m_iCurHitCount;            // 后续连击次数
	/// <summary>
	/// Integer running total, increased by each hit the host deals while combo tracking is active.
	/// </summary>
	protected int m_fTotalComboAtkDmg;       // 现在的总伤害

	private UEHostSkillHandler() { }

	public UEHostSkillHandler(UEHostPlayer hostPlayer)
	{
		this.hostPlayer = hostPlayer;
	}

	/// <summary>
	/// Public entry point; the cast result is shown to the player only when showHint is set.
	/// </summary>
	public void CastSkill(int idSkill, bool isIgnoreInnerCnt = false, int qteLevel = 0, bool showHint = false)
	{
		CHK_CAST_RET castRet = DoCastSkill(idSkill, isIgnoreInnerCnt, qteLevel, showHint);
		if (showHint)
		{
			HintSkillCastRet(castRet);
		}
	}

	/// <summary>
	/// Returns CAST_NOTCAST_THISTIME when the host may not cast or there is no host user, and
	/// CHK_INVALID_SKILL when the ID is not a positive skill of the host user.
	/// </summary>
	CHK_CAST_RET DoCastSkill(int idSkill, bool isIgnoreInnerCnt = false, int qteLevel = 0, bool showHint = false)
	{
		CHK_CAST_RET ret = CHK_CAST_RET.CHK_OK;
		int wSkillID = idSkill;
		if (!hostPlayer.CanDo(UEHostPlayer.CANDO_WORK.CASTSKILL) || null == UEGlobal.GetHostUser())
		{
			return CHK_CAST_RET.CAST_NOTCAST_THISTIME;
		}

		UESkill pSkill = null;
		UEHostUserSkill UserSkillMan = UEGlobal.GetHostUser().UserSkillMan;
		if (UserSkillMan != null)
		{
			pSkill = UserSkillMan.GetPositiveSkillByID(wSkillID);
		}

		if (pSkill == null)
		{
			return CHK_CAST_RET.CHK_INVALID_SKILL;
		}

		long idTarget = 0;
		UnityEngine.Vector3 pos = UEGlobal.INVALID_POS;
		// Target and position must be resolved before the condition check, because that check
		// rejects an invalid position for any skill with a select type.
		RefreshSkillTargetAndPos(pSkill, ref idTarget, ref pos, showHint);
		ret = CheckSkillCastCondition(pSkill, pos, idTarget, showHint);
		if (ret == CHK_CAST_RET.CHK_OK)
		{
			ret = InnerCastSkill(true, pSkill, idTarget, pos, isIgnoreInnerCnt, qteLevel);
		}
		else if (ret == CHK_CAST_RET.CHK_TARGET_TOOFAR)
		{
			// A too-far target becomes CAST_TRACING when the trace move starts; otherwise the raw
			// value -1 is returned.
			ret = DoSkillTraceCast(pSkill, idTarget) ? CHK_CAST_RET.CAST_TRACING : (CHK_CAST_RET)(-1);
		}

		return ret;
	}

	/// <summary>
	/// Only the eight listed results produce a message; results such as cooling, low MP, too far or
	/// invalid target show nothing here.
	/// </summary>
	void HintSkillCastRet(CHK_CAST_RET ret)
	{
		string msg = string.Empty;
		switch (ret)
		{
			case CHK_CAST_RET.CHK_INVALID_SKILL:
				msg = UEGlobal.GetString("CHK_CAST_RET_CHK_INVALID_SKILL");
				break;
			case CHK_CAST_RET.CAST_NOTCAST_THISTIME:
				msg = UEGlobal.GetString("CHK_CAST_RET_CAST_NOTCAST_THISTIME");
				break;
			case CHK_CAST_RET.CHK_VEHICLE_LIMIT:
				msg = UEGlobal.GetString("CHK_CAST_RET_CHK_VEHICLE_LIMIT");
				break;
			case CHK_CAST_RET.CHK_HOST_STUN:
				msg = UEGlobal.GetString("CHK_CAST_RET_CHK_HOST_STUN");
				break;
			case CHK_CAST_RET.CHK_HOST_FIGHT:
				msg = UEGlobal.GetString("CHK_CAST_RET_CHK_HOST_FIGHT");
				break;
			case CHK_CAST_RET.CHK_POS_INVALID:
				msg = UEGlobal.GetString("CHK_CAST_RET_CHK_POS_INVALID");
				break;
			case CHK_CAST_RET.CHK_FAILED:
				msg = UEGlobal.GetString("CHK_CAST_RET_CHK_FAILED");
				break;
			case CHK_CAST_RET.CHK_HOST_SILENT:
				msg = UEGlobal.GetString("CHK_CAST_RET_CHK_HOST_SILENT");
				break;
			default:
				break;
		}
		if (!string.IsNullOrEmpty(msg))
		{
			UEGlobal.ShowNotify(msg, DlgTipMan.MessageType.ERROR, false);
		}
	}

	/// <summary>
	/// Fills idTarget and pos by reference; skills with no select type leave both untouched (0 and
	/// INVALID_POS from DoCastSkill).
	/// </summary>
	void RefreshSkillTargetAndPos(UESkill skill, ref long idTarget, ref UnityEngine.Vector3 pos, bool showHint)
	{
		if (skill == null)
		{
			return;
		}

		if (skill.GetSelectType() == GNETSKILL.SKILL_SELECT_TYPE.SELECT_NONE)
		{
			return;
		}

		// Target priority is the break boss in QTE state, then the selected target, then the
		// UC-selected target when the first choice is not positive.
		if (hostPlayer.InQTEState)
		{
			idTarget = hostPlayer.BreakBossID;
		}
		else
		{
			idTarget = hostPlayer.GetSelTarget();
		}
		if (idTarget <= 0)
		{
			idTarget = hostPlayer.GetUCSelTarget();
		}
		// A damage skill without an attackable target picks one through AutoSelectTarget and
		// UC-selects it; a bless skill without a blessable target falls back to the host's own ID.
		if (skill.InDamageClass())
		{
			if (0 == idTarget || (hostPlayer.AttackableJudgeByID(idTarget, GNETSKILL.SKILL_TYPE.TYPE_COUNT, showHint) != UEObjectDef.TARGET_JUDGE.JUDGE_OK))
			{
				idTarget = AutoSelectTarget();
				if (idTarget != 0)
				{
					hostPlayer.UCSelectTarget(idTarget, false);
				}
			}
		}
		else if (skill.InBlessClass())
		{
			if (0 == idTarget || (hostPlayer.BlessableJudgeByID(idTarget) != UEObjectDef.TARGET_JUDGE.JUDGE_OK))
			{
				idTarget = hostPlayer.CID;
			}
		}
		pos = UEObjectUtil.GetObjPosAsSkillTarget(idTarget);
		// For a target-select skill that moves to the target, pos is pulled back to the nearest
		// reachable point at touch range, so the host stops at the edge of both touch radii rather
		// than inside the target.
		if (skill.GetSelectType() == GNETSKILL.SKILL_SELECT_TYPE.SELECT_TARGET && skill.IsSkillHasMoveByType(GNETSKILL.SKILLMOVE_TYPE.MOVE_TO_TARGET_POS))
		{
			if (pos != UEGlobal.INVALID_POS)
			{
				UEObject targetObj = UEGlobal.GetObject(idTarget);
				if (targetObj != null)
				{
					float touchRange = hostPlayer.TouchRadius + targetObj.TouchRadius;
					int ret = CheckNearestPosHostCanReachTo(ref pos, touchRange);
					// Anything but a full reach (1) invalidates pos, which later makes
					// CheckSkillCastCondition return CHK_POS_INVALID.
					if (ret != 1)
					{
						pos = UEGlobal.INVALID_POS;
						BelraVex.UELogMan.LogError("invalid pos skill cast fail, id = " + skill.GetSkillID());
					}
				}
			}
		}
		else if (skill.GetSelectType() == GNETSKILL.SKILL_SELECT_TYPE.SELECT_STICK && skill.IsSkillHasMoveByType(GNETSKILL.SKILLMOVE_TYPE.MOVE_TO_JOYSTICK_DIR))
		{
			// Pos is reset first, so a stick skill with no joystick-move process keeps an invalid
			// position and fails the cast check.
			pos = UEGlobal.INVALID_POS;
			for (int i = 0; i < skill.GetEssence().process_id.Length; ++i)
			{
				SkillExpTypes.SKILL_PROCESS process = skill.GetProcessByIndex(i);
				if (null != process)
				{
					if (process.move_type == (int)GNETSKILL.SKILLMOVE_TYPE.MOVE_TO_JOYSTICK_DIR)
					{
						UnityEngine.Vector3 skillPushDir = GetSkillPushDir();
						skillPushDir.y = 0.0f;
						skillPushDir.Normalize();
						// Only the first process with the joystick move type counts; pos is the
						// host position plus the flattened push direction times that process's
						// maximum move distance.
						float moveDist = (float)SkillExpressionMan.Instance.GetNumByID(process.exp_move_dis_max, null);
						pos = hostPlayer.GetPos() + skillPushDir * moveDist;
						// The reach result is ignored here, so a partly blocked joystick move
						// still uses the last reachable point.
						CheckNearestPosHostCanReachTo(ref pos, hostPlayer.TouchRadius);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Walks from the host toward targetPos in flat steps and moves targetPos to where the walk
	/// ends. It returns 1 when the full distance is reached, 0 when blocked (targetPos becomes the
	/// last good point), and -1 otherwise.
	/// </summary>
	int CheckNearestPosHostCanReachTo(ref UnityEngine.Vector3 targetPos, float offset)
	{
		UnityEngine.Vector3 offsetvec = targetPos - hostPlayer.GetPos();
		float dist = BelraVex.UEMathUtil.MagnitudeH(offsetvec);
		// Distance to travel is the horizontal gap minus offset; for example a gap of 5 with
		// offset 1.5 gives 3.5.
		float moveDist = dist - offset;
		offsetvec.y = 0.0f;
		offsetvec.Normalize();
		// A negative travel distance means the host is already inside the offset, so the walk
		// reverses and moves away from the target by that amount.
		if (moveDist < 0)
		{
			offsetvec *= -1;
			moveDist *= -1;
		}
		else if (moveDist == 0)
		{
			return 1;
		}
		float stepLen = 0.8f;
		float curMoveLen = 0.0f;
		UnityEngine.Vector3 curPos = hostPlayer.GetPos();
		bool findBlockPos = false;
		// Whole steps are taken only while another full step still fits: with 3.5 to travel the
		// steps reach 0.8, 1.6, 2.4 and 3.2, and the remaining 0.3 is handled after the loop.
		while (curMoveLen + stepLen < moveDist)
		{
			curMoveLen += stepLen;
			UnityEngine.Vector3 curMoveOffset = offsetvec * stepLen;
			UnityEngine.Vector3 testPos = curPos + curMoveOffset;
			// A step fails if no acceptable ground is found or the climb between points is too
			// steep.
			if (GetHostGroundHeight(ref testPos))
			{
				if (!CheckTwoPosCanMove(curPos, testPos))
				{
					findBlockPos = true;
					break;
				}
				else
				{
					curPos = testPos;
				}
			}
			else
			{
				findBlockPos = true;
				break;
			}
		}
		if (findBlockPos)
		{
			targetPos = curPos;
			return 0;
		}
		// Final partial step covering the distance left over after the whole steps.
		if (moveDist > curMoveLen)
		{
			UnityEngine.Vector3 testPos = curPos + offsetvec * (moveDist - curMoveLen);
			if (GetHostGroundHeight(ref testPos))
			{
				if (!CheckTwoPosCanMove(curPos, testPos))
				{
					targetPos = curPos;
					return 0;
				}
				else
				{
					targetPos = testPos;
					return 1;
				}
			}
			else
			{
				targetPos = curPos;
				return 0;
			}
		}
		return -1;
	}

	/// <summary>
	/// Rejects a move whose vertical change divided by the 3D distance is 0.707 or more; for
	/// example from (0,0,0) to (0.8,0.6,0) the ratio is 0.6/1.0 and the move passes.
	/// </summary>
	bool CheckTwoPosCanMove(UnityEngine.Vector3 fromPos, UnityEngine.Vector3 destPos)
	{
		float vertDist = destPos.y - fromPos.y;
		if (vertDist <= 0.0f)
		{
			vertDist = -vertDist;
		}
		float dist = UnityEngine.Vector3.Distance(fromPos, destPos);
		return ((vertDist) / dist) < 0.707f;
	}

	/// <summary>
	/// Snaps pos onto the ground under it: the AABB is raised by its vertical extent plus twice the
	/// step height and traced down.
	/// </summary>
	bool GetHostGroundHeight(ref UnityEngine.Vector3 pos)
	{
		UnityEngine.Vector3 upPos = pos;
		upPos.y += hostPlayer.PlayerAABB.Extents.y + hostPlayer.MoveCD.StepHeight * 2;
		pos = upPos;
		UnityEngine.Vector3 returnTouchToPos = UEGlobal.INVALID_POS;
		if (UECollision.VertAABBTrace(upPos, hostPlayer.PlayerAABB.Extents, ref pos, ref returnTouchToPos))
		{
			// The hit is accepted only when the y component returned through returnTouchToPos is
			// at least 0.707.
			if (returnTouchToPos.y >= 0.707f)
			{
				// The trace result is lowered by the box's vertical extent so pos refers to the
				// bottom of the box.
				pos.y -= hostPlayer.PlayerAABB.Extents.y;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks in order: dead, path-move state, silence, the IsIdle state, fighting, ReadyToCast,
	/// MP, target, then position; the first failure is returned.
	/// </summary>
	CHK_CAST_RET CheckSkillCastCondition(UESkill skill, UnityEngine.Vector3 pos, long idTarget, bool showHint)
	{
		// 检查自身状态、MP、前后摇、目标等
		if (skill == null || skill.GetEssence() == null || UEGlobal.GetHostUser() == null)
		{
			return CHK_CAST_RET.CHK_INVALID_SKILL;
		}

		int wSkillID = skill.GetSkillID();
		UEHostUserSkill UserSkillMan = UEGlobal.GetHostUser().UserSkillMan;
		// 检查自身状态
		if (hostPlayer.IsDead())
		{
			return CHK_CAST_RET.CHK_HOST_DEAD;
		}
		// 骑乘限制
		if (hostPlayer.FSM != null && hostPlayer.FSM.GetCurStateAs_PathMove() != null)
		{
			return CHK_CAST_RET.CHK_VEHICLE_LIMIT;
		}
		if (hostPlayer.IsSilent() && !skill.CanCastInSilence())
		{
			return CHK_CAST_RET.CHK_HOST_SILENT;
		}
		if (hostPlayer.IsIdle() && !skill.CanCastInStun())
		{
			return CHK_CAST_RET.CHK_HOST_STUN;
		}
		if (hostPlayer.Fighting && false == skill.CanCastInFight())
		{
			return CHK_CAST_RET.CHK_HOST_FIGHT;
		}
		// 检查前后摇
		if (!skill.ReadyToCast())
		{
			return CHK_CAST_RET.CHK_SKILL_COOLING;
		}

		// 检查MP
		float castMPReq = skill.GetCastMPReq();
		// A zero or negative MP cost skips the MP check.
		if (castMPReq > 0 && hostPlayer.CurMP < castMPReq)
		{
			return CHK_CAST_RET.CHK_NOTENOUGH_MP;
		}

		// Select-none and stick skills skip target validation because they need no target.
		if (skill.GetSelectType() != GNETSKILL.SKILL_SELECT_TYPE.SELECT_NONE &&
			skill.GetSelectType() != GNETSKILL.SKILL_SELECT_TYPE.SELECT_STICK)
		{
			CHK_CAST_RET ret = ValidSkillTarget(skill, idTarget, showHint);
			if (ret != CHK_CAST_RET.CHK_OK)
			{
				// Any target failure other than too far, with no selected target, plays the
				// select-none animation.
				if (ret != CHK_CAST_RET.CHK_TARGET_TOOFAR &&
					hostPlayer.GetSelTarget() <= 0)
				{
					hostPlayer.PlaySelectNoneAni();
				}
				return ret;
			}
		}
		// Reached only after the target passed, so a too-far result is returned before an invalid
		// position can override it.
		if (skill.GetSelectType() != GNETSKILL.SKILL_SELECT_TYPE.SELECT_NONE && pos == UEGlobal.INVALID_POS)
		{
			return CHK_CAST_RET.CHK_POS_INVALID;
		}

		return CHK_CAST_RET.CHK_OK;
	}
	/// <summary>
	/// Decides whether idTarget suits the skill; CHK_TARGET_TOOFAR is the only result that lets
	/// DoCastSkill start a trace.
	/// </summary>
	CHK_CAST_RET ValidSkillTarget(UESkill skill, long idTarget, bool showHint)
	{
		if (skill == null)
		{
			return CHK_CAST_RET.CHK_INVALID_SKILL;
		}

		int wSkillID = skill.GetSkillID();

		long lHostID = hostPlayer.CID;

		UEObject pTargetObj = UEGlobal.GetObject(idTarget, 0, true);

		// Bless target-select skills pass at once for the host itself, for no target, or for a
		// found target whose attackable judgement is anything other than JUDGE_NOTOK.
		if (skill.InBlessClass() && skill.IsSelectTargetSkill())
		{
			if (idTarget == lHostID || idTarget <= 0)
			{
				return CHK_CAST_RET.CHK_OK;
			}
			else if ((idTarget > 0 && pTargetObj != null) &&
					 (hostPlayer.AttackableJudge(pTargetObj, skill.GetSkillType(), showHint) != UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK))	// 对技能的目标是自己或己方
			{
				idTarget = lHostID;
				return CHK_CAST_RET.CHK_OK;
			}
		}
		bool bSelfTargetSkill = skill.IsSelectTargetSkill();
		bool bSubObjSkill = skill.IsSubObjCtrlSkill();
		bool bPetSkill = skill.IsSelfPetSkill();
		// Direction skills are always accepted here.
		if (skill.IsDirSkill())
		{
			// 朝向型技能都默认为有效，释放时自动选取目标
		}
		else if (bSelfTargetSkill || bSubObjSkill || bPetSkill)
		{
			if (pTargetObj == null)
			{
				//获取不到目标的情况可以发生在选中 合表的网络对象被卸载 的情况
				return CHK_CAST_RET.CHK_INVALID_TARGET;
			}

			bool bHostPet = false;
			bool bHostSub = false;
			if (bSelfTargetSkill)
			{
				if (idTarget <= 0)
				{
					return CHK_CAST_RET.CHK_NEED_TARGET;
				}
				else
				{
					// nothing
					// 往下处理
				}
			}
			else
			{
				// Skills that are only sub-object or self-pet skills are rejected in both
				// branches.
				if (bSubObjSkill)
				{
					return CHK_CAST_RET.CHK_INVALID_SKILL;
				}
				else
				{
					return CHK_CAST_RET.CHK_INVALID_SKILL;
				}
			}
			if (bHostSub || bHostPet)
			{
				// nothing
			}
			else if (skill.InDamageClass())
			{
				// A skill ID of zero or below is reported as needing a target.
				if (wSkillID <= 0)
				{
					// if group skill
					return CHK_CAST_RET.CHK_NEED_TARGET;
				}

				if (idTarget == lHostID)
				{
					// 伤害技能不能以自己为目标
					return CHK_CAST_RET.CHK_INVALID_TARGET;
				}

				UEObjectDef.TARGET_JUDGE ret = hostPlayer.AttackableJudgeByID(idTarget, skill.GetSkillType(), false);
				// 有目标技能选中不可攻击目标跳出
				if (ret != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
				{
					// The invalid-target notice is shown even when showHint is false.
					UEGlobal.ShowNotify(UEGlobal.GetString("INVALID_TARGET"), DlgTipMan.MessageType.ERROR);
					return CHK_CAST_RET.CHK_INVALID_TARGET;
				}
			}
			else if (skill.InBlessClass())
			{
				//增益技能选中自己
				if (idTarget == lHostID)
				{
					return CHK_CAST_RET.CHK_OK;
				}
				if (idTarget <= 0)
				{
					return CHK_CAST_RET.CHK_NEED_TARGET;
				}
				// 有目标技能选中不可帮助目标跳出
				if (hostPlayer.BlessableJudgeByID(idTarget) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
				{
					return CHK_CAST_RET.CHK_INVALID_TARGET;
				}
			}
			else
			{
				return CHK_CAST_RET.CHK_INVALID_SKILL;
			}

			if (pTargetObj == null)
			{
				return CHK_CAST_RET.CHK_INVALID_TARGET;
			}

			UENPC pNPC = pTargetObj as UENPC;

			UEPlayer pElsePlayer = pTargetObj as UEPlayer;
			// 环境判断
			if (!CanSkillTouchTarget(skill, pTargetObj))
			{
				// Range is checked last, after the target has passed every type check.
				return CHK_CAST_RET.CHK_TARGET_TOOFAR;
			}
		}
		else
		{
			// Skills that are neither direction, target-select, sub-object nor pet skills fail.
			return CHK_CAST_RET.CHK_FAILED;
		}
		return CHK_CAST_RET.CHK_OK;
	}

	/// <summary>
	/// The target is in reach when its distance to the host is no more than both touch radii plus
	/// the skill's cast or trace distance; for example 0.5 + 3 + 1 allows up to 4.5.
	/// </summary>
	public bool CanSkillTouchTarget(UESkill skill, UEObject targetObj, bool traceTouch = false)
	{
		if (hostPlayer == null || skill == null || targetObj == null)
		{
			return false;
		}

		float skillTouchDist = traceTouch ? skill.GetCastTraceDist() : skill.GetCastMaxDist();
		return targetObj.DistToHost <= (hostPlayer.TouchRadius + skillTouchDist + targetObj.TouchRadius);
	}

	//------------------------------------------------------------------------------

	CHK_CAST_RET InnerCastSkill(bool bFromUser, UESkill skill, long idCastTarget, UnityEngine.Vector3 pos, bool isIgnoreInnerCnt, int qteLevel)
	{
		// Sends the cast command and, if no skill is being cast yet, puts the host into
		// fight-prepare state and, for a moving skill, into the enchant state.
		if (skill == null)
		{
			return CHK_CAST_RET.CHK_INVALID_SKILL;
		}

		int wSkillID = skill.GetSkillID();
		UnityEngine.Vector3 dwCastDir = GetSkillPushDir();

		// 左直接发送施法协议
		int iRet = UEC2SCmd.CmdCaskSkill(bFromUser, wSkillID, idCastTarget, pos, dwCastDir, isIgnoreInnerCnt, qteLevel);
		// Command result 1 means sent, 2 maps to CAST_NOTCAST_THISTIME, and any other value to -1.
		if (iRet != 1)
		{
			return iRet == 2 ? CHK_CAST_RET.CAST_NOTCAST_THISTIME : (CHK_CAST_RET)(-1);
		}

		if (hostPlayer.FSM.CurCastSkill == 0)
		{
			// 进入战斗准备状态
			hostPlayer.EnterPrepareFighting();
			if (UESkill.GetSkillMoveType(skill.GetEssence()) != (int)(GNETSKILL.SKILLMOVE_TYPE.MOVE_NONE) && hostPlayer.FSM.GetCurStateAs_Enchant() == null)
			{
				hostPlayer.FSM.ChangeCurState(STATE_ID.STATE_ENCHANT, EVENT_ID.EVENT_PERFORM);
			}
		}
		return CHK_CAST_RET.CAST_OK_SENT;
	}

	public bool DoSkillTraceCast(UESkill skill, long idTarget)
	{
		if (hostPlayer == null)
		{
			return false;
		}

		// The instruction carries the skill and target so the cast can be repeated after the trace
		// move.
		UEHostInstr instr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_CASTSKILL, UEHostInstr.WAIT_TYPE.WAIT_TIME);
		instr.SetSkillCastParam(skill, idTarget);
		hostPlayer.FSM.AfterMoveInstr = instr;
		// The follow-up cast is stored before the trace event fires so the move state can pick it
		// up. This reports success only when OnEvent returns PROCESSED.
		if (hostPlayer.FSM.OnEvent(EVENT_ID.EVENT_HP_TRACE) != EVENT_RET.PROCESSED)
		{
			return false;
		}
		return true;
	}

	//------------------------------------------------------------------------------
	// 收到协议 表现一个技能的当前阶段
	public void OnCmd_ObjectPerformSkill(UEGSS2CObjPerformSkill cmd)
	{
		// Ignores the message when it is null, when the host is dead, or when the skill or its
		// stage process cannot be found.
		if (cmd == null || hostPlayer.IsDead())
		{
			return;
		}

		UESkill skill = null;
		UEHostUser temp = UEGlobal.GetHostUser();
		if (temp != null)
		{
			skill = temp.UserSkillMan.GetSkill(cmd.skill);
		}

		if (null == skill)
		{
			return;
		}

		SkillExpTypes.SKILL_PROCESS pProcess = skill.GetProcessByIndex(cmd.stage);
		if (pProcess == null)
		{
			return;
		}

		// Stage 0 is treated as the start of the skill.
		bool bBegin = (cmd.stage == 0) ? true : false;
		DlgProgressBar.DlgProgressType type = DlgProgressBar.DlgProgressType.Skill;

		UEProgressDescriptorBase desc = DlgProgressBar.GetDescriptorByType(type);
		// On stage 0 the progress bar runs for pray_time in milliseconds converted to seconds
		// (1500 becomes 1.5), with the increase or reduce display chosen by time_display_type.
		if (skill.GetEssence().time_display_type == (int)SkillExpTypes.DISPLAY_TIME_TYPE.DTT_BAR_PRO_CREASE && cmd.stage == 0)//false:增加 true：不增加
		{
			if (desc != null)
			{
				desc.Show(0, skill.GetEssence().pray_time / 1000.0f, skill.GetSkillName(), true, true);
			}
		}
		else if (skill.GetEssence().time_display_type == (int)SkillExpTypes.DISPLAY_TIME_TYPE.DTT_BAR_PRO_REDUCE && cmd.stage == 0)
		{
			if (desc != null)
			{
				desc.Show(0, skill.GetEssence().pray_time / 1000.0f, skill.GetSkillName(), false, true);
			}
		}

		if (cmd.stage == 0)
		{
			// The servant shortcut's skill is excluded from the skill-sequence display.
			bool isServantSkill = UEShortcutMan.Get().GetServantShortCut() != null && UEShortcutMan.Get().GetServantShortCut().GetSkillID() == cmd.skill;
			if (!isServantSkill)
			{
				UEShortcutSet scSet = null;
				if (hostPlayer.IsUsingShapedSkill())
				{
					scSet = UEShortcutMan.Get().GetChangedSCSet();
				}
				else
				{
					scSet = UEShortcutMan.Get().GetNormalSCSet();
				}
				UEShortcutSkill cutSKill = scSet.GetShortCutBySkill(cmd.skill) as UEShortcutSkill;
				if (cutSKill != null)
				{
					UEShortcut sortcut = scSet.GetShortcut(0);
					// The sequence dialog opens only when the skill's shortcut is not slot 0 and
					// has more than one cell.
					if (sortcut != cutSKill && cutSKill != null && cutSKill.GetShortcutCellDic().Count > 1)
					{
						DlgSkillSequence diag = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
						if (diag != null)
						{
							diag.ShowSkillSeq(cutSKill, cmd.skill);
						}
					}
				}
			}
		}

		if (bBegin)
		{
			byte btType = 0;
			// On the first stage of a charge skill with a nonzero charge_time, only the shortcut
			// timer is set and the method returns before any perform state change.
			if (!skill.IsChargeSkill(ref btType))
			{
				UEShortcutMan.Get().SetShortcutTime(cmd.skill, true);
			}
			else
			{
				if (cmd.charge_time != 0)
				{
					UEShortcutMan.Get().SetShortcutTime(cmd.skill, true);
					return;
				}
			}
		}
		// Only non-instant skills are recorded as the current cast skill, which InnerCastSkill
		// reads to decide whether to enter fight-prepare state.
		if (!UESkill.IsInstant(skill.GetEssence()))
		{
			hostPlayer.FSM.CurCastSkill = cmd.skill;
		}

		skill.SetParam(cmd.actParam);

		// Cast and move positions stay INVALID_POS unless the message flags them as present.
		UnityEngine.Vector3 vCastAtPos = UEGlobal.INVALID_POS;
		if (cmd.has_performpos != 0)
		{
			vCastAtPos = cmd.perform_pos;
		}

		UnityEngine.Vector3 vMoveToPos = UEGlobal.INVALID_POS;
		if (cmd.self_pos_change != 0)
		{
			vMoveToPos = cmd.self_pos;
		}

		PERFORM_PARAM param = new PERFORM_PARAM();
		param.skill = skill;
		param.iSklLvl = cmd.level;
		param.nPerform = cmd.stage;
		param.nPerfCycleCount = cmd.cycle_count;
		param.iPerfTime = cmd.perform_time;
		param.wChargeTime = cmd.charge_time;
		param.wChargeMax = cmd.charge_time_max;
		param.target = cmd.target;

		hostPlayer.DoPerformStateTrans(param, param.target, vCastAtPos, vMoveToPos);
	}

	//------------------------------------------------------------------------------
	public void OnCmd_InterruptSkill(UEGSS2CInterruptSkill cmd)
	{
		// Resets the shortcut timer, faces the target while enchanting, clears the cast, notifies
		// the state machine, and closes the skill UI.
		if (hostPlayer == null)
		{
			return;
		}

		UEShortcutMan.Get().SetShortcutTime(cmd.idSkill, false);
		
		// Host 面向目标
		UEHostStateEnchant stateEnchant = hostPlayer.FSM.GetCurStateAs_Enchant();
		if (stateEnchant != null)
		{
			// Face-lock value 3000 is doubled to 6000 when the selected target is a boss NPC.
			uint idFaceToLock = 3000;
			long lFaceTargetID = hostPlayer.GetSelTarget();
			if (UENetDef.IsNPCID(lFaceTargetID))
			{
				UENPC pBoss = UEGlobal.GetNPC(lFaceTargetID);
				if (pBoss != null && pBoss.IsBoss())
				{
					idFaceToLock = idFaceToLock << 1;
				}
			}
			hostPlayer.LockFaceTo(lFaceTargetID, idFaceToLock);
		}
		// 清除Host技能数据
		hostPlayer.FSM.CurCastSkill = 0;
		// CurCastSkill is cleared before the interrupt event is sent.
		hostPlayer.FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);

		// The QTE prompt is shown again only when the interrupted skill is the last QTE skill sent
		// and the host is still in QTE state.
		if (hostPlayer.QTEMan.lastSendQTESkillId == cmd.idSkill && hostPlayer.InQTEState)
		{
			hostPlayer.QTEMan.ShowQTE();
		}
		DlgSkillSequence skillSequence = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
		if (skillSequence != null && skillSequence.IsShow())
		{
			skillSequence.StopSkill(cmd.idSkill);
		}

		DlgProgressBar.DlgProgressType type = DlgProgressBar.DlgProgressType.Skill;
		UEProgressDescriptorBase desc = DlgProgressBar.GetDescriptorByType(type);
		if (desc != null)
		{
			desc.Hide();
		}
	}

	//------------------------------------------------------------------------------
	public void OnAttackDamage(long idAttacker, long idVictim, int fAtkDmg)
	{
		long lHostID = hostPlayer.CID;

		// Damage is added only while a combo is in progress or a hit count is pending, and only
		// for hits made by the host.
		if (m_bInComboState || m_iCurHitCount > 0)
		{
			bool bValidCombo = false;
			if (idAttacker == lHostID)
			{
				bValidCombo = true;
			}

			if (bValidCombo)
			{
				m_fTotalComboAtkDmg += fAtkDmg;
			}
		}
	}

	//------------------------------------------------------------------------------

	public long AutoSelectTarget()
	{
		// Returns 0 when nothing is found.
		long ret = 0;

		// NPC search range is 999 unless a running robot uses a fixed fight position, in which
		// case its current fight range is used.
		float dist = 999.0f;

		UERobot robot = UEGlobal.GetRobot();
		if (robot != null)
		{
			if (robot.IsRunning())
			{
				if (robot.GetConfig().bFixFightPos)
				{
					dist = robot.GetCurFightRange();
				}
			}
		}

		bool inLeagueWarState = hostPlayer.IsInLeagueWarState() && UEPlayerUtil.IsHostInLeagueWarRegion();

		// Players are searched first in a PVP instance, in consortia PK mode, or in league-war
		// state inside the league-war region.
		if (UEPlayerUtil.IsHostInPVPInstance() || (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().GetCurPKMask() == UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA) || inLeagueWarState)
		{
			// 根据配置确认玩家选中范围..
			float rMinDist = 999.0f;

			UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
			Dictionary<long, UEElsePlayer> playerDict = playerMan != null ? playerMan.GetPlayerDict() : null;
			if (playerMan == null || playerDict == null)
			{
				ret = 0;
			}
			else if (inLeagueWarState)
			{
				// League-war selection is passed the starting range of 999.
				ret = hostPlayer.GetTabSelLeagueWarPlayer(rMinDist);
			}
			else
			{
				List<long> keyList = new List<long>(playerDict.Keys);
				for (int i = 0; i < keyList.Count; ++i)
				{
					UEElsePlayer temp = playerDict[keyList[i]];
					long idTemp = temp.CID;
					if (UEGlobal.GetHostPlayer().AttackableJudgeByID(idTemp, GNETSKILL.SKILL_TYPE.TYPE_COUNT) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
					{
						continue;
					}

					float fDist = temp.DistToHost;
					// When no robot is running, players outside the view frustum are skipped; the
					// nearest remaining attackable player is chosen.
					if ((robot == null || !robot.IsRunning()) && !temp.IsInViewFrustum())
					{
						continue;
					}

					if (fDist < rMinDist)
					{
						rMinDist = fDist;
						ret = idTemp;
					}
				}
			}
		}
		// NPCs are tried only if no player was found and league-war state is off.
		if (ret == 0 && !inLeagueWarState)
		{
			List<long> selfInclude = new List<long>();
			ret = hostPlayer.GetTabSelNPC(dist, selfInclude);
		}

		// With no target, a running robot in a PVE instance triggers task help for the active
		// region task; the method still returns 0.
		if (ret == 0)
		{
			if (robot != null && robot.IsRunning())
			{
				if (UEPlayerUtil.IsHostInPVEInstance())
				{
					UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
					if (hostTaskMan != null)
					{
						UETaskDef.ActiveTask activeTask = hostTaskMan.GetActiveRegionTask();
						if (activeTask != null)
						{
							UETaskUtil.HandleTaskHelpOperation(activeTask.taskTID);
						}
					}
				}
			}
		}

		return ret;
	}



	UnityEngine.Vector3 GetSkillPushDir()
	{
		if (hostPlayer == null)
		{
			return UnityEngine.Vector3.zero;
		}

		UEHostFSM.MovePushInfo pushInfo = hostPlayer.FSM.PushInfo;
		// Uses the valid push direction, otherwise the host's facing direction.
		return pushInfo.ValidPush ? pushInfo.PushDir : hostPlayer.GetDir();
	}
}
