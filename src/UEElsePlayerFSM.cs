/*
 * Runs a state machine for a UEElsePlayer and makes a companion model trail a UEPlayer.
 * UEElsePlayerFSM creates one cached state object per STATE_ID and sends each EVENT_ID to a
 * handler on the current UEElsePlayerState. The states switch between themselves with
 * ChangeCurState or ChangeToStand. The move state turns server move parameters into a speed and
 * direction, then steps the player every tick until it finishes at the destination. All states
 * share one UESkillVisual through the FSM. UEFollowing needs SetFollowing first; the load callback
 * then places the model, and each Tick updates visibility and runs a small stand/idle/move
 * trailing machine.
 */
using UnityEngine;
using System;
using System.Text;
using BelraVex;
public class UEElsePlayerState : UEObjState
	{
		/// <summary>
		/// Copied from the FSM in the constructor so that every subclass can reach the FSM and
		/// player without casting.
		/// </summary>
		protected UEElsePlayerFSM mElseFSM;
		protected UEElsePlayer mElsePlayer;
		public UEElsePlayerState(UEElsePlayerFSM fsm)
			: base(fsm)
		{
			mElseFSM = fsm;
			mElsePlayer = fsm.ElsePlayer;
		}
		/// <summary>
		/// A move event in STATE_MOVE or STATE_PATHMOVE is rejected here; UEElsePlayerStateMove
		/// overrides this to take fresh move data instead. In any other state the FSM switches to
		/// STATE_MOVE.
		/// </summary>
		public override EVENT_RET OnEvent_Move()
		{
			if (idState == STATE_ID.STATE_MOVE || idState == STATE_ID.STATE_PATHMOVE)
			{
				return EVENT_RET.STATEINVALID;
			}
			return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_MOVE);
		}
		/// <summary>
		/// Returns PROCESSED even when there is no skill visual to stop. The enchant state adds a
		/// switch to stand on top of this.
		/// </summary>
		public override EVENT_RET OnEvent_InterruptSkill()
		{
			if (mElseFSM.skillVisual != null)
			{
				BelraVex.UELogMan.LogError("interrupt else skill!", BelraVex.LoggerFile.LF_DEFAULT);
				mElseFSM.skillVisual.StopSkill(true);
			}
			return EVENT_RET.PROCESSED;
		}
		/// <summary>
		/// The skill visual's death-specific stop runs before the base death handling.
		/// </summary>
		public override EVENT_RET OnEvent_Dead()
		{
			if (mElseFSM.skillVisual != null)
			{
				mElseFSM.skillVisual.StopSkillVisualForDead();
			}
			return base.OnEvent_Dead();
		}

		/// <summary>
		/// Re-applies the stand action once the model exists, passing BornInSight as the first
		/// argument.
		/// </summary>
		public override void OnModelLoaded()
		{
			base.OnModelLoaded();
			
			mElsePlayer.PlayStandAction(mElsePlayer.BornInSight, false);
		}
	}
