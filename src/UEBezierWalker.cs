/// <summary>
/// 贝塞尔曲线漫游者。
/// 负责运行过程中的路径跟踪计算。
/// </summary>
using UnityEngine;
using BelraVex;

/// <summary>
/// Tracks progress along a bound bezier in milliseconds. BindBezier resets state, StartWalk begins
/// motion, Tick advances TimeCnt and the current segment, and the getters read position, direction
/// and speed from that state.
/// </summary>
public class UEBezierWalker
{
	public uint BezierID { get; set; }
	protected UEScnDataBezier mBezier;
    public bool Forward { get; set; }
	public bool Loop { get; set; }
	public bool Walking { get; private set; }
	public bool Paused { get; private set; }
	public int TotalTime { get; private set; }
	public int TimeCnt { get; private set; }

	protected float mSpeed;
	protected int mCurSeg;
	/// <summary>
	/// Duration of the current segment in milliseconds, truncated from its SegTime in seconds.
	/// </summary>
	protected int mCurSegTime;
	/// <summary>
	/// Milliseconds of segments already passed in this lap, so TimeCnt minus this is the time spent
	/// inside the current segment.
	/// </summary>
	protected int mPasSegTime;
	/// <summary>
	/// Records whether a non-looping walk ended at the forward end; GetCurSegRatio reads it once
	/// the walker has stopped.
	/// </summary>
	protected bool mForwardStop;

	public UEBezierWalker()
	{
	}

	/// <summary>
	/// 计算一遍曲线的总时间。
	/// </summary>
	private void CalcTotalTime()
	{
		if (mBezier == null)
		{
			TotalTime = 0;
			return;
		}

		int segnum = mBezier.GetSegNum ();
		float totaltime = 0;
		for(int i = 0; i < segnum; ++i)
		{
			totaltime += mBezier.GetSegment (i).SegTime;
		}
		// SegTime is in seconds; for example, segments of 1.25 and 0.5 give 1750 ms.
		TotalTime = (int)(totaltime * 1000);
	}

	/// <summary>
	/// 绑定贝塞尔曲线。
	/// </summary>
	/// <param name="bezier">贝塞尔曲线。</param>
	public bool BindBezier(UEScnDataBezier bezier)
	{
		// Binding clears progress and leaves the walker stopped, so StartWalk must be called
		// before Tick moves anything.
		TimeCnt = 0;
		mCurSeg = 0;
		mPasSegTime = 0;
		mForwardStop = false;
		Walking = false;
		Paused = false;
		if (bezier == null)
		{
			BezierID = 0;
			mBezier = null;
			return true;
		}
		mBezier = bezier;
		BezierID = bezier.ID;
		CalcTotalTime ();
		return true;
	}

	/// <summary>
	/// 开始漫游。
	/// </summary>
	/// <param name="loop">是否循环。</param>
    public bool StartWalk(bool loop, bool forward)
    {
        if (mBezier == null || mBezier.GetSegNum() <= 0)
        {
            return false;
        }
		Loop = loop;
		Forward = forward;
		TimeCnt = 0;
        // A reverse walk begins at the last segment and steps toward index 0.
        mCurSeg = Forward ? 0 : mBezier.GetSegNum()-1;
		mCurSegTime = (int)(mBezier.GetSegment (mCurSeg).SegTime * 1000);
		mPasSegTime = 0;
		Walking = true;
		Paused = false;

		return true;
    }

	/// <summary>
	/// 暂停漫游。
	/// </summary>
	/// <param name="pause">是否暂停。</param>
	public void Pause(bool pause)
	{
		if (pause)
		{
			if (Walking)
			{
				Paused = true;
				Walking = false;
			}
		}
		else
		{
			if (Paused)
			{
				Paused = false;
				Walking = true;
			}
		}
	}

