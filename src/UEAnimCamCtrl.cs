/*
 * Plays a queue of camera animations one after another and exposes the resulting camera position
 * and direction. PlayCamAnimation wraps each path name in a UECamAnimPlay and enqueues it. While
 * an item plays, Tick copies its pose into Pos and Dir, and once it stops, Tick starts the next
 * queued item. The cover dialog follows the ShowCoverDlg flag of the item now playing, and Reset
 * empties the queue and stops the current item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEAnimCamCtrl : UECameraCtrl
{
    /// <summary>
    /// Null between animations; CheckEndCamAni reports true exactly when it is null.
    /// </summary>
    private UECamAnimPlay mCurCameraAni;
    private Queue<UECamAnimPlay> mQueAnimation;

    public UEAnimCamCtrl()
    {
        CtrlType = CTRL_TYPE.ANIM;
        mQueAnimation = new Queue<UECamAnimPlay>();
    }

    public override bool Reset()
    {
        base.Reset();
        ShowCamCover(false);

        mQueAnimation.Clear();
        if (null != mCurCameraAni)
        {
            // Stop before Reset, because StopAnim needs the path name and relative object that
            // Reset clears.
            mCurCameraAni.StopAnim();
            mCurCameraAni.Reset();
            mCurCameraAni = null;
        }

        return true;
    }

    public override void Tick(UInt32 deltime)
    {
        GameObject maincam = BelraVexRoot.UECamera.CameraMain;
        if (null == maincam)
        {
            return;
        }

        if (null != mCurCameraAni)
        {
            if (mCurCameraAni.IsAnimPlaying())
            {
                Vector3 campos = Pos;
                Vector3 camdir = Dir;
                mCurCameraAni.GetCamPosDir(ref campos, ref camdir);
                SetPos(campos);
                SetDir(camdir);
                return;
            }

            // The finished item is dropped and the next one is dequeued in this same Tick; if the
            // queue is empty the field stays null and the manager switches back to the game
            // controller.
            mCurCameraAni = null;
            ShowCamCover(false);
        }

        if (mQueAnimation.Count > 0)
        {
            mCurCameraAni = mQueAnimation.Dequeue();
            mCurCameraAni.PlayAnim();
            ShowCamCover(mCurCameraAni.ShowCoverDlg);
        }
    }

    public bool CheckEndCamAni()
    {
        if (null == mCurCameraAni)
            return true;
        return false;
    }

    public bool HideElsePlayer()
    {
        return mCurCameraAni != null && mCurCameraAni.HideElsePlayer;
    }

    public void ShowCamCover(bool show)
    {
        if (show)
            UEGlobal.GetUIMan().OpenDialog<DlgCameraMove>(false);
        else
            UEGlobal.GetUIMan().CloseDialog<DlgCameraMove>();
    }

    public void PlayCamAnimation(List<string> lstAni, UEObject obj = null, bool reset = false, bool showcover = false, bool hideelse = false)
    {
        if (null == lstAni || lstAni.Count <= 0)
        {
            return;
        }

        // Without reset the new names are appended behind any animations still queued or playing.
        if (reset)
            Reset();

        for (int i = 0; i < lstAni.Count; ++i)
        {
            UECamAnimPlay cap = new UECamAnimPlay();
            cap.AnimPathName = lstAni[i];
            cap.RelativeObject = obj;
            cap.ShowCoverDlg = showcover;
            cap.HideElsePlayer = hideelse;
            mQueAnimation.Enqueue(cap);

            // 预加载资源
            BelraVexRoot.ResMgr.PreloadAsset(lstAni[i]);
        }

        // Seeds Pos and Dir from the main camera so the pose is valid until the first queued
        // animation starts driving it.
        GameObject maincam = BelraVexRoot.UECamera.CameraMain;
        if (null == maincam)
        {
            return;
        }

        // 需替换成摄像机原来的位置
        SetPos(maincam.transform.position);
        SetDir(maincam.transform.forward);
    }

    public void StopCurAnim()
    {
        if (null != mCurCameraAni)
            mCurCameraAni.StopAnim();
    }
}
