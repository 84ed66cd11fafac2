/*
 * Decides whether a dialog may open, given which panels are shown. It also hides the panels and
 * child dialogs that a newly shown dialog excludes, and restores them once that dialog goes away.
 * Rules come from the UIRejectConf passed to InitData; until then CanShow allows everything and
 * Reject and Recover do nothing. Reject records each hidden dialog as a UIRejectInfo in a pending
 * list. Recover later walks that list, asks CanRecover (which reuses CanShow) whether each entry
 * may return, and calls RecoverDlg to reopen or close it. Dialogs are matched by names from
 * GetRejectDlgName: a panel name, or "Panel/Child".
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRejectMan {
    /// <summary>
    /// One excluded dialog: its reject name, the dialog that was hidden, the dialog that excluded
    /// it, and whether it comes back or is closed at recovery. RejectDic entries are config objects
    /// that are reused, so their rejectedDlg and fromDlg are overwritten each time they apply.
    /// </summary>
    public class UIRejectInfo {
        public string rejectedDlgName;
        /// <summary>
        /// True makes RecoverDlg call Recover on the hidden dialog; false makes Recover close it
        /// instead.
        /// </summary>
        public bool needRecover;

        public DlgChild rejectedDlg = null;
        public DlgChild fromDlg = null;

        /// <summary>
        /// Set while an entry is being recovered in the current Recover pass; AddRejectInfo skips
        /// such entries when looking for a same-named one.
        /// </summary>
        public bool toDelete = false;

        /// <summary>
        /// Equality uses rejectedDlgName alone, so List.Contains and List.Remove on these lists
        /// match any entry with the same name, even a different instance with other dialogs or
        /// flags.
        /// </summary>
        public override bool Equals(object obj) {
            UIRejectInfo target_obj = obj as UIRejectInfo;
            if (target_obj == null)
                return false;

            if (rejectedDlgName != target_obj.rejectedDlgName)
                return false;

            return true;
        }

        /// <summary>
        /// The hash is the name length, or 1 for a null or empty name, so equal names always share
        /// a hash; "A_Panel" and "B_Panel" both give 7 and are then told apart by Equals.
        /// </summary>
        public override int GetHashCode() {
            if (!string.IsNullOrEmpty(rejectedDlgName))
                return rejectedDlgName.Length;

            return 1;
        }
    }

    private const char DLG_SEPARATOR = '/';    // 排斥界面用于分割启动界面和附属弹窗界面名字的分隔符, 如"xx_Panel/xx_Dlg"
    /// <summary>
    /// Pending entries, newest first because AddRejectInfo inserts at index 0; an entry leaves only
    /// when Recover reopens or closes its dialog, or when CanShow drops it.
    /// </summary>
    private List<UIRejectInfo> mToRecoverDlgs;
    private UIManager mManager = null;
    private UIRejectConf mRejectConf;

    public UIRejectMan(UIManager manager) {
        mManager = manager;
        mToRecoverDlgs = new List<UIRejectInfo>();
    }

    /// <summary>
    /// Static, so one flag is shared by every instance; it starts true and InitData replaces it
    /// with the config's ShowDebug.
    /// </summary>
    static bool msDebug = true;
    
    public void InitData(UIRejectConf rejectConf) {
        mRejectConf = rejectConf;
        // The last InitData on any instance decides logging for all of them.
        msDebug = mRejectConf.ShowDebug;
    }   

    /// <summary>
    /// 判断要开的界面是否会被排斥
    /// </summary>
    /// <param name="isRecover">检测的界面是否从恢复而来</param>
    /// <param name="dlgBase">Dlg base.</param>
    /// <param name="rejectInfo">排斥信息</param>
    public bool CanShow(bool isRecover, DlgChild dlgBase, out UIRejectInfo rejectInfo) {
        // Checks run in this order: no config allows everything, a null dialog is refused, and a
        // dialog with no reject name (a child without a parent panel) is allowed.
        rejectInfo = null;

        if (mRejectConf == null) {
            return true;
        }

        if (dlgBase == null) {
            return false;
        }

        string dlgName = GetRejectDlgName(dlgBase);
        if (string.IsNullOrEmpty(dlgName)) {
            return true;
        }

        List<string> exceptDlgNames;

        // Outside recovery, a dialog whose parent panel is a key of ExceptRejectDic may always
        // open. Any pending entry with its name is dropped so it won't be restored on top of it
        // later.
        if (!isRecover && dlgBase.ParentPanel != null && dlgBase.ParentPanel.IsPanel() && 
            mRejectConf.ExceptRejectDic.TryGetValue(dlgBase.ParentPanel.ObjName, out exceptDlgNames)) {
            UIRejectInfo toDelete = RemoveFromToRecoverDlgs(dlgName);
            if (toDelete != null && toDelete.fromDlg != null && msDebug) {
                BelraVex.UELogMan.LogError(string.Format(mRejectConf.DebugRemoveRecoverMsg, toDelete.rejectedDlgName, toDelete.fromDlg.ObjName));
            }
            rejectInfo = null;
            return true;
        }

        // Becomes true when a shown exclusive panel lists this child's parent panel as an
        // exception; the scan then ends without rejecting and moves on to the reverse check.
        bool isCare = false;

        // 判断当前界面是否会被排斥
        List<DlgPanel> shownPanels = mManager.GetAllShownPanels();
        // Only the first shown panel that is a key of ExceptRejectDic decides the outcome. A panel
        // named in its exception list opens at once, a child whose parent is listed goes on to the
        // reverse check, and anything else is rejected on that panel's behalf. Example: with
        // "Battle_Panel" shown and excepting only "Chat_Panel", opening "Bag_Panel" returns false
        // with GetExceptRejectInfo(Battle_Panel, Bag_Panel), while "Chat_Panel" returns true.
        for (int i = 0; i < shownPanels.Count; i++) {
            DlgPanel curShownPanel = shownPanels[i];

            string curShownPanelName = GetRejectDlgName(curShownPanel);
            if (string.IsNullOrEmpty(curShownPanelName)) {
                continue;
            }

            // 如果面板相同, 则跳过
            if (curShownPanelName.Equals(dlgName))
                continue;

            // 如果本面板就是当前面板的弹窗, 则跳过
            if (dlgBase.ParentPanel == curShownPanel)
                continue;

            List<string> curExceptDlgNames;
            if (mRejectConf.ExceptRejectDic.TryGetValue(curShownPanelName, out curExceptDlgNames)) {
                for (int j = 0; j < curExceptDlgNames.Count; j++) {
                    if (dlgBase.IsPanel()) {
                        if (curExceptDlgNames[j].Equals(dlgBase.ObjName)) {
                            rejectInfo = null;
                            return true;
                        }
                    } else {
                        if (dlgBase.ParentPanel != null && curExceptDlgNames[j].Equals(dlgBase.ParentPanel.ObjName)) {
                            isCare = true;
                            break;
                        }
                    }
                }
                if (isCare)
                    break;

                rejectInfo = GetExceptRejectInfo(curShownPanel, dlgBase);
                return false;
            }
        }

        // RejectReverseDic maps a dialog to the dialogs that exclude it. The first of these that
        // is currently shown refuses the open, and the matching RejectDic entry is returned with
        // its fromDlg set to that shown dialog.
        List<string> reverseRejectInfos;
        if (mRejectConf.RejectReverseDic.TryGetValue(dlgName, out reverseRejectInfos) && reverseRejectInfos != null) {
            for (int i = 0; i < reverseRejectInfos.Count; i++) {
                if (IsShow(reverseRejectInfos[i])) {
                    rejectInfo = GetRejectInfo(reverseRejectInfos[i], dlgBase);
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Removes every pending entry named dlgName and returns the first one found. More than one
    /// match is logged, which can happen because AddRejectInfo does not merge into entries marked
    /// toDelete.
    /// </summary>
    UIRejectInfo RemoveFromToRecoverDlgs(string dlgName) {
        UIRejectInfo toDelete = null;

        List<UIRejectInfo> toDeleteList = new List<UIRejectInfo>();
        for (int i = 0; i < mToRecoverDlgs.Count; i++) {
            if (mToRecoverDlgs[i].rejectedDlgName == dlgName) {
                toDeleteList.Add(mToRecoverDlgs[i]);
            }
        }

        if (toDeleteList != null && toDeleteList.Count > 0) {
            if (toDeleteList.Count > 1) {
                BelraVex.UELogMan.LogError("Find two same rejectInfo, dlgName == " + dlgName);
            }
            for (int i = 0; i < toDeleteList.Count; i++) {
                mToRecoverDlgs.Remove(toDeleteList[i]);
            }

            toDelete = toDeleteList[0];
        }

        return toDelete;
    }

    /// <summary>
    /// Looks among the entries that mainDlgName rejects for the first whose name contains
    /// rejectedDlg.ObjName as a substring; "Bag_Panel/Tip_Dlg" matches a dialog named "Tip_Dlg". It
    /// fills in both dialogs on that shared config entry, not a copy, and returns null when nothing
    /// matches.
    /// </summary>
    UIRejectInfo GetRejectInfo(string mainDlgName, DlgChild rejectedDlg) {
        List<UIRejectInfo> rejectDlgs;

        if (mRejectConf.RejectDic.TryGetValue(mainDlgName, out rejectDlgs)) {
            for (int i = 0; i < rejectDlgs.Count; i++) {
                if (rejectDlgs[i].rejectedDlgName.Contains(rejectedDlg.ObjName)) {

                    rejectDlgs[i].rejectedDlg = rejectedDlg;
                    rejectDlgs[i].fromDlg = GetShowDlg(mainDlgName);

                    return rejectDlgs[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 判断是否可以恢复之前关闭的面板
    /// </summary>
    /// <returns><c>true</c>, if recover was caned, <c>false</c> otherwise.</returns>
    /// <param name="fromDlg">From dlg.</param>
    bool CanRecover(DlgChild fromDlg, ref UIRejectInfo rejectInfo) {
        // A missing config, source or entry counts as recoverable.
        if (mRejectConf == null || fromDlg == null || rejectInfo == null) {
            return true;
        }

        // A hidden dialog that no longer exists or is already closed is reported as recoverable;
        // RecoverDlg then does nothing for it, so Recover just drops the entry.
        if (rejectInfo.rejectedDlg == null || rejectInfo.rejectedDlg.IsClosed()) {
            if (msDebug) {
                BelraVex.UELogMan.LogError(string.Format(mRejectConf.DebugMsgForceRecover, fromDlg.ObjName, rejectInfo.rejectedDlgName));
            }
            return true;
        } else {
            // When the dialog that triggered Recover is the very one that was hidden, the entry
            // stays pending.
            if (fromDlg == rejectInfo.rejectedDlg) {
                return false;
            }
        }

        UIRejectInfo rejectInfoOut;
        // Re-runs CanShow in recovery mode, which skips the parent-panel shortcut, so any shown
        // exclusive panel or reverse rejecter can still block the return.
        if (CanShow(true, rejectInfo.rejectedDlg, out rejectInfoOut)) {
            if (msDebug) {
                BelraVex.UELogMan.LogError(string.Format(
                    mRejectConf.DebugMsgSucceedToRecover,
                    fromDlg.ObjName,
                    rejectInfo.rejectedDlgName));
            }

            return true;
        }

        // When still blocked, the entry passes to the blocker: fromDlg becomes the dialog now
        // blocking it. needRecover is forced true if the parent panel is in MustRecoverDlgs,
        // otherwise copied from the blocker's entry. Recover only removes entries that got a true
        // result here, so this one stays pending.
        rejectInfo.fromDlg = rejectInfoOut.fromDlg;

        if (rejectInfo.rejectedDlg.ParentPanel != null &&
            mRejectConf.MustRecoverDlgs.Contains(rejectInfo.rejectedDlg.ParentPanel.ObjName)) {
            rejectInfo.needRecover = true;
        } else {
            rejectInfo.needRecover = rejectInfoOut.needRecover;
        }

        if (msDebug) {
            BelraVex.UELogMan.LogError(
                string.Format(mRejectConf.DebugMsgCannotRecover,
                              fromDlg.ObjName,
                              rejectInfo.rejectedDlgName,
                              rejectInfoOut.fromDlg.ObjName,
                              rejectInfo.needRecover));
        }

        return false;
    }

    /// <summary>
    /// Builds the key for every config lookup: a panel's own name, or "Parent/Child" for a child
    /// dialog, for example "Shop_Panel/Buy_Dlg". Returns null for a null input or a child with no
    /// parent panel, which callers treat as nothing to check.
    /// </summary>
    string GetRejectDlgName(DlgChild dlgBase) {
        string dlgName = null;

        if (dlgBase != null) {
            if (dlgBase.IsPanel()) {
                dlgName = dlgBase.ObjName;
            } else {
                if (dlgBase.ParentPanel != null)
                    dlgName = dlgBase.ParentPanel.ObjName + DLG_SEPARATOR + dlgBase.ObjName;
            }
        }

        return dlgName;
    }

    /// <summary>
    /// 主动触发排斥检测(内部处理)
    /// </summary>
    /// <param name="dlgBase"></param>
    public void Reject(DlgChild dlgBase) {
        // Same guards as CanShow, except that a null dialog or missing name simply does nothing.
        if (mRejectConf == null) {
            return;
        }

        if (dlgBase == null) {
            return;
        }

        string dlgName = GetRejectDlgName(dlgBase);
        if (string.IsNullOrEmpty(dlgName)) {
            return;
        }

        if (msDebug) {
            BelraVex.UELogMan.LogWarning(string.Format(mRejectConf.DebugRejectBeginMsg, dlgName));
        }

        // When the opening dialog is exclusive, every other shown panel is hidden unless the
        // exception list names it. A panel that only has some children excepted (entries like
        // "Panel/Child") stays shown, and only its non-excepted shown children are hidden.
        List<string> exceptDlgNames;
        if (mRejectConf.ExceptRejectDic.TryGetValue(dlgName, out exceptDlgNames)) {
            List<DlgPanel> listToHide = new List<DlgPanel>();
            Dictionary<DlgPanel, List<DlgChild>> exceptDic = new Dictionary<DlgPanel, List<DlgChild>>();

            List<DlgPanel> shownPanels = mManager.GetAllShownPanels();
            for (int i = 0; i < shownPanels.Count; ++i) {
                DlgPanel panel = shownPanels[i];
                if (panel == dlgBase)
                    continue;
                if (exceptDlgNames.Contains(panel.ObjName))
                    continue;

                // Stays true unless some exception entry names a child of this panel.
                bool shouldHide = true;
                for (int j = 0; j < exceptDlgNames.Count; j++) {
                    ParseDlgResult result = ParseDlgName(exceptDlgNames[j]);
                    if (result == null)
                        continue;

                    if (!result.isPanel && result.panelName == panel.ObjName) {
                        shouldHide = false;
                        break;
                    }
                }

                if (shouldHide) {
                    listToHide.Add(panel);
                    continue;
                }

                // Collects the shown excepted children, grouped under their parent panel. A panel
                // that has excepted children, none of them shown, ends up in neither list and is
                // left untouched.
                for (int j = 0; j < exceptDlgNames.Count; j++) {
                    ParseDlgResult result = ParseDlgName(exceptDlgNames[j]);
                    if (result == null)
                        continue;

                    if (!result.isPanel && result.panelName == panel.ObjName) {
                        DlgChild tmpDlg = GetShowDlg(exceptDlgNames[j]);
                        if (tmpDlg == null)
                            continue;

                        List<DlgChild> exceptDlgList;
                        if (!exceptDic.TryGetValue(tmpDlg.ParentPanel, out exceptDlgList)) {
                            exceptDlgList = new List<DlgChild>();
                            exceptDic.Add(tmpDlg.ParentPanel, exceptDlgList);
                        }

                        if (exceptDlgList != null) {
                            exceptDlgList.Add(tmpDlg);
                        }
                    }
                }
            }

            for (int i = 0; i < listToHide.Count; ++i) {
                DlgPanel panel = listToHide[i];
                if (panel != null) {
                    if (!exceptDic.ContainsKey(panel)) {

                        // Each hidden panel is recorded before Hide, with fromDlg forced to the
                        // opening dialog.
                        UIRejectInfo info = GetExceptRejectInfo(dlgBase, listToHide[i]);
                        if (info != null) {
                            info.fromDlg = dlgBase;
                            AddRejectInfo(info);
                        }

                        panel.Hide();
                    }
                }
            }

            // Inside a partly excepted panel, each shown child not in that panel's excepted list
            // is recorded and hidden the same way.
            foreach (KeyValuePair<DlgPanel, List<DlgChild>> kvp in exceptDic) {
                if (kvp.Key != null) {
                    List<DlgChild> childDlgs = kvp.Key.GetShownDialogs();
                    if (childDlgs != null) {
                        for (int i = 0; i < childDlgs.Count; ++i) {
                            DlgChild childDlg = childDlgs[i];
                            if (childDlg != null) {
                                if (!kvp.Value.Contains(childDlg)) {

                                    UIRejectInfo info = GetExceptRejectInfo(dlgBase, childDlg);
                                    if (info != null) {
                                        info.fromDlg = dlgBase;
                                        AddRejectInfo(info);
                                    }

                                    childDlg.Hide();
                                }
                            }
                        }
                    }
                }
            }
        }

        // Plain reject rules apply afterwards, whether or not the dialog is exclusive. Every
        // configured target that is shown gets hidden, and the shared config entry itself, with
        // its dialogs filled in, is added to the pending list.
        List<UIRejectInfo> rejectInfos;

        if (mRejectConf.RejectDic != null && mRejectConf.RejectDic.TryGetValue(dlgName, out rejectInfos)) {
            for (int i = 0; i < rejectInfos.Count; i++) {
                if (rejectInfos[i] != null) {
                    DlgChild tmpDlg = GetShowDlg(rejectInfos[i].rejectedDlgName);
                    if (tmpDlg != null) {
                        tmpDlg.Hide();

                        rejectInfos[i].rejectedDlg = tmpDlg;
                        rejectInfos[i].fromDlg = dlgBase;
                        AddRejectInfo(rejectInfos[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh entry, unlike the shared RejectDic ones, with needRecover defaulting to true.
    /// If ExceptRecoverDic has a value for the source's ObjName, that value wins, except for names
    /// in MustRecoverDlgs, which always recover. Example: "Battle_Panel" mapped to false makes a
    /// hidden "Bag_Panel" close at recovery unless "Bag_Panel" is must-recover.
    /// </summary>
    UIRejectInfo GetExceptRejectInfo(DlgChild fromDlg, DlgChild rejectedDlg) {
        if (fromDlg == null || rejectedDlg == null) {
            return null;
        }

        UIRejectInfo rejectInfo = new UIRejectInfo();
        rejectInfo.rejectedDlgName = GetRejectDlgName(rejectedDlg);
        rejectInfo.rejectedDlg = rejectedDlg;
        rejectInfo.fromDlg = fromDlg;
        rejectInfo.needRecover = true;

        bool needRecover;
        if (mRejectConf.ExceptRecoverDic.TryGetValue(fromDlg.ObjName, out needRecover)) {
            if (mRejectConf.MustRecoverDlgs.Contains(rejectInfo.rejectedDlgName)) {
                rejectInfo.needRecover = true;
            } else {
                rejectInfo.needRecover = needRecover;
            }
        }

        return rejectInfo;
    }

    public void AddRejectInfo(UIRejectInfo rejectInfo) {
        // Entries without a dialog are ignored. With debug on, fromDlg must be set, since its name
        // is logged.
        if (rejectInfo == null || rejectInfo.rejectedDlg == null) {
            return;
        }

        if (msDebug) {
            BelraVex.UELogMan.LogError(string.Format(mRejectConf.DebugMsgAddReject, 
                rejectInfo.fromDlg.ObjName, rejectInfo.rejectedDlgName, rejectInfo.needRecover));
        }

        // A same-named entry that is pending and not being recovered is refreshed in place and
        // keeps its original fromDlg; otherwise the new entry goes to the front of the list.
        UIRejectInfo toDeleteInfo = null;
        for (int i = 0; i < mToRecoverDlgs.Count; i++) {
            if (mToRecoverDlgs[i].toDelete) {
                continue;
            }

            if (mToRecoverDlgs[i].rejectedDlgName == rejectInfo.rejectedDlgName) {
                toDeleteInfo = mToRecoverDlgs[i];
                break; ;
            }
        }
        if (toDeleteInfo != null) {
            toDeleteInfo.needRecover = rejectInfo.needRecover;
            toDeleteInfo.rejectedDlg = rejectInfo.rejectedDlg;
            toDeleteInfo.toDelete = false;
        } else {
            rejectInfo.toDelete = false;
            mToRecoverDlgs.Insert(0, rejectInfo);
        }
    }

    /// <summary>
    /// 主动触发恢复(内部处理)
    /// </summary>
    /// <param name="dlgBase"></param>
    public void Recover(DlgChild dlgBase) {
        // Nothing happens without a config, a dialog or a reject name.
        if (mRejectConf == null) {
            return;
        }

        if (mToRecoverDlgs == null) {
            return;
        }

        if (dlgBase == null) {
            return;
        }

        string dlgName = GetRejectDlgName(dlgBase);
        if (string.IsNullOrEmpty(dlgName)) {
            return;
        }

        if (msDebug) {
            BelraVex.UELogMan.LogWarning(string.Format(mRejectConf.DebugRecoverBeginMsg, dlgName));
        }

        // Collects the handled entries so they leave mToRecoverDlgs only after both passes; the
        // passes run over the copy of the pending list taken below.
        List<UIRejectInfo> deleteInfo = new List<UIRejectInfo>();

        //如果dlgBase是个面板，找出这个面板下面的所有的弹窗调用recover
        List<UIRejectInfo> filterReject = new List<UIRejectInfo>(mToRecoverDlgs);
        // For a panel, each of its child dialogs (all of them from GetDialogs, not only shown
        // ones) gets its own Recover call first.
        if (dlgBase.IsPanel()) {
            DlgPanel panel = dlgBase as DlgPanel;
            if (panel != null) {
                List<DlgChild> childDlgs = panel.GetDialogs();
                if (childDlgs != null) {
                    for (int i = 0; i < childDlgs.Count; ++i) {
                        if (childDlgs[i] != null && childDlgs[i] != dlgBase) {
                            Recover(childDlgs[i]);
                        }
                    }
                }
            }

            // When an exclusive panel goes away, every pending entry is considered, whoever hid
            // it. Entries marked for recovery come back if CanRecover allows; for the others the
            // dialog is closed and the entry dropped.
            if (mRejectConf.ExceptRejectDic.ContainsKey(dlgName)) {
                for (int i = 0; i < filterReject.Count; ++i) {
                    UIRejectInfo rejectInfo = filterReject[i];
                    if (rejectInfo.needRecover) {
                        if (CanRecover(dlgBase, ref rejectInfo)) {
                            // Set before RecoverDlg, so that until the final removal AddRejectInfo
                            // won't merge a new same-named entry into this one.
                            rejectInfo.toDelete = true;
                            deleteInfo.Add(rejectInfo);

                            RecoverDlg(dlgBase, rejectInfo);
                        }
                    } else {
                        if (rejectInfo.rejectedDlg != null) {
                            rejectInfo.rejectedDlg.Close();
                        }
                        deleteInfo.Add(rejectInfo);
                    }
                }
            }
        }

        // Entries listed under this dialog in RejectDic are handled the same way; list.Contains
        // compares them by name through UIRejectInfo.Equals.
        for (int i = 0; i < filterReject.Count; i++) {
            UIRejectInfo rejectInfo = filterReject[i];       
            if (rejectInfo == null) {
                BelraVex.UELogMan.LogError("rejectInfo == null continue...");
                continue;
            }

            List<UIRejectInfo> list;
            // 当recover界面有被排斥界面，则直接回复此界面出现
            if (mRejectConf.RejectDic.TryGetValue(dlgName, out list) && list.Contains(rejectInfo)) {
                if (rejectInfo.needRecover) {
                    if (CanRecover(dlgBase, ref rejectInfo)) {
                        rejectInfo.toDelete = true;
                        deleteInfo.Add(rejectInfo);
                        RecoverDlg(dlgBase, rejectInfo);
                    }
                } else {
                    if (rejectInfo.rejectedDlg != null) {
                        rejectInfo.rejectedDlg.Close();
                    }
                    deleteInfo.Add(rejectInfo);
                }
            }
        }

        // 释放释放掉恢复过后的对象
        if (deleteInfo != null && deleteInfo.Count > 0) {
            // List.Remove also compares by name and removes the first pending entry with that
            // name.
            for (int i = 0; i < deleteInfo.Count; i++) {
                mToRecoverDlgs.Remove(deleteInfo[i]);
            }
        }
    }

    bool IsShow(string dlgName) {
        return GetShowDlg(dlgName) != null;
    }

    /// <summary>
    /// True when any pending entry has exactly this reject name.
    /// </summary>
    bool IsToRecover(string dlgName) {
        for (int i = 0; i < mToRecoverDlgs.Count; i++) {
            if (mToRecoverDlgs[i] != null && mToRecoverDlgs[i].rejectedDlgName == dlgName) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Parts of a reject name as split by ParseDlgName.
    /// </summary>
    class ParseDlgResult {
        public string dlgName;
        public bool isPanel;
        public string panelName;
        public string baseDlgName;
    }

    /// <summary>
    /// Splits on '/'. "Bag_Panel" gives isPanel true and panelName "Bag_Panel"; "Bag_Panel/Tip_Dlg"
    /// gives panelName "Bag_Panel" and baseDlgName "Tip_Dlg". With more parts, the first is the
    /// panel and the last the child.
    /// </summary>
    ParseDlgResult ParseDlgName(string dlgName) {
        string[] objectNames = dlgName.Split(DLG_SEPARATOR);
        if (objectNames == null || objectNames.Length == 0) {
            BelraVex.UELogMan.LogError("objectNames == null || objectNames.Length == 0");
            return null;
        }

        ParseDlgResult result = new ParseDlgResult();
        result.dlgName = dlgName;
        result.isPanel = objectNames.Length == 1;
        result.panelName = objectNames[0];

        if (objectNames.Length > 1)
            result.baseDlgName = objectNames[objectNames.Length - 1];

        return result;
    }

    /// <summary>
    /// Returns the dialog only while it is shown: the panel itself for a panel name, or the first
    /// shown child with a matching ObjName. For a child, the panel's own visibility is not checked.
    /// </summary>
    DlgChild GetShowDlg(string dlgName) {
        ParseDlgResult result = ParseDlgName(dlgName);
        if (result == null) {
            return null;
        }

        DlgPanel panel = mManager.GetDialog(result.panelName);
        if (panel == null) {
            return null;
        }

        if (result.isPanel) {
            if (panel.IsShow()) {
                return panel;
            } else {
                return null;
            }
        } else {
            List<DlgChild> dlgs = panel.GetDialogs();
            if (dlgs != null && result.baseDlgName != null) {
                for (int i = 0; i < dlgs.Count; ++i) {
                    if (dlgs[i].IsShow() && result.baseDlgName.Equals(dlgs[i].ObjName)) {
                        return dlgs[i];
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Missing or closed dialogs are skipped. Otherwise needRecover chooses between Recover and
    /// Close, and Close is logged with both names.
    /// </summary>
    void RecoverDlg(DlgChild fromDlg, UIRejectInfo rejectInfo) {
        if (rejectInfo == null || rejectInfo.rejectedDlg == null || rejectInfo.rejectedDlg.IsClosed()) {
            return;
        }

        if (rejectInfo.needRecover) {
            rejectInfo.rejectedDlg.Recover();
        } else {
            rejectInfo.rejectedDlg.Close();
            BelraVex.UELogMan.LogError("RecoverDlg error ! fromDlg == " +
                fromDlg.ObjName + ", toRecoverDlg == " +
                rejectInfo.rejectedDlgName + ", needRecover == " + rejectInfo.needRecover);
        }
    }
}