    /// <summary>
    /// 每帧执行，跟踪贝塞尔曲线。
    /// </summary>
    public bool Tick(uint deltime)
    {
		if (mBezier == null || !Walking)
		{
            return true;
		}

		int segnum = mBezier.GetSegNum ();
		if (segnum <= 0)
			return true;

		int deltatime = (int)deltime;
		// Whole laps are dropped before adding, e.g. TotalTime 1750 and a delta of 2000 add only
		// 250.
		deltatime %= TotalTime;
		TimeCnt += deltatime;
		if (Forward)
		{
			// A single large tick can cross several segment boundaries, so this loops until
			// TimeCnt falls inside the current segment.
			while (TimeCnt >= mPasSegTime + mCurSegTime)
			{
				if (mCurSeg+1 >= segnum)
				{
					if (Loop)
					{
						mCurSeg = 0;
						mPasSegTime = 0;
						// Wrapping removes one lap, e.g. TimeCnt 1800 with TotalTime 1750 resumes
						// at 50 in segment 0.
						TimeCnt -= TotalTime;
						if (TimeCnt < 0)
						{
							TimeCnt = 0;
						}
					}
					else
					{
						// Pins time to the end of the last segment so position reads stay at the
						// path end.
						TimeCnt = mPasSegTime + mCurSegTime;
                        Walking = false;
						mForwardStop = true;
						break;
					}
				}
				else
				{
					mCurSeg++;
					mPasSegTime += mCurSegTime;
				}
				UEBezierSeg seg = mBezier.GetSegment(mCurSeg);
				mCurSegTime = (int)(seg.SegTime * 1000);
			}
		}
		else
		{
			while (TimeCnt >= mPasSegTime + mCurSegTime)
			{
				if (mCurSeg - 1 < 0)
				{
					if (Loop)
					{
						mCurSeg = segnum - 1;
						mPasSegTime = 0;
						TimeCnt -= TotalTime;
						if (TimeCnt < 0)
						{
							TimeCnt = 0;
						}
					}
					else
					{
						TimeCnt = mPasSegTime + mCurSegTime;
						Walking = false;
						mForwardStop = false;
						break;
					}
				}
				else
				{
					mCurSeg--;
					// Even in reverse, passed time keeps growing from the walk start, so TimeCnt
					// minus mPasSegTime is still the time inside the current segment.
					mPasSegTime += mCurSegTime;
				}
				UEBezierSeg seg = mBezier.GetSegment(mCurSeg);
				mCurSegTime = (int)(seg.SegTime * 1000);
			}
		}

		return true;
    }

	public Vector3 GetPos()
	{
		if (mBezier == null || mBezier.GetSegNum() <= 0)
			return Vector3.zero;
		UEBezierSeg seg = mBezier.GetSegment(mCurSeg);
		if (seg == null)
			return Vector3.zero;
		// The position is found in three steps. First it takes the seconds spent inside the
		// segment. Next it finds the first sample not earlier than that time. Then it moves from
		// the previous sample along the chord between them by speed times t plus half of
		// acceleration times t squared.
		float passtime = 0.001f * (TimeCnt - mPasSegTime);
		for (int i = 0; i < seg.LstSamples.Count-1; ++i)
		{
			UEBezierSample ntsample = seg.LstSamples[i+1];
			if (passtime > ntsample.Time)
				continue;
			UEBezierSample csample = seg.LstSamples[i];
			float delttime = passtime - csample.Time;
			Vector3 dir = ntsample.Pos - csample.Pos;
			dir.Normalize();
			return csample.Pos + (csample.Speed * delttime + 0.5f * seg.Acceleration * delttime * delttime) * dir;
		}
		// When the time is past every sample, the segment tail position is returned.
		return seg.GetTailPos();
	}

	public Vector3 GetDir()
	{
		if (!Walking || mBezier == null || mBezier.GetSegNum() <= 0)
			return Vector3.forward;
		UEBezierSeg seg = mBezier.GetSegment(mCurSeg);
		if (seg == null)
			return Vector3.forward;
		// At exactly the start of a segment no sample interval applies yet, so the head point's
		// stored direction is used.
		if (TimeCnt - mPasSegTime == 0)
		{
			return seg.GetHeadPoint().Dir;
		}
		float passtime = 0.001f * (TimeCnt - mPasSegTime);
		for (int i = 0; i < seg.LstSamples.Count - 1; ++i)
		{
			UEBezierSample ntsample = seg.LstSamples[i + 1];
			if (passtime > ntsample.Time)
				continue;
			UEBezierSample csample = seg.LstSamples[i];
			Vector3 dir = ntsample.Pos - csample.Pos;
			dir.Normalize();
			return dir;
		}
		return seg.GetTailPoint().Dir;
	}