public class UEElsePlayerFSM : UEObjFSM
	{
		/// <summary>
		/// Created after the first state change in the constructor, so it is still null during that
		/// change; every reader null-checks it.
		/// </summary>
		public UESkillVisual skillVisual;
		public UEElsePlayerFSM(UEElsePlayer n)
			: base(n)
		{
			// Must be set before ChangeCurState, because each state constructor copies
			// fsm.ElsePlayer into mElsePlayer.
			ElsePlayer = n;
			ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
			skillVisual = new UESkillVisual(ElsePlayer);
		}
		public UEElsePlayer ElsePlayer { get; set; }
		public Vector3 lastMoveDir { set; get; }
		public override void Tick(uint deltime)
		{
			// The skill visual is ticked after the state, with the same delta.
			base.Tick(deltime);
			if (skillVisual != null)
			{
				skillVisual.Tick(deltime);
			}
		}
		/// <summary>
		/// Checks the id before the cast. It returns null when there is no current state or the
		/// current state has a different id, and the other GetCurStateAs helpers work the same way.
		/// </summary>
		public UEElsePlayerStateStand GetCurStateAs_Stand()
		{
			if (curState != null && curState.idState == STATE_ID.STATE_STAND)
				return curState as UEElsePlayerStateStand;

			return null;
		}
		public UEElsePlayerStateMove GetCurStateAs_Move()
		{
			if (curState != null && curState.idState == STATE_ID.STATE_MOVE)
				return curState as UEElsePlayerStateMove;

			return null;
		}
		public UEElsePlayerStateControlled GetCurStateAs_Controlled()
		{
			if (curState != null && curState.idState == STATE_ID.STATE_CONTROLLED)
				return curState as UEElsePlayerStateControlled;

			return null;
		}
		public UEElsePlayerStateWeddingParade GetCurStateAs_WeddingParade()
		{
			if (curState != null && curState.idState == STATE_ID.STATE_WEDDINGPARADE)
				return curState as UEElsePlayerStateWeddingParade;

			return null;
		}
		/// <summary>
		/// Both steps can run: when fighting has just ended, the finish-fight action plays first,
		/// and if the player is standing, the stand action is then refreshed.
		/// </summary>
		public void OnFighingStateChanged()
		{
			if (ElsePlayer == null)
			{
				return;
			}
			if (!ElsePlayer.Fighting)
			{
				ElsePlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_FINISH_FIGHT);
			}
			UEElsePlayerStateStand stand = GetCurStateAs_Stand();
			if (stand != null)
			{
				ElsePlayer.PlayStandAction();
			}
		}
		/// <summary>
		/// Only refreshes the stand pose, and only while standing.
		/// </summary>
		public void OnDyingStateChanged()
		{
			UEElsePlayerStateStand stand = GetCurStateAs_Stand();
			if (stand != null && ElsePlayer != null)
			{
				ElsePlayer.PlayStandAction();
			}
		}
		/// <summary>
		/// Same pattern as the fighting change: the float-over action plays once floating stops,
		/// then a standing player gets its stand action again.
		/// </summary>
		public void OnFloatingStateChanged()
		{
			if (ElsePlayer == null)
			{
				return;
			}
			if (!ElsePlayer.IsFloating())
			{
				ElsePlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_OVER);
			}
			UEElsePlayerStateStand stand = GetCurStateAs_Stand();
			if (stand != null)
			{
				ElsePlayer.PlayStandAction();
			}
		}

		protected override UEObjState CreateState(STATE_ID state)
		{
			UEObjState obj = null;
			// States are cached per id and reset on reuse, so entering a state twice gives the
			// same object with cleared fields. An id with no case is not cached and gives null.
			cachedStateDic.TryGetValue(state, out obj);
			if (obj == null)
			{
				switch (state)
				{
					case STATE_ID.STATE_STAND:
						obj = new UEElsePlayerStateStand(this);
						break;
					case STATE_ID.STATE_MOVE:
						obj = new UEElsePlayerStateMove(this);
						break;
					case STATE_ID.STATE_DEAD:
						obj = new UEElsePlayerStateDead(this);
						break;
					case STATE_ID.STATE_ENCHANT:
						obj = new UEElsePlayerStateEnchant(this);
						break;
					case STATE_ID.STATE_CONTROLLED:
						obj = new UEElsePlayerStateControlled(this);
						break;
					case STATE_ID.STATE_WEDDINGPARADE:
						obj = new UEElsePlayerStateWeddingParade(this);
						break;
				}
				if (obj != null)
				{
					cachedStateDic.Add(state, obj);
				}
			}
			else
			{
				// A freshly built state is not reset here; the move state's constructor calls
				// ResetState itself.
				obj.ResetState();
			}
			return obj;

		}
		/// <summary>
		/// When curState is null or not a UEElsePlayerState, the is check fails and the result is
		/// NORESPONSE. Example: EVENT_MOVE while standing reaches the base OnEvent_Move, which
		/// switches to STATE_MOVE.
		/// </summary>
		protected override EVENT_RET DispatchEvent(EVENT_ID evt)
		{
			if (!(curState is UEElsePlayerState))
			{
				return EVENT_RET.NORESPONSE;
			}
			UEElsePlayerState curState1 = curState as UEElsePlayerState;
			EVENT_RET empty = EVENT_RET.NORESPONSE;
			switch (evt)
			{
				case EVENT_ID.EVENT_NULL:
					empty = curState1.OnEvent_Null();
					break;
				case EVENT_ID.EVENT_STAND:
					empty = curState1.OnEvent_Stand();
					break;
				case EVENT_ID.EVENT_DEAD:
					empty = curState1.OnEvent_Dead();
					break;
				case EVENT_ID.EVENT_REVIVE:
					empty = curState1.OnEvent_Revive();
					break;
				case EVENT_ID.EVENT_CONTROLLED:
					empty = curState1.OnEvent_Controlled();
					break;
				case EVENT_ID.EVENT_HUGGED:
					empty = curState1.OnEvent_Hugged();
					break;
				case EVENT_ID.EVENT_MOVE:
					empty = curState1.OnEvent_Move();
					break;
				case EVENT_ID.EVENT_PERFORM:
					empty = curState1.OnEvent_Perform();
					break;
				case EVENT_ID.EVENT_SKILLMOVE:
					empty = curState1.OnEvent_SkillMove();
					break;
				case EVENT_ID.EVENT_STARTSESSION:
					empty = curState1.OnEvent_StartSession();
					break;
				case EVENT_ID.EVENT_STOPSESSION:
					empty = curState1.OnEvent_StopSession();
					break;
				case EVENT_ID.EVENT_PATHMOVE:
					empty = curState1.OnEvent_PathMove();
					break;
				case EVENT_ID.EVENT_INTERRUPT_SKILL:
					empty = curState1.OnEvent_InterruptSkill();
					break;
				case EVENT_ID.EVENT_WEDDINGPARADE:
					empty = curState1.OnEvent_WeddingParade();
					break;
				default:
					// Event ids with no case are reported as EVENTINVALID, unlike the NORESPONSE
					// given for a foreign state.
					empty = EVENT_RET.EVENTINVALID;
					break;
			}
			return empty;
		}
	}
