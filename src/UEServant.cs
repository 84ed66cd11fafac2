/*
 * Drives a companion actor that follows a player. SetServant looks up a shape config by id,
 * creates or reuses a scene actor and loads its model, and OnServantLoaded places the actor near
 * the player once loading reports back. Each Tick refreshes visibility, advances any timed
 * rotation or translation started by SetDestDir or SetDestPos, then runs one of three follow state
 * machines chosen by the config's follow type. Surround moves a simulated point with its own speed
 * and heading, while trailing and float step toward a destination near the player and play stand,
 * idle and run animations.
 */
using System;
using UnityEngine;
using BelraVex;

public class UEServant
{
	/// <summary>
	/// Scene actor for the companion; null before SetServant creates it and after Release, and most
	/// methods return early or fall back to defaults while it is null.
	/// </summary>
	private BelraVex.UEActorEntity	mServantEntity;
	/// <summary>
	/// Player being followed; target positions, movement checks and visibility decisions are all
	/// read from it.
	/// </summary>
	private UEPlayer				mMasterPlayer;
	
	// 位置变换
	private Quaternion mQuatStart;
	/// <summary>
	/// Start and end orientations of a timed rotation begun by SetDestDir; TickPosDirTrans slerps
	/// between them while mRotate is set.
	/// </summary>
	private Quaternion mQuatEnd;
	private UECounter  mCntRotate;
	/// <summary>
	/// True while a timed rotation is in progress; cleared once mCntRotate reaches its period.
	/// </summary>
	private bool       mRotate;
	
	/// <summary>
	/// Endpoints of a timed move begun by SetDestPos, lerped by TickPosDirTrans while mTranslate is
	/// set.
	/// </summary>
	private Vector3    mTranslateStart;
	private Vector3	   mTranslateEnd;
	private UECounter  mCntTranslate;
	private bool	   mTranslate;

	//产生服从目标位置的的随机偏移
	private const float POS_RANDOM_RANGE_MIN = 1.0f;
	private const float POS_RANDOM_RANGE_MAX = 3.0f;	
	
	/// <summary>
	/// Creates the counters and the per-mode state holders; no actor exists until SetServant is
	/// called.
	/// </summary>
	public UEServant()
	{
		mCntRotate = new UECounter();
		mCntTranslate = new UECounter();
		mSurroundInfo = new SurroundInfo();
		mTrailingInfo = new TrailingInfo();
		mFloatInfo = new FloatInfo();
	}
	
	/// <summary>
	/// Config of the current shape, set by SetServant and cleared by Release; Tick does nothing
	/// while it is null.
	/// </summary>
	public SERVANT_SHAPE_CONFIG ShapeConf
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Reads false when no actor exists; the setter writes to the actor only when the value changes
	/// and does nothing without an actor.
	/// </summary>
	public bool Visible
	{
		get{ return mServantEntity != null ? mServantEntity.Visible : false; }
		set
		{
			if ( mServantEntity != null && mServantEntity.Visible != value )
			{
				mServantEntity.Visible = value;
			}
		}
	}
	
	/// <summary>
	/// Returns 0 when no shape config is set.
	/// </summary>
	public uint GetShapeID()
	{
		return ShapeConf != null ? ShapeConf.id : 0;
	}
	
	/// <summary>
	/// Falls back to the world origin without an actor, so distances measured against it are taken
	/// from the origin.
	/// </summary>
	public Vector3 GetPos()
	{
		return mServantEntity != null ? mServantEntity.Position : Vector3.zero;
	}
	
	/// <summary>
	/// Falls back to world up, not forward, when no actor exists.
	/// </summary>
	public Vector3 GetDir()
	{
		return mServantEntity != null ? mServantEntity.Direction : Vector3.up;
	}
	
	/// <summary>
	/// With time 0 the rotation is applied at once; otherwise mCntRotate is restarted with time as
	/// its period and the current and target rotations are stored for TickPosDirTrans to slerp
	/// between. A zero direction is rejected before LookRotation is ever called.
	/// </summary>
	public void SetDestDir( Vector3 dir, Vector3 up, uint time = 0 )
	{
		if ( dir == Vector3.zero || mServantEntity == null )
		{
			return;
		}
		
		if ( time == 0 )
		{
			mServantEntity.Rotation = Quaternion.LookRotation( dir, up );
		}else {
			mCntRotate.period = time;
			mCntRotate.Reset (false);
			mQuatStart = mServantEntity.Rotation;
			// SetLookRotation builds the end rotation in place on the field.
			mQuatEnd.SetLookRotation( dir, up );
			mRotate = true;
		}
	}
	
	/// <summary>
	/// Same scheme as SetDestDir: time 0 snaps the actor, a positive time starts a lerp that
	/// TickPosDirTrans finishes after that many deltime units. Calling it again mid-move restarts
	/// from wherever the actor is now.
	/// </summary>
	public void SetDestPos( Vector3 pos, uint time = 0 )
	{
		if ( mServantEntity == null )
		{
			return;
		}
		
		if ( time == 0 )
		{
			mServantEntity.Position = pos;
		}else {
			mCntTranslate.period = time;
			mCntTranslate.Reset (false);
			mTranslateStart = mServantEntity.Position;
			mTranslateEnd = pos;
			mTranslate = true;
		}
	}
	
