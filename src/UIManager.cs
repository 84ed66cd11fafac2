/*
 * Tracks every open dialog panel by name under one lazily created singleton, and routes stage
 * changes, rejection checks, focus, effects, sounds and gesture events through helper objects it
 * owns. Open panels live in mDialogs, and panels that closed without a real close sit in
 * mClosedDialogs. OpenDialog takes them back from there instead of creating them again.
 * ChangeStage only records the wanted stage. Tick later closes every dialog outside that stage,
 * while OpenDialog already refuses dialogs the pending stage does not list. Init must run before
 * rejection checks can use the reject configuration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UIManager
{
    #region variables

    static UIManager msInstance;

    UIStage.UIStageType mCurrentStage;
    /// <summary>
    /// Written by ChangeStage and copied into mCurrentStage by Tick; the two differ while a stage
    /// change is pending.
    /// </summary>
    UIStage.UIStageType mNewStage;
    UIEffectManager mUIEffectManager;

    Dictionary<string, DlgPanel> mDialogs;
    /// <summary>
    /// Panels removed with IsRealClose false, kept by name so OpenDialog can re-create them; a name
    /// should sit in only one of the two dictionaries.
    /// </summary>
    Dictionary<string, DlgPanel> mClosedDialogs;
    UIRejectMan mRejectMan;
    UIEventStorage mStorage;
    UISoundMan mSoundMan;
    UIAdapter mAdapter;
    DlgLocalizeMan mLocalizeMan;

    public delegate void UIGestureAction(UIGestureType type, GameObject go);
    /// <summary>
    /// Receives every gesture passed to SendGestureEvent; with no subscriber, events are dropped.
    /// </summary>
    public UIGestureAction UIGesture = null;

    public enum UIGestureType
    {
        Click,
        JoystickMove,
        CameraRotaion,
        PressDown,
        PressUp,
        LongPress,
        KeepPressTick,

        Max
    }

    #endregion

    #region static functions

    private UIManager()
    {
        mDialogs = new Dictionary<string, DlgPanel>();
        mClosedDialogs = new Dictionary<string, DlgPanel>();
        mUIEffectManager = new UIEffectManager();
        mCurrentStage = UIStage.UIStageType.None;
        mRejectMan = new UIRejectMan(this);
        mStorage = new UIEventStorage();
        mSoundMan = new UISoundMan();
        mAdapter = new UIAdapter();
        mLocalizeMan = new DlgLocalizeMan();
    }

    public static UIManager Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new UIManager();
            }
            return msInstance;
        }
    }


    /// <summary>
    /// Destroys all panels, open and cached, before dropping the instance, so the next Instance
    /// access builds a fresh manager.
    /// </summary>
    public static void ReleaseInstance()
    {
        if (msInstance != null)
        {
            msInstance.Release();
            msInstance = null;
        }
    }

    void Release()
    {
        if (mDialogs != null)
        {
            Dictionary<string, DlgPanel>.Enumerator enumer = mDialogs.GetEnumerator();
            while (enumer.MoveNext())
            {
                if (enumer.Current.Value != null)
                {
                    enumer.Current.Value.Destroy();
                }
            }
        }

        if (mClosedDialogs != null)
        {
            Dictionary<string, DlgPanel>.Enumerator enumer = mClosedDialogs.GetEnumerator();
            while (enumer.MoveNext())
            {
                if (enumer.Current.Value != null)
                {
                    enumer.Current.Value.Destroy();
                }
            }
        }

        if(mUIEffectManager != null)
        {
            mUIEffectManager.Release();
        }
    }

    /// <summary>
    /// Returns false when the reject configuration is missing, and in that case localization is not
    /// initialized either.
    /// </summary>
    public bool Init()
    {
        if (mRejectMan != null)
        {
            UIRejectConf rejectConf = UEXmlConfigMan.GetInstance().GetConfig<UIRejectConf>(UEXmlConfigMan.ConfigType.UIRejectConf);
            if (rejectConf == null)
            {
                UELogMan.LogError("rejectConf == null");
                return false;
            }
            mRejectMan.InitData(rejectConf);
        }

        if(mLocalizeMan != null)
        {
            mLocalizeMan.Init();
        }
        return true;
    }

    /// <summary>
    /// The class's short name is both the mapping key and the name stored in the stage, so dialogs
    /// are later looked up by that name.
    /// </summary>
    public static void Register<T>(UIStage.UIStageType stageType) where T : DlgPanel
    {
        Type type = typeof(T);
        string name = type.Name;
        DlgPanelMapping.Register<T>(name);
        UIStage.Register(stageType, name);
    }

    #endregion

    #region dynamic functions

    public void ChangeStage(UIStage.UIStageType nextStage)
    {
        mNewStage = nextStage;
    }

    /// <summary>
    /// Does nothing until ChangeStage names a different stage; then it closes every dialog the new
    /// stage does not allow and commits the stage.
    /// </summary>
    public void Tick()
    {
        if (mCurrentStage == mNewStage)
        {
            return;
        }

        UIStage nextUIStage = UIStage.GetUIStage(mNewStage);
        UIStage.CloseAllBut(nextUIStage);
        mCurrentStage = mNewStage;
    }

    public void CloseDialog<T>() where T : DlgPanel
    {
        string dlgName = DlgPanelMapping.GetNameByType<T>();
        CloseDialog(dlgName);
    }

    /// <summary>
    /// Only open dialogs in mDialogs are found; a name that exists only in the closed cache is
    /// ignored.
    /// </summary>
    public void CloseDialog(string dlgName, bool closeImmediately = false)
    {
        DlgPanel dialog = GetDialog(dlgName);
        if (dialog != null)
        {
            if (closeImmediately)
            {
                dialog.CloseImmediately();
            }
            else
            {
                dialog.Close();
            }
        }
    }

    public T OpenDialog<T>(bool allowMulti = false) where T : DlgPanel
    {
        string dlgName = DlgPanelMapping.GetNameByType<T>();
        DlgPanel dialog = OpenDialog(dlgName, allowMulti);
        return dialog as T;
    }

    public void ShowDialog<T>() where T : DlgPanel
    {
        T dialog = GetDialog<T>();
        if (dialog != null)
        {
            dialog.Show();
        }
    }

    public void HideDialog<T>() where T : DlgPanel
    {
        T dialog = GetDialog<T>();
        if (dialog != null)
        {
            dialog.Hide();
        }
    }

    public void HideDialog(string dlgName)
    {
        DlgPanel dialog = GetDialog(dlgName);
        if (dialog != null)
        {
            dialog.Hide();
        }
    }

    /// <summary>
    /// For example, with nothing cached it creates, records and shows a panel; with a cached closed
    /// one it revives that instance; with an open one it only shows it if hidden.
    /// </summary>
    public DlgPanel OpenDialog(string dlgName, bool allowMulti = false)
    {
        if (string.IsNullOrEmpty(dlgName) || string.IsNullOrEmpty(dlgName.Trim()))
        {
            UELogMan.LogError("OpenDialog Error, dlgName.Trim() is null or empty !");
            return null;
        }

        // The check uses the pending stage, so a dialog is judged against the stage it will live
        // in, even before Tick commits it.
        if (mNewStage != UIStage.UIStageType.None)
        {
            UIStage stage = UIStage.GetUIStage(mNewStage);
            if (stage != null && stage.Contains(dlgName) == false)
            {
                return null;
            }
        }

        DlgPanel dialog = GetDialog(dlgName);
        // A panel still in mDialogs but already closed counts as missing, so the closed cache is
        // checked next.
        bool isDialogNull = dialog == null || dialog.IsClosed();
        bool isClosed = false;

        if (isDialogNull)
        {
            dialog = GetClosedDialog(dlgName);
            isClosed = dialog != null;

            if (dialog != null)
            {
                isDialogNull = false;
            }
        }

        if (isDialogNull)
        {
            // The created panel is recorded even when creation returns null, but only a non-null
            // panel is shown.
            dialog = DlgPanel.CreateInstance(dlgName);
            AddDialogData(dlgName, dialog);
            if (dialog != null)
            {
                dialog.Show();
            }
        }
        else
        {
            if (allowMulti)
            {
                // This extra instance is shown but not recorded, so GetDialog still returns the
                // instance already tracked under this name.
                dialog = DlgPanel.CreateInstance(dlgName);
                dialog.Show();
            }
            else
            {
                if (isClosed)
                {
                    // A cached panel is marked as not destroyed and created again before it goes
                    // back into mDialogs, which also removes it from the closed cache.
                    DlgRoot.Instance.SetDlgDestory(dialog, false);
                    dialog.Create();
                    AddDialogData(dlgName, dialog);
                }

                if (dialog.IsShow() == false)
                {
                    dialog.Show();
                }
            }
        }

        return dialog;
    }

    /// <summary>
    /// Panel types are looked up by their registered name and skipped if closed; any other DlgChild
    /// type is searched in each open panel, and the first match in dictionary order wins.
    /// </summary>
    public T GetDialog<T>() where T : DlgChild
    {
        T dialog = null;
        if (typeof(T).IsSubclassOf(typeof(DlgPanel)))
        {
            string dlgName = DlgPanelMapping.GetNameByType<T>();
            if (dlgName != null)
            {
                T panel = (object)GetDialog(dlgName) as T;
                if (panel != null)
                {
                    if (!panel.IsClosed())
                    {
                        dialog = panel;
                    }
                }
            }
        }
        else
        {
            Dictionary<string, DlgPanel>.Enumerator enumer = mDialogs.GetEnumerator();
            while (enumer.MoveNext())
            {
                if (enumer.Current.Value != null)
                {
                    dialog = enumer.Current.Value.GetDialog<T>();
                    if (dialog != null)
                    {
                        break;
                    }
                }
            }
        }

        return dialog;
    }

    /// <summary>
    /// Always removes the panel from the open set; it goes into the closed cache only when
    /// IsRealClose is false, replacing any earlier entry of the same name.
    /// </summary>
    public void RemoveDialogData(string dlgName, DlgPanel dlgPanel)
    {
        if (dlgPanel != null)
        {
            if (mDialogs != null && mDialogs.ContainsKey(dlgName))
            {
                mDialogs.Remove(dlgName);
            }

            if (dlgPanel.IsRealClose == false)
            {
                if (mClosedDialogs != null)
                {
                    if (mClosedDialogs.ContainsKey(dlgName))
                    {
                        mClosedDialogs.Remove(dlgName);
                    }
                    mClosedDialogs.Add(dlgName, dlgPanel);
                }
            }
        }
    }

    public DlgPanel GetDialog(string dlgName)
    {
        DlgPanel dialog = null;
        if (string.IsNullOrEmpty(dlgName) == false)
        {
            mDialogs.TryGetValue(dlgName, out dialog);
        }
        return dialog;
    }

    /// <summary>
    /// Replaces any panel already recorded under the name, and drops the name from the closed cache
    /// so the two sets stay disjoint.
    /// </summary>
    void AddDialogData(string dlgName, DlgPanel dlgPanel)
    {
        if (mDialogs != null)
        {
            if (mDialogs.ContainsKey(dlgName))
            {
                mDialogs.Remove(dlgName);
            }
            mDialogs.Add(dlgName, dlgPanel);
        }

        if (mClosedDialogs != null && mClosedDialogs.ContainsKey(dlgName))
        {
            mClosedDialogs.Remove(dlgName);
        }
    }

    public DlgPanel GetClosedDialog(string dlgName)
    {
        DlgPanel dialog = null;
        if (string.IsNullOrEmpty(dlgName) == false)
        {
            mClosedDialogs.TryGetValue(dlgName, out dialog);
        }
        return dialog;
    }

    /// <summary>
    /// With includeClosed, the open names come first and the cached closed names follow; for
    /// example, 3 open and 2 closed give an array of 5.
    /// </summary>
    public string[] GetAllExistDialogNames(bool includeClosed)
    {
        if (includeClosed)
        {
            if (mDialogs != null && mDialogs.Keys != null && mClosedDialogs != null && mClosedDialogs.Keys != null)
            {
                string[] ret = new string[mDialogs.Keys.Count + mClosedDialogs.Keys.Count];
                mDialogs.Keys.CopyTo(ret, 0);
                mClosedDialogs.Keys.CopyTo(ret, mDialogs.Keys.Count);
                return ret;
            }
        }
        else
        {
            if (mDialogs != null && mDialogs.Keys != null)
            {
                string[] ret = new string[mDialogs.Keys.Count];
                mDialogs.Keys.CopyTo(ret, 0);
                return ret;
            }
        }


        return null;
    }

    /// <summary>
    /// Works from a copy of the open names, then keeps only the panels that report IsShow.
    /// </summary>
    public List<DlgPanel> GetAllShownPanels()
    {
        List<DlgPanel> panels = new List<DlgPanel>();
        string[] names = GetAllExistDialogNames(false);
        if (names != null)
        {
            for (int i = 0; i < names.Length; ++i)
            {
                string name = names[i];
                DlgPanel panel = GetDialog(name);
                if (panel != null && panel.IsShow())
                {
                    panels.Add(panel);
                }
            }
        }

        return panels;
    }

    /// <summary>
    /// A null list closes everything. The names are copied into an array before the loop, so
    /// closing does not change the collection being iterated.
    /// </summary>
    public void CloseAllDialogBut(List<string> butDialogs)
    {
        string[] names = GetAllExistDialogNames(true);
        if (names != null)
        {
            for (int i = 0; i < names.Length; ++i)
            {
                string name = names[i];
                if (butDialogs == null || butDialogs.Contains(name) == false)
                {
                    CloseDialog(name, true);
                }
            }
        }
    }

    public void CloseAllDialog()
    {
		string[] names = GetAllExistDialogNames(true);
        if (names != null)
        {
            for (int i = 0; i < names.Length; ++i)
            {
                string name = names[i];
                CloseDialog(name, true);
            }
        }
    }

    /// <summary>
    /// Invalid input still invokes the callback, with null, so the caller gets an answer.
    /// </summary>
    public void AddEffect(string name, Transform parent, DelegateAddEffect callback = null, object param = null)
    {
        if(string.IsNullOrEmpty(name) || parent == null)
        {
            if(callback != null)
            {
                callback(null);
            }
            return;
        }

        if(mUIEffectManager != null)
        {
            mUIEffectManager.AddEffect(name, parent, callback, param);
        }
    }

    public void ReleaseEffect(string name)
    {
        if(mUIEffectManager != null)
        {
            mUIEffectManager.OnEffectDestory(name);
        }
    }

    /// <summary>
    /// True when any open, shown panel other than dlgBut has a child on the given layer; with
    /// dlgBut null, any such panel counts.
    /// </summary>
    public bool ContainsLayerBut(DlgCamLayer layer, DlgPanel dlgBut = null)
    {
        Dictionary<string, DlgPanel>.Enumerator enumer = mDialogs.GetEnumerator();
        while (enumer.MoveNext())
        {
            DlgPanel panel = enumer.Current.Value;
            if (panel != null && !panel.IsClosed() && panel.IsShow())
            {
                DlgChild dlg = panel.GetDialogByLayer(layer);
                if (dlg != null)
                {
                    if (dlgBut == null)
                    {
                        return true;
                    }
                    else
                    {
                        if (panel != dlgBut)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// UI_3D_Top counts here and also in ExistTopDialog.
    /// </summary>
    public bool Exist3DDialog(DlgPanel butPanel = null)
    {
        bool ret = Instance.ContainsLayerBut(DlgCamLayer.UI_3D, butPanel);
        if (!ret)
        {
            ret = Instance.ContainsLayerBut(DlgCamLayer.UI_3D_Top, butPanel);
        }
        return ret;
    }

    public bool ExistTopDialog(DlgPanel butPanel = null)
    {
        bool ret = Instance.ContainsLayerBut(DlgCamLayer.UI_2D_Top, butPanel);
        if (!ret)
        {
            ret = Instance.ContainsLayerBut(DlgCamLayer.UI_3D_Top, butPanel);
        }
        return ret;
    }

    public void ResetAllLayer()
    {
        Dictionary<string, DlgPanel>.Enumerator enumer = mDialogs.GetEnumerator();
        while (enumer.MoveNext())
        {
            DlgPanel panel = enumer.Current.Value;
            if (panel != null)
            {
                panel.ResetLayer();
            }
        }
    }

    /// <summary>
    /// Uses &gt;=, so panels at exactly the given depth are included; GetShowPanelsByDepth keeps
    /// only equal depths.
    /// </summary>
    public List<DlgPanel> GetHigherShowPanelsByDepth(UIDepthType depth)
    {
        List<DlgPanel> retPanels = new List<DlgPanel>();
        Dictionary<string, DlgPanel>.Enumerator enumer = mDialogs.GetEnumerator();
        while (enumer.MoveNext())
        {
            DlgPanel panel = enumer.Current.Value;
            if (panel != null && panel.PanelDepth >= depth && !panel.IsClosed() && panel.IsShow())
            {
                retPanels.Add(panel);
            }
        }

        return retPanels;
    }

    public List<DlgPanel> GetShowPanelsByDepth(UIDepthType depth)
    {
        List<DlgPanel> retPanels = new List<DlgPanel>();
        Dictionary<string, DlgPanel>.Enumerator enumer = mDialogs.GetEnumerator();
        while (enumer.MoveNext())
        {
            DlgPanel panel = enumer.Current.Value;
            if (panel != null && panel.PanelDepth == depth && !panel.IsClosed() && panel.IsShow())
            {
                retPanels.Add(panel);
            }
        }

        return retPanels;
    }

    /// <summary>
    /// The argument only gates the call. Focus goes to the shown panel with the highest NGUI panel
    /// depth, and the first panel in enumeration order wins a tie. Because maxLayer starts at -1, a
    /// panel at depth 0 can still be chosen. For example, with depths 2 and 5, the depth-5 panel
    /// gains focus and the depth-2 panel loses it.
    /// </summary>
    public void FocusPanel(DlgPanel panel)
    {
        if (panel.IgnoreFucus)
        {
            return;
        }

        int maxLayer = -1;
        DlgPanel focusPanel = null;

        if (mDialogs != null)
        {
            Dictionary<string, DlgPanel>.Enumerator enumer = mDialogs.GetEnumerator();
            DlgPanel p = null;
            while (enumer.MoveNext())
            {
                p = enumer.Current.Value;
                if (p != null && !p.IsClosed() && p.IsShow() && p.Panel != null && !p.IgnoreFucus)
                {
                    if (p.Panel.depth > maxLayer)
                    {
                        maxLayer = p.Panel.depth;
                        focusPanel = p;
                    }
                }
            }

            enumer = mDialogs.GetEnumerator();
            while (enumer.MoveNext())
            {
                p = enumer.Current.Value;
                if (p != null && p != focusPanel && !p.IgnoreFucus)
                {
                    if (p.IsOnFocus)
                    {
                        p.Focus(false);
                    }
                }
            }
        }

        if (focusPanel != null)
        {
            focusPanel.Focus(true);
        }
    }

    /// <summary>
    /// Only open dialogs are checked; the first shown panel with a background ends the search.
    /// </summary>
    public bool ExistDlgBackground()
    {
        string[] names = GetAllExistDialogNames(false);       
        for ( int i = 0; i < names.Length; i++ )
        {
            DlgPanel panel = Instance.GetDialog(names[i]);
            if ( panel != null && panel.IsShow() && panel._withBackground )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A child whose parent panel is hidden is allowed without asking the reject manager; otherwise
    /// a refusal is recorded through AddRejectInfo so it can be recovered later.
    /// </summary>
    public bool CanShow(DlgChild dlgBase, bool isRecover)
    {
        if (dlgBase == null)
        {
            return false;
        }

        if (dlgBase.ParentPanel == null)
        {
            UELogMan.LogError("CanShow Error, dlgBase.ParentPanel == null, dlgBase == " + dlgBase.ObjName);
            return false;
        }

        if (!dlgBase.IsPanel() && !dlgBase.ParentPanel.IsShow())
        {
            return true;
        }

        UIRejectMan.UIRejectInfo rejectInfo;
        if (mRejectMan != null && !mRejectMan.CanShow(isRecover, dlgBase, out rejectInfo))
        {
            mRejectMan.AddRejectInfo(rejectInfo);
            return false;
        }

        return true;
    }

    public void RecoverReject(DlgChild dlgBase)
    {
        if (mRejectMan != null)
        {
            mRejectMan.Recover(dlgBase);
        }
    }

    public void Reject(DlgChild dlgBase)
    {
        if (mRejectMan != null)
        {
            mRejectMan.Reject(dlgBase);
        }
    }

    public DlgButton GetLastHitButton()
    {
        if(mStorage != null)
        {
            return mStorage.LastHitButton;
        }

        return null;
    }

    public void SetLastHitButton(DlgButton btn)
    {
       if(mStorage != null)
       {
            mStorage.LastHitButton = btn;
       }
    }

    /// <summary>
    /// The button is recorded even when null, but a gesture is sent only for a non-null button.
    /// </summary>
    public void SendButtonEvent(UIGestureType type, DlgButton btn)
    {
        Instance.SetLastHitButton(btn);
        if(btn != null)
        {
            SendGestureEvent(type, btn.gameObject);
        }
    }

    public void SendGestureEvent(UIGestureType type, GameObject go)
    {
        if(UIGesture != null)
        {
            UIGesture(type, go);
        }
    }

    public void PlaySound(string soundPath)
    {
        if(mSoundMan != null)
        {
            mSoundMan.PlaySound(soundPath);
        }
    }

    public UIAdapter GetAdapter()
    {
        return mAdapter;
    }

    public DlgLocalizeMan GetLocalizeMan()
    {
        return mLocalizeMan;
    }
    #endregion
}