public class UEElsePlayerStateDead : UEElsePlayerState
	{
		public UEElsePlayerStateDead(UEElsePlayerFSM fsm)
			: base(fsm)
		{
			idState = STATE_ID.STATE_DEAD;
		}
		public override bool Tick(uint deltime)
		{
			return base.Tick(deltime);
		}
		public override EVENT_RET OnEvent_Dead()
		{
			// A repeated death event replays the die action instead of changing state.
			PlayDeadAction(mElsePlayer.DieInSight);
			return EVENT_RET.PROCESSED;
		}
		public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
		{
			base.BeforeLeaveState(nextState, evt);
			// Stops the death-layer animation so that the next state does not start with it still
			// running.
			mElsePlayer.StopLayerAction(BelraVex.UEACTIONLAYER.DEATH_LAYER);
		}
		/// <summary>
		/// Does not call the base; entering death stops every action except the death layer.
		/// </summary>
		public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
		{
			mElsePlayer.StopActionExceptDeath();
		}
		public override void OnModelLoaded()
		{
			base.OnModelLoaded();
			
			// A model that loads after death still gets its death pose.
			PlayDeadAction(mElsePlayer.DieInSight);
		}
		private void PlayDeadAction(bool dieInSight = false)
		{
			// A death in sight plays from the start, while any other death jumps to 0.99 of the
			// clip. For example, DieInSight false gives normTime 0.99, so the body shows almost at
			// the final frame.
			float normTime = dieInSight ? 0f : 0.99f;
			mElsePlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_DIE, false, false, normTime);
		}
	}
public class UEElsePlayerStateStand : UEElsePlayerState
	{
		protected int _idleCnt;
		public UEElsePlayerStateStand(UEElsePlayerFSM fsm)
			: base(fsm)
		{
			idState = STATE_ID.STATE_STAND;
			// The int overload of Random.Range excludes the upper bound, so the value lies in
			// 200..1999. It is set once per object, because cached states are reused.
			_idleCnt = UnityEngine.Random.Range(200, 2000);
		}
		public override bool Tick(uint deltime)
		{
			return base.Tick(deltime);
		}
		public override EVENT_RET OnEvent_Stand()
		{
			// The revive flag comes from the FSM's shared parameter block that was filled for this
			// stand event.
			bool revive = mObjFSM.Param.Stand.revive;
			mElsePlayer.PlayStandAction(false,revive);
			return EVENT_RET.PROCESSED;
		}
		public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
		{
			// Only a move-to-stand change plays the exit-run transition: the fighting variant when
			// Fighting is true, otherwise the normal one, with restart set to true.
			if (preState is UEElsePlayerStateMove)
			{
				UEPlayerDef.PLAYER_ACTION first = mElsePlayer.Fighting ? UEPlayerDef.PLAYER_ACTION.ACT_EXIT_FIGHT_RUN : UEPlayerDef.PLAYER_ACTION.ACT_EXIT_RUN;
				mElsePlayer.PlayAction(first, false, true);
			}
		}
	}