	// 计算servant的初始位置
	private Vector3 CalcInitPos( Vector3 playerpos, SERVANT_SHAPE_CONFIG.FOLLOW_TYPE followtype )
	{
		// Branches on ShapeConf.follow_type. Trailing picks a random point 0.5 to 1 unit away on
		// the horizontal plane and takes its height from UECollision.VertRayTraceEnvHeight; float
		// uses the same ring but sits 2 units above the player's height; any other type, surround
		// included, sits 2.5 up and 1 along world z.
		Vector3 initpos = playerpos;
		
		if ( ShapeConf.follow_type == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.TRAILING )
		{
			// 保持附近伴随的宝宝在屏幕同一界面可见
			float r = UnityEngine.Random.Range( 0.5f, 1.0f );
			// Random.Range with int arguments gives a whole-degree yaw from 0 to 359; rotating
			// forward by it and scaling by r gives the horizontal offset.
			initpos += Quaternion.AngleAxis( UnityEngine.Random.Range(0, 360), Vector3.up) * Vector3.forward * r;
			initpos.y = UECollision.VertRayTraceEnvHeight(initpos);
		}
		else if ( ShapeConf.follow_type == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.FLOAT )
		{
			// 保持附近伴随的宝宝在屏幕同一界面可见
			float r = UnityEngine.Random.Range( 0.5f, 1.0f );
			initpos += Quaternion.AngleAxis( UnityEngine.Random.Range(0, 360), Vector3.up) * Vector3.forward * r;
			initpos.y += 2.0f;
		}
		else
		{	
			initpos.y += 2.5f;
			initpos.z += 1;
		}
		
		return initpos;
	}
	
	/// <summary>
	/// Does nothing when the same id is already set; a different id first releases the old actor.
	/// If the config lookup fails or player is null it returns before any actor is created or
	/// loaded.
	/// </summary>
	public void SetServant( uint id, UEPlayer player )
	{
		if ( ShapeConf != null )
		{
			if ( ShapeConf.id == id )
			{
				return;
			}
			
			// Release clears both ShapeConf and the actor, so a fresh actor is created below.
			Release();
		}
		
		DATA_TYPE datatype;
		// The result is cast with as, so data of any other type yields null and the method stops.
		ShapeConf = UEGlobal.GetDataMan().GetData( id, ID_SPACE.ID_SPACE_CONFIG, out datatype ) as SERVANT_SHAPE_CONFIG;
		if ( ShapeConf == null )
		{
			return;
		}
		
		mMasterPlayer = player;
		if ( mMasterPlayer == null )
		{
			return;
		}
		
		// A new actor is created only when none exists; the host player's servant gets a fixed
		// name and others are named after their master.
		if ( mServantEntity == null )
		{
			if ( mMasterPlayer.IsHostPlayer() )
			{
				mServantEntity = BelraVexRoot.Scene.AddActor( "HOST_SERVANT" );
			}else {
				mServantEntity = BelraVexRoot.Scene.AddActor( "SERVANT_" + mMasterPlayer.Name );
			}
		}
		
		// The callback is assigned before Load so it is in place when the load reports back, and
		// that callback is where the actor gets positioned.
		mServantEntity.OnLoadResource = OnServantLoaded;
		mServantEntity.PathName = UEGlobal.GetDataMan().GetPathByID( ShapeConf.model_path );
		mServantEntity.Load();
		
		// Per-mode states are reset on every shape change so a new shape starts fresh, with STAND
		// for trailing and HOVER for float.
		mSurroundInfo.Reset();
		mTrailingInfo.Reset();
		mFloatInfo.Reset();
	}
	
	public uint GetActiveSkillID()
	{
		return ShapeConf != null ? ShapeConf.luck_skill_id : 0;
	}
	
	/// <summary>
	/// Runs from the actor's load callback. If the config was cleared or no master was set by the
	/// time loading finishes, the servant is released instead of placed.
	/// </summary>
	protected void OnServantLoaded( UEEntityMessageParam param )
	{
		if ( ShapeConf == null || mMasterPlayer == null )
		{			
			Release();
			return;
		}
		
		// Servants of other players are parented under the player manager's ServantParent
		// transform; the host's servant keeps the parent the scene gave it.
		if ( mMasterPlayer.IsElsePlayer() &&
		    mMasterPlayer.PlayerMan != null &&
		    mMasterPlayer.PlayerMan.ServantParent != null )
		{
			mServantEntity.Parent = mMasterPlayer.PlayerMan.ServantParent.transform;
		}
		
		Vector3 initpos = CalcInitPos( mMasterPlayer.GetPos(), ShapeConf.follow_type );
		mServantEntity.Position = initpos;
		
		// Surround mode seeds its simulated position with the spawn point, since
		// TickSurroundFollow moves CurPos and then snaps the actor to it; other modes start the
		// stand animation, restarted and not queued.
		if ( ShapeConf.follow_type == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.SURROUND )
		{			
			mSurroundInfo.CurPos = initpos;
		}else 
		{
			PlayAction( UENPCDef.NPC_ACTION.ACT_STAND, false, true );
		}
	}
	
	/// <summary>
	/// Checks run in order: no master or config hides, a hidden master hides, and a trailing
	/// servant hides while the master has a nonzero PathMoveTID and PathMoveType; otherwise it is
	/// shown. Float and surround servants stay visible during that movement.
	/// </summary>
	public void UpdateVisible()
	{
		if ( mMasterPlayer == null || ShapeConf == null )
		{
			Visible = false;
			return;
		}
		
		if ( !mMasterPlayer.Visible )
		{
			Visible = false;
			return;
		}
		
		if ( mMasterPlayer.PathMoveTID > 0 &&
			 mMasterPlayer.PathMoveType != 0 &&
		     ShapeConf.follow_type == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.TRAILING )
		{
			// 在多段移动中，隐藏跟随者
			Visible = false;
			return;
		}
		
		Visible = true;
	}
	
	/// <summary>
	/// deltime is in milliseconds, as the follow methods multiply it by 0.001 to get seconds.
	/// Visibility is refreshed first, then timed moves advance, then the follow mode may overwrite
	/// position and rotation for this frame.
	/// </summary>
	public void Tick( uint deltime )
	{
		if ( mServantEntity == null || ShapeConf == null )
		{
			return;
		}
		
		UpdateVisible();
		
		// 位置，方向，位放 插值移动
		TickPosDirTrans( deltime );
		
		if ( ShapeConf.follow_type == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.SURROUND )
		{
			TickSurroundFollow(deltime);
		}
		else if ( ShapeConf.follow_type == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.TRAILING)
		{
			TickTrailingFollow(deltime);
		}
		else if( ShapeConf.follow_type == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.FLOAT)
		{
			TickFloatFollow(deltime);
		}
	}
	
