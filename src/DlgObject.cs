/*
 * Base behaviour for dialog UI objects: it shows or hides its GameObject, runs a per-frame Tick
 * while its parent DlgPanel is visible, and applies gray, highlight and enable states to the
 * UIWidgets beneath it. The parent panel is looked up once in Start or on first read of
 * ParentPanel and then cached. SetGray, SetHighlight and GetWidgetMaxDepth share one widget array
 * that is gathered on first use and never refreshed, so widgets added afterwards are not affected.
 * Subclasses call base.Awake() and base.Start() so the panel lookup still happens.
 */
using UnityEngine;

/// <summary>
/// dialog中每个ui对象等的父类,都继承于这个类
/// 子类需调用base.Awake(), base.Start()
/// </summary>
public class DlgObject : MonoBehaviour
{
    /// <summary>
    /// Widgets listed here are skipped by both SetGray and SetHighlight.
    /// </summary>
    public UIWidget[] NoGrayWidgets;
	protected  UIWidget[] mWidgets;
    protected bool mIsGray = false;
    protected bool mIsHighlight = false;
    protected DlgPanel mParentPanel;
    protected bool mIsAlwaysTick = false;
    protected bool mEnable = true;

    /// <summary>
    /// Finds and caches the panel on first read if Start has not already found it.
    /// </summary>
    public DlgPanel ParentPanel
    {
        get
        {
            if (null == mParentPanel)
            {
                FindParentPanel();
            }
            return mParentPanel;
        }
    }

    public virtual string ObjName
    {
        get
        {
            if (null != gameObject)
            {
                return gameObject.name;
            }
            return null;
        }
    }

    public string FullName
    {
        get
        {
            if (null != gameObject)
            {
                return UEUITools.GetHierarchy(gameObject);
            }
            return null;
        }
    }
    protected virtual void Awake()
    {
        
    }
    
