/*
 * Keeps a camera position and an orientation quaternion and moves either one immediately or by
 * linear interpolation over a period. SetDestDir and SetDestPos capture the current value as the
 * start and arm a counter. Each Tick advances both counters and blends toward the target until the
 * counter is full. Dir, Right and Up are all derived from the one quaternion.
 */
using System;
using UnityEngine;
using BelraVex;

public class AutoOrientType
{
    public const uint NONE = 0;
    public const uint PITCH = 1 << 0;
    public const uint YAW = 1 << 1;
    /// <summary>
    /// ALL sets every bit, so it also matches flags beyond PITCH and YAW.
    /// </summary>
    public const uint ALL = UInt32.MaxValue;
}

public class UECameraCtrl
{
    public enum CTRL_TYPE
    {
        INVALID = 0,
        LOGIN,
        GAME,
        ANIM,
        FREE
    }

    // 位置，方向
    public Vector3 Pos { get; private set; }
    /// <summary>
    /// Derived from mQuaternion; assignments are discarded, so SetDir is the way to change it.
    /// </summary>
    public Vector3 Dir
    {
        get
        {
            return mQuaternion * Vector3.forward;
        }
        set { }
    }

    // 右方：由方向，朝上方向决定
    public Vector3 Right
    {
        get
        {
            return mQuaternion * Vector3.right;
        }
        set { }
    }

    // 上方：由方向、朝右方向决定（而不是现有相机的朝上方向）
    public Vector3 Up
    {
        get
        {
            return mQuaternion * Vector3.up;
        }
        set { }
    }

    // 镜头类型
    public CTRL_TYPE CtrlType { get; protected set; }

    private Quaternion mQuaternion;

    // 朝向插值
    private Quaternion mQuatStart;
    private Quaternion mQuatEnd;
    private UECounter mCntRotate;
    private bool mRotate;

    // 位置插值
    private Vector3 mPosStart;
    private Vector3 mPosEnd;
    private UECounter mCntTrans;
    private bool mTrans;

    public UECameraCtrl()
    {
        CtrlType = CTRL_TYPE.INVALID;

        mCntRotate = new UECounter();
        mCntTrans = new UECounter();

        mQuaternion = Quaternion.identity;
    }

    public virtual bool Reset() { return true; }
    public virtual void Tick(UInt32 deltime)
    {
        // Counters advance every Tick even when no blend is active; SetDestDir and SetDestPos
        // reset them before use.
        mCntRotate.IncCounter(deltime);
        if (mRotate)
        {
            if (!mCntRotate.IsFull())
            {
                // Example: period 100 with counter 40 gives factor 0.4, so the result is 40% of
                // the way from start to end.
                float factor = (float)mCntRotate.counter / mCntRotate.period;
                mQuaternion = Quaternion.Lerp(mQuatStart, mQuatEnd, factor);
            }
            else
            {
                mQuaternion = mQuatEnd;
                mRotate = false;
            }
        }

        mCntTrans.IncCounter(deltime);
        if (mTrans)
        {
            if (!mCntTrans.IsFull())
            {
                float factor = (float)mCntTrans.counter / mCntTrans.period;
                Pos = Vector3.Lerp(mPosStart, mPosEnd, factor);
            }
            else
            {
                Pos = mPosEnd;
                mTrans = false;
            }
        }
    }

    public virtual void SetDestDir(Vector3 dir, UInt32 time = 100)
    {
        SetDestDir(dir, Vector3.up, time); // 上方向默认向上
    }

    public virtual void SetDestDir(Vector3 dir, Vector3 up, UInt32 time = 100)
    {
        mCntRotate.period = time;
        mCntRotate.Reset();
        // Starts from the current orientation, so retargeting mid-blend continues from the
        // intermediate rotation.
        mQuatStart = mQuaternion;
        mQuatEnd.SetLookRotation(dir, up);
        mRotate = true;
    }

    public virtual void SetDir(Vector3 dir)
    {
        SetDir(dir, Vector3.up); // 上方向默认向上
    }

    public virtual void SetDir(Vector3 dir, Vector3 up)
    {
        Quaternion quat = new Quaternion();
        quat.SetLookRotation(dir, up);
        // mRotate is not cleared, so a blend still running overwrites this orientation on the next
        // Tick.
        mQuaternion = quat;
    }

    public virtual void SetPos(Vector3 pos)
    {
        // Likewise an active SetDestPos blend overwrites Pos on the next Tick.
        Pos = pos;
    }

    public virtual void SetDestPos(Vector3 pos, UInt32 time = 100)
    {
        mCntTrans.period = time;
        mCntTrans.Reset();
        mPosStart = Pos;
        mPosEnd = pos;
        mTrans = true;
    }

    public float GetDegreePixcelRatioWidth()
    {
        // The full screen width maps to 360 degrees, e.g. 1920 px gives 0.1875 degrees per pixel;
        // the height maps to 180.
        return 360.0f / Screen.width;
    }

    public float GetDegreePixcelRatioHeight()
    {
        return 180.0f / Screen.height;
    }

    public float ClipYawDegree(float fYawDeg)
    {
        // Wraps into [0, 360]: -30 becomes 330 and 370 becomes 10; exactly 360 is kept.
        while (fYawDeg < 0)
        {
            fYawDeg += 360.0f;
        }

        while (fYawDeg > 360)
        {
            fYawDeg -= 360;
        }

        return fYawDeg;
    }

    private float ClipPitchDegree(ref float pitch)
    {
        pitch = Mathf.Clamp(pitch, -89.0f, 60f);
        return pitch;
    }

    public void Apply()
    {
        // Reapplies the pose through the virtual setters; SetDir rebuilds the quaternion with
        // world up, which drops any roll.
        SetPos(Pos);
        SetDir(Dir);
    }
}