	/// <summary>
	/// Each channel advances its counter by deltime; while not full, counter divided by period
	/// drives the interpolation, e.g. period 100 and counter 40 gives t = 0.4. When full the end
	/// value is applied exactly and the flag cleared, so the last step never lands short.
	/// </summary>
	private void TickPosDirTrans( uint deltime )
	{
		if ( mServantEntity == null )
		{
			return;
		}
		
		if ( mRotate )
		{
			mCntRotate.IncCounter( deltime );
			if ( !mCntRotate.IsFull() )
			{
				// The cast keeps the division in floating point; uint division would give 0 until
				// the counter is full.
				float t = (float)mCntRotate.counter / mCntRotate.period;
				mServantEntity.Rotation = Quaternion.Slerp( mQuatStart, mQuatEnd, t );
			}else {
				mServantEntity.Rotation = mQuatEnd;
				mRotate = false;
			}
		}
		
		if ( mTranslate )
		{
			mCntTranslate.IncCounter( deltime );
			if( !mCntTranslate.IsFull() )
			{
				float t = (float)mCntTranslate.counter / mCntTranslate.period;
				mServantEntity.Position = Vector3.Lerp( mTranslateStart, mTranslateEnd, t );
			}else {
				mServantEntity.Position = mTranslateEnd;
				mTranslate = false;
			}
		}
	}
	
	/// <summary>
	/// State for surround mode: a simulated position and heading moved by a speed with
	/// acceleration, plus a state machine of IDLE, CHASE and six TRICK orbits. CurPos is the
	/// authoritative position and the actor is snapped to it each tick.
	/// </summary>
	public class SurroundInfo
	{
		public const float OFFSET_Y = 2.4f;
		public STATE CurState;
		public uint StateCnt;
		public uint IdleAllowCnt;
		public float Speed;	
		/// <summary>
		/// Horizontal offset rotated around the player during tricks; its length of 1.5 is the
		/// orbit radius.
		/// </summary>
		public readonly Vector3 ROTATE_VECTOR = new Vector3( -1.5f, 0, 0 );
		
		public Vector3 CurPos = Vector3.zero;
		public Vector3 CurDir = Vector3.forward;
		/// <summary>
		/// Speed is in units per second; Acceleration is added or removed at tdelta times this
		/// value per tick.
		/// </summary>
		public float SpeedMax = 20.0f;
		public float Acceleration = 15.0f;

		public SurroundInfo()
		{
		}
		
		/// <summary>
		/// CurPos is zeroed here; OnServantLoaded later sets it to the spawn point.
		/// </summary>
		public void Reset()
		{
			CurState = STATE.IDLE;
			CurPos = Vector3.zero;
			CurDir = Vector3.forward;
			StateCnt = 0;
			IdleAllowCnt = 0;
			Speed = 0;
		}
		
		/// <summary>
		/// TRICK1 to TRICK6 must stay consecutive with values 2 to 7, because the tick code picks
		/// one as 2 plus a value 0 to 5 and tests the range with &gt;= and &lt;=.
		/// </summary>
		public enum STATE
		{
			IDLE = 0,
			CHASE,
			TRICK1,
			TRICK2,
			TRICK3,
			TRICK4,
			TRICK5,
			TRICK6,
		}		
	}
	
	private SurroundInfo mSurroundInfo;