    /// <summary>
    /// NGUI开始.
    /// </summary>
    protected virtual void Start()
	{
        if (null == mParentPanel)
        {
            FindParentPanel();
        }
	}
    /// <summary>
    /// 设置是否显示
    /// </summary>
    public void Show(bool isShow)
    {
        // The bool returned by Show() is discarded here.
        if (isShow)
            Show();
        else
            Hide();
    }
    /// <summary>
    /// 显示
    /// </summary>
    public virtual bool Show()
    {
        ActiveObj(true);
        return true;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public virtual void Hide()
    {
        ActiveObj(false);
    }

    protected virtual void ActiveObj(bool isActive)
    {
        SetGameObjectActive(isActive);
    }
    /// <summary>
    /// 设置ui的显示状态
    /// </summary>
    protected void SetGameObjectActive(bool isActive)
    {
        // SetActive is called only when activeSelf differs from the requested state.
        if ((null != gameObject) && (gameObject.activeSelf != isActive))
        {
            gameObject.SetActive(isActive);
        }
    }

    public virtual bool IsShow()
    {
        if (null != gameObject)
        {
            return gameObject.activeSelf;
        }
        return false;
    }

    void Update()
    {
        // Update reads the field, not ParentPanel, so when no panel was found Tick runs every
        // frame; with a panel found, Tick runs only while it shows, unless mIsAlwaysTick is set.
        if (mIsAlwaysTick || (null == mParentPanel) || mParentPanel.IsShow())
        {
            Tick();
        }
    }


    protected bool IsParentPanelShow()
    {
        return (null != mParentPanel) && mParentPanel.IsShow();
    }

    protected virtual void Tick()
    {

    }

    protected virtual void OnEnable()
    {

    }
    protected virtual void OnDisable()
    {

    }

    protected virtual void OnDestroy()
    {

    }

    protected virtual void OnApplicationFocus(bool focus)
    {

    }

    public virtual bool IsShowInHierarchy()
    {
        if (null == gameObject)
        {
            return false;
        }
        return gameObject.activeInHierarchy;
    }

    public void SetGray(bool isGray)
    {
        // A repeated call with the same state returns early and touches no widgets.
        if (mIsGray == isGray)
        {
            return;
        }
        mIsGray = isGray;
        if (mWidgets == null)
        {
            mWidgets = UEMonoTools.GetComponentsInChildren<UIWidget>(this.gameObject, true, true);
        }
        if (null != mWidgets)
        {
            for (int i = 0; i < mWidgets.Length; i++)
            {
                // IsSubclassOf is false for the type itself, so a widget whose runtime type is
                // exactly UIWidget is not grayed, only derived types are.
                if ((null != mWidgets[i]) && (!NoGrayContains(mWidgets[i])) && mWidgets[i].GetType().IsSubclassOf(typeof(UIWidget)))
                {
                    mWidgets[i].SetGray(isGray);
                }
            }
        }
    }
    public void SetHighlight(bool isHighlight)
    {
        if (mIsHighlight == isHighlight)
        {
            return;
        }
        mIsHighlight = isHighlight;
        if (mWidgets == null)
        {
            mWidgets = UEMonoTools.GetComponentsInChildren<UIWidget>(this.gameObject, true, true);
        }
        if ((null != mWidgets) && (mWidgets.Length > 0))
        {
            for (int i = 0; i < mWidgets.Length; i++)
            {
                // Unlike SetGray, there is no subclass check here, so plain UIWidget instances are
                // highlighted too.
                if ((null != mWidgets[i]) && (!NoGrayContains(mWidgets[i])))
                {
                    mWidgets[i].SetHighlight(isHighlight);
                }
            }
        }
    }
    public bool IsHighlight()
    {
        return mIsHighlight;
    }
    /// <summary>
    /// Linear scan comparing each entry with ==; a null NoGrayWidgets array means nothing is
    /// excluded.
    /// </summary>
    public bool NoGrayContains(UIWidget widget)
    {
        if (NoGrayWidgets == null)
        {
            return false;
        }
        for (int i = 0; i < NoGrayWidgets.Length; i++)
        {
            if (NoGrayWidgets[i] == widget)
            {
                return true;
            }
        }
        return false;
    }
    public virtual void SetEnable(bool isEnable, bool setGray = true)
    {
        // mEnable changes only when the object has a collider, so SetEnable(false) without one
        // leaves IsEnable() true while still graying the widgets.
        if (null != gameObject.collider)
        {
            gameObject.collider.enabled = isEnable;
            mEnable = isEnable;
        }
        if (setGray)
        {
            // Gray tracks the inverse of enable: disabling grays, enabling ungrays.
            SetGray(!isEnable);
        }
    }

    public virtual bool IsEnable()
    {
        return mEnable;
    }

    public void Destroy()
    {
        if (null != gameObject)
        {
            UEMonoTools.Destroy(gameObject, false);
        }
    }
    public bool IsGray()
    {
        return mIsGray;
    }
    /// <summary>
    /// 获取obj中最大 UIDepth
    /// </summary>
    /// <returns></returns>
    public int GetWidgetMaxDepth()
    {
        if (mWidgets == null)
        {
            mWidgets = UEMonoTools.GetComponentsInChildren<UIWidget>(this.gameObject, true, true);
        }
        // -1 is returned only when the widget array could not be gathered.
        if (mWidgets == null)
        {
            return -1;
        }
        // Starting at 0 means negative depths never win: depths -3 and 5 give 5, a lone -3 gives
        // 0, and an empty array also gives 0.
        int depth = 0;
        for (int i = 0; i < mWidgets.Length; i++)
        {
            if (mWidgets[i] != null)
            {
                if (mWidgets[i].depth > depth)
                {
                    depth = mWidgets[i].depth;
                }
            }
        }
        return depth;
    }

    protected void FindParentPanel()
    {
        if (null == mParentPanel)
        {
            mParentPanel = UEMonoTools.FindInParents<DlgPanel>(gameObject, true);
        }
    }
    protected int GetObjLayer()
    {
        if (null != gameObject)
        {
            return gameObject.layer;
        }
        // -1 marks a missing GameObject, since real layers are never negative.
        return -1;
    }
}
