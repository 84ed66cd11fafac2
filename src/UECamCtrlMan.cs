/*
 * Owns one instance of each camera controller, selects which one is current, and copies the
 * current one's Pos and Dir onto the main camera transform every Tick. Which controllers tick
 * depends on the client state, not on which is current, so in game the game and animation
 * controllers update side by side. Camera messages go to the game or free controller, rotation and
 * zoom only while the joystick dialog is shown. Switching away from the animation or login
 * controller cleans it up, and Tick switches back to the game controller once the animation
 * controller runs dry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UECamCtrlMan
{
    /// <summary>
    /// The camera messages ProcessMessage handles; the values are UEMsgType's.
    /// </summary>
    public enum ID
    {
        MSG_CAMERA_ROTATE = UEMsgType.MSG_CAM_ROTATE,
        MSG_CAMERA_ZOOMING = UEMsgType.MSG_CAM_ZOOMING,
        MSG_CAMERA_QUICK_RECOVER = UEMsgType.MSG_CAM_QUICKRECOVER,
        MSG_CAMERA_PUSH = UEMsgType.MSG_CAM_PUSH,
    }

    // 当前镜头
    private UECameraCtrl mCurCamCtrl;
    // 镜头集合
    private UEGameCamCtrl mGameCamCtrl;
    private UEAnimCamCtrl mAnimCamCtrl;
    private UELoginCamCtrl mLoginCamCtrl;
    private UEFreeCamCtrl mFreeCamCtrl;

    /// <summary>
    /// Cached once in the constructor; if the main camera is absent then, ApplyCamTrans never moves
    /// the camera for this instance.
    /// </summary>
    private Transform mMainCamTrans;

    public UECamCtrlMan()
    {
        // Stays null until SetCurCamCtrl is first called; while null, Tick applies nothing to the
        // main camera.
        mCurCamCtrl = null;

        mGameCamCtrl = new UEGameCamCtrl();
        mAnimCamCtrl = new UEAnimCamCtrl();
        mLoginCamCtrl = new UELoginCamCtrl();
        mFreeCamCtrl = new UEFreeCamCtrl();

        if (null != BelraVexRoot.UECamera.CameraMain)
        {
            mMainCamTrans = BelraVexRoot.UECamera.CameraMain.transform;
        }
        else
        {
            UELogMan.LogError("main camera doesn't have a parent!", LoggerFile.LF_DEFAULT);
        }
    }
    
    public UECameraCtrl GetCurCamera()
    {
        return mCurCamCtrl;
    }

    public UEGameCamCtrl GetCurCtrlAsGame()
    {
        // Each GetCurCtrlAs method returns its controller only while it is current, so callers can
        // use a null check as a type test.
        return (mCurCamCtrl == mGameCamCtrl) ? (mGameCamCtrl) : (null);
    }

    public UEAnimCamCtrl GetCurCtrlAsAnim()
    {
        return (mCurCamCtrl == mAnimCamCtrl) ? (mAnimCamCtrl) : (null);
    }

    public UELoginCamCtrl GetCurCtrlAsLogin()
    {
        return (mCurCamCtrl == mLoginCamCtrl) ? (mLoginCamCtrl) : (null);
    }

    public UEFreeCamCtrl GetCurCtrlAsFree()
    {
        return (mCurCamCtrl == mFreeCamCtrl) ? (mFreeCamCtrl) : (null);
    }

    public UEGameCamCtrl GetGameCamCtrl()
    {
        return mGameCamCtrl;
    }
    
    public bool ShouldHideElsePlayer()
    {
        if (null == GetCurCtrlAsAnim())
            return false;
        return mAnimCamCtrl.HideElsePlayer();
    }

    public bool Tick(UInt32 deltime)
    {
        // The free controller is not ticked here, so this method does not advance its base
        // interpolation.
        if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMEGAME)
        {
            if (null != mGameCamCtrl)
                mGameCamCtrl.Tick(deltime);
            if (null != mAnimCamCtrl)
                mAnimCamCtrl.Tick(deltime);
        }
        else if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMELOGIN)
        {
            if (null != mLoginCamCtrl)
                mLoginCamCtrl.Tick(deltime);
        }

        if (null != mCurCamCtrl)
            ApplyCamTrans(mCurCamCtrl.Pos, mCurCamCtrl.Dir);

        // 动画播放完了自动回到游戏中
        if (mCurCamCtrl == mAnimCamCtrl)
        {
            // In game state the animation controller ticked above has already dequeued its next
            // item, so this fires only when its queue is empty. Outside game state it is not
            // ticked, so the switch on the first Tick drops any queued animations.
            if (mAnimCamCtrl.CheckEndCamAni())
            {
                SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.GAME);
            }
        }

        return true;
    }

    public void SetCurCamCtrl(UECameraCtrl.CTRL_TYPE type, bool isReset = false)
    {
        UECameraCtrl newCam = null;
        switch (type)
        {
            case UECameraCtrl.CTRL_TYPE.GAME:
                newCam = mGameCamCtrl;
                break;
            case UECameraCtrl.CTRL_TYPE.ANIM:
                newCam = mAnimCamCtrl;
                break;
            case UECameraCtrl.CTRL_TYPE.LOGIN:
                newCam = mLoginCamCtrl;
                break;
            case UECameraCtrl.CTRL_TYPE.FREE:
                newCam = mFreeCamCtrl;
                break;
            // An unknown type leaves newCam null, which clears the current controller.
            default:
                break;

        }

        // Selecting the controller that is already current runs no cleanup; only isReset resets
        // it.
        if (mCurCamCtrl != newCam)
        {
            // 重置原来的镜头
            if (null != mCurCamCtrl)
            {
                if (mCurCamCtrl == mLoginCamCtrl)
                {
                    mLoginCamCtrl.EndCurWatch();
                }
                else if (mCurCamCtrl == mAnimCamCtrl)
                {
                    // Leaving the animation controller clears its queue, stops the playing item
                    // and closes the cover dialog.
                    mAnimCamCtrl.Reset();
                }
            }

            mCurCamCtrl = newCam;
        }

        if (isReset == true)
        {
            if (null != mCurCamCtrl)
                mCurCamCtrl.Reset();
        }
    }

    public bool ProcessMessage(UEMsg msg)
    {
        // Unknown ids are ignored; the result is true in every case.
        switch (msg.id)
        {
            case (int)ID.MSG_CAMERA_ROTATE:
                {
                    OnMsgRotate(msg);
                }
                break;
            case (int)ID.MSG_CAMERA_ZOOMING:
                {
                    OnMsgZooming(msg);
                }
                break;
            case (int)ID.MSG_CAMERA_QUICK_RECOVER:
                {
                    OnMsgQuickRecover(msg);
                }
                break;
            case (int)ID.MSG_CAMERA_PUSH:
                {
                    OnMsgCamerePush(msg);
                }
                break;
            default:
                break;
        }
        return true;
    }

    public void PlayCamAnimation(List<string> lstani, UEObject obj = null, bool reset = false, bool showcover = false, bool hideelse = false)
    {
        SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.ANIM);
        // Never null here, since ANIM maps to mAnimCamCtrl. If the animation controller was
        // already current it is not reset, so the list is queued after the existing ones unless
        // reset is set.
        UEAnimCamCtrl animcam = this.GetCurCtrlAsAnim();
        if (null != animcam)
        {
            animcam.PlayCamAnimation(lstani, obj, reset, showcover, hideelse);
        }
    }

    public void StopCamAnimation()
    {
        UEAnimCamCtrl animcam = GetCurCtrlAsAnim();
        if (null != animcam)
            animcam.Reset();
    }

    private void OnMsgRotate(UEMsg msg)
    {
        DlgJoystick dlg = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        // Rotation and zoom are ignored unless the joystick dialog exists and is shown.
        if ((null == dlg) || !dlg.IsShow())
        {
            return;
        }

        if (null != GetCurCtrlAsGame())
        {
            mGameCamCtrl.OnCamRotate(msg);
        }
        else if (null != GetCurCtrlAsFree())
        {
            mFreeCamCtrl.OnCamRotate(msg);
        }
    }

    private void OnMsgZooming(UEMsg msg)
    {
        DlgJoystick dlg = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        if ((null == dlg) || !dlg.IsShow())
        {
            return;
        }

        if (null == GetCurCtrlAsGame())
        {
            return;
        }

        mGameCamCtrl.OnCamZooming(msg);
    }

    private void OnMsgQuickRecover(UEMsg msg)
    {
        // Handled whatever controller is current; any nonzero param counts as true.
        mGameCamCtrl.OnQuickRecover(msg.param1 != 0, msg.param2 != 0);
    }

    private void OnMsgCamerePush(UEMsg msg)
    {
        // Also applied whatever controller is current, so a push moves the free controller's Pos
        // even while another one drives the camera.
        mFreeCamCtrl.OnCameraPush(msg);
    }

    
    private void ApplyCamTrans(Vector3 pos, Vector3 dir)
    {
        if (null != mMainCamTrans)
        {
            mMainCamTrans.position = pos;
            mMainCamTrans.forward = dir;

            // The main transform has just been placed; with shake on, the Camera transform is
            // traced from there toward its own position and moved to the hit point.
            if (null != BelraVexRoot.UECamera.ShakeComp && BelraVexRoot.UECamera.ShakeComp.Enable)
            {
                //设置摄像机碰撞，防止隔墙抖动。
                Vector3 start = mMainCamTrans.position;
                Vector3 hitPoint = BelraVex.BelraVexRoot.UECamera.Camera.transform.position;
                float pointDis = 1f;
                UECollision.CameraTrace(start, hitPoint - start, ref hitPoint, ref pointDis);
                BelraVex.BelraVexRoot.UECamera.Camera.transform.position = hitPoint;
            }

        }
    }
    public void OnJumpToInstance()
    {
        // Goes through the global manager rather than this instance. The animation is stopped
        // first, then the game controller is made current and reset, so play resumes from its
        // reset state.
        UEGlobal.GetCamCtrlMan().StopCamAnimation();
        UEGlobal.GetCamCtrlMan().SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.GAME);
        UEGlobal.GetCamCtrlMan().GetGameCamCtrl().Reset();
    }
}