	/// <summary>
	/// Each tick first picks a target: head-relative while idle, led ahead while the master moves,
	/// or an orbit around the player during a trick. It then adjusts Speed by distance band, steers
	/// CurDir toward the target, advances CurPos and snaps the actor to it with a horizontal
	/// facing.
	/// </summary>
	private void TickSurroundFollow( uint deltime )
	{
		if ( mSurroundInfo == null )
		{
			return;
		}

		if ( mServantEntity == null || !mServantEntity.IsLoaded() )
		{
			return;
		}
		
		Vector3 target = GetTargetPos( SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.SURROUND);
		
		// 真实的时间差
		float tdelta = deltime * 1e-3f;

		// StateCnt counts milliseconds spent in the current state; every state change below resets
		// it to 0.
		mSurroundInfo.StateCnt += deltime;
		
		// 玩家正在移动
		if ( mMasterPlayer.IsMoving() )
		{
			// Any movement forces CHASE and restarts its timer; the target is then led 3 units
			// ahead along the move direction.
			if ( mSurroundInfo.CurState != SurroundInfo.STATE.CHASE )
			{
				mSurroundInfo.CurState = SurroundInfo.STATE.CHASE;
				mSurroundInfo.StateCnt = 0;
			}
			
			target = target + mMasterPlayer.GetMoveDir() * 3.0f;
		}
		else
		{
			// idle状态
			if ( mSurroundInfo.CurState == SurroundInfo.STATE.IDLE )
			{
				// After the random idle wait of IdleAllowCnt ms a trick is chosen: Random.Range(0,
				// 6) gives 0 to 5, and adding 2 maps it onto enum values 2 to 7.
				if ( mSurroundInfo.StateCnt > mSurroundInfo.IdleAllowCnt )
				{
					mSurroundInfo.CurState = (SurroundInfo.STATE)( 2 + UnityEngine.Random.Range( 0, 6 ) );
					mSurroundInfo.StateCnt = 0;
				}
			}
			else if ( mSurroundInfo.CurState >= SurroundInfo.STATE.TRICK1 &&
					 mSurroundInfo.CurState <= SurroundInfo.STATE.TRICK6 )
			{
				// A trick lasts 5000 ms before switching back to CHASE.
				if ( mSurroundInfo.StateCnt > 5000 )
				{
					mSurroundInfo.CurState = SurroundInfo.STATE.CHASE;
					mSurroundInfo.StateCnt = 0;
				}
				else 
				{
					// 计算缠斗的坐标
					float ry = UEMathUtil.RadianToDegree( mSurroundInfo.StateCnt * 0.002f );
					float offset = mSurroundInfo.StateCnt * 0.0005f;
					
					// The orbit height is the player position plus OFFSET_Y. TRICK1 and TRICK4
					// rise from 2.6 below it toward 0.1 below, TRICK2 and TRICK5 sink from it by
					// offset, and TRICK3 and TRICK6 stay 1.5 below it.
					if ( mSurroundInfo.CurState == SurroundInfo.STATE.TRICK1 )
					{
						target = mMasterPlayer.GetPos();
						target.y += SurroundInfo.OFFSET_Y;
						target += Quaternion.AngleAxis( ry, Vector3.up ) * mSurroundInfo.ROTATE_VECTOR;
						target.y += ( offset - 2.6f );
					}
					else if ( mSurroundInfo.CurState == SurroundInfo.STATE.TRICK2 )
					{
						target = mMasterPlayer.GetPos();
						target.y += SurroundInfo.OFFSET_Y;
						target += Quaternion.AngleAxis( ry, Vector3.up ) * mSurroundInfo.ROTATE_VECTOR;
						target.y -= offset;
					}
					else if ( mSurroundInfo.CurState == SurroundInfo.STATE.TRICK3 )
					{
						target = mMasterPlayer.GetPos();
						target.y += SurroundInfo.OFFSET_Y;
						target += Quaternion.AngleAxis( ry, Vector3.up ) * mSurroundInfo.ROTATE_VECTOR;
						target.y -= 1.5f;
					}
					
					if ( mSurroundInfo.CurState == SurroundInfo.STATE.TRICK4 )
					{
						target = mMasterPlayer.GetPos();
						target.y += SurroundInfo.OFFSET_Y;
						target += Quaternion.AngleAxis( ry, Vector3.up ) * mSurroundInfo.ROTATE_VECTOR;
						target.y += ( offset - 2.6f );
					}
					else if ( mSurroundInfo.CurState == SurroundInfo.STATE.TRICK5 )
					{
						target = mMasterPlayer.GetPos();
						target.y += SurroundInfo.OFFSET_Y;
						target += Quaternion.AngleAxis( ry, Vector3.up ) * mSurroundInfo.ROTATE_VECTOR;
						target.y -= offset;
					}
					else if ( mSurroundInfo.CurState == SurroundInfo.STATE.TRICK6 )
					{
						target = mMasterPlayer.GetPos();
						target.y += SurroundInfo.OFFSET_Y;
						target += Quaternion.AngleAxis( ry, Vector3.up ) * mSurroundInfo.ROTATE_VECTOR;
						target.y -= 1.5f;
					}
				}
			}
		}
		
		Vector3 distVec = target - mSurroundInfo.CurPos;
		// UEMathUtil.Normalize is used here to turn distVec into a unit direction in place and
		// return the original length.
		float dist = BelraVex.UEMathUtil.Normalize( ref distVec );
		
		if ( mSurroundInfo.CurState == SurroundInfo.STATE.CHASE ||
		     mSurroundInfo.CurState == SurroundInfo.STATE.IDLE )
		{
			// 与目标距离较远
			if ( dist > 20 )
			{
				// Beyond 20 units CurPos jumps to 10 units short of the target along the same line
				// and speed drops to 0.
				mSurroundInfo.CurPos = target - distVec * 10.0f;
				mSurroundInfo.Speed = 0;
			}
			else if ( dist > 5 )
			{
				// 加速
				if ( mSurroundInfo.Speed < mSurroundInfo.SpeedMax )
				{
					// The SpeedMax check happens before the add, so speed can end one step above
					// it, e.g. 19.9 plus 0.495 at 33 ms gives about 20.4.
					mSurroundInfo.Speed += tdelta * mSurroundInfo.Acceleration;
				}
				// 下限限速
				UEMathUtil.ClampFloor( ref mSurroundInfo.Speed, dist );
			}
			else if ( dist > 0.3f || mSurroundInfo.Speed > 0.5f )
			{
				// 减速
				if ( mSurroundInfo.Speed > 0 )
				{
					mSurroundInfo.Speed -= tdelta * mSurroundInfo.Acceleration;
				}
				
				UEMathUtil.ClampFloor( ref mSurroundInfo.Speed, dist );
			}
			else if (dist > 0.05f)
			{
				// Between 0.05 and 0.3 units at low speed it creeps at 0.3 units per second and
				// enters IDLE with a random wait of 1000 to 10999 ms; distVec is replaced with the
				// master's facing so the heading blend below turns toward it.
				mSurroundInfo.Speed = 0;
				mSurroundInfo.CurPos += distVec * 0.3f * tdelta;
				distVec = mMasterPlayer.GetDir();
				// 切换到假静止状态
				if ( mSurroundInfo.CurState != SurroundInfo.STATE.IDLE )
				{
					mSurroundInfo.CurState = SurroundInfo.STATE.IDLE;
					mSurroundInfo.StateCnt = 0;
					mSurroundInfo.IdleAllowCnt = (uint)(1000 + UnityEngine.Random.Range(0,10000) );
				}
			}
		}
		else if ( mSurroundInfo.CurState >= SurroundInfo.STATE.TRICK1 &&
		         mSurroundInfo.CurState <= SurroundInfo.STATE.TRICK6 )
		{
			// 与目标距离较远, 强制切换到追逐
			if ( dist > 20 )
			{
				// During a trick only a distance over 20 ends it early; otherwise speed is
				// adjusted and the orbit path followed.
				mSurroundInfo.CurState = SurroundInfo.STATE.CHASE;
				mSurroundInfo.StateCnt = 0;
			}else if ( dist > 0.5f )
			{
				UEMathUtil.ClampFloor( ref mSurroundInfo.Speed, dist );
			}
			else if ( dist > 0.3f )
			{
				// 减速到静止
				if ( mSurroundInfo.Speed > 0 )
				{
					mSurroundInfo.Speed -= tdelta * mSurroundInfo.Acceleration;
				}
				
				UEMathUtil.ClampFloor( ref mSurroundInfo.Speed, dist );
			}
			else if ( dist > 0.05f )
			{
				// 切换到假静止状态
				mSurroundInfo.Speed = 0;
				// Reaching the trick point falls back to IDLE with a fresh random wait, after
				// which a new trick can be chosen.
				mSurroundInfo.CurPos += distVec * 0.3f * tdelta;
				distVec = mMasterPlayer.GetDir();
				mSurroundInfo.CurState = SurroundInfo.STATE.IDLE;
				mSurroundInfo.StateCnt = 0;
				mSurroundInfo.IdleAllowCnt = (uint)(1000 + UnityEngine.Random.Range(0,10000) );
			}
		}

		// 合并方向
		mSurroundInfo.CurDir = mSurroundInfo.CurDir + distVec * ( dist + 1f ) * 0.1f;
		// The sum above adds the unit target direction with weight (dist + 1) * 0.1, so at dist 9
		// it counts fully and at dist 0 only 0.1; normalizing keeps CurDir unit length so Speed
		// alone sets the step size.
		mSurroundInfo.CurDir.Normalize();
		// Position advances Speed times seconds along the heading, e.g. 10 units per second over
		// 0.033 s moves 0.33 units.
		mSurroundInfo.CurPos = mSurroundInfo.CurPos + mSurroundInfo.Speed * tdelta * mSurroundInfo.CurDir;
		
		// 设置角色坐标
		SetDestPos( mSurroundInfo.CurPos, 0 );
		
		// 设置角色方向，水平
		Vector3 dirhor = mSurroundInfo.CurDir;
		dirhor.y = 0;
		dirhor.Normalize();
		// The facing is flattened so the model stays level while climbing or sinking; a purely
		// vertical heading flattens to zero and SetDestDir then leaves the rotation as is.
		SetDestDir( dirhor, Vector3.up, 0 );
	}
	
