/*
 * Keeps the host player's wing collection on the client: a list of unlocked wings with their
 * state, attribute values, bless, item index and stage, plus a list of time-limited activations
 * with timestamps. Server replies enter through SetWingInfo, SetUpgradeInfo, SetBreakInfo and
 * SetWingTimeLimitActiveInfo. These rebuild entries from sub-levels times config increments,
 * replace or add them in mInfo, and push the result into the DlgWing dialog when it exists. The
 * query methods read the same two lists together with wing configs, task completion, pack items
 * and money. IsAttrFull is not a pure query: when a wing's open attributes are all at maximum and
 * its stage is below 2, it moves that entry to the BREAK state, which the setters rely on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UEHostWing
{
    /// <summary>
    /// The whole wing state lives in one instance of this class, mInfo, created by the UEHostWing
    /// constructor and mutated in place by every setter.
    /// </summary>
    public class WingInfo
    {
        public class UnLock
        {
            /// <summary>
            /// Matched against WING_CONFIG and UIDataWing tids; every lookup is a linear scan by
            /// this id.
            /// </summary>
            public Int32 id;
            public WING_STATE state;
            /// <summary>
            /// Ten slots, each filled as sub_level times incr_attr_each_up from the upgrade config;
            /// IsAttrFull compares them with attr_max_num.
            /// </summary>
            public int[] attrValue;
            public int bless;
            /// <summary>
            /// Index into the upgrade config's up_req_item array, used by CanWingUpgradeOrBreak to
            /// pick the item needed for the next upgrade.
            /// </summary>
            public int item_index;
            /// <summary>
            /// SetWingInfo treats stage 2 as finished (OK); IsAttrFull only moves entries with
            /// stage below 2 into BREAK.
            /// </summary>
            public int stage;
        }

        public class TimeInfo
        {
            public System.UInt32 id;
            /// <summary>
            /// A value of 0 counts as not active in GetTimeActiveNum and BeAcitveTimeLimit.
            /// </summary>
            public System.UInt32 timeStamp;
        }

        public int curID;
        public int curSwitchID;
        public List<UnLock> lstUnlock = new List<UnLock>();
        public List<TimeInfo> lstTimeInfo = new List<TimeInfo>();
    };

    public WingInfo mInfo;

    public UEHostWing()
    {
        mInfo = new WingInfo();
    }
    /// <summary>
    /// Merges a batch of wing entries from the server, then picks a follow-up by batch size: one
    /// entry refreshes that wing's cell and may auto-equip it, zero entries with a wing id only
    /// updates the switch button, and anything else reinitialises the open dialog.
    /// </summary>
    public void SetWingInfo(UEGSS2CWingInfo cmd)
    {
        mInfo.curID = cmd.wingID;

        // Taken before the merge so a later comparison can detect the moment the first OK wing
        // appears.
        int canWingNumBefore = GetCanWingNum();
        // With go_ahead at 0 only curID is updated and no entries are touched.
        if (cmd.go_ahead > 0)
        {
            for (int i = 0; i < cmd.num; ++i)
            {
                WingInfo.UnLock info = new WingInfo.UnLock();
                info.id = cmd.Info[i].tid;
                info.stage = cmd.Info[i].stage;
                // Anything below stage 2 starts as UPGRADE; the full-level pass below may turn it
                // into BREAK.
                info.state = cmd.Info[i].stage == 2 ? WING_STATE.WING_STATE_OK : WING_STATE.WING_STATE_UPGRADE;
                info.attrValue = new int[10];
                WING_CONFIG config = UEDataUtil.GetWingConfig((uint)info.id);
                // Returning here aborts the whole message: entries merged so far stay in the list,
                // but later entries and all dialog updates are skipped.
                if (config == null)
                    return;
                WING_UPGRADE_CONFIG upConfig = UEDataUtil.GetWingUpgradeConfig(config.upgrade_tid);
                if (upConfig == null)
                    return;
                for (int j = 0; j < 10; ++j)
                {
                    // Example: incr_attr_each_up 5 and sub_level 3 give an attribute value of 15.
                    info.attrValue[j] = upConfig.attr_item[j].incr_attr_each_up * cmd.Info[i].sub_level[j];
                }
                info.bless = cmd.Info[i].bless;
                info.item_index = cmd.Info[i].item_index;
                // Replace-or-add keeps at most one entry per wing id, which GetUnlockInfo and the
                // other scans depend on.
                bool sameID = false;
                for (int kk = 0; kk < mInfo.lstUnlock.Count; ++kk)
                {
                    if (mInfo.lstUnlock[kk].id == info.id)
                    {
                        mInfo.lstUnlock[kk] = info;
                        sameID = true;
                        break;
                    }
                }
                if (!sameID)
                {
                    mInfo.lstUnlock.Add(info);
                }

                // Reorders the list by each wing's position in the UI wing list, so indices here
                // follow display order.
                mInfo.lstUnlock.Sort(SortByIndex);

                // Runs once per merged entry, so the break panel on page 3 is refreshed for the
                // selected wing after every merge.
                DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
                if (dlg != null)
                {
                    if (dlg.mNowPage == 3)
                    {
                        if (dlg.mCurSelWingID > 0)
                        {
                            WingInfo.UnLock getInfo = GetUnlockInfo(dlg.mCurSelWingID);
                            dlg.BreakSet(getInfo);
                        }
                    }
                }
            }
            //break if fulllevel
            for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
            {
                // IsAttrFull already sets BREAK on the first full entry with stage below 2; this
                // nested check applies the same rule again, restricted to UPGRADE entries.
                if (IsAttrFull(mInfo.lstUnlock[i].id))
                {
                    if (mInfo.lstUnlock[i].state == WING_STATE.WING_STATE_UPGRADE)
                    {
                        if (mInfo.lstUnlock[i].stage < 2)
                        {
                            mInfo.lstUnlock[i].state = WING_STATE.WING_STATE_BREAK;
                        }
                    }
                }
            }
            // A single entry is handled as one wing that has just been unlocked or updated: its
            // cell is reset, it may be equipped, and ownership is reported.
            if (cmd.num == 1)
            {
                //request for switchWing           
                WingCell one = new WingCell();
                one.wingID = cmd.Info[0].tid;
                // The cell is given UPGRADE whatever state the merged entry ended up with.
                one.state = WING_STATE.WING_STATE_UPGRADE;
                one.isActive = false;
                List<UIDataWing> lstUI = UIDataUtil.GetLstWing();
                for (int kk = 0; kk < lstUI.Count; ++kk)
                {
                    if (one.wingID == lstUI[kk].tid)
                    {
                        one.name = lstUI[kk].name;
                        break;
                    }
                }
                DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
                if (dlg != null)
                {
                    for (int kk = 0; kk < dlg.cellData.Count; ++kk)
                    {
                        if (dlg.cellData[kk].wingID == cmd.Info[0].tid)
                        {
                            dlg.cellData[kk] = one;
                            break;
                        }
                    }
                    int canWingNumAfter = GetCanWingNum();
                    //first kind wing
                    if (canWingNumBefore == 0 && canWingNumAfter == 1)
                    {
                        UEHostPlayer player = UEGlobal.GetHostPlayer();
                        if (player != null)
                        {
                            UEHostUser host = UEGlobal.GetHostUser();
                            // Returning here also skips the remaining dialog refresh and the
                            // ownership report below.
                            if (host == null)
                                return;

                            host.HostWing.RequestWing(1, cmd.Info[0].tid);
                        }
                    }
                    // The wing was merged into the list above, so the search finds it; 0 is only a
                    // fallback.
                    int index = 0;
                    for (int kk = 0; kk < mInfo.lstUnlock.Count; ++kk)
                    {
                        //index
                        if (mInfo.lstUnlock[kk].id == cmd.Info[0].tid)
                        {
                            index = kk;
                            break;
                        }
                    }
                    dlg.UpgradeSet(mInfo.lstUnlock[index]);
                    dlg.RefreshGold();

                    dlg.ShowMsgTip(5);

                    dlg.UpdateLeftScroll();

                }
                WingInfo.UnLock data = GetUnlockInfo(cmd.Info[0].tid);
                if (data != null)
                {
                    // Reports the wing as owned, together with its current stage.
                    UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.WING, GROWTHY_USERITEM_STATETYPE.OWN, cmd.Info[0].tid.ToString(), GetUnlockInfo(cmd.Info[0].tid).stage.ToString());
                }
            }
            else if (cmd.num == 0 && cmd.wingID > 0)
            {
                // No entries but a current wing id: only the dialog's switch button is refreshed
                // for that wing.
                DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
                if (dlg != null)
                {
                    dlg.UpdateSwitchBtn(cmd.wingID);
                }
            }
            else
            {
                // Reached for batches of two or more, or when both num and wingID are 0; the
                // dialog is rebuilt around its first actionable cell, but only while it is shown.
                DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
                if (dlg != null)
                {
                    if (dlg.IsShow())
                    {
                        int firstCanDo = dlg.GetFirstCanDo();
                        dlg.UIInit(dlg.cellData[firstCanDo].wingID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a training reply. The wing's entry is replaced by a fresh UPGRADE entry, and the
    /// first attribute slot that changed decides which upgrade effect the dialog plays.
    /// </summary>
    public void SetUpgradeInfo(UEGSS2CWingTrain_Re cmd)
    {
        WingInfo.UnLock info = GetUnlockInfo(cmd.wingID);
        // Training can only apply to a wing that already has an entry; replies for unknown wings
        // are ignored.
        if (info == null) return;
        WING_CONFIG config = UEDataUtil.GetWingConfig((uint)cmd.wingID);
        if (config == null) return;
        WING_UPGRADE_CONFIG upConfig = UEDataUtil.GetWingUpgradeConfig(config.upgrade_tid);
        if (upConfig == null) return;

        // bless and stage are not copied into the new entry, so both are 0, which makes
        // IsAttrFull's stage-below-2 rule apply to it.
        WingInfo.UnLock newInfo = new WingInfo.UnLock();
        newInfo.id = cmd.wingID;
        newInfo.state = WING_STATE.WING_STATE_UPGRADE;
        newInfo.attrValue = new int[10];
        for (int i = 0; i < 10; ++i)
        {
            newInfo.attrValue[i] = upConfig.attr_item[i].incr_attr_each_up * cmd.sub_level[i];
        }
        newInfo.item_index = cmd.item_index;
        int clickAttriIndex = -1;
        // Starts at -1 and is incremented for each open attribute up to and including the first
        // changed slot. Example: open slots 0, 1 and 2 with slot 2 changed gives 2. If no slot
        // changed, the result is the number of open slots minus one.
        int firstOpenID = -1;
        for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
        {
            if (mInfo.lstUnlock[i].id == cmd.wingID)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (upConfig.attr_item[j].is_open_attr > 0)
                    {
                        firstOpenID++;
                    }
                    if (mInfo.lstUnlock[i].attrValue[j] != newInfo.attrValue[j])
                    {
                        clickAttriIndex = j;
                        break;
                    }
                }
                // Replaced in place, so the list order set by SortByIndex is kept.
                mInfo.lstUnlock[i] = newInfo;
                break;
            }
        }

        DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
        if (dlg != null)
        {
            // IsAttrFull may switch newInfo, which is now the live list entry, to BREAK before
            // BreakSet receives it.
            if (IsAttrFull(newInfo.id))
            {
                dlg.FireEffect = false;
                dlg.UITweenPlay(newInfo.id, 0);//full level closer
                dlg.BreakSet(newInfo);
            }
            else if (cmd.wingID == dlg.mCurSelWingID)
            {
                dlg.FireCellTween();//only play to the switch wing
                // Only the selected wing's panel and cell animation are updated; other wings just
                // get their entry replaced.
                dlg.UpgradeSet(newInfo);
                // A value of -1 means no open attribute up to the changed slot, so no effect is
                // played.
                if (firstOpenID != -1)
                    dlg.FireUpgradeEffect(firstOpenID);
            }
            dlg.RefreshGold();
        }
    }

    /// <summary>
    /// Applies the result of a break attempt. On failure the wing stays in BREAK with its new bless
    /// value. On success it becomes OK and may be equipped automatically, the same way SetWingInfo
    /// does it.
    /// </summary>
    public void SetBreakInfo(UEGSS2CWingUpgrade_Re cmd)
    {
        if (!cmd.bSucceed)
        {
            WING_CONFIG config = UEDataUtil.GetWingConfig((uint)cmd.wingID);
            if (config == null) return;
            WING_UPGRADE_CONFIG upConfig = UEDataUtil.GetWingUpgradeConfig(config.upgrade_tid);
            if (upConfig == null) return;

            // item_index and stage are left at 0 in this entry.
            WingInfo.UnLock info = new WingInfo.UnLock();
            info.id = cmd.wingID;
            info.state = WING_STATE.WING_STATE_BREAK;
            info.attrValue = new int[10];
            for (int i = 0; i < 10; ++i)
            {
                info.attrValue[i] = cmd.sub_level[i] * upConfig.attr_item[i].incr_attr_each_up;
            }
            info.bless = cmd.bless;
            // Only an existing entry is replaced; a break result for a wing that is not in the
            // list changes no state.
            for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
            {
                if (mInfo.lstUnlock[i].id == cmd.wingID)
                {
                    mInfo.lstUnlock[i] = info;
                    break;
                }
            }

            DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
            if (dlg != null)
            {
                dlg.FireBreakEffect();
                dlg.EffectFly(cmd.bless);
                dlg.BreakSet(info);
                dlg.ShowMsgTip(1);
                dlg.RefreshGold();
            }
        }
        else//OK
        {
            WingInfo.UnLock info = new WingInfo.UnLock();
            info.id = cmd.wingID;
            info.state = WING_STATE.WING_STATE_OK;
            info.attrValue = new int[10];
            // Equivalent to the WING_CONFIG and upgrade-config lookups done on the failure path.
            WING_UPGRADE_CONFIG upConfig = GetUpgradeConfigByID(cmd.wingID);
            if (upConfig == null) return;
            for (int i = 0; i < 10; ++i)
            {
                // On success the attributes are scaled by the increment, the same as elsewhere.
                info.attrValue[i] = cmd.sub_level[i] * upConfig.attr_item[i].incr_attr_each_up;
            }
            info.bless = cmd.bless;
            // The OK counts before and after the replacement detect whether this break produced
            // the first OK wing.
            int canWingNumBefore = GetCanWingNum();
            for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
            {
                if (mInfo.lstUnlock[i].id == cmd.wingID)
                {
                    mInfo.lstUnlock[i] = info;
                    break;
                }
            }
            int canWingNumAfter = GetCanWingNum();
            int tiveWingNum = GetTimeActiveNum();
            bool requestWing = false;
            // Auto-equip also requires that no time-limited wing is active, so an active timed
            // wing is not replaced.
            if (canWingNumBefore == 0 && canWingNumAfter == 1 && tiveWingNum == 0)
            {
                UEHostPlayer player = UEGlobal.GetHostPlayer();
                if (player != null)
                {
                    UEHostUser host = UEGlobal.GetHostUser();
                    // Returning here skips the cell reset and the dialog update below.
                    if (host == null)
                        return;

                    host.HostWing.RequestWing(1, cmd.wingID);
                    requestWing = true;
                }
            }
            WingCell oneCell = new WingCell();
            oneCell.wingID = cmd.wingID;
            oneCell.isActive = false;
            List<UIDataWing> lstUI = UIDataUtil.GetLstWing();
            for (int i = 0; i < lstUI.Count; ++i)
            {
                if (oneCell.wingID == lstUI[i].tid)
                {
                    oneCell.name = lstUI[i].name;
                    break;
                }
            }

            DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
            if (dlg != null)
            {
                for (int i = 0; i < dlg.cellData.Count; ++i)
                {
                    if (dlg.cellData[i].wingID == cmd.wingID)
                    {
                        dlg.cellData[i] = oneCell;
                        break;
                    }
                }

                // requestWing tells the dialog whether a switch request was just sent for this
                // wing.
                dlg.OKSet(info, requestWing);

                dlg.StopLoopEffect();
            }
        }
    }
    /// <summary>
    /// Counts entries in the OK state; for example, states OK, UPGRADE, OK give 2.
    /// </summary>
    public int GetCanWingNum()
    {
        int okNum = 0;
        for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
        {
            if (mInfo.lstUnlock[i].state == WING_STATE.WING_STATE_OK)
                ++okNum;
        }
        return okNum;
    }
    /// <summary>
    /// Returns true when the wing has an entry and every open attribute slot equals attr_max_num;
    /// closed slots are ignored. Example: open slots with maximum 100 and values 100 and 100 are
    /// full, but 100 and 95 are not. Unknown configs or a missing entry give false.
    /// </summary>
    public bool IsAttrFull(int id)
    {
        bool result = false;

        WING_CONFIG config = UEDataUtil.GetWingConfig((uint)id);
        if (config == null)
            return false;
        WING_UPGRADE_CONFIG upcfg = UEDataUtil.GetWingUpgradeConfig(config.upgrade_tid);
        if (upcfg == null)
            return false;
        bool hasID = false;
        bool full = true;
        // The scan continues after a match, and full is shared across matches, so any matching
        // entry that is short of its maximum makes the result false.
        for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
        {
            if (mInfo.lstUnlock[i].id == id)
            {
                hasID = true;
                for (int kk = 0; kk < 10; ++kk)
                {
                    if (upcfg.attr_item[kk].is_open_attr > 0 && upcfg.attr_item[kk].attr_max_num != mInfo.lstUnlock[i].attrValue[kk])
                    {
                        full = false;
                        break;
                    }
                }
            }
        }
        result = hasID && full;
        if (result)
        {
            for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
            {
                // Side effect: a full wing below stage 2 is moved to BREAK here, whatever its
                // current state.
                if (mInfo.lstUnlock[i].id == id && mInfo.lstUnlock[i].stage < 2)
                {
                    mInfo.lstUnlock[i].state = WING_STATE.WING_STATE_BREAK;
                    break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Returns every wing tid in UI list order, whether unlocked or not.
    /// </summary>
    public List<int> GetAllWingID()
    {
        List<int> lstID = new List<int>();
        List<UIDataWing> lstUI = UIDataUtil.GetLstWing();

        for (int i = 0; i < lstUI.Count; ++i)
        {
            lstID.Add((int)lstUI[i].tid);
        }
        return lstID;
    }
    /// <summary>
    /// Keeps only wings whose unlock_level the player has reached; when the host player is null the
    /// list is empty.
    /// </summary>
    public List<int> GetLevelOkID()
    {
        List<int> lstID = new List<int>();

        List<UIDataWing> lstUI = UIDataUtil.GetLstWing();
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        for (int i = 0; i < lstUI.Count; ++i)
        {
            WING_CONFIG config = UEDataUtil.GetWingConfig(lstUI[i].tid);
            if (config != null && player != null && player.Level >= config.unlock_level)
            {
                lstID.Add((int)lstUI[i].tid);
            }
        }
        return lstID;
    }
    /// <summary>
    /// Builds the dialog's cell list: first every unlocked entry in list order with its state, then
    /// every level-eligible wing without an entry, marked LOCKED. Unlocked wings appear even if the
    /// player's level is below their unlock_level.
    /// </summary>
    public List<WingCell> GetWingCellData()
    {
        List<WingCell> data = new List<WingCell>();
        List<int> canData = GetLevelOkID();

        for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
        {
            WingCell oneCell = new WingCell();
            oneCell.state = mInfo.lstUnlock[i].state;
            oneCell.wingID = mInfo.lstUnlock[i].id;
            data.Add(oneCell);
        }
        for (int i = 0; i < canData.Count; ++i)
        {
            bool locked = true;
            for (int j = 0; j < mInfo.lstUnlock.Count; ++j)
            {
                if (mInfo.lstUnlock[j].id == canData[i])
                {
                    locked = false;
                    // continue only keeps scanning; once cleared, the locked flag stays false.
                    continue;
                }
            }
            if (locked)
            {
                WingCell oneCell = new WingCell();
                oneCell.state = WING_STATE.WING_STATE_LOCKED;
                oneCell.wingID = canData[i];
                data.Add(oneCell);
            }
        }
        return data;
    }
    public uint GetActiveTimeStamp(uint wingID)
    {
        // 0 is returned when the wing has no time-limit record.
        uint result = 0;

        for (int i = 0; i < mInfo.lstTimeInfo.Count; ++i)
        {
            if (wingID == mInfo.lstTimeInfo[i].id)
            {
                result = mInfo.lstTimeInfo[i].timeStamp;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// True only when the wing has a config and an entry in the OK state.
    /// </summary>
    public bool CanCurWingBeCalled(int wingID)
    {
        bool result = false;

        WING_CONFIG config = UEDataUtil.GetWingConfig((uint)wingID);
        if (config == null)
            return result;
        WingInfo.UnLock info = GetUnlockInfo(wingID);
        if (info != null && info.state == WING_STATE.WING_STATE_OK)
        {
            result = true;
        }
        return result;
    }
    /// <summary>
    /// Returns the live list element rather than a copy, so callers that change it change the
    /// stored state; returns null for wings without an entry.
    /// </summary>
    public WingInfo.UnLock GetUnlockInfo(int id)
    {
        for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
        {
            if (mInfo.lstUnlock[i].id == id)
            {
                return mInfo.lstUnlock[i];
            }
        }
        return null;
    }
    public WING_UPGRADE_CONFIG GetUpgradeConfigByID(int id)
    {
        WING_CONFIG config = UEDataUtil.GetWingConfig((uint)id);
        if (config == null)
            return null;
        WING_UPGRADE_CONFIG upgradeCfg = UEDataUtil.GetWingUpgradeConfig(config.upgrade_tid);

        return upgradeCfg;
    }
    /// <summary>
    /// Returns false when the wing has a time-limit record with a nonzero timestamp, and true in
    /// every other case, including when no record exists.
    /// </summary>
    public bool BeAcitveTimeLimit(int id)
    {
        bool result = true;

        for (int i = 0; i < mInfo.lstTimeInfo.Count; ++i)
        {
            if (id == mInfo.lstTimeInfo[i].id && mInfo.lstTimeInfo[i].timeStamp > 0)
            {
                result = false;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// The argument is passed straight to GetWingUpgradeConfig as an upgrade-config id, not mapped
    /// through WING_CONFIG first the way IsAttrFull does it.
    /// </summary>
    public int GetWingAttrOpenNum(int id)
    {
        WING_UPGRADE_CONFIG pCfg = UEDataUtil.GetWingUpgradeConfig((uint)id);
        if (pCfg == null)
            return 0;

        int openNum = 0;
        for (int i = 0; i < pCfg.attr_item.Length; ++i)
        {
            if (pCfg.attr_item[i].is_open_attr > 0)
                ++openNum;
        }
        return openNum;
    }
    /// <summary>
    /// Used by CanWingUnlock to require that the prerequisite wing is already OK.
    /// </summary>
    public bool IsFrontOK(uint id)
    {
        bool result = false;
        for (int i = 0; i < mInfo.lstUnlock.Count; ++i)
        {
            if (mInfo.lstUnlock[i].id == id && mInfo.lstUnlock[i].state == WING_STATE.WING_STATE_OK)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Counts time-limit records with a nonzero timestamp, that is, currently active timed wings.
    /// </summary>
    public int GetTimeActiveNum()
    {
        int activeNum = 0;

        for (int i = 0; i < mInfo.lstTimeInfo.Count; ++i)
        {
            if (mInfo.lstTimeInfo[i].timeStamp > 0)
            {
                ++activeNum;
            }
        }
        return activeNum;
    }
    /// <summary>
    /// Merges time-limit records by id in the same replace-or-add way as SetWingInfo. A single
    /// record with timestamp 0 is treated as an expiry: if the equipped wing is no longer usable,
    /// the first other OK wing is assigned locally as the player's wing.
    /// </summary>
    public void SetWingTimeLimitActiveInfo(UEGSS2CWing_Time_Limit_Active cmd)
    {
        for (int i = 0; i < cmd.num; ++i)
        {
            WingInfo.TimeInfo info = new WingInfo.TimeInfo();
            info.id = cmd.info[i].ID;
            info.timeStamp = (uint)cmd.info[i].timeStamp;

            bool sameID = false;
            for (int j = 0; j < mInfo.lstTimeInfo.Count; ++j)
            {
                if (mInfo.lstTimeInfo[j].id == info.id)
                {
                    mInfo.lstTimeInfo[j] = info;
                    sameID = true;
                    break;
                }
            }
            if (!sameID)
            {
                mInfo.lstTimeInfo.Add(info);
            }
        }
        if (cmd.num == 1)
        {
            if (cmd.info[0].timeStamp == 0)
            {
                for (int kk = 0; kk < mInfo.lstUnlock.Count; ++kk)
                {
                    // Only unlock entries count as usable, so an equipped wing that was active
                    // only through its time limit fails the first check and gets replaced.
                    if (!CanCurWingBeCalled((int)UEGlobal.GetHostPlayer().WingID)
                    && CanCurWingBeCalled(mInfo.lstUnlock[kk].id) && UEGlobal.GetHostPlayer().WingID != mInfo.lstUnlock[kk].id)
                    {
                        // WingID is assigned directly on the host player; no switch request is
                        // sent from here.
                        UEGlobal.GetHostPlayer().WingID = (uint)mInfo.lstUnlock[kk].id;
                        break;
                    }
                }
            }
            DlgWing dlg = UEGlobal.GetUIMan().GetDialog<DlgWing>();
            if (dlg != null)
            {
                dlg.UpdateLeftScroll();
                dlg.SetLimitActiveShow((int)cmd.info[0].ID);
            }
        }
    }
    /// <summary>
    /// oper 1 sends a wing switch to the server; any other value only sends the equip report.
    /// Nothing happens when the host player is null.
    /// </summary>
    public void RequestWing(byte oper, int wingID)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null) return;
        if (oper == 1)
        {
            UEC2SCmd.CmdWingSwitch(wingID, 1);
        }

        WingInfo.UnLock data = GetUnlockInfo(wingID);
        if (data != null)
        {
            UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.WING, GROWTHY_USERITEM_STATETYPE.EQUIP, wingID.ToString(), GetUnlockInfo(wingID).stage.ToString());
        }
    }
    /// <summary>
    /// Any record with this id counts, expired ones (timestamp 0) included.
    /// </summary>
    public bool BeInTimeLimitActiveList(int id)
    {
        bool result = false;
        for (int i = 0; i < mInfo.lstTimeInfo.Count; ++i)
        {
            if (id == mInfo.lstTimeInfo[i].id)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Orders wings by their index in the UI wing list. Ids not found there get -1 and sort first.
    /// It never returns 0: for example, indices 2 and 2 return 1.
    /// </summary>
    private int SortByIndex(WingInfo.UnLock info1, WingInfo.UnLock info2)
    {
        int index1 = -1;
        int index2 = -1;
        List<UIDataWing> lstUI = UIDataUtil.GetLstWing();
        for (int i = 0; i < lstUI.Count; ++i)
        {
            if (info1.id == lstUI[i].tid)
                index1 = i;
            if (info2.id == lstUI[i].tid)
                index2 = i;
        }
        return index1 < index2 ? -1 : 1;
    }
    /// <summary>
    /// A wing qualifies only if it is not unlocked and has no time-limit record yet. The first task
    /// slot must name a task whose completion count reaches its target. The second slot is
    /// optional, since tid 0 passes, but a first-slot tid of 0 always gives false.
    /// </summary>
    public bool CanWingBeTimeActive(uint wingID)
    {
        //has not been unlocked
        WingInfo.UnLock info = GetUnlockInfo((int)wingID);
        if (info != null)
        {
            return false;
        }
        bool has = BeInTimeLimitActiveList((int)wingID);
        if (has)
        {
            return false;
        }
        // Reads the two time_limit_active slots of the wing config; each pairs a task tid with a
        // required completion count.
        uint task1 = UEDataUtil.GetWingConfig(wingID).time_limit_active[0].time_limit_active_task_tid;
        uint task1Num = UEDataUtil.GetWingConfig(wingID).time_limit_active[0].time_limit_active_task_cnt;
        uint task2 = UEDataUtil.GetWingConfig(wingID).time_limit_active[1].time_limit_active_task_tid;
        uint task2Num = UEDataUtil.GetWingConfig(wingID).time_limit_active[1].time_limit_active_task_cnt;

        UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
        if (hostTaskMan == null) return false;
        bool can = false;
        if (task1 > 0)
        {
            UETaskDef.UETask config = UEGlobal.GetTaskMan().GetTaskTempByID(task1);
            // A task id without a task template rejects the wing outright.
            if (config == null) return false;
            if (hostTaskMan.GetTaskCompleteCount(task1) >= task1Num)
            {
                can = true;
            }
        }
        bool can2 = false;
        if (task2 > 0)
        {
            UETaskDef.UETask config = UEGlobal.GetTaskMan().GetTaskTempByID(task2);
            if (config == null) return false;
            if (hostTaskMan.GetTaskCompleteCount(task2) >= task2Num)
            {
                can2 = true;
            }
        }
        else
        {
            can2 = true;
        }
        return can && can2;
    }
    /// <summary>
    /// Checks, in order: the wing is not unlocked yet, its config exists, the prerequisite wing is
    /// OK, the player's level is high enough, and the unlock task has been completed enough times.
    /// Every check must pass for a true result.
    /// </summary>
    public bool CanWingUnlock(uint wingID)
    {
        WingInfo.UnLock info = GetUnlockInfo((int)wingID);
        if (info != null)
        {
            return false;
        }
        WING_CONFIG config = UEDataUtil.GetWingConfig(wingID);
        if (config == null) return false;

        UEHostTask taskState = UEGlobal.GetHostTaskMan();
        if (taskState == null) return false;
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (config.unlock_front_id > 0)
        {
            if (!IsFrontOK(config.unlock_front_id))
                return false;
        }
        // When the host player is null the level requirement is skipped rather than failed.
        if (player != null && player.Level < config.unlock_level)
        {
            return false;
        }
        if (config.unlock_task_id > 0)
        {
            if (taskState != null && taskState.GetTaskCompleteCount(config.unlock_task_id) < config.unlock_task_cnt)
                return false;
        }
        return true;
    }
    /// <summary>
    /// UPGRADE wings need enough of the item at up_req_item[item_index]; BREAK wings need both the
    /// activation item count and the money. OK wings, wings with other states, and wings without an
    /// entry return false.
    /// </summary>
    public bool CanWingUpgradeOrBreak(uint id)
    {
        WingInfo.UnLock info = GetUnlockInfo((int)id);
        if (info == null)
            return false;
        WING_UPGRADE_CONFIG config = GetUpgradeConfigByID((int)id);
        if (config == null)
            return false;
        if (info.state == WING_STATE.WING_STATE_UPGRADE)
        {
            // A null pack set counts as owning zero items, so the check fails whenever an item is
            // required.
            int haveNum = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum((uint)config.up_req_item[info.item_index].up_req_item_tid, true) : 0;
            if (haveNum < config.up_req_item[info.item_index].up_req_item_num)
                return false;
            return true;
        }
        else if (info.state == WING_STATE.WING_STATE_BREAK)
        {
            int haveNum = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetItemNum(config.active_need_item_id, true) : 0;
            uint needMoneyNum = config.active_need_money;

            if (haveNum >= config.active_need_item_num && UEGlobal.GetHostTreasure() != null && UEGlobal.GetHostTreasure().Money >= needMoneyNum)
                return true;
        }
        return false;
    }
};
