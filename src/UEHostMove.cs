/*
 * Moves the host player over the ground and decides when to report its position to the server.
 * GroundMove fills the player's shared HostMoveCD, runs UECollision.HostGroundMove, updates the
 * ground normal and blocked flag, adds to the accumulated move time and toggles the wall-contact
 * effect. Tick measures horizontal speed from position changes and counts down the stamp cool
 * time. UpdateMoveStamp sends CmdPlayerMove immediately on a jump, a stop or a landing; otherwise
 * it sends once the accumulated time reaches an interval that doubles after each timed send.
 * ResetMove and OnHostTransport restore the counters.
 */
using UnityEngine;
using System;
using BelraVex;

public class UEHostMove
{
    /// <summary>
    /// 移动位置堆栈
    /// </summary>
    public struct MoveStamp
    {
        public Vector3 pos;
        public Vector3 faceDir;
        public Vector3 pushDir;
        public float speed;
        /// <summary>
        /// While above zero, UpdateMoveStamp skips timed sends; Tick counts it down.
        /// </summary>
        public uint coolTime;
        public int jumpCnt;

        public void Reset()
        {
            pos = Vector3.zero;
            faceDir = Vector3.forward;
            pushDir = Vector3.forward;
            speed = 0;
            coolTime = 0;
            jumpCnt = 0;
        }
    }

    private UEHostPlayer mHostPlayer;

    public UEHostMove(UEHostPlayer hp)
    {
        mHostPlayer = hp;
        mMoveStamp = new MoveStamp();
        ResetMove();
    }

    /// <summary>
    /// 上一帧位置
    /// </summary>
    public Vector3 LastPos { get; set; }

    /// <summary>
    /// 上一次向服务器发送的位置
    /// </summary>
    public Vector3 LastSevPos { get; set; }

    private Vector3 mBlockMove;
    /// <summary>
    /// Milliseconds of movement accumulated since the last sent packet, fed by GroundMove and
    /// AddMoveTime.
    /// </summary>
    private uint mMoveTime;

    /// <summary>
    /// 一段移动开始的标记
    /// </summary>
    public bool StartMove { get; set; }

	/// <summary>
	/// 当前位移受阻，需要及时通知其他外围逻辑
	/// </summary>
    public bool MoveBlocked { get; set; }

	/// <summary>
	/// 平均水平移动速度，用来校正移动落差
	/// </summary>
	public float AverageSpeedH { get; set; }

    /// <summary>
    /// 复杂地形连续跳跃，等一段时间再下发移动位置
    /// </summary>
    public bool SlideLock { get; set; }

    /// <summary>
    /// 移动位置堆栈
    /// </summary>
    private MoveStamp mMoveStamp;

    // 控制服务器同步见发包频率，以减少路径寻路时的堵包和数据量
	private uint mMoveCmdInter;
    /// <summary>
    /// The previous Tick's delta, used as the divisor on the next Tick, since the offset is
    /// measured from the position stored then.
    /// </summary>
    private uint mLastCnt;

    private BrushTraceInfo mMeetWallBrushTrace = new BrushTraceInfo();

    public void Tick(uint deltime)
    {
        if (mHostPlayer != null)
        {
            // mLastCnt starts at 0, so the floor of 1 prevents a division by zero on the first
            // Tick.
            UEMathUtil.ClampFloor<uint>(ref mLastCnt, 1);
            Vector3 offsetVec = mHostPlayer.GetPos() - LastPos;
            // Example: a horizontal move of 0.2 over a previous 40 ms frame gives 0.2 * 1000 / 40
            // = 5 units per second.
            AverageSpeedH = UEMathUtil.MagnitudeH(offsetVec) * 1000 / mLastCnt;
            LastPos = mHostPlayer.GetPos();
            mLastCnt = deltime;

			// Subtracting a larger delta from the unsigned coolTime would wrap it around, so it is
			// set to 0 instead.
			if ( mMoveStamp.coolTime > deltime ) 
				mMoveStamp.coolTime -= deltime;
			else
				mMoveStamp.coolTime = 0;
        }
    }