	/// <summary>
	/// State for trailing mode: a STAND, IDLE and MOVE machine aimed at a destination beside the
	/// master. Distances are in world units and speeds in units per second.
	/// </summary>
	public class TrailingInfo
	{
		public const float RIGHT_OFFSET = 1f;
		public const float FORCE_DRAG_DIST = 20f;
		public const float STAND_DIST_MIN = 0.5f;
		public const float STAND_DIST_MAX = 1.0f;
		public const float REACH_DIST_ERROR = 0.3f;
		public const float DEST_UPDATE_INTERVAL = 200f;
		public const float MOVE_SPEED_STANDARD = 3.5f;
		public const float MOVE_SPEED_MIN = 5f;
		public const float MOVE_SPEED_MAX = 50f;
		
		public STATE CurState;
		public uint StateCnt;
		public uint IdleAllowCnt;
		public Vector3 DestPos = Vector3.zero;
		public float Speed;	
		/// <summary>
		/// Marks that a resting destination was already chosen after the master stopped, so it is
		/// picked once rather than re-randomized every tick.
		/// </summary>
		public bool StopDest;
		
		public TrailingInfo()
		{
		
		}

		/// <summary>
		/// IdleAllowCnt starts at 3000 ms for the first stand period; later stand periods draw a
		/// random wait.
		/// </summary>
		public void Reset()
		{
			CurState = STATE.STAND;
			StateCnt = 0;
			IdleAllowCnt = 3000;
			Speed = 0;
			DestPos = Vector3.zero;
			StopDest = false;
		}
		
		public enum STATE
		{
			STAND = 0,
			IDLE,
			MOVE,
		}	
	}
	
	private TrailingInfo mTrailingInfo;
	