public class UEElsePlayerStateMove : UEElsePlayerState
	{
		/// <summary>
		/// Destination, final facing and normalized direction as set by the latest move event. Tick
		/// does not recompute the direction.
		/// </summary>
		private Vector3 mDestPos;
		private Vector3 mDestDir;
		private Vector3 mMoveDir;
		/// <summary>
		/// Set from bit 32 of MoveFlags on each move event. When true, Tick stops at the
		/// destination and the speed is capped by the current MoveInfo.Speed.
		/// </summary>
		private bool mStopMove;
		private bool mFinished;
		public UEElsePlayerStateMove(UEElsePlayerFSM fsm)
			: base(fsm)
		{
			idState = STATE_ID.STATE_MOVE;
			ResetState();
		}
		/// <summary>
		/// Horizontal unit vector of the move direction. Unity's Normalize gives zero when the
		/// flattened vector is too small.
		/// </summary>
		public Vector3 PushDir
		{
			get
			{
				Vector3 pushDir = mMoveDir;
				pushDir.y = 0;
				pushDir.Normalize();
				return pushDir;
			}
		}
		/// <summary>
		/// Only the flags are cleared; the positions and directions are overwritten by the next
		/// OnEvent_Move.
		/// </summary>
		public override void ResetState()
		{
			base.ResetState();
			mStopMove = false;
			mFinished = false;
		}
		public override bool Tick(uint deltime)
		{
			// The base is ticked with the game's real tick time, while movement below uses
			// deltime. A false result from the base skips all movement this tick.
			uint rtDeltime = UEGlobal.GetGame().RealTickTime;
			if (!base.Tick(rtDeltime))
			{
				return false;
			}
			float moveTime = (float)0.001f * (float)deltime;
			Vector3 oldpos = mElsePlayer.GetPos();
			float distToTarget = UEMathUtil.MagnitudeH(mDestPos - oldpos);
			// A player 15 or more horizontal units from the destination is snapped there and put
			// into stand, instead of being walked.
			if (distToTarget >= 15f)
			{
				FinishOnDestPos();
				return true;
			}
			float speed = mElsePlayer.MoveInfo.Speed;
			Vector3 newpos = mElsePlayer.MoveStep(mMoveDir, speed, moveTime);
			float distMoved = UEMathUtil.MagnitudeH(newpos - oldpos);
			if (mStopMove)
			{
				// Example: speed 5 and deltime 100 give a 0.5 step. With 0.4 left, the player
				// finishes on the destination instead of overshooting. Without the stop flag, the
				// player keeps moving along mMoveDir past the destination until the next event.
				if (speed * moveTime >= distToTarget || distMoved >= distToTarget)
				{
					FinishOnDestPos();
					return true;
				}
				mElsePlayer.SetPos(newpos);
			}
			else
			{
				mElsePlayer.SetPos(newpos);
			}

			// With bit 128 of MoveFlags set, the path-move pose is ticked: the ground version when
			// PathMoveType is 0, the fly version otherwise. Any other move plays the move action,
			// scaled to speed and fighting state.
			if ((mElsePlayer.MoveInfo.MoveFlags & 128) > 0)
			{
				BelraVex.SPECIAL_MOVE specialMove = UENetDef.MOVE_FLAG.GetSpecialMove(mElsePlayer.MoveInfo.MoveFlags);
				if (mElsePlayer.PathMoveType == 0)
				{
					mElsePlayer.TickPathMoveGround(mMoveDir, specialMove);
				}
				else
				{
					mElsePlayer.TickPathMoveFlyPose(rtDeltime, mMoveDir, specialMove);
				}
			}
			else
			{
				float act = UEPlayerUtil.GetMoveActPlaySpeed(speed, mElsePlayer.Fighting);
				mElsePlayer.PlayMoveAction(mMoveDir, act);
			}
			return true;
		}
		public override EVENT_RET OnEvent_Move()
		{
			mStopMove = ((mElsePlayer.MoveInfo.MoveFlags & 32) > 0);

			mDestPos = mObjFSM.Param.ServMove.DestPos;
			mDestDir = mObjFSM.Param.ServMove.DestDir;
			// The direction is taken from the position at event time. The horizontal distance is
			// read before Normalize changes the vector.
			mMoveDir = mDestPos - mElsePlayer.GetPos();
			float distToTarget = UEMathUtil.MagnitudeH(mMoveDir);
			mMoveDir.Normalize();
			uint timeCnt = mObjFSM.Param.ServMove.TimeCnt;
			UEMathUtil.ClampFloor(ref timeCnt, 5u);
			float timeSec = ((float)timeCnt) * 0.001f;
			// Example: a destination 6 units away with TimeCnt 1200 gives timeSec 1.2 and speed 5.
			float speed = (timeSec < float.Epsilon) ? 100f : (distToTarget / timeSec);
			// The stop-flag branch caps against the MoveInfo.Speed left by the previous event.
			// Otherwise the speed is passed to Clamp with bounds 0 and 1.2 × MoveSpeed, so
			// MoveSpeed 5 allows up to 6.
			if (mStopMove)
			{
				UEMathUtil.ClampRoof(ref speed, mElsePlayer.MoveInfo.Speed);
			}
			else
			{
				UEMathUtil.Clamp(ref speed, 0f, mObjFSM.Param.ServMove.MoveSpeed * 1.2f);
			}
			// Tick reads this value on every step until the next move event.
			mElsePlayer.MoveInfo.Speed = speed;
			mElsePlayer.SetDestDir(mDestDir, (uint)150);
			// PathMoveStartSeg is consumed here, so the path-move pose starts once per segment
			// start.
			if ((mElsePlayer.MoveInfo.MoveFlags & 128) > 0 && mElsePlayer.PathMoveStartSeg)
			{
				mElsePlayer.PathMoveStartSeg = false;
				mElsePlayer.StartPathMovePose(mMoveDir);
			}
			return EVENT_RET.PROCESSED;
		}
		public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
		{
			base.BeforeLeaveState(nextState, evt);
			mElsePlayer.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
		}
		private void FinishOnDestPos()
		{
			// Uses the full 3D distance, unlike the horizontal checks in Tick. Any gap over 0.1 is
			// closed with SetDestPos and the value 20 before the state changes to stand.
			Vector3 offsetToDest = mDestPos - mElsePlayer.GetPos();
			float offset = offsetToDest.magnitude;
			if (offset > 0.1f)
			{
				mElsePlayer.SetDestPos(mDestPos, (uint)20);
			}
			ChangeToStand(EVENT_ID.EVENT_STAND);
		}
	}
public class UEElsePlayerStateEnchant : UEElsePlayerState
	{
		public UEElsePlayerStateEnchant(UEElsePlayerFSM fsm)
			: base(fsm)
		{
			idState = STATE_ID.STATE_ENCHANT;
		}
		public override bool Tick(uint deltime)
		{
			// Returns true without calling the base, so the base per-tick work is skipped while
			// enchanted.
			return true;
		}
		public override EVENT_RET OnEvent_InterruptSkill()
		{
			base.OnEvent_InterruptSkill();
			// Stops the skill through the base handler, then leaves enchant for stand.
			ChangeToStand(EVENT_ID.EVENT_STAND);
			return EVENT_RET.PROCESSED;
		}
	}
