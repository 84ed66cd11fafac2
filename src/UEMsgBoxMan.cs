/*
 * Singleton that queues message-box requests and shows them through DlgMsgBoxManager. Each Tick
 * call shows at most one box, unless a request asks to be shown immediately. PopupMsgBox packs its
 * arguments into a UEMsgBoxParam, and ShowDlgMsgBox unpacks them into the dialog call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UEMsgBoxMan
{
    #region Static
    /// <summary>
    /// Created on first access to Instance; the private constructor prevents other instances.
    /// </summary>
    static UEMsgBoxMan msInstance;
    public static UEMsgBoxMan Instance
    {
        get 
        {
            if (msInstance == null)
            {
                msInstance = new UEMsgBoxMan();
            }
            return msInstance; 
        }
    }
    #endregion

    /// <summary>
    /// First-in first-out requests waiting for Tick, so boxes appear in the order they were
    /// requested.
    /// </summary>
    Queue<UEMsgBoxParam> mParams;

    public class UEMsgBoxParam
    {
        public DlgMsgBox.MB_STYLE type;
        public string text;
        public string tittle;
        public DlgMsgBox.DelegateMsgBox msgBoxCallBack;
        public object info1;
        public object info2;
        public object info3;
        public bool btnPosChange;
        /// <summary>
        /// When true, the shown box is raised to the Toppest depth.
        /// </summary>
        public bool isTopest;
    }

    private UEMsgBoxMan() 
    {
        mParams = new Queue<UEMsgBoxParam>();
    }

    public void PopupMsgBox(DlgMsgBox.MB_STYLE type, string text, string tittle,
        DlgMsgBox.DelegateMsgBox msgBoxCallBack = null, object info1 = null, object info2 = null, object info3 = null, bool btnPosChange = false, bool isTopest = false, bool showImmediately = false)
    {
        UEMsgBoxParam temParam = new UEMsgBoxParam();
        temParam.type = type;
        temParam.text = text;
        temParam.tittle = tittle;
        temParam.msgBoxCallBack = msgBoxCallBack;
        temParam.info1 = info1;
        temParam.info2 = info2;
        temParam.info3 = info3;
        temParam.btnPosChange = btnPosChange;
        temParam.isTopest = isTopest;
        // showImmediately bypasses the queue, so such a box can appear ahead of earlier queued
        // ones.
        if (showImmediately)
        {
            ShowDlgMsgBox(temParam);
            return;
        }

        if (mParams != null)
        {
            mParams.Enqueue(temParam);
        }
    }

    /// <summary>
    /// Shows one queued box per call regardless of elapsed time, so three queued requests take
    /// three calls.
    /// </summary>
    public void Tick(float deltime)
    {
        if (mParams != null && mParams.Count > 0)
        {
            ShowDlgMsgBox(mParams.Dequeue());
        }
    }

    private void ShowDlgMsgBox(UEMsgBoxParam param)
    {
        if (param != null)
        {
            DlgMsgBoxManager dlg = UEGlobal.GetUIMan().OpenDialog<DlgMsgBoxManager>(false);
            // Argument order differs from UEMsgBoxParam: btnPosChange goes before the three info
            // objects.
            DlgMsgBox msgBox = dlg.PopupMsgBox(param.type, param.text, param.tittle, param.msgBoxCallBack, param.btnPosChange, param.info1, param.info2, param.info3);
            if (param.isTopest && msgBox != null)
            {
                msgBox.ChangeDepth(UIDepthType.Toppest);
            }
        }
    }
}