	/// <summary>
	/// While the master moves, the destination tracks a point beside them every tick; once they
	/// stop, one randomized resting point is chosen and kept. The state machine then runs against
	/// the distance to that point.
	/// </summary>
	private void TickTrailingFollow( uint deltime )
	{	
		if ( mTrailingInfo == null || mMasterPlayer == null )
		{
			return;
		}

		if ( mServantEntity == null || !mServantEntity.IsLoaded() )
		{
			return;
		}
		
		if ( mMasterPlayer.IsMoving() )
		{
			mTrailingInfo.DestPos = GetTargetPos( SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.TRAILING);
			mTrailingInfo.StopDest = false;
		}
		else 
		{
			if ( !mTrailingInfo.StopDest)
			{
				mTrailingInfo.DestPos = GetTargetPos( SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.TRAILING,true);
				mTrailingInfo.StopDest = true;
			}
		}
		
		mTrailingInfo.StateCnt += deltime;
		
		Vector3 distVec = mTrailingInfo.DestPos - GetPos();
		float dist = BelraVex.UEMathUtil.Normalize( ref distVec );

		// 距离玩家太远，丢失坐标，强制拉到身上
		if ( dist > TrailingInfo.FORCE_DRAG_DIST )
		{
			// Beyond 20 units the actor is snapped to the destination and faced along the old
			// direction, the move animation layer stops, and Reset clears StopDest so the next
			// tick chooses a fresh destination.
			SetDestPos( mTrailingInfo.DestPos, 0 );
			SetDestDir( distVec, Vector3.up, 0 );
			
			mTrailingInfo.Reset();
			mServantEntity.StopChannelAction( BelraVex.UEACTIONLAYER.MOVE_LAYER );
			return;
		}
		
		// 宝宝站在玩家脚下的静置状态
		if ( mTrailingInfo.CurState == TrailingInfo.STATE.STAND )
		{
			// IdleAllowCnt 0 means a new wait is needed; it is redrawn as 1000 to 10999 ms.
			if ( mTrailingInfo.IdleAllowCnt == 0 )
			{
				mTrailingInfo.IdleAllowCnt = (uint)(1000 + UnityEngine.Random.Range(0,10000) );
			}
			
			// More than 1 unit away starts MOVE; otherwise, once the wait elapses, IDLE is
			// entered. The stand call below runs every tick, and PlayAction only updates its speed
			// while it is already playing.
			if ( dist > 1 )
			{
				mTrailingInfo.CurState = TrailingInfo.STATE.MOVE;
				mTrailingInfo.StateCnt = 0; // 重置，让玩家到达后不会立刻进入idle状态
			}else if ( mTrailingInfo.StateCnt >= mTrailingInfo.IdleAllowCnt )
			{
				mTrailingInfo.CurState = TrailingInfo.STATE.IDLE;
				mTrailingInfo.StateCnt = 0;
			}
			
			PlayAction( UENPCDef.NPC_ACTION.ACT_STAND, true );
		}
		else if ( mTrailingInfo.CurState == TrailingInfo.STATE.IDLE )
		{
			// 从静止状态切换到播放动作状态，动作播放完后切换到静置状态
			mTrailingInfo.CurState = TrailingInfo.STATE.STAND;
			// IDLE lasts exactly one tick: it returns to STAND with IdleAllowCnt 0, so a new
			// random wait is drawn on the next tick.
			mTrailingInfo.IdleAllowCnt = 0;
			mTrailingInfo.StateCnt = 0;

			// A roll of 50 to 99 picks ACT_IDLE2 and 0 to 49 picks ACT_IDLE1, an even split.
			UENPCDef.NPC_ACTION act = UnityEngine.Random.Range( 0, 100 ) >= 50 ? UENPCDef.NPC_ACTION.ACT_IDLE2 : UENPCDef.NPC_ACTION.ACT_IDLE1;
			// The idle animation plays first and the stand animation is queued after it. This
			// lets the idle trick finish before returning to the stand loop.
			PlayAction( act );
			PlayAction( UENPCDef.NPC_ACTION.ACT_STAND, true );
		}
		else if ( mTrailingInfo.CurState == TrailingInfo.STATE.MOVE )
		{
			// Arrival within 0.3 units stops movement and sets DestPos to the current position, so
			// the distance restarts near zero and the next STAND tick does not flip back to MOVE.
			if ( dist <= TrailingInfo.REACH_DIST_ERROR )
			{
				// 切换到静止状态
				mTrailingInfo.CurState = TrailingInfo.STATE.STAND;
				mTrailingInfo.IdleAllowCnt = 0;
				mTrailingInfo.StateCnt = 0;
				mTrailingInfo.DestPos = GetPos();
				
				mServantEntity.StopChannelAction( BelraVex.UEACTIONLAYER.MOVE_LAYER );
			}
			else
			{
				// Speed grows linearly with distance, 5 at dist 1 and 50 at dist 21; e.g. dist 11
				// gives 5 + 45 * 10 / 20 = 27.5 units per second, and distances under 1 give less
				// than 5.
				mTrailingInfo.Speed = TrailingInfo.MOVE_SPEED_MIN +
										( TrailingInfo.MOVE_SPEED_MAX - TrailingInfo.MOVE_SPEED_MIN ) * ( dist - 1 ) / 20;
				
				float t = deltime * 0.001f;
				// Steps toward the destination by speed times seconds, then takes the height
				// reported by VertRayTraceEnvHeight at that point.
				Vector3 midpos = GetPos() + distVec * ( t * mTrailingInfo.Speed );
				midpos.y = UECollision.VertRayTraceEnvHeight(midpos);
				SetDestPos( midpos, 0 );
				
				// 切换站位
				Vector3 dirhor = distVec;
				dirhor.y = 0;
				dirhor.Normalize();
				// The turn is spread over 100 ms by the timed rotation, unlike the instant snaps
				// elsewhere.
				SetDestDir( dirhor, Vector3.up, 100 );
				
				// 播放动作
				float actSpeedRatio = mTrailingInfo.Speed / TrailingInfo.MOVE_SPEED_STANDARD;
				// Animation speed is movement speed over 3.5, then passed through ClampFloor with
				// 0.5; e.g. 27.5 gives about 7.86.
				UEMathUtil.ClampFloor( ref actSpeedRatio, 0.5f );
				PlayAction( UENPCDef.NPC_ACTION.ACT_RUN, false, false, 0, actSpeedRatio );
			}
		}
	}

	//宝宝漂浮
	public class FloatInfo
	{
		public const float FORCE_DRAG_DIST = 20f;

		public const float OFF_FOOT_HEIGHT = 2f;
		public const float OFF_HEAD_HEIGHT = 0.5f;

		public const float HOVER_DIST_MIN = 0.5f;
		public const float HOVER_DIST_MAX = 1f;
		public const float REACH_DIST_ERROR = 0.3f;
		public const float MOVE_SPEED_STANDARD = 3.5f;
		public const float MOVE_SPEED_MIN = 5f;
		public const float MOVE_SPEED_MAX = 50f;
		
		public STATE CurState;  
		public uint StateCnt;
		public uint IdleAllowCnt;
		public Vector3 DestPos = Vector3.zero;
		public float Speed;	
		public bool StopDest;
		
		public FloatInfo() 
		{
		}
		
		public void Reset() 
		{
			CurState = STATE.HOVER;
			StateCnt = 0;
			IdleAllowCnt = 3000;
			Speed = 0;
			DestPos = Vector3.zero;
			StopDest = false;
		}

		public enum STATE  
		{
			HOVER = 0,
			IDLE,
			MOVE,
		}	
	}
	
	private FloatInfo mFloatInfo;