public class UEElsePlayerStateControlled : UEElsePlayerState
	{
		public UEElsePlayerStateControlled(UEElsePlayerFSM fsm)
			: base(fsm)
		{
			idState = STATE_ID.STATE_CONTROLLED;
		}
		public override bool Tick(uint deltime)
		{
			// Stays controlled while the player holds either of the two state bits. Once neither
			// is held, the state returns to stand on its own.
			if (!mElsePlayer.DoHaveState(0x10000000) && !mElsePlayer.DoHaveState(0x80000000))
			{
				ChangeToStand(EVENT_ID.EVENT_STAND);
			}
			return true;
		}
		/// <summary>
		/// Further control events are absorbed instead of re-entering the state.
		/// </summary>
		public override EVENT_RET OnEvent_Controlled()
		{
			return EVENT_RET.PROCESSED;
		}
	}
public class UEElsePlayerStateWeddingParade : UEElsePlayerState
	{
		private Vector3 mBeginPos;
		private Vector3 mEndPos;
		private float mEndTime;
		private float mCurTime;
		private bool mMoveEnd;
		public UEElsePlayerStateWeddingParade(UEElsePlayerFSM fsm):
			base(fsm)
		{
			idState = STATE_ID.STATE_WEDDINGPARADE;
		}
		/// <summary>
		/// The base tick always runs. The interpolation runs only after MoveToEndParade has set
		/// mMoveEnd.
		/// </summary>
		public override bool Tick(uint deltime)
		{
			base.Tick(deltime);
			if(mMoveEnd && mElsePlayer != null)
			{
				mCurTime += (float)deltime;
				if(mCurTime < mEndTime)
				{
					// Linear blend with time in deltime units. Example: end time 2000 and deltime
					// 500 give per 0.25 on the first tick, a quarter of the way. An end time of 0
					// or less jumps straight to the end on the first tick.
					float per = mCurTime / mEndTime;
					Vector3 pos = (mEndPos-mBeginPos)*per  + mBeginPos;
					mElsePlayer.SetPos(pos);
				}
				else
				{
					mMoveEnd = false;
					mElsePlayer.SetPos(mEndPos);
					// On arrival, the position is snapped exactly to the end point before the
					// change to stand.
					ChangeCurState(STATE_ID.STATE_STAND,EVENT_ID.EVENT_STAND);
				}
			}
			return true;
		}

		public override EVENT_RET OnEvent_WeddingParade()
		{
			return EVENT_RET.PROCESSED;
		}
		/// <summary>
		/// mCurTime restarts at 0 on every call. mBeginPos is only refreshed when a player exists;
		/// otherwise the previous value stays.
		/// </summary>
		public void MoveToEndParade(Vector3 pos,float time)
		{
			mCurTime = 0.0f;
			mEndTime = time;
			mEndPos = pos;
			mMoveEnd = true;
			if(mElsePlayer != null)
			{
				mBeginPos = mElsePlayer.GetPos();
			}
		}
		public void EndParade()
		{
			// Switches to stand immediately and does not snap to mEndPos.
			ChangeCurState(STATE_ID.STATE_STAND,EVENT_ID.EVENT_STAND);
		}
	}
