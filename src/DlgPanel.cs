/*
 * Top-level dialog that owns its DlgChild components and drives them through create, show, hide
 * and close. CreateInstance loads the prefab through DlgRoot and calls Create. Create localizes,
 * caches sub-panels, anchors, children and default tweens, then resets state and layer. ActiveShow
 * initializes and shows the panel and cascades to visible children. With default tweens,
 * mShowState moves through PlayOpen to Show, and Hide or Close go through PlayHide. There,
 * TweenOnFinish or the Tick timeout ends in RealHide or RealClose. Focus toggles the optional
 * background, and touches outside the panel can close it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一级窗口
/// </summary>
public class DlgPanel : DlgChild
{
    /// <summary>
    /// MaxHideTime bounds the hide tween in seconds: Tick forces TweenOnFinish once mCurHideTime
    /// reaches it. A value of zero or less turns the limit off.
    /// </summary>
    [Serializable]
    public class DefaultTweenSetting
    {
        public bool PlayWhenHide;
        public bool EnableDefaultTween = true;
        public bool PlayWhenShow = true;
        public float MaxHideTime = 0.45f;
        public bool ActiveHideTimeLimit()
        {
            return MaxHideTime > 0;
        }
    }
    /// <summary>
    /// 按钮，返回
    /// </summary>
    public DlgButton BackButton;
    /// <summary>
    /// 按钮，关闭全部
    /// </summary>
    public DlgButton CloseButton;
    /// <summary>
    /// 是否可以点外面自动关闭的窗口会自动加背景图
    /// </summary>
    public bool _withBackground = false;
    /// <summary>
    /// panel的深度，
    /// </summary>
    public UIDepthType PanelDepth;
    /// <summary>
    /// 是否响应外部区域点击
    /// <para>（针对手机界面不是全屏的情况，以及新手点击其他区域将会重置等情况）</para>
    /// </summary>
    public bool _outerAreaEvent = false;
    /// <summary>
    /// 响应外部事件区域里的排除区域
    /// <para>可以是触发外部事件里的某按钮，或者某区域等等</para>
    /// </summary>
    public UIRect[] _exceptRects;
    /// <summary>
    /// 点击其他区域时，是否忽略界面是否处于聚焦状态
    /// <para>如果忽略聚焦，则将会始终处于监听状态</para>
    /// </summary>
    public bool IgnoreFucus = false;
    /// <summary>
    /// 碰撞体是否进行排除
    /// </summary>
    public bool _exceptCollider = true;
    /// <summary>
    /// 展示页面的时候，是否修改ChangeLayer
    /// </summary>
    public bool ChangeLayerOnShow = true;
    /// <summary>
    /// 隐藏界面的时候，是否修改ChangeLayer
    /// </summary>
    public bool ChangeLayerOnHide = true;

    /// <summary>
    /// 是否真实关闭，用于设置界面，true，真实关闭界面，false，只是隐藏
    /// </summary>
    public bool IsRealClose = true;
    /// <summary>
    /// 是否真实隐藏，true，真实隐藏界面，false，只是标记为隐藏
    /// </summary>
    public bool IsRealHide = true;

    /// <summary>
    /// 不要关闭界面的时候，选择关闭禁用界面
    /// </summary>
    public bool IsDisableIfDontClose = true;

    /// <summary>
    /// 默认动画设置选项
    /// </summary>
    public DefaultTweenSetting TweenSetting;

    /// <summary>
    /// Holds the group-0 tweens found under the panel at creation. WithDefaultAnim requires this
    /// list to be non-empty and EnableDefaultTween to be set.
    /// </summary>
    protected List<UITweener> mDefaultTweens;

    /// <summary>
    /// None after Reset, PlayOpen or PlayHide while default tweens run, then Show, Hide or Close.
    /// </summary>
    protected UIShowState mShowState = UIShowState.None;

    protected List<DlgChild> mDlgs;
    protected DlgBackground mBackground = null;
    /// <summary>
    /// Other panels whose backgrounds this panel hid when it gained focus, so losing focus can show
    /// exactly those again.
    /// </summary>
    protected List<DlgPanel> mHandledBgPanels = null;
    /// <summary>
    /// Set when Close has to wait for the hide tween. TweenOnFinish then closes instead of hiding,
    /// and IsClosed already reports true meanwhile.
    /// </summary>
    protected bool mWaitToClose = false;
    /// <summary>
    /// Seconds spent in PlayHide. RealHide and Reset set it back to zero.
    /// </summary>
    protected float mCurHideTime = 0f;

    private List<UIPanel> mUIPanels;
    private List<UIAnchor> mUIAnchors;
    private DlgLocalize mLocalize = null;
    private UIPanel mPanel;
    /// <summary>
    /// The first OnShow after Create or Reset skips the forced layer change, because TryOnPreInit
    /// has just done it on that show.
    /// </summary>
    private bool mIsFirstShow = true;
    private bool mIsOnFocus = false;

    #region Create
    public static DlgPanel CreateInstance(string panelName)
    {
        DlgPanel instance = null;
        // The component type comes from DlgPanelMapping by name. The prefab folder is chosen by
        // device type below.
        Type type = DlgPanelMapping.GetTypeByName(panelName);

        instance = CreateInstance(type, panelName);

        return instance;
    }

    private static DlgPanel CreateInstance(Type type, string panelName)
    {
        bool hasAdaptor = false;
        if (UIManager.Instance.GetAdapter() != null)
        {
            hasAdaptor = UIManager.Instance.GetAdapter().IsPhone();
        }
        DlgPanel instance = null;

        // On phones the phone prefab is tried first with logging off, so a missing phone variant
        // falls back to the pad prefab without an error. Other devices load only the pad prefab.
        if (hasAdaptor)
        {
            instance = CreateInstance(type, "Interface&Dialog&Phone&", panelName, true, false);
            if (instance == null)
            {
                instance = CreateInstance(type, "Interface&Dialog&Pad&", panelName);
            }
        }
        else
        {
            instance = CreateInstance(type, "Interface&Dialog&Pad&", panelName);
        }

        return instance;
    }

    public static T CreateFromResource<T>(string panelPath) where T : DlgPanel
    {
        // Splits at the last slash. For example, "UI/Shop/ShopPanel" gives the name ShopPanel and
        // the root "UI/Shop/". It loads with fromBundle false and with logging on.
        string panelName;
        string panelPathRoot;
        if (panelPath.Contains("/"))
        {
            int index = panelPath.LastIndexOf('/');
            panelName = panelPath.Substring(index + 1, panelPath.Length - index - 1);
            panelPathRoot = panelPath.Substring(0, index + 1);
        }
        else
        {
            panelName = panelPath;
            panelPathRoot = string.Empty;
        }

        return CreateInstance(typeof(T), panelPathRoot, panelName, false) as T;
    }

    private static T CreateInstance<T>(string panelPath) where T : DlgPanel
    {
        // This is the same split as CreateFromResource but on the '&' separator, and it loads from
        // the bundle.
        string panelName;
        string panelPathRoot;
        if (panelPath.Contains("&"))
        {
            int index = panelPath.LastIndexOf('&');
            panelName = panelPath.Substring(index + 1, panelPath.Length - index - 1);
            panelPathRoot = panelPath.Substring(0, index + 1);
        }
        else
        {
            panelName = panelPath;
            panelPathRoot = string.Empty;
        }

        return CreateInstance(typeof(T), panelPathRoot, panelName) as T;
    }

    private static DlgPanel CreateInstance(Type type, string panelPathRoot, string panelName, bool fromBundle = true, bool showLog = true)
    {
        // Returns null when the prefab is missing or the clone has no component of the requested
        // type. Only a found component gets its name, prefab path and Create call.
        string realPath = panelPathRoot + panelName;

        // 获取prefab
        GameObject go = UEUITools.GetPanelPrefab(realPath, fromBundle);
        if (go == null)
        {
            if (showLog)
            {
                BelraVex.UELogMan.LogError("cannot find ui path : " + realPath);
            }
            return null;
        }

        // 加载
        GameObject clone = DlgRoot.CreateDlgPanel(go);
        DlgPanel instance = clone.GetComponent(type) as DlgPanel;

        // 创建
        if (instance == null)
        {
            BelraVex.UELogMan.LogError("instance == null, panelName == " + panelName);
        }
        else
        {
            instance.PanelName = panelName;
            instance.PrefabPath = realPath;
            instance.Create();
        }

        return instance;
    }

    private T CreateWidget<T>(string panelName) where T : DlgBase
    {
        // Dynamic widgets load from the DynWidget prefab folder and are created as children of
        // this panel's GameObject.
        string realPath = "Interface&Dialog&DynWidget&" + panelName;
        // 获取prefab
        GameObject go = UEUITools.GetPrefab(realPath);
        if (go == null)
        {
            BelraVex.UELogMan.LogError("cannot find ui path : " + realPath);
            return null;
        }

        // 加载
        GameObject clone = UEMonoTools.CreateChild(gameObject, go);
        return clone.GetComponent<T>();
    }

    public string PanelName { get; set; }

    public string PrefabPath { get; set; }

    #endregion

    #region get/set
    public UIShowState ShowState { get { return mShowState; } }

    public UIPanel Panel { get { return mPanel; } }

    public bool IsOnFocus { get { return mIsOnFocus; } }

    public override string ObjName { get { return PanelName; } }

    public bool WithBackground { get { return _withBackground; } }

    public bool WithDefaultAnim
    {
        get
        {
            if(TweenSetting != null && TweenSetting.EnableDefaultTween && mDefaultTweens != null && mDefaultTweens.Count > 0)
                return true;
            return false;
        }
    }
    #endregion

    #region Tick
    public override bool ActiveShow(bool isActive)
    {
        // TryInit runs first, so the panel and its children have their parent set before the base
        // show asks UIManager.
        TryInit();

        if (!base.ActiveShow(isActive))
            return false;

        // The show cascades only to children that are currently active in the hierarchy.
        if(mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i] != null && mDlgs[i] != this && mDlgs[i].IsShowInHierarchy())
                {
                    mDlgs[i].ActiveShow(isActive);
                }
            }
        }

        if (!WithDefaultAnim) // 不需要打开动画
        {
            mShowState = UIShowState.Show; // 打开完成
        }
        else
        {
            // A show during the open tween is ignored. A show during the hide tween cancels any
            // pending close and restarts the open tween.
            if (mShowState == UIShowState.PlayOpen)
            {
                return true;
            }
            else if (mShowState == UIShowState.PlayHide)
            {
                mWaitToClose = false;
            }

            if (WithDefaultAnim && TweenSetting != null)
            {
                mShowState = UIShowState.PlayOpen;
                if (TweenSetting.PlayWhenShow)
                {
                    // If PlayTween reports failure, the finish callback is called directly so the
                    // state still reaches Show.
                    if (!UEUITools.PlayTween(this, 0, true, "TweenOnFinish"))
                    {
                        TweenOnFinish();
                    }
                }
                else
                {
                    TweenOnFinish();
                }
                
            }
        }
        return true;
    }

    public override void Hide()
    {
        // Hiding a panel that is already hidden does nothing. With default tweens the hide is
        // animated and any pending close is cancelled.
        if (mIsShow)
        {
            if (WithDefaultAnim)
            {
                mWaitToClose = false;
                PlayHide();
            }
            else
            {
                RealHide();
            }
        }
    }

    public override void Close()
    {
        // The dialog data is removed from UIManager at once, even when the real close waits for
        // the hide tween.
        UIManager.Instance.RemoveDialogData(PanelName, this);

        if (!WithDefaultAnim)
        {
            RealClose();
        }
        else
        {
            // A panel that is not shown closes straight away, since there is nothing to animate
            // out.
            if (!mIsShow)
            {
                RealClose();
            }
            else
            {
                mWaitToClose = true;
                PlayHide();
            }
        }
    }

    /// <summary>
    /// Order matters here. Children are Reset and get OnCreate before the panel's own Reset and
    /// ResetLayer, and the panel's own OnCreate runs last.
    /// </summary>
    public void Create()
    {
        SetGameObjectActive(true);

        Localize();

        // 获取Panel
        if (mPanel == null)
        {
            mPanel = gameObject.GetComponent<UIPanel>();
        }

        // 创建背景
        if (_withBackground)
        {
            if (mBackground == null)
            {
                mBackground = CreateWidget<DlgBackground>("DlgBackground");
            }

            if (mBackground != null)
            {
                mBackground.Show();
            }
        }

        // These caches are filled only on the first Create, and later Create calls reuse them.
        if (mUIPanels == null)
        {
            mUIPanels = new List<UIPanel>(UEMonoTools.GetComponentsInChildren<UIPanel>(gameObject, true));
        }
        if (mUIAnchors == null)
        {
            mUIAnchors = new List<UIAnchor>(UEMonoTools.GetComponentsInChildren<UIAnchor>(gameObject, true));
            if (mUIAnchors != null)
            {
                for (int i = 0; i < mUIAnchors.Count; i++)
                {
                    if (mUIAnchors[i] != null)
                    {
                        // Anchors run once and report each update through OnEachAnchorUpdated.
                        // ScreenSizeChanged re-enables them so they run again.
                        mUIAnchors[i].runOnlyOnce = true;
                        mUIAnchors[i].SetOnUpdatedCallback(OnEachAnchorUpdated);
                    }
                }
            }
        }

        // 设置返回按钮
        if (BackButton != null)
        {
            BackButton.SetOnClickCallback(BackButtonOnClick);
        }
        // 关闭按钮
        if (CloseButton != null)
        {
            CloseButton.SetOnClickCallback(CloseButtonOnClick);
        }
        // 子界面创建
        if (mDlgs == null)
        {
            // Children are searched on inactive objects too. Loops over mDlgs skip this panel
            // wherever it appears in the list.
            DlgChild[] childs = UEMonoTools.GetComponentsInChildren<DlgChild>(gameObject, true, false);
            if (childs != null)
                mDlgs = new List<DlgChild>(childs);
        }
        if (mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i] != null)
                {
                    mDlgs[i].Reset();
                    mDlgs[i].OnCreate();
                }
            }
        }

        if (mHandledBgPanels == null)
            mHandledBgPanels = new List<DlgPanel>();
        else
            mHandledBgPanels.Clear();

        // 默认动画曲线
        if (mDefaultTweens == null)
        {
            mDefaultTweens = GetDefaultTweens();
        }
        // 动画检查
        if (WithDefaultAnim)
        {
            CheckDefaultTween();
        }

        // Reset clears the init and show flags, so the next ActiveShow re-runs Init, OnInit and
        // OnPostInit.
        Reset();

        ResetLayer();

        // Removing the handler before adding it keeps a repeated Create from subscribing twice.
        UICamera.onScreenResize -= ScreenSizeChanged;
        UICamera.onScreenResize += ScreenSizeChanged;

        OnCreate();
    }

    private void Localize()
    {
        if (mLocalize == null)
        {
            mLocalize = GetComponent<DlgLocalize>();
        }

        if (mLocalize != null)
        {
            mLocalize.Translate(false);
            // The DlgLocalize component is destroyed after one translation, so later Create calls
            // skip this step.
            UEMonoTools.Destroy(mLocalize);
        }
    }

    public void ChangeDepth(UIDepthType depth)
    {
        PanelDepth = depth;
        ForceChangeLayer();
    }

    private void ForceChangeLayer()
    {
        DlgRoot.Instance.ChangeLayerOnShowDlg(this);
    }

    public List<UITweener> GetDefaultTweens()
    {
        List<UITweener> tempTweens = new List<UITweener>();
        UITweener[] tweens = UEMonoTools.GetComponentsInChildren<UITweener>(gameObject, true);
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenGroup == 0)
            {
                tempTweens.Add(tweens[i]);
            }
        }
        return tempTweens;
    }

    protected bool CheckDefaultTween()
    {
        // Loop and PingPong tweens in group 0 never report finishing, so the first one found is
        // logged and false is returned. Create does not use the result.
        UITweener[] tweens = UEMonoTools.GetComponentsInChildren<UITweener>(gameObject, true);
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].tweenGroup == 0
                && (tweens[i].style == UITweener.Style.Loop || tweens[i].style == UITweener.Style.PingPong))
            {
                BelraVex.UELogMan.LogError("Check Default Tween Error: tweens style == " + tweens[i].style.ToString() + ", obj == " + NGUITools.GetHierarchy(tweens[i].gameObject).Replace("\"", string.Empty));
                return false;
            }
        }
        return true;
    }

    public override void OnPostInit()
    {
        // Forwards to each child's TryOnPostInit, which runs its hook only once per init cycle.
        base.OnPostInit();

        if (mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i] != null && mDlgs[i] != this)
                {
                    mDlgs[i].TryOnPostInit();
                }
            }
        }
    }

    #endregion

    #region Tween
    /// <summary>
    /// Shared completion for the open and hide tweens. PlayTween calls it by name, and the Tick
    /// timeout calls it too, so renaming it breaks tween completion. In PlayHide, mWaitToClose
    /// decides between closing and hiding.
    /// </summary>
    private void TweenOnFinish()
    {
        if (mShowState == UIShowState.PlayOpen)
            mShowState = UIShowState.Show;
        if (mShowState == UIShowState.PlayHide)
        {
            if (mWaitToClose)
            {
                RealClose();
            }
            else
            {
                RealHide();
            }
        }
    }
    #endregion

    #region Touch event
    protected override void OnEnable()
    {
        base.OnEnable();

        // The touch handler is subscribed only when outer-area events are on. OnDisable removes
        // it, so it listens only while the panel is enabled.
        if (this._outerAreaEvent)
        {
            EasyTouch.On_TouchStart += On_TouchStart;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (this._outerAreaEvent)
        {
            EasyTouch.On_TouchStart -= On_TouchStart;
        }
    }
    #endregion

    #region OnClick
    public override void OnHide()
    {
        // Also runs OnHide on children still flagged as shown, then marks the panel hidden and
        // lets UIManager re-evaluate focus.
        base.OnHide();
        if (mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i] != null && mDlgs[i] != this && mDlgs[i].IsShow())
                {
                    mDlgs[i].OnHide();
                }
            }
        }

        mShowState = UIShowState.Hide;
        UIManager.Instance.FocusPanel(this);
    }

    public override void OnShow()
    {
        base.OnShow();
        if (mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i] != null && mDlgs[i] != this && mDlgs[i].IsShow())
                {
                    mDlgs[i].OnShow();
                }
            }
        }

        UIManager.Instance.FocusPanel(this);

        // With ChangeLayerOnShow off, DlgRoot is told to show without a camera. Otherwise the
        // layer is recomputed on every show after the first.
        if (this.ChangeLayerOnShow == false)
        {
            DlgRoot.Instance.SetShowCamera(null, this);

        }
        else
        {
            if (!mIsFirstShow)
            {
                ForceChangeLayer();
            }
        }

        if (mIsFirstShow)
        {
            mIsFirstShow = false;
        }
    }

    public void Focus(bool isFocus)
    {
        // Repeated calls with the same value do nothing, so OnFocus and OnUnfocus fire only on a
        // change.
        if (mIsOnFocus == isFocus)
            return;

        mIsOnFocus = isFocus;
        if (mIsOnFocus)
        {
            OnFocus();
        }
        else
        {
            OnUnfocus();
        }
    }


    public virtual void OnFocus()
    {
        HandleBackground(true);
    }

    public virtual void OnUnfocus()
    {
        HandleBackground(false);
    }

    /// <summary>
    /// easy touch点击事件监听
    /// </summary>
    /// <param name="gesture">easy touch点击事件</param>
    private void On_TouchStart(Gesture gesture)
    {
        if (gesture != null && IsClickOnOuterArea(gesture.startPosition))
        {
            OnClickOuterArea();
        }
    }

    /// <summary>
    /// 响应点击区域以外时的处理
    /// </summary>
    protected virtual void OnClickOuterArea()
    {
        Close();
    }

    /// <summary>
    /// 判断某一点是否在本UI区域之外，包括deeps里的部分
    /// </summary>
    /// <param name="fingerPos">点击或当前手指位置</param>
    /// <returns>在本UI区域之外返回true</returns>
    protected bool IsClickOnOuterArea(Vector2 fingerPos)
    {
        // A panel without focus ignores outer touches unless IgnoreFucus is set.
        if (!IgnoreFucus && !mIsOnFocus)
            return false;

        // With collider exclusion, a touch on this panel's own background counts as outside. A
        // touch on any other object under the panel counts as inside.
        if (_exceptCollider)
        {
            if (UICamera.hoveredObject != null)
            {
                if (mBackground != null && mBackground.IsShow() && mBackground.gameObject == UICamera.hoveredObject)
                {
                    return true;
                }
                else
                {
                    if (UEMonoTools.IsChild(transform, UICamera.hoveredObject.transform))
                        return false;
                }
            }
        }

        // Without except rects, every touch that reaches this point counts as outside. For
        // example, a touch on empty screen over a focused panel returns true, and OnClickOuterArea
        // then closes it.
        if (_exceptRects == null || _exceptRects.Length <= 0)
            return true;

        //在排除区域之外，真正的区域之内，本界面不关闭
        for (int i = 0; i < _exceptRects.Length; i++)
        {
            if (UEUITools.IsScreenPosOnUIRect(fingerPos, _exceptRects[i]))
                return false;
        }
        return true;
    }

    public T GetDialog<T>() where T : DlgChild
    {
        // Returns the first entry of type T in list order, or null when there is none or before
        // Create has built the list.
        if (mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i] == null)
                    continue;

                if (mDlgs[i] is T)
                {
                    return mDlgs[i] as T;
                }
            }
        }
        return null;
    }

    public List<DlgChild> GetDialogs()
    {
        return mDlgs;
    }

    public List<DlgChild> GetShownDialogs()
    {
        if (mDlgs == null)
            return null;
        var tempList = new List<DlgChild>();
        for (int i = 0; i < mDlgs.Count; i++)
        {
            if (mDlgs[i].IsShowInHierarchy())
            {
                tempList.Add(mDlgs[i]);
            }
        }
        return tempList;
    }

    public T RemoveDialog<T>() where T : DlgChild
    {
        // Only removes the entry from the list. The child object itself is left in place.
        T temp = GetDialog<T>();
        if (temp != null)
        {
            mDlgs.Remove(temp);
        }
        return temp;
    }

    public void RemoveDialog(DlgChild dlgBase)
    {
        if (mDlgs != null && dlgBase != null && mDlgs.Contains(dlgBase))
        {
            mDlgs.Remove(dlgBase);
        }
    }

    public override void ResetLayer()
    {
        SetLayer(DlgCamLayer.UI_2D);
    }

    public override void SetLayer(DlgCamLayer cameraDepth)
    {
        // After the panel moves, each Dlg3DViewPort child re-applies its own viewport layer.
        if (IsSameLayer(cameraDepth) == false)
        {
            base.SetLayer(cameraDepth);
            if (mDlgs != null)
            {
                for (int i = 0; i < mDlgs.Count; i++)
                {
                    if (mDlgs[i] is Dlg3DViewPort)
                    {
                        mDlgs[i].ResetLayer();
                    }
                }
            }
        }
    }

    public bool ContainsLayer(DlgCamLayer layer)
    {
        DlgChild dlg = GetDialogByLayer(layer);

        return dlg != null;
    }

    public DlgChild GetDialogByLayer(DlgCamLayer layer)
    {
        // Checks the panel's own layer first, then the children in list order.
        if (GetLayer() == layer)
        {
            return this;
        }

        if (mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i].GetLayer() == layer)
                {
                    return mDlgs[i];
                }
            }
        }

        return null;
    }


    protected virtual void BackButtonOnClick()
    {
        Close();
    }

    protected virtual void CloseButtonOnClick()
    {
        CloseAll();
    }

    /// <summary>
    /// 关闭界面 通过调用UIMgr
    /// </summary>
    public static void CloseAll()
    {
        UEGlobal.GetUIMan().CloseAllDialogBut(UIDataUtil.GetDlgsSavedOnBtnClose());
    }

    /// <summary>
    /// On focus, this panel shows its own background and hides every other shown background,
    /// remembering those panels. On unfocus it re-shows only the remembered ones. For example, with
    /// panels A and B both using backgrounds, focusing B hides A's background, and unfocusing B
    /// shows it again.
    /// </summary>
    protected void HandleBackground(bool isFocus)
    {
        if (_withBackground)
        {
            if (isFocus)
            {
                mHandledBgPanels.Clear();
                List<DlgPanel> panels = UIManager.Instance.GetAllShownPanels();
                if (panels != null)
                {
                    for (int i = 0; i < panels.Count; i++)
                    {
                        DlgPanel panel = panels[i];
                        if (panel != null && panel._withBackground)
                        {
                            if (panel != this)
                            {
                                if (panel.IsShowBackground())
                                {
                                    panel.ShowBackground(false);
                                    mHandledBgPanels.Add(panel);
                                }
                            }
                            else // 自身，设置背景
                            {
                                ShowBackground(true);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < mHandledBgPanels.Count; i++)
                {
                    if (mHandledBgPanels[i] != null)
                    {
                        mHandledBgPanels[i].ShowBackground(true);
                    }
                }
            }

        }
    }

    public void ShowBackground(bool isShow)
    {
        if (_withBackground && mBackground != null)
        {
            mBackground.Show(isShow);
        }
    }

    public bool IsShowBackground()
    {
        if (_withBackground && mBackground != null)
            return mBackground.IsShow();
        return false;
    }

    #endregion

    #region Close/Hide
    private void PlayHide()
    {
        // A second hide request while already hiding is ignored. Hide and Close call this only
        // when WithDefaultAnim is true.
        if (mShowState == UIShowState.PlayHide)
        {
            return;
        }

        if (WithDefaultAnim && TweenSetting != null)
        {
            mShowState = UIShowState.PlayHide;
            if (TweenSetting.PlayWhenHide)
            {
                if (!UEUITools.PlayTween(this, 0, false, "TweenOnFinish"))
                {
                    TweenOnFinish();
                }
            }
            else
            {
                TweenOnFinish();
            }
        }
    }

    /// <summary>
    /// Runs the DlgChild hide (deactivation, OnHide and the UIManager release). If
    /// ChangeLayerOnHide is set, DlgRoot then adjusts the layers.
    /// </summary>
    public virtual void RealHide()
    {
        base.Hide();
        mShowState = UIShowState.Hide;
        mCurHideTime = 0f;

        if (ChangeLayerOnHide)
        {
            DlgRoot.Instance.ChangeLayerOnHideDlg(this);
        }
    }

    public void CloseImmediately()
    {
        UIManager.Instance.RemoveDialogData(PanelName, this);
        RealClose();
    }

    private void RealClose()
    {
        // Hides first, then marks the panel closed and clears the one-shot init flags so a
        // reopened panel runs them again. It then closes each child and calls OnClose. Finally it
        // destroys the object, or with IsRealClose false only marks it destroyed in DlgRoot.
        RealHide();
        mIsClosed = true;
        mWaitToClose = false;
        mShowState = UIShowState.Close;
        mIsCalledOnPostInit = false;
        mIsCalledOnPreInit = false;
        if (mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i] != null && mDlgs[i] != this)
                {
                    mDlgs[i].Close();
                }
            }
        }
        OnClose();

        if (IsRealClose)
        {
            Destroy();
        }
        else
        {
            SetDestroy();
        }
    }

    private void SetDestroy()
    {
        DlgRoot.Instance.SetDlgDestory(this, true);
    }
    #endregion

    #region Update
    protected override void Tick()
    {
        base.Tick();
        // Safety timeout for the hide tween. For example, with MaxHideTime 0.45 at 60 fps, 27
        // frames in PlayHide add up to 0.45 s and force TweenOnFinish.
        if (TweenSetting != null && mShowState == UIShowState.PlayHide
            && TweenSetting.ActiveHideTimeLimit())
        {
            mCurHideTime += Time.deltaTime;
            if (mCurHideTime >= TweenSetting.MaxHideTime)
            {
                TweenOnFinish();
            }
        }
    }
    #endregion

    #region Other
    public virtual DlgCellBase GetCellByID(uint id)
    {
        return null;
    }

    public override bool IsShow()
    {
        // A panel playing its hide tween already reports hidden, so callers treat it as gone while
        // it animates out.
        if (mShowState == UIShowState.PlayHide)
        {
            return false;
        }
        return base.IsShow();
    }

    public override void Reset()
    {
        base.Reset();
        mShowState = UIShowState.None;
        mWaitToClose = false;
        mCurHideTime = 0f;
        mIsFirstShow = true;
        mIsOnFocus = false;
    }

    public List<UIPanel> GetUIPanels()
    {
        return mUIPanels;
    }

    public void SetRefresh(bool isRefresh)
    {
        // Turns anchor updates and UIPanel updates on or off together.
        EnableUIAnchors(isRefresh);
        SetUpdateUIPanels(isRefresh);
    }

    private void SetUpdateUIPanels(bool isUpdate)
    {
        if (mUIPanels != null)
        {
            for (int i = 0; i < mUIPanels.Count; i++)
            {
                if (mUIPanels[i] != null)
                {
                    mUIPanels[i].SetUpdatePanel(isUpdate);
                }
            }
        }
    }

    private void EnableUIAnchors(bool isEnable)
    {
        if (mUIAnchors != null)
        {
            for (int i = 0; i < mUIAnchors.Count; i++)
            {
                if (mUIAnchors[i] != null)
                {
                    mUIAnchors[i].enabled = isEnable;
                    mUIAnchors[i].SetUpdateAnchor(isEnable);
                }
            }
        }
    }

    public override void TryOnPreInit()
    {
        // The first pre-init has DlgRoot place the panel's layer. Children then pre-init before
        // the panel's own OnInit.
        if (!mIsCalledOnPreInit)
        {
            ForceChangeLayer();
        }

        if (mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i] != null && mDlgs[i] != this)
                {
                    mDlgs[i].TryOnPreInit();
                }
            }
        }

        base.TryOnPreInit();
    }

    public override void TryOnPostInit()
    {
        // Children post-init before the panel does.
        if (mDlgs != null)
        {
            for (int i = 0; i < mDlgs.Count; i++)
            {
                if (mDlgs[i] != null && mDlgs[i] != this)
                {
                    mDlgs[i].TryOnPostInit();
                }
            }
        }

        base.TryOnPostInit();
    }

    private void TryInit()
    {
        // Binds the panel as its own parent and as the parent of every child, once per init cycle.
        if (!mIsInited)
        {
            Init(this);
            if (mDlgs != null)
            {
                for (int i = 0; i < mDlgs.Count; i++)
                {
                    if (mDlgs[i] != null && mDlgs[i] != this)
                    {
                        mDlgs[i].Init(this);
                    }
                }
            }
        }
    }

    protected override void ActiveObj(bool isActive)
    {
        // With IsRealHide false the GameObject stays active, and DlgRoot only records the hidden
        // state.
        if(IsRealHide)
        {
            base.ActiveObj(isActive);
        }
        else
        {
            DlgRoot.Instance.SetDlgHide(this, !isActive);
        }
    }

    public override bool IsClosed()
    {
        // A close that is waiting for the hide tween already counts as closed.
        if (mIsClosed || mWaitToClose)
            return true;
        return false;
    }

    void ScreenSizeChanged()
    {
        // Re-enables the run-once anchors so they recompute layout for the new screen size.
        if (mUIAnchors != null)
        {
            for (int i = 0; i < mUIAnchors.Count; i++)
            {
                if (mUIAnchors[i] != null)
                {
                    mUIAnchors[i].enabled = true;
                }
            }
        }
    }

    protected virtual void OnEachAnchorUpdated()
    {

    }

    #endregion
    protected override void OnDestroy()
    {
        // Drops the cached lists and unsubscribes the resize handler, so the destroyed panel is no
        // longer called on resize.
        base.OnDestroy();
        if (mDefaultTweens != null)
        {
            mDefaultTweens.Clear();
            mDefaultTweens = null;
        }
        if (mDlgs != null)
        {
            mDlgs.Clear();
            mDlgs = null;
        }
        if (mHandledBgPanels != null)
        {
            mHandledBgPanels.Clear();
            mHandledBgPanels = null;
        }
        if (mUIPanels != null)
        {
            mUIPanels.Clear();
            mUIPanels = null;
        }
        if (mUIAnchors != null)
        {
            mUIAnchors.Clear();
            mUIAnchors = null;
        }
        UICamera.onScreenResize -= ScreenSizeChanged;
    }
}
