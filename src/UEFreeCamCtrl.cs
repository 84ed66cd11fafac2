/*
 * Moves a free-flying camera along its own axes on push messages and turns it by yaw and pitch on
 * rotation messages. Reset seeds yaw, pitch and position from the engine camera so control
 * continues from the current view. Rotation rebuilds the direction from the stored angles with no
 * roll.
 */
using System;
using UnityEngine;
using BelraVex;

//摄像机自由控制,局部摄像机，会覆盖镜头动画
public class UEFreeCamCtrl : UECameraCtrl
{
    //向前移动
    public const uint PUSH_FORWARD = 0x00000001;
    //向后移动
    public const uint PUSH_BACK = 0x00000002;
    //向左移动
    public const uint PUSH_LEFT = 0x00000004;
    //向右移动
    public const uint PUSH_RIGHT = 0x00000008;
    //向上移动
    public const uint PUSH_UP = 0x00000010;
    //向下移动
    public const uint PUSH_DOWN = 0x00000020;

    private const float CAM_MOVE_SPEED = 6;
    private float mYaw = 0;
    private float mPitch = 15f;

    public UEFreeCamCtrl()
    {
    }

    public override bool Reset()
    {
        UECamera camera = UEGlobal.GetCamera();
        if (null != camera)
        {
            // DeltaAngle maps the 0..360 Euler pitch into -180..180, e.g. 350 becomes -10.
            mPitch = Mathf.DeltaAngle(0f, camera.Camera.transform.eulerAngles.x);
            mYaw = camera.Camera.transform.eulerAngles.y;
            Quaternion quat = Quaternion.Euler(mPitch, mYaw, 0);
            SetDir(quat * Vector3.forward);
            SetPos(camera.Camera.transform.position);
        }
        return base.Reset();
    }

    public override void Tick(UInt32 deltime)
    {
        base.Tick(deltime);
    }

    public void OnCameraPush(UEMsg msg)
    {
        Vector3 curPos = Pos;
        // Fixed step per push message; e.g. TickTime 33 gives 0.198.
        float move = 0.001f * UEGlobal.GetGame().TickTime * CAM_MOVE_SPEED;

        uint filter = (uint)msg.param1;

        // Opposite flags in one message do not cancel: forward wins over back, left over right, up
        // over down.
        if ((filter & PUSH_FORWARD) != 0)
        {
            curPos = curPos + Dir * move;
        }
        else if ((filter & PUSH_BACK) != 0)
        {
            curPos = curPos - Dir * move;
        }

        if ((filter & PUSH_LEFT) != 0)
        {
            curPos = curPos - Right * move;
        }
        else if ((filter & PUSH_RIGHT) != 0)
        {
            curPos = curPos + Right * move;
        }

        if ((filter & PUSH_UP) != 0)
        {
            // Up is the camera's own up axis, not world up.
            curPos = curPos + Up * move;
        }
        else if ((filter & PUSH_DOWN) != 0)
        {
            curPos = curPos - Up * move;
        }

        SetPos(curPos);
    }

    public void OnCamRotate(UEMsg msg)
    {
        float cxDelta = msg.param1;
        float cyDelta = msg.param2;

        mYaw += cxDelta * GetDegreePixcelRatioWidth();
        mYaw = ClipYawDegree(mYaw);
        mPitch -= cyDelta * GetDegreePixcelRatioHeight();
        // Pitch stays within ±89 so the direction never reaches straight up or down, where the
        // look rotation degenerates. Example: 100 px of x at width 1920 turns yaw by 18.75
        // degrees.
        UEMathUtil.Clamp(ref mPitch, -89f, 89f);

        Quaternion quat = Quaternion.Euler(mPitch, mYaw, 0);
        SetDir(quat * Vector3.forward);
    }
}