public class UEFollowing : UEObject
	{
		private const float POS_RANDOM_RANGE_MIN = 1f;
		private const float POS_RANDOM_RANGE_MAX = 3f;
		
		private BelraVex.UEActorEntity mFollowingEntity;
		private UEPlayer mMasterPlayer;
		private TrailingInfo mTrailingInfo;
		private ObjectMoveCD mMoveCD;
		/// <summary>
		/// Cached head text built once in TickPateText and cleared by Release, so a change of
		/// master name shows only after a re-set.
		/// </summary>
		private string mFollowName;

		public UEFollowing()
		{
			mTrailingInfo = new TrailingInfo();
			mMoveCD = new ObjectMoveCD();
			
		}
		public FOLLOWING_CONFIG DataConf{ get; private set;}
		public void SetFollowing(uint id, UEPlayer player)
		{
			// Setting the same id again does nothing. A different id first releases the current
			// model, which also drops mFollowingEntity, so a new actor is added below.
			if (DataConf != null)
			{
				if (DataConf.id == id)
				{
					return;
				}
				Release();
			}
			DATA_TYPE type;
			DataConf = UEGlobal.GetDataMan().GetData(id, ID_SPACE.ID_SPACE_CONFIG, out type) as FOLLOWING_CONFIG;
			// An unknown id leaves DataConf null and returns before mMasterPlayer is updated.
			if (DataConf == null)
			{
				return;
			}
			mMasterPlayer = player;
			if (mMasterPlayer == null)
			{
				return;
			}
			if (mFollowingEntity == null)
			{
				mFollowingEntity = BelraVex.BelraVexRoot.Scene.AddActor("Following");
			}
			// The callback is attached before Load so that OnFollowingLoaded handles the finished
			// load. That callback needs mMasterPlayer and DataConf, which are set above.
			mFollowingEntity.OnLoadResource = OnFollowingLoaded;
			mFollowingEntity.PathName = UEGlobal.GetDataMan().GetPathByID(DataConf.model_path);
			mFollowingEntity.Load();
			mTrailingInfo.Reset();
			mTrailingInfo.Radius = DataConf.radius;
			// The ground normal is used only when stand_mode is 0.
			UseGroundNormal = DataConf.stand_mode == 0 ? true : false;
		}
		protected void OnFollowingLoaded(BelraVex.UEEntityMessageParam param)
		{
			// Partial loads and non-entity loads are ignored; only a completely loaded entity
			// model goes on.
			if (param.LoadType != BelraVex.UEMODEL_TYPE.ENTITY || !param.IsAllLoaded)
			{
				return;
			}
			// Releases when the config or master was cleared while the model loaded.
			if (DataConf == null || mMasterPlayer == null)
			{
				Release();
				return;
			}
			mFollowingEntity.Parent = ObjTransform.transform;
			if (mMasterPlayer.IsHostPlayer())
			{
				ObjTransform.gameObject.name = "HOST_FOLLOWING";
			}
			else if(mMasterPlayer.IsElsePlayer() && mMasterPlayer.PlayerMan != null && mMasterPlayer.PlayerMan.FollowingParent != null)
			{
				ObjTransform.gameObject.name = string.Format("{0}{1}", "FOLLOWING_", mMasterPlayer.Name);
				// Other players' companions are moved under the player manager's shared
				// FollowingParent. The host's companion stays where it is.
				SetParent(mMasterPlayer.PlayerMan.FollowingParent.transform);
			}

			Transform tHeader = mFollowingEntity.GetModelTransform("NAME");
			CreateTextMan(tHeader);
			if (HeadDlgMan != null)
			{
				string content = string.Format(UEGlobal.GetString("WHOS_WHOM"), mMasterPlayer.Name, DataConf.name);
				HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Name, content);
				HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.Name, UEUtility.GetQualityColor32(DataConf.quality));
				HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Name, true);
			}
			// Starts StandDist behind the side point. For example, the default Radius 1 gives
			// StandDist 1.5, so the model appears 1.5 to the master's right and 1.5 behind.
			Vector3 pos = GetFollowPos();
			pos -= mMasterPlayer.GetDir() * mTrailingInfo.StandDist;
			SetPos(pos);
			SetDir(mMasterPlayer.GetDir());
			PlayAction(UENPCDef.NPC_ACTION.ACT_RUN, false, false, 0, 0);
		}

		public void UpdateVisible()
		{
			// The checks run in order, and each failing one hides the companion: the world must be
			// LOGIN or OUTTOWN, the master and config must exist, and the master must be visible.
			if (UEGlobal.GetCurWorld() == null || (UEGlobal.GetCurWorld().InstanceID != (int)UEWorld.SCENEID.LOGIN && UEGlobal.GetCurWorld().InstanceID != (int)UEWorld.SCENEID.OUTTOWN))
			{
				Visible = false;
				return;
			}
			if (mMasterPlayer==null ||  DataConf == null)
			{
				Visible = false;
				return;
			}
			if (!mMasterPlayer.Visible)
			{
				Visible = false;
				return;
			}
			// 主角在飞行的时候,隐藏从宠物
			if (mMasterPlayer.PathMoveTID > 0)
			{
				Visible = false;
				return;
			}
			Visible = true;
		}
		protected override void UpdateShowEntity()
		{
			base.UpdateShowEntity();
			// The entity is written only when its visibility differs from this object's Visible
			// flag.
			if (mFollowingEntity != null && mFollowingEntity.Visible != Visible)
			{
				mFollowingEntity.Visible = Visible;
			}
		}
		public override void Tick(uint deltime)
		{
			base.Tick(deltime);
			// Nothing runs until SetFollowing has produced both an entity and a config.
			if (mFollowingEntity == null || DataConf == null)
			{
				return;
			}
			UpdateVisible();
			TickTrailingFollow(deltime);
		}
		protected override void TickPateText()
		{
			base.TickPateText();
			if (HeadDlgMan != null)
			{
				HeadDlgMan.ShowAll(Visible);
				if (DataConf != null && mMasterPlayer != null)
				{
					// Formatted once and cached. The cache is cleared only in Release.
					if (string.IsNullOrEmpty(mFollowName))
					{
						mFollowName = string.Format(UEGlobal.GetString("WHOS_WHOM"), mMasterPlayer.Name, DataConf.name);
					}
					HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Name, mFollowName);
					HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.Name, UEUtility.GetQualityColor32(DataConf.quality));
					HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Name, true);
				}
			}
		}
		private Vector3 MoveStep(Vector3 dir, float speed, float time, bool tracegnd = true)
		{
			Vector3 moveDir = dir;
			// A negative speed moves in the reverse direction at the positive speed.
			if (speed < 0)
			{
				moveDir = -dir;
				speed = -speed;
			}
			
			// The single mMoveCD is reused for every call. The ground normal it returns is stored
			// as a side effect.
			mMoveCD.Pos = GetPos();
			mMoveCD.Dir = moveDir;
			mMoveCD.Velocity = speed;
			mMoveCD.TimeSec = time;
			mMoveCD.TraceGnd = tracegnd;
			UECollision.ObjectGroundMove(mMoveCD);
			Vector3 nextPos = mMoveCD.Pos;
			GroundNormal = mMoveCD.Normal;
			return nextPos;
		}
		private void TickTrailingFollow(uint deltime)
		{
			if (mTrailingInfo == null || mMasterPlayer == null)
			{
				return;
			}
			if (mFollowingEntity == null || !mFollowingEntity.IsLoaded())
			{
				return;
			}
			// DestUpdateCnt counts milliseconds, and DestPos is refreshed every 200. Reset starts
			// the counter at 200, so the first tick after a reset refreshes at once.
			mTrailingInfo.DestUpdateCnt += (float)deltime;
			if (mTrailingInfo.DestUpdateCnt >= TrailingInfo.DEST_UPDATE_INTERVAL)
			{
				mTrailingInfo.DestUpdateCnt = 0f;
				mTrailingInfo.DestPos = GetTargetPos();
			}
			mTrailingInfo.StateCnt += deltime;
			Vector3 curPos = GetPos();
			Vector3 toDest = mTrailingInfo.DestPos - curPos;
			float distance = UEMathUtil.Normalize(ref toDest);
			// A companion more than 30 units from its target is teleported there and the trailing
			// state is reset.
			if (distance > TrailingInfo.FORCE_DRAG_DIST)
			{
				SetPos(mTrailingInfo.DestPos);
				SetDir(toDest, Vector3.up);
				mTrailingInfo.Reset();
				mFollowingEntity.StopChannelAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
			}
			else
			{
				if (mTrailingInfo.CurState == TrailingInfo.STATE.STAND)
				{
					if (mTrailingInfo.IdleAllowCnt == 0)
					{
						// The idle delay is 1000..10999 ms, drawn when the value is 0. After Reset
						// it is 3000, so the first stand period waits 3000.
						mTrailingInfo.IdleAllowCnt = (uint)(1000 + UnityEngine.Random.Range(0, 10000));
					}
					if (distance > mTrailingInfo.StandDist)
					{
						mTrailingInfo.CurState = TrailingInfo.STATE.MOVE;
						mTrailingInfo.StateCnt = 0;
					}
					else if (mTrailingInfo.StateCnt >= mTrailingInfo.IdleAllowCnt)
					{
						mTrailingInfo.CurState = TrailingInfo.STATE.IDLE;
						mTrailingInfo.StateCnt = 0;
					}
					PlayAction(UENPCDef.NPC_ACTION.ACT_RUN, false, false, 0, 0);
				}
				else if (mTrailingInfo.CurState == TrailingInfo.STATE.IDLE)
				{
					mTrailingInfo.CurState = TrailingInfo.STATE.STAND;
					mTrailingInfo.IdleAllowCnt = 0;
					mTrailingInfo.StateCnt = 0;
					PlayAction(UENPCDef.NPC_ACTION.ACT_RUN, false, false, 0, 0);
				}
				else if (mTrailingInfo.CurState == TrailingInfo.STATE.MOVE)
				{
					if (distance <= TrailingInfo.REACH_DIST_ERROR)
					{
						mTrailingInfo.CurState = TrailingInfo.STATE.STAND;
						mTrailingInfo.IdleAllowCnt = 0;
						mTrailingInfo.StateCnt = 0;
						// On arrival, DestPos becomes the current position, so the companion holds
						// still until the next target refresh.
						mTrailingInfo.DestPos = curPos;
					}
					else
					{
						// The speed grows linearly with distance. Example: distance 15 gives 0.2 +
						// 24.8 × 15/30 = 12.6.
						mTrailingInfo.Speed = TrailingInfo.MOVE_SPEED_MIN + (TrailingInfo.MOVE_SPEED_MAX - TrailingInfo.MOVE_SPEED_MIN) * distance / TrailingInfo.FORCE_DRAG_DIST;
						float time = (float)deltime * 0.001f;
						Vector3 nextPos = MoveStep(toDest, mTrailingInfo.Speed, time);
						float distMoved = UEMathUtil.MagnitudeH(nextPos - curPos);
						// A step that would reach or pass the target ends the move in place
						// instead of overshooting.
						if (mTrailingInfo.Speed * time > distance || distMoved >= distance)
						{
							mTrailingInfo.CurState = TrailingInfo.STATE.STAND;
							mTrailingInfo.IdleAllowCnt = 0;
							mTrailingInfo.StateCnt = 0;
							mTrailingInfo.DestPos = curPos;
						}
						else
						{
							SetPos(nextPos);
							// Animation rate is relative to 5.5, so a speed of 12.6 plays the run
							// at about 2.29×.
							float actSpeed = mTrailingInfo.Speed / TrailingInfo.MOVE_SPEED_STANDARD;
							PlayAction(UENPCDef.NPC_ACTION.ACT_RUN, false, false, 0, actSpeed);
						}
						Vector3 dir = toDest;
						dir.y = 0f;
						dir.Normalize();
						SetDestDir(dir, Vector3.up, (uint)100);
					}
				}
			}
		}
		private Vector3 GetFollowPos()
		{
			if (mMasterPlayer == null || mMasterPlayer.PlayerEntity == null)
			{
				return Vector3.zero;
			}
			// 1.5 units to the master's right. The zero vector is returned when the master or its
			// entity is missing.
			return mMasterPlayer.GetPos() + mMasterPlayer.GetRight() * TrailingInfo.RIGHT_OFFSET;
		}
		private Vector3 GetTargetPos()
		{
			if (mMasterPlayer == null || mMasterPlayer.PlayerEntity == null)
			{
				return Vector3.zero;
			}
			Vector3 pos = Vector3.zero;
			Vector3 dir = GetFollowPos() - GetPos();
			dir.y = 0f;
			float distance = UEMathUtil.Normalize(ref dir);
			// Within StandDist of the side point the target is the companion's own position, so it
			// does not move. Example: side point 5 away with StandDist 1.5 gives a target 3.5
			// along that line, with height from a vertical ray trace.
			if (distance <= mTrailingInfo.StandDist)
			{
				pos = GetPos();
			}
			else
			{
				pos = GetFollowPos() - dir * mTrailingInfo.StandDist;
				pos.y = UECollision.VertRayTraceEnvHeight(pos);
			}
			return pos;
		}
		public override void Release()
		{
			// DataConf is cleared first, so Tick and PlayAction stop at once. The entity reference
			// is dropped even when there is no scene to delete it from.
			DataConf = null;
			if (BelraVex.BelraVexRoot.Scene != null)
			{
				BelraVex.BelraVexRoot.Scene.DelEntity(mFollowingEntity);
			}
			mFollowingEntity = null;
			mFollowName = string.Empty;
			base.Release();
		}
		private void PlayAction(UENPCDef.NPC_ACTION act, bool queue = false, bool restart = false, float clipsec = 0, float speedratio = 1)
		{
			if (DataConf == null || mFollowingEntity == null)
			{
				return;
			}
			string actName = UEGlobal.GetActionNames().GetNPCActionName(act);
			if (!string.IsNullOrEmpty(actName))
			{
				// An action that is already playing and not restarted only has its speed changed.
				// This lets Tick adjust the run speed every frame without restarting the clip.
				if (!restart && mFollowingEntity.IsActionPlaying(actName))
				{
					mFollowingEntity.ResetActionAnimSpeed(actName, speedratio);
				}
				else
				{
					BelraVex.UEActionParam param = new BelraVex.UEActionParam(actName);
					param.playTime = 0;
					param.restart = restart;
					param.clipTime = clipsec;
					param.playSpeed = speedratio;
					UEObjectUtil.EntityPlayQueueAction(mFollowingEntity, param, queue);
				}
			}
		}
		public void PlaySkillAction(string actname, bool restart = false, int time = 0,
			SkillATTParam att = null)
		{
			if (mFollowingEntity == null || mMasterPlayer == null || string.IsNullOrEmpty(actname))
			{
				return;
			}
			BelraVex.UEActionParam param = new BelraVex.UEActionParam(actname);
			param.playTime = time;
			param.restart = restart;
			// The target id and position come from att when given, otherwise 0 and zero. The
			// effect level depends on whether the master is the host.
			param.targetentityid = att != null ? att.GetTargetID() : 0;
			param.targetPos = att != null ? att.targetPos : Vector3.zero;
			param.effectlv = mMasterPlayer.IsHostPlayer() ? BelraVex.EffectLV.CORPS_EFFECT_LV_MAIN : BelraVex.EffectLV.CORPS_EFFECT_LV_OTHER;
			UEObjectUtil.EntityPlayQueueAction(mFollowingEntity, param, false);

		}
		public class TrailingInfo
		{
			/// <summary>
			/// Distances are in world units. DEST_UPDATE_INTERVAL is in the same milliseconds as
			/// the tick delta.
			/// </summary>
			public const float FORCE_DRAG_DIST = 30f;
			public const float OFFSET_DIST_MIN = 0.5f;
			public const float REACH_DIST_ERROR = 0.3f;
			public const float DEST_UPDATE_INTERVAL = 200f;
			public const float MOVE_SPEED_MIN = 0.2f;
			public const float MOVE_SPEED_MAX = 25f;
			public const float MOVE_SPEED_STANDARD = 5.5f;
			public const float RIGHT_OFFSET = 1.5f;

			public enum STATE
			{
				STAND,
				IDLE,
				MOVE
			}
			public STATE CurState;
			public uint StateCnt;
			public uint IdleAllowCnt;
			public float Speed;
			public float Radius = 1f;
			public float DestUpdateCnt = DEST_UPDATE_INTERVAL;
			public Vector3 DestPos = Vector3.zero;
			
			/// <summary>
			/// Default Radius 1 gives 1.5.
			/// </summary>
			public float StandDist { get { return Radius + 0.5f; } }
			/// <summary>
			/// Radius is kept, so SetFollowing sets it after calling Reset.
			/// </summary>
			public void Reset()
			{
				CurState = STATE.STAND;
				StateCnt = 0;
				IdleAllowCnt = 3000;
				Speed = 0f;
				DestUpdateCnt = DEST_UPDATE_INTERVAL;
				DestPos = Vector3.zero;
			}
		}
	}