    /// <summary>
    /// 暂时不用角度检测，只用面角度
    /// </summary>
    /// <param name="moveDirH"></param>
    /// <param name="maxSpeedV"></param>
    /// <returns></returns>
    public bool MeetSlope(Vector3 moveDirH, ref float maxSpeedV)
    {
        // Raising y to at least 0.01 keeps the division below finite for near-vertical surfaces.
        Vector3 clipNormal = mHostPlayer.MoveCD.TPNormal;
		UEMathUtil.ClampFloor(ref clipNormal.y, 0.01f);
        clipNormal.Normalize();
        float normalLen = UEMathUtil.MagnitudeH(clipNormal);

        // Horizontal length over vertical length of the unit normal is the tangent of the slope
        // angle. Example: a 45° normal gives 1, so with a move speed of 5, maxSpeed is 4.8, is
        // raised to the floor of 8.66 and stays under the 19.5 cap.
        float tempSpeed = normalLen / clipNormal.y;
        float maxSpeed = mHostPlayer.GetMoveSpeed() * tempSpeed * 0.96f;

        // 此save速度防止低速上坡，趋向于0的时候，靠走是上不去的，和手游不同
        UEMathUtil.ClampFloor(ref maxSpeed, mHostPlayer.GetMoveSpeed() * 1.732f);

        maxSpeedV = Mathf.Min(maxSpeed, 19.5f);
        clipNormal.y = 0.0f;
        clipNormal.Normalize();

        // With a unit moveDirH, -0.85 means the move points into the slope within about 32° of
        // straight uphill.
        if (Vector3.Dot(moveDirH, clipNormal) <= -0.85f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 前方垂直地形分析
    /// 
    /// </summary>
    /// <returns></returns>
    public bool TestVShapeTerrain()
    {
        return false;
    }

    /// <summary>
    /// 脚下的地形分析
    /// 
    /// </summary>
    public void TestUnderfootTerrain()
    {
    }

    /// <summary>
    /// 地面移动
    /// </summary>
    /// <param name="dirH"></param>
    /// <param name="speedH"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    public Vector3 GroundMove(Vector3 dirH, float speedH, uint time, float speedV = 0f)
    {
        // 速度向量，包含方向和速度两个因素
        Vector3 dir = dirH;
        // Only a tilted input is flattened and renormalised, so the collision code always gets a
        // horizontal direction.
        if (Mathf.Abs(dir.y) > 0.00001f)
        {
            dir.y = 0;
            dir.Normalize();
        }

        // 允许倒退空降
        if (speedH < 0)
        {
            dir = -dir;
            speedH = -speedH;
        }

        // 移动计算结果缓存
        HostMoveCD moveCD = mHostPlayer.MoveCD;
        moveCD.Center = mHostPlayer.PlayerAABB.Center;
        moveCD.VelDirH = dir;
        moveCD.Speed = speedH;
        moveCD.TimeSec = time * 0.001f;
        // speedV is added to the vertical velocity already stored in the shared move data, not
        // assigned.
        moveCD.ClipVel.y += speedV;

        // 地面移动碰撞
        UECollision.HostGroundMove(moveCD);

		// A near-zero normal is treated as no surface contact.
		if (moveCD.OnSurface && moveCD.TPNormal.sqrMagnitude > 0.00001f)
		{
			mHostPlayer.GroundNormal = moveCD.TPNormal;
		}
		else // 凌空或走平地立即恢复地面法线
		{
			mHostPlayer.GroundNormal = Vector3.up;
		}
		
		// 强制通知中间件最终落地位置
		Vector3 boundsCenter = moveCD.Center - moveCD.Extents.y * Vector3.up;

        mMoveTime += time;
        MoveBlocked = moveCD.Blocked;

        // The probe starts 0.5 above the box centre and uses the caller's dirH unflattened. The
        // effect is shown only when hit bit 16 is set and a clip plane exists; otherwise it is
        // switched off on every call.
        mMeetWallBrushTrace.Init(mHostPlayer.PlayerAABB.Center + Vector3.up * 0.5f, dirH, mHostPlayer.PlayerAABB.Extents, 4, false);
        if(UECollision.AABBCollideWithBrush(mMeetWallBrushTrace) && ((mMeetWallBrushTrace.HitFlags & 16) > 0) && mMeetWallBrushTrace.ClipPlane != null )
        {
            Vector3 pos = mMeetWallBrushTrace.ClipPlane.GetPorjectPos(mHostPlayer.PlayerAABB.Center);
            mHostPlayer.PlayMeetWallEffect(true, pos, mMeetWallBrushTrace.ClipPlane.Normal);
        }
        else
        {
            mHostPlayer.PlayMeetWallEffect(false, Vector3.zero, Vector3.up);
        }
        return boundsCenter;
    }

    /// <summary>
    /// 闪步移动
    /// 按照目前的算法，我们假设能闪过去，则让玩家在下一个方向上做运动
    /// 否则停止在移动方向上的远离墙面的位置上
    /// maxDist是玩家期望闪动到目的地的最大距离
    /// 如果探测到落差值过大，也会停下来
    /// </summary>
    /// <param name="dstPos">目的地</param>
    /// <param name="touchDist">最后停在目标点多远处</param>
    /// <param name="newPos">新的位置</param>
    /// <returns></returns>
    public bool FlashMoveToPos(Vector3 dstPos, float touchDist, ref Vector3 newPos)
    {
        return false;
    }

    /// <summary>
    /// 闪步移动计算，朝着指定方向移动指定距离
    /// </summary>
    /// <param name="dir">方向</param>
    /// <param name="dist">移动距离</param>
    /// <param name="newPos">新的位置</param>
    /// <returns></returns>
    public bool FlashMoveOnDir( Vector3 dir, float dist, ref Vector3 newPos )
    {
        return false;
    }

    /// <summary>
    /// 移动时间堆栈控制（地面专用）
	/// 最终判断逻辑只检测位移，不再接管其他逻辑
    /// </summary>
    /// <param name="pos">玩家位置</param>
    /// <param name="pushdir">玩家推力方向</param>
    /// <param name="manual">是否主角移动操作</param>
    /// <param name="stop">是否停止操作</param>
    public void UpdateMoveStamp(Vector3 pos, Vector3 pushdir, bool manual, bool stop, bool pathmove = false,
        SPECIAL_MOVE spmove = SPECIAL_MOVE.SPECIAL_PM_NONE)
    {
        bool dirty = false;  //是否触发跳转同步
        bool jumpfall = false;
        UEHostPlayer.UEMoveInfo moveInfo = mHostPlayer.MoveInfo;

        // 跳跃请求
        if (moveInfo.TrigJump || stop)
        {
            dirty = true;
        }
        else if (mMoveStamp.jumpCnt > 0 && moveInfo.JumpCnt == 0)
        {
            jumpfall = true;
            dirty = true;
        }

        // 常规移动与跳跃检测分开(跳跃检测独立，玩家跳一半会导致间隔缩短)
        if (!dirty && mMoveStamp.coolTime > 0) return;

        // 常规玩家移动(绝对位置发送，因此不用怕服务器拒收响应)
        if (!dirty && mMoveTime >= mMoveCmdInter)
        {
            dirty = true;

			// 额外指令间隔(0.1s=>0.5s)
			mMoveCmdInter *= 2;
			UEMathUtil.ClampRoof<uint>(ref mMoveCmdInter, UEHostDef.MOVECMD_INTER_MAX);

        }

        ushort flags = 0;
        if (dirty)
        {
            // 保证服务器获得有效数据
            mMoveTime = (uint)Mathf.Max(5.0f, mMoveTime);

            mMoveStamp.pos = pos;
            mMoveStamp.faceDir = mHostPlayer.GetDir();
            mMoveStamp.pushDir = pushdir;
            mMoveStamp.jumpCnt = moveInfo.JumpCnt;

            // 0.5m / 500ms = 0.5m / 0.5s
            mMoveStamp.speed = UEMathUtil.MagnitudeH(LastSevPos - mMoveStamp.pos) / (mMoveTime * 0.001f);

            // 跳跃、主跳、落地、停止、是否寻路
            flags = (ushort)(moveInfo.TrigJump ? 1 : 0);
            flags |= (ushort)(jumpfall ? 4 : 0);
            flags |= (ushort)(mMoveStamp.jumpCnt > 0 ? 2 : 0);
            flags |= (ushort)(stop ? 32 : 0);
            flags |= (ushort)(pathmove ? 128 : 0);
            flags |= (ushort)(manual ? 1024 : 0);

            // 第一个包显式的指定下启动移动
            if (!stop && !StartMove)
            {
                flags |= 16;
                StartMove = true;
            }


            if (pathmove) UENetDef.MOVE_FLAG.SetSpecialMove(ref flags, spmove);
            UEC2SCmd.CmdPlayerMove(
              mMoveStamp.pos,
              mMoveStamp.faceDir,
              mMoveTime,
              mMoveStamp.speed,
              flags);

            // The next packet's speed is measured from this position.
            LastSevPos = mMoveStamp.pos;
        }

        if (dirty)
        {
			mMoveStamp.coolTime = 0;
            mMoveTime = 0;
        }

        // The reset runs after the stop packet is sent and returns the interval to
        // MOVECMD_INTER_INIT.
        if (stop)
        {
            ResetMove();
        }
    }

    /// <summary>
    /// 每次切换地图，直接禁用移动堆栈计算
    /// </summary>
	/// <param name="pos"></param>
	/// <param name="dir"></param>
    public void OnHostTransport(Vector3 pos, Vector3 dir)
	{
        // Setting both positions keeps the next Tick speed and the next sent speed from counting
        // the jump between maps; the interval and StartMove are left as they were.
        LastPos = pos;
        LastSevPos = pos;
        mMoveTime = 0;
        mMoveStamp.Reset();
	}

    /// <summary>
    /// 进入新地图即取消当前移动
    /// </summary>
    public void ResetMove()
    {
        StartMove = false;
        mMoveCmdInter = UEHostDef.MOVECMD_INTER_INIT;
        mMoveTime = 0;
        mBlockMove = Vector3.zero;
    }

    /// <summary>
    /// 给移动增加时间
    /// </summary>
    /// <param name="deltime"></param>
	public void AddMoveTime(uint deltime)
	{
		mMoveTime += deltime;
	}
	
	
}