	/// <summary>
	/// Same flow as TickTrailingFollow, except the step toward the destination is not passed
	/// through the height trace, so the servant moves in all three axes straight toward its
	/// floating destination.
	/// </summary>
	private void TickFloatFollow( uint deltime ) 
	{
		if ( mFloatInfo == null || mMasterPlayer == null ) 
		{
			return;
		}

		if ( mServantEntity == null || !mServantEntity.IsLoaded() ) 
		{
			return;
		}

		if ( mMasterPlayer.IsMoving() )
		{
			mFloatInfo.DestPos = GetTargetPos( SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.FLOAT);
			mFloatInfo.StopDest = false;
		}
		else 
		{
			if ( !mFloatInfo.StopDest) 
			{
				mFloatInfo.DestPos = GetTargetPos( SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.FLOAT,true);
				mFloatInfo.StopDest = true;
			}
		}

		mFloatInfo.StateCnt += deltime;
		
		Vector3 distVec = mFloatInfo.DestPos - GetPos();
		float dist = BelraVex.UEMathUtil.Normalize( ref distVec );

		if ( dist > FloatInfo.FORCE_DRAG_DIST )
		{
			SetDestPos( mFloatInfo.DestPos, 0 );
			SetDestDir( distVec, Vector3.up, 0 );
			
			mFloatInfo.Reset();
			mServantEntity.StopChannelAction( BelraVex.UEACTIONLAYER.MOVE_LAYER );
			return;
		}

		if ( mFloatInfo.CurState == FloatInfo.STATE.HOVER )
		{
			if ( mFloatInfo.IdleAllowCnt == 0 )
			{
				mFloatInfo.IdleAllowCnt = (uint)(1000 + UnityEngine.Random.Range(0,10000) );
			}

			if ( dist > 1 )
			{
				mFloatInfo.CurState = FloatInfo.STATE.MOVE;
				mFloatInfo.StateCnt = 0; // 重置，让玩家到达后不会立刻进入idle状态
			}else if ( mFloatInfo.StateCnt >= mFloatInfo.IdleAllowCnt )
			{
				mFloatInfo.CurState = FloatInfo.STATE.IDLE;
				mFloatInfo.StateCnt = 0;
			}
			
			PlayAction( UENPCDef.NPC_ACTION.ACT_STAND, true );
		}
		else if ( mFloatInfo.CurState == FloatInfo.STATE.IDLE )
		{
			// 从静止状态切换到播放动作状态，动作播放完后切换到静置状态
			mFloatInfo.CurState = FloatInfo.STATE.HOVER;
			mFloatInfo.IdleAllowCnt = 0;
			mFloatInfo.StateCnt = 0; 
			
			UENPCDef.NPC_ACTION act = UnityEngine.Random.Range( 0, 100 ) >= 50 ? UENPCDef.NPC_ACTION.ACT_IDLE2 : UENPCDef.NPC_ACTION.ACT_IDLE1;
			PlayAction( act );
			PlayAction( UENPCDef.NPC_ACTION.ACT_STAND, true );
		}
		else if ( mFloatInfo.CurState == FloatInfo.STATE.MOVE )
		{
			if ( dist <= FloatInfo.REACH_DIST_ERROR )
			{
				// 切换到静止状态
				mFloatInfo.CurState = FloatInfo.STATE.HOVER;
				mFloatInfo.IdleAllowCnt = 0;
				mFloatInfo.StateCnt = 0;
				mFloatInfo.DestPos = GetPos();
				
				mServantEntity.StopChannelAction( BelraVex.UEACTIONLAYER.MOVE_LAYER );
			}
			else
			{	
				// Same speed curve as trailing: 5 units per second at dist 1, rising by 2.25 per
				// extra unit.
				mFloatInfo.Speed = TrailingInfo.MOVE_SPEED_MIN +
										( TrailingInfo.MOVE_SPEED_MAX - TrailingInfo.MOVE_SPEED_MIN ) * ( dist - 1 ) / 20;
				
				float t = deltime * 0.001f;
				Vector3 midpos = GetPos() + distVec * ( t * mFloatInfo.Speed );
				
				SetDestPos( midpos, 0 );
				
				// 切换站位
				Vector3 dirhor = distVec;
				dirhor.y = 0;
				dirhor.Normalize();
				SetDestDir( dirhor, Vector3.up, 100 );
				
				// 播放动作
				float actSpeedRatio = mFloatInfo.Speed / TrailingInfo.MOVE_SPEED_STANDARD;
				UEMathUtil.ClampFloor( ref actSpeedRatio, 0.5f );
				PlayAction( UENPCDef.NPC_ACTION.ACT_RUN, false, false, 0, actSpeedRatio );
			}
		}
	}
	
