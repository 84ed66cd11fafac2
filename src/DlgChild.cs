/*
 * Gives child dialogs a lifecycle that their parent DlgPanel drives. Init binds the panel once.
 * ActiveShow asks UIManager whether the child may appear, then shows it, registers it through
 * Reject, and runs the one-shot OnInit and OnPostInit hooks around OnShow. Hide deactivates the
 * object and, if it was shown, runs OnHide and RecoverReject. SetLayer does nothing when the
 * camera layer already matches. Reset clears every flag so the object can be initialized again.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// 子类,Panel和View的直属类
/// </summary>
public class DlgChild : DlgBase
{
    public delegate void ChildCall(DlgChild child);
    public static ChildCall CallOnShow;

    protected bool mIsClosed = false;
    /// <summary>
    /// These guards make OnInit (through TryOnPreInit) and OnPostInit run once per init cycle.
    /// Reset and DlgPanel.RealClose clear them.
    /// </summary>
    protected bool mIsCalledOnPostInit = false;
    protected bool mIsCalledOnPreInit = false;
    protected DlgCamLayer mLayer;

    public void Init(DlgPanel parentPanel)
    {
        if (!mIsInited)
        {
            mIsInited = true;
            mParentPanel = parentPanel;
            mIsShow = false;
            mIsClosed = false;
        }
    }

    public bool IsPanel()
    {
        // DlgPanel.TryInit passes the panel itself as the parent, so this is true only for the
        // panel.
        return this == mParentPanel;
    }

    public virtual void OnCreate()
    {

    }

    public virtual void OnClose()
    {

    }

    public virtual void OnShow()
    {

    }

    public virtual void OnHide()
    {

    }

    public virtual void OnInit()
    {

    }

    public virtual void OnPostInit()
    {

    }

    public override void Hide()
    {
        // The object is deactivated even when it is already hidden. The hide hooks and the
        // UIManager release run only when the state changes from shown to hidden.
        ActiveObj(false);

        if (mIsShow)
        {
            mIsShow = false;
            OnHide();
            UIManager.Instance.RecoverReject(this);
        }
    }

    public override bool Show()
    {
        return ActiveShow(true);
    }


    public bool Recover()
    {
        // This takes the same path as Show, but with isActive false, so CanShow receives true as
        // its second argument.
        return ActiveShow(false);
    }

    public virtual bool ActiveShow(bool isActive)
    {
        // A child that is already shown returns true with no side effects.
        if (!mIsShow)
        {
            if (mParentPanel == null)
            {
                FindParentPanel();	//临时方案,理论上 UIManager在Show时会自动追溯上级Panel
            }

            // When UIManager refuses, the child is hidden but still gets its one-shot init hooks
            // and OnHide. It then returns false, and DlgPanel.ActiveShow stops there.
            if (!UIManager.Instance.CanShow(this, !isActive))
            {
                base.Hide();
                TryOnPreInit();
                TryOnPostInit();
                OnHide();
                return false;
            }

            if (UEPlatform.Platform.ShowLoadDebugLog)
            {
                UELogMan.LogMsg("ActiveShow dlg: " + FullName + " isActive:" + isActive, LoggerFile.LF_DEFAULT);
            }
            
            // Order matters here. The base show and Reject come first, OnInit runs before OnShow,
            // and OnPostInit runs after it, so the post hook sees a child that is already shown.
            base.Show();
            UIManager.Instance.Reject(this);
            TryOnPreInit();
            OnShow();
            TryOnPostInit();

            if (CallOnShow != null)
            {
                CallOnShow(this);
            }
        }

        return true;
    }

    public virtual void Close()
    {
        mIsClosed = true;
        OnClose();
    }

    public virtual bool IsClosed()
    {
        return mIsClosed;
    }

    public virtual void TryOnPostInit()
    {
        if (!mIsCalledOnPostInit)
        {
            mIsCalledOnPostInit = true;
            OnPostInit();
        }
    }

    public virtual void TryOnPreInit()
    {
        if (!mIsCalledOnPreInit)
        {
            mIsCalledOnPreInit = true;
            OnInit();
        }
    }

    public virtual void SetLayer(DlgCamLayer cameraDepth)
    {
        // IsSameLayer also checks the GameObject's actual layer. If mLayer matches but the object
        // sits on another layer, DlgRoot.SetViewByCamera still runs.
        if (!IsSameLayer(cameraDepth))
        {
            mLayer = cameraDepth;
            DlgRoot.SetViewByCamera(gameObject, mLayer);
        }
    }

    protected bool IsSameLayer(DlgCamLayer cameraDepth)
    {
        if (mLayer != cameraDepth)
        {
            return false;
        }

        return DlgRoot.IsLayerInCamLayer(GetObjLayer(), cameraDepth);
    }

    public DlgCamLayer GetLayer()
    {
        return mLayer;
    }

    public virtual void ResetLayer()
    {

    }

    public void SetTopLayer(bool isTop = true)
    {
        // The choice depends on whether UIManager reports a 3D dialog for the parent panel. For
        // example, SetTopLayer(false) gives UI_3D on a 3D panel and UI_2D otherwise.
        if (UIManager.Instance.Exist3DDialog(this.ParentPanel))
        {
            if (isTop)
            {
                SetLayer(DlgCamLayer.UI_3D_Top);
            }
            else
            {
                SetLayer(DlgCamLayer.UI_3D);
            }

            return;
        }

        if (isTop)
        {
            SetLayer(DlgCamLayer.UI_2D_Top);
        }
        else
        {
            SetLayer(DlgCamLayer.UI_2D);
        }
    }

    public bool IsTopLayer()
    {
        return mLayer == DlgCamLayer.UI_2D_Top || mLayer == DlgCamLayer.UI_3D_Top;
    }

    public virtual void OperateCall(string str)
    {

    }

    public virtual void Reset()
	{
        // Reset also drops the parent panel, so Init(parentPanel) must run again before the child
        // is shown.
        mIsClosed = false;
        mIsInited = false;
        mIsShow = false;
        mIsCalledOnPostInit = false;
        mIsCalledOnPreInit = false;
        mParentPanel = null;
    }
}

// 置顶层
public class DlgChild2DTop : DlgChild
{
    public override void OnShow()
    {
        base.OnShow();
        // The child is raised to UI_2D_Top on every show, after the base OnShow.
        SetLayer(DlgCamLayer.UI_2D_Top);
    }
}
