    /*
     * Presents dungeons grouped into tabs, one tab per inner list of `UIDataDungeon`, using the
     * dungeon manager's lists with tab titles taken from the Dungeon sheet names. Choosing a tab
     * rebuilds the scroll view from that tab's list and scrolls to a default row chosen by the
     * host player's level. Cells are bound from the currently selected tab, so every row lookup
     * depends on `_scrollViewTab.CurSelectlIndex`. Lookups by instance ID search all tabs and
     * switch the tab to the match. Showing the panel refreshes per-tab team-registration markers
     * and each cell's team info, and `Tick` keeps the vital label current. `GetDungeonButton`
     * returns button transforms that help hints target.
     */
    using System;
    using System.Collections.Generic;
    using BelraVex;
    using UnityEngine;

    public class DlgDungeon : DlgPanel
    {
        public DlgFoldingScrollView _scrollView;
        public DlgTabView _scrollViewTab;
        public UILabel _vitalLabel;
        public DlgButton VitalBtn;
        public DlgButton HelpBtn;
        /// <summary>
        /// Outer index is the tab index, inner index is the row index within that tab's scroll
        /// view; it is shared with the dungeon manager rather than copied here.
        /// </summary>
        private List<List<UIDataDungeon>> mLstsDungeon;

        /// <summary>
        /// For each tab cell with a Transform at component slot 0, that object is shown only if at
        /// least one dungeon in the tab is registered on the team-instance platform by its `mp_id`.
        /// </summary>
        public void CheckRegisterFlag()
        {
            int tabIndex;
            List<DlgGridCell> cellList = this._scrollViewTab.GetCellList();
            bool registered = false;
            DlgGridCell cell = null;
            Transform cellComponent = null;
            for (tabIndex = 0; tabIndex < cellList.Count; tabIndex++)
            {
                cell = cellList[tabIndex];
                cellComponent = cell.GetCellComponent<Transform>(0);
                if (cellComponent == null)
                {
                    continue;
                }
                registered = false;
                // Tab cells and `mLstsDungeon` are indexed in the same order, since the tabs were
                // created from one title per inner list.
                for (int i = 0; i < this.mLstsDungeon[tabIndex].Count; i++)
                {
                    UIDataDungeon data = this.mLstsDungeon[tabIndex][i];
                    if (((data != null) && (UEGlobal.GetTeamDungeonMan() != null)) && UEGlobal.GetTeamDungeonMan().IsRegisteDungeon(data.mp_id, UETeamPlatformBaseMan.ClientPlatformType.TEAM_INSTANCE))
                    {
                        registered = true;
                        break;
                    }
                }
                if (registered)
                {
                    cellComponent.gameObject.SetActive(true);
                }
                else
                {
                    cellComponent.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Searches tabs in order and matches on either `sp_id` or `mp_id`. On a hit it selects
        /// that tab and returns the row index within it, or -1 if nothing matches.
        /// </summary>
        private int GetCellIndex(uint instanceID)
        {
            for (int i = 0; i < this.mLstsDungeon.Count; i++)
            {
                if (this.mLstsDungeon[i] != null)
                {
                    for (int j = 0; j < this.mLstsDungeon[i].Count; j++)
                    {
                        if (this.mLstsDungeon[i][j] != null)
                        {
                            if ((this.mLstsDungeon[i][j].sp_id == instanceID) || (this.mLstsDungeon[i][j].mp_id == instanceID))
                            {
                                if (this._scrollViewTab != null)
                                {
                                    this._scrollViewTab.SelectCell(i, true);
                                }
                                // The row index is returned only when the scroll view exists;
                                // otherwise the search continues, and later matches can change the
                                // selected tab again.
                                if (this._scrollView != null)
                                {
                                    return j;
                                }
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the `DlgDungeonCell` on the scroll view's selected cell, or null if that cell
        /// does not exist.
        /// </summary>
        public DlgDungeonCell GetCurrentSelectCell()
        {
            DlgDungeonCell component = null;
            DlgGridCell cell = this._scrollView.GetCell(this._scrollView.CurSelectlIndex);
            if (cell != null)
            {
                component = cell.GetComponent<DlgDungeonCell>();
            }
            return component;
        }

        /// <summary>
        /// Searches only the current tab for `mapId` against `mp_id` or `sp_id`. It returns null
        /// when nothing matches or when the matching row has no built cell.
        /// </summary>
        public DlgDungeonCell GetDungeonCell(int mapId)
        {
            if ((((this._scrollViewTab != null) && (this.mLstsDungeon != null)) && (this._scrollView != null)) && (this._scrollViewTab.CurSelectlIndex < this.mLstsDungeon.Count))
            {
                List<UIDataDungeon> list = this.mLstsDungeon[this._scrollViewTab.CurSelectlIndex];
                for (int i = 0; i < list.Count; i++)
                {
                    if ((list[i].mp_id == mapId) || (list[i].sp_id == mapId))
                    {
                        DlgGridCell cell = this._scrollView.GetCell(i);
                        if (cell != null)
                        {
                            return cell.GetComponent<DlgDungeonCell>();
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the matching tab as a side effect; returns the dungeon cell found there, or
        /// null.
        /// </summary>
        public override DlgCellBase GetCellByID(uint instanceID)
        {
            int cellIndex = this.GetCellIndex(instanceID);
            if ((cellIndex >= 0) && (this._scrollView != null))
            {
                DlgGridCell cell = this._scrollView.GetCell(cellIndex);
                if (cell != null)
                {
                    return cell.GetComponent<DlgDungeonCell>();
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the first row whose `level_req` exceeds the host level, steps back one, then steps
        /// back once more if positive. With requirements 1,5,10,20 at level 12, row 3 gives 2, then
        /// 1. If every row is allowed, 4 rows give 3. If the first row is too high, or the list is
        /// empty, the result is 0.
        /// </summary>
        private int GetDefaultIndex()
        {
            int defaultIndex = 0;
            if ((this._scrollViewTab != null) && (this.mLstsDungeon != null))
            {
                List<UIDataDungeon> list = this.mLstsDungeon[this._scrollViewTab.CurSelectlIndex];
                defaultIndex = list.Count;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].level_req > UEGlobal.GetHostPlayerLevel())
                    {
                        if (i > 0)
                        {
                            defaultIndex = i - 1;
                        }
                        else
                        {
                            defaultIndex = 0;
                        }
                        break;
                    }
                }
            }
            if (defaultIndex > 0)
            {
                defaultIndex--;
            }
            return defaultIndex;
        }

        private void HelpBtnHandler()
        {
            UEGlobal.GetUIMan().OpenDialog<DlgDungeonHelp>(false);
        }

        public void OnCreateScrollCell(DlgGridCell item, int index)
        {
            DlgDungeonCell component = item.gameObject.GetComponent<DlgDungeonCell>();
            if (component != null)
            {
                // Data is taken from the currently selected tab, so the tab must be selected
                // before the scroll view is initialised.
                component.Init(index, this.mLstsDungeon[this._scrollViewTab.CurSelectlIndex][index]);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.mLstsDungeon = null;
        }

        public override void OnInit()
        {
            base.OnInit();
            if (UEGlobal.GetDungeon() != null)
            {
                // Nothing on the panel is set up when the dungeon manager is absent, and
                // `mLstsDungeon` stays null.
                this.mLstsDungeon = UEGlobal.GetDungeon().LstsDungeon;
                string[] tabStrs = new string[this.mLstsDungeon.Count];
                for (int i = 0; i < tabStrs.Length; i++)
                {
                    // Tab i is titled with sheet i of the Dungeon data, pairing each sheet with
                    // one inner list.
                    tabStrs[i] = UEGlobal.GetUIDataMan().GetExcel(UIDataType.Dungeon).GetSheetName(i);
                }
                this._scrollViewTab.Init(tabStrs, new DlgGridViewBase.DelegateCellEvent(this.OnSelectTabCell));
                this._scrollViewTab.UpdateView(0);
                if ((this._vitalLabel != null) && (UEGlobal.GetHostTreasure() != null))
                {
                    this._vitalLabel.text = UEGlobal.GetHostTreasure().GetVitalStr(false);
                }
                if (this.VitalBtn != null)
                {
                    this.VitalBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnVitalHandler));
                }
                if (this.HelpBtn != null)
                {
                    this.HelpBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.HelpBtnHandler));
                }
            }
        }

        protected override void Tick()
        {
            base.Tick();
            // Refreshed every frame so that vital changes appear while the panel is open.
            if ((this._vitalLabel != null) && (UEGlobal.GetHostTreasure() != null))
            {
                this._vitalLabel.text = UEGlobal.GetHostTreasure().GetVitalStr(false);
            }
        }

        private void OnVitalHandler()
        {
            UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
        }

        public override void OnShow()
        {
            int i;
            base.OnShow();
            // Markers are refreshed on each show, because registrations can change while the panel
            // is hidden.
            this.CheckRegisterFlag();
            List<DlgGridCell> cellList = this._scrollView.GetCellList();
            if (cellList != null)
            {
                for (i = 0; i < cellList.Count; i++)
                {
                    // Only cells that are themselves `DlgDungeonCell` get their team registration
                    // info refreshed; others are skipped.
                    DlgDungeonCell cell = cellList[i] as DlgDungeonCell;
                    if (cell != null)
                    {
                        cell.RefreshTeamRegisterInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the instance-ID lookups, this matches `UIDataDungeon.id`, and only within the
        /// given tab; with no match the tab changes but no row is selected.
        /// </summary>
        public void FocusOn(int tabIndex, uint instanceTID)
        {
            this._scrollViewTab.SelectCell(tabIndex, true);
            List<UIDataDungeon> list = this.mLstsDungeon[this._scrollViewTab.CurSelectlIndex];
            for (int i = 0; i < list.Count; i++)
            {
                UIDataDungeon data = list[i];
                if ((data != null) && (data.id == (int) instanceTID))
                {
                    this._scrollView.SelectCell(i, true);
                    return;
                }
            }
        }

        /// <summary>
        /// Parses "tab#instanceID#flag". For example, "1#2005#1" selects tab 1, then selects the
        /// row with `sp_id` or `mp_id` 2005, which may switch tabs, then calls `ShowOperateFlag` on
        /// the selected cell. Empty or unparsable parts are skipped.
        /// </summary>
        public override void OperateCall(string str)
        {
            base.OperateCall(str);
            string[] strArray = str.Split(new char[] { '#' });
            if ((strArray.Length > 0) && !string.IsNullOrEmpty(strArray[0]))
            {
                int tabIndex;
                if (int.TryParse(strArray[0], out tabIndex) && (this._scrollViewTab != null))
                {
                    this._scrollViewTab.SelectCell(tabIndex, true);
                }
                uint instanceID = 0;
                // An instance ID of 0 is treated as absent, so no row lookup happens.
                if (((strArray.Length > 1) && !string.IsNullOrEmpty(strArray[1])) && (uint.TryParse(strArray[1], out instanceID) && (instanceID > 0)))
                {
                    this.SelectDungeonCell(instanceID);
                }
                if ((strArray.Length > 2) && !string.IsNullOrEmpty(strArray[2]))
                {
                    int operateFlag = 0;
                    if (int.TryParse(strArray[2], out operateFlag) && (operateFlag == 1))
                    {
                        DlgDungeonCell selectedCell = this._scrollView.GetSelectedCell() as DlgDungeonCell;
                        if (selectedCell != null)
                        {
                            selectedCell.ShowOperateFlag();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the row list for the newly selected tab, then scrolls to the level-based
        /// default row from `GetDefaultIndex`.
        /// </summary>
        public void OnSelectTabCell(DlgGridCell item, int index)
        {
            this._scrollView.Init(this.mLstsDungeon[this._scrollViewTab.CurSelectlIndex].Count, new DlgGridViewBase.DelegateCellEvent(this.OnCreateScrollCell), null);
            this._scrollView.UpdateView(-1);
            this._scrollView.ScrollToCell(this.GetDefaultIndex(), false);
        }

        /// <summary>
        /// Scrolls to the matching row without selecting it, although `GetCellIndex` still switches
        /// the tab.
        /// </summary>
        public void ScrollToDungeonCell(uint instanceID)
        {
            int cellIndex = this.GetCellIndex(instanceID);
            if ((cellIndex >= 0) && (this._scrollView != null))
            {
                this._scrollView.ScrollToCell(cellIndex, false);
            }
        }

        /// <summary>
        /// Same lookup as `ScrollToDungeonCell`, but selects the row instead of only scrolling to
        /// it.
        /// </summary>
        public void SelectDungeonCell(uint instanceID)
        {
            int cellIndex = this.GetCellIndex(instanceID);
            if ((cellIndex >= 0) && (this._scrollView != null))
            {
                this._scrollView.SelectCell(cellIndex, true);
            }
        }

        /// <summary>
        /// Types 1 and 2 return the normal entry button if shown, else the hell one (solo, then
        /// team). Type 3 returns the normal wipeout button, and 4 to 7 return tab cells 0 to 3.
        /// These numbers match the ordinal values in `BUTTON_TYPE_FOR_HELPHINT`.
        /// </summary>
        public Transform GetDungeonButton(int dungeon, int Buttontype)
        {
            // The dungeon must be in the current tab; otherwise the error is logged and null is
            // returned, even for the tab-only types 4 to 7.
            DlgDungeonCell dungeonCell = this.GetDungeonCell(dungeon);
            if (dungeonCell == null)
            {
                UELogMan.LogError("helphint error: dungeon:" + dungeon + "Buttontype:" + Buttontype, LoggerFile.LF_DEFAULT);
                return null;
            }
            switch (Buttontype)
            {
                case 1:
                    if (dungeonCell != null)
                    {
                        if ((dungeonCell.NormalEnterBtn != null) && dungeonCell.NormalEnterBtn.IsShow())
                        {
                            return dungeonCell.NormalEnterBtn.transform;
                        }
                        if ((dungeonCell.HellEnterBtn != null) && dungeonCell.HellEnterBtn.IsShow())
                        {
                            return dungeonCell.HellEnterBtn.transform;
                        }
                    }
                    break;

                case 2:
                    if (dungeonCell != null)
                    {
                        if ((dungeonCell.NormalTeamEnterBtn != null) && dungeonCell.NormalTeamEnterBtn.IsShow())
                        {
                            return dungeonCell.NormalTeamEnterBtn.transform;
                        }
                        if ((dungeonCell.HellTeamEnterBtn != null) && dungeonCell.HellTeamEnterBtn.IsShow())
                        {
                            return dungeonCell.HellTeamEnterBtn.transform;
                        }
                    }
                    break;

                case 4:
                    if (this._scrollViewTab.GetCell(0) != null)
                    {
                        return this._scrollViewTab.GetCell(0).transform;
                    }
                    break;

                case 5:
                    if (this._scrollViewTab.GetCell(1) != null)
                    {
                        return this._scrollViewTab.GetCell(1).transform;
                    }
                    break;

                case 6:
                    if (this._scrollViewTab.GetCell(2) != null)
                    {
                        return this._scrollViewTab.GetCell(2).transform;
                    }
                    break;

                case 7:
                    if (this._scrollViewTab.GetCell(3) != null)
                    {
                        return this._scrollViewTab.GetCell(3).transform;
                    }
                    break;

                case 3:
                    if ((dungeonCell != null) && ((dungeonCell.NormalWipeoutBtn != null) && dungeonCell.NormalWipeoutBtn.IsShow()))
                    {
                        return dungeonCell.NormalWipeoutBtn.transform;
                    }
                    break;
            }
            // Reached for unknown types or when the chosen button is missing or hidden; the same
            // message is logged as for a missing cell.
            UELogMan.LogError("helphint error: dungeon:" + dungeon + "Buttontype:" + Buttontype, LoggerFile.LF_DEFAULT);
            return null;
        }

        /// <summary>
        /// Ordinal values run from INVALID = 0 to INFERNO = 7 and line up with the integer cases in
        /// `GetDungeonButton`.
        /// </summary>
        public enum BUTTON_TYPE_FOR_HELPHINT
        {
            INVALID,
            SINGLE,
            MULTI,
            SWEEP,
            NORMAL,
            HARD,
            HELL,
            INFERNO
        }
    }