	/// <summary>
	/// Returns the origin when the master or its entity is missing. Offsets built with
	/// localToWorldMatrix.MultiplyVector follow the master's rotation and scale but not its
	/// position.
	/// </summary>
	private Vector3 GetTargetPos(SERVANT_SHAPE_CONFIG.FOLLOW_TYPE followtype, bool random = false)
	{
		if ( mMasterPlayer == null || mMasterPlayer.PlayerEntity == null )
		{
			return Vector3.zero;
		}
		
		Vector3 target = Vector3.zero;
		if ( followtype == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.SURROUND )
		{
			// Surround aims at the head bone plus a local offset of (-0.4, 0.4, 0.4); without the
			// bone it uses the feet plus (-0.4, 2.4, -0.4).
			Transform headTransform = mMasterPlayer.PlayerEntity.GetModelTransform( "Bip001 Head" );
			if ( headTransform != null )
			{
				// 缠斗目标位置为头部偏右前方
				target = headTransform.position + mMasterPlayer.ObjTransform.localToWorldMatrix.MultiplyVector( new Vector3( -0.4f, 0.4f, 0.4f ) );
			}else {
				target = mMasterPlayer.GetPos() + mMasterPlayer.ObjTransform.localToWorldMatrix.MultiplyVector( new Vector3( -0.4f, 2.4f, -0.4f ) );
			}
		} else if (followtype == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.TRAILING)
		{
			// distVec1 is the flat unit direction from the servant to a point 1 unit along the
			// master's right; the non-random target sits 1 unit short of that point on the
			// servant's side, so a servant 4 units away ends 1 unit from it.
			Vector3 distVec1 = mMasterPlayer.GetPos() + TrailingInfo.RIGHT_OFFSET * mMasterPlayer.GetRight() - GetPos();
			distVec1.y = 0;
			float dist1 = BelraVex.UEMathUtil.Normalize( ref distVec1 );
			if ( random == false )
			{
				// 停靠目标位置为玩家身边
				target = mMasterPlayer.GetPos() + TrailingInfo.RIGHT_OFFSET * mMasterPlayer.GetRight() - distVec1 * TrailingInfo.STAND_DIST_MAX;
				target.y = UECollision.VertRayTraceEnvHeight(target);
			}else {
				// The random variant rotates that direction by a random yaw and places the target
				// up to 0.5 units from the side point.
				float r = UnityEngine.Random.Range( 0, TrailingInfo.STAND_DIST_MIN );
				Vector3 randomdir = UnityEngine.Quaternion.AngleAxis( UnityEngine.Random.Range( 0f, 360f ), Vector3.up ) * distVec1;
				target = mMasterPlayer.GetPos() + TrailingInfo.RIGHT_OFFSET * mMasterPlayer.GetRight() - randomdir * r;
				target.y = UECollision.VertRayTraceEnvHeight(target);
			}
		} else if ( followtype == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.FLOAT)
		{
			Transform headTransform = mMasterPlayer.PlayerEntity.GetModelTransform( "Bip001 Head" );
			// Float uses 0.5 units to the right instead of 1, keeps a hover distance of 1 unit, or
			// 0.5 to 1 when randomized, and adds 0.5 above the head bone or 2 above the feet.
			Vector3 distVec2 = mMasterPlayer.GetPos() + 0.5f * mMasterPlayer.GetRight() - GetPos();
			distVec2.y = 0;
			float dist2 = BelraVex.UEMathUtil.Normalize( ref distVec2 );
			if ( random == false )
			{
				if ( headTransform != null )
				{
					target = headTransform.position + 0.5f * mMasterPlayer.GetRight() - distVec2 * FloatInfo.HOVER_DIST_MAX;
					target.y += FloatInfo.OFF_HEAD_HEIGHT;

				} else {
					target = mMasterPlayer.GetPos() + 0.5f * mMasterPlayer.GetRight() - distVec2 * FloatInfo.HOVER_DIST_MAX;
					target.y += FloatInfo.OFF_FOOT_HEIGHT;
				}
			}else {
				float r = UnityEngine.Random.Range( FloatInfo.HOVER_DIST_MIN, FloatInfo.HOVER_DIST_MAX);
				Vector3 randomdir = UnityEngine.Quaternion.AngleAxis( UnityEngine.Random.Range( 0f, 360f ), Vector3.up ) * distVec2;
				if ( headTransform != null )
				{
					target = headTransform.position + 0.5f * mMasterPlayer.GetRight() - randomdir * r;
					target.y += FloatInfo.OFF_HEAD_HEIGHT;

				} else {
					target = mMasterPlayer.GetPos() + 0.5f * mMasterPlayer.GetRight() - randomdir * r;
					target.y += FloatInfo.OFF_FOOT_HEIGHT;
				}
			}
		}
		return target;
	}
	
	/// <summary>
	/// Clears the config first, so a later Tick or load callback sees no config and returns early;
	/// the actor reference is dropped even when no scene exists to delete it from.
	/// </summary>
	public void Release()
	{
		ShapeConf = null;
		
		if (BelraVexRoot.Scene != null)
		{
			BelraVexRoot.Scene.DelEntity( mServantEntity ); 
		}
		mServantEntity = null;
	}
	
	/// <summary>
	/// Surround servants never play these animations. If the named action is already playing and
	/// restart is false, only its speed changes, so the per-tick stand and run calls do not restart
	/// it; otherwise a new action is played, or queued when queue is true.
	/// </summary>
	private void PlayAction( UENPCDef.NPC_ACTION act, bool queue = false, bool restart = false, float clipsec = 0, float speedratio = 1 )
	{
		if ( ShapeConf == null || ShapeConf.follow_type == SERVANT_SHAPE_CONFIG.FOLLOW_TYPE.SURROUND ) 
		{
			return;
		}

		if ( mServantEntity == null )
		{
			return;
		}
		
		// Action names come from a global table; an unmapped action is skipped.
		string actname = UEGlobal.GetActionNames().GetNPCActionName( act);
		if ( string.IsNullOrEmpty( actname ) )
		{
			return;
		}
		
		if ( !restart && mServantEntity.IsActionPlaying( actname ) )
		{
			mServantEntity.ResetActionAnimSpeed( actname, speedratio );
		}else {
			UEActionParam actparam = new UEActionParam( actname );
			actparam.playTime = 0;
			actparam.restart = restart;
			actparam.clipTime = clipsec;
			actparam.playSpeed = speedratio;
			
			UEObjectUtil.EntityPlayQueueAction( mServantEntity, actparam, queue );
		}
	}
	
	/// <summary>
	/// Plays immediately, never queued, and needs a master because the effect level is LV_0 for the
	/// host's servant and LV_1 for others. Without att the target id is 0 and the target position
	/// is the origin.
	/// </summary>
	public void PlaySkillAction( string actname, bool restart = false, int time = 0, SkillATTParam att = null )
	{
		if ( mServantEntity == null || mMasterPlayer == null ||string.IsNullOrEmpty( actname ) )
		{
			return;
		}
		
		UEActionParam actparam = new UEActionParam( actname );
		actparam.playTime = time;
		actparam.restart = restart;
		actparam.targetentityid = att != null ? att.GetTargetID() : 0;
		actparam.targetPos = att != null ? att.targetPos : Vector3.zero;
		actparam.effectlv = mMasterPlayer.IsHostPlayer() ? BelraVex.EffectLV.LV_0 : BelraVex.EffectLV.LV_1;
		
		UEObjectUtil.EntityPlayQueueAction( mServantEntity, actparam, false );
	}
	
	/// <summary>
	/// Opens the 3D tip dialog and, if it is showing and the actor has a NAME transform, shows the
	/// upgrade tip at that transform's position.
	/// </summary>
	public void OnServantLevelUpgrade()
	{
		DlgTip3DMan tipman = UEGlobal.GetUIMan().OpenDialog<DlgTip3DMan>();
		if ( tipman != null && tipman.IsShow() && mServantEntity != null )
		{
			Transform transform = mServantEntity.GetTransform( "NAME" );
			if ( transform != null )
			{
				tipman.ShowServantUpgradeTip( transform.position );
			}
		}
	}
}