	public BelraVex.SPECIAL_MOVE GetSpecialMoveFlag(bool end = false)
	{
		if (mBezier == null || mBezier.GetSegNum() <= 0 || mBezier.GetPointNum() <= 0)
			return BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
		if (end)
		{
			// The path end depends on direction: the last point when walking forward, the first
			// point in reverse.
			int tailidx = Forward ? mBezier.GetPointNum() - 1 : 0;
			UEBezierPoint tail = mBezier.GetPoint(tailidx);
			if (tail == null)
				return BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
			return tail.MoveActFlag;
		}
		UEBezierSeg seg = mBezier.GetSegment(mCurSeg);
		if (seg == null)
			return BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
		return seg.GetHeadPoint().MoveActFlag;
	}

	protected float GetCurSegRatio(out int segidx)
	{
		if (mBezier == null || mBezier.GetPointNum() <= 0)
		{
			segidx = -1;
			return 0;
		}
		int targetidx = -1;
		float ratio = 0;
		float ds = 0;
		float passdis = 0;
		// A paused walker still reports its ratio within the current segment. In reverse, ds is
		// the time left in the segment. Distance comes from head speed and acceleration, and is
		// divided by segment length and clamped to 0..1.
		if (Walking || Paused)
		{
			if (Forward)
				ds = (TimeCnt - mPasSegTime) * 0.001f;
			else
				ds = (mCurSegTime - (TimeCnt - mPasSegTime)) * 0.001f;
			UEBezierSeg seg = mBezier.GetSegment(mCurSeg);
			if (seg == null)
			{
				segidx = -1;
				return 0;
			}
			passdis = seg.GetHeadSpeed() * ds + 0.5f * seg.Acceleration * ds * ds;
			ratio = passdis / seg.Length;
			UEMathUtil.Clamp(ref ratio, 0, 1);
			targetidx = mCurSeg;
		}
		else
		{
			// Once stopped, this reports the end of the path that was reached.
			if (mForwardStop)
			{
				ratio = 1;
				targetidx = mBezier.GetSegNum() - 1;
			}
			else
			{
				ratio = 0;
				targetidx = 0;
			}
		}

		segidx = targetidx;
		return ratio;
	}

    public Vector3 GetMoveDir()
    {
        if (!Walking || mBezier == null || mBezier.GetSegNum() <= 0)
            return Vector3.forward;

        // Uses the same sample lookup as GetDir but has no head-point case and returns
        // Vector3.forward when past all samples.
        float dt = (TimeCnt - mPasSegTime) * 0.001f;
        UEBezierSeg seg = mBezier.GetSegment(mCurSeg);
        if (seg == null || seg.LstSamples.Count <= 0)
            return Vector3.forward;

		for(int i = 0; i < seg.LstSamples.Count-1; ++i)
        {
            int curidx = i;
            UEBezierSample sample = seg.LstSamples[curidx];
            UEBezierSample ntsample = seg.LstSamples[curidx + 1];
            if (dt > ntsample.Time)
                continue;
            float delt = dt - sample.Time;
            Vector3 dir = ntsample.Pos - sample.Pos;
            dir.Normalize();
            return dir;
        }

        return Vector3.forward;
    }

    public bool GetMoveDirSpeed(out Vector3 dir, out float curspd, out float deltaspd)
    {
        if (!Walking || mBezier == null || mBezier.GetSegNum() <= 0)
        {
            dir = Vector3.forward;
            curspd = 0;
            deltaspd = 0;
            return false;
        }

        float dt = (TimeCnt - mPasSegTime) * 0.001f;
        UEBezierSeg seg = mBezier.GetSegment(mCurSeg);
        if (seg == null || seg.LstSamples.Count <= 0)
        {
            dir = Vector3.forward;
            curspd = 0;
            deltaspd = 0;
            return false;
        }

        for (int i = 0; i < seg.LstSamples.Count - 1; ++i)
        {
            int curidx = i;
            UEBezierSample sample = seg.LstSamples[curidx];
            UEBezierSample ntsample = seg.LstSamples[curidx + 1];
            if (dt > ntsample.Time)
                continue;
            float delt = dt - sample.Time;
            dir = ntsample.Pos - sample.Pos;
            dir.Normalize();
            // deltaspd is the speed change across the bracketing sample pair, while curspd
            // extrapolates from the earlier sample using the segment acceleration.
            deltaspd = ntsample.Speed - sample.Speed;
            curspd = sample.Speed + seg.Acceleration * delt;
            return true;
        }

        dir = Vector3.forward;
        curspd = 0;
        deltaspd = 0;
        return false;
    }
};
