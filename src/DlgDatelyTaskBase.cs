    /*
     * Drives a daily-task panel whose rows come from `_innerData`, a list that the task UI manager
     * fills. `RefreshData` has the task UI manager refill `_innerData` and `notFinishedList` for a
     * given task type. It then rebuilds the scroll view, whose cell callback binds each row and
     * routes button clicks to `ClickCellBtnCallBack`. A click on an unfinished task runs its help
     * action (open a linked UI or navigate to a position). A click on a finished task notifies the
     * server or opens the strength dialog. A 500 ms counter advanced in `Tick` periodically calls
     * `CheckRedPoint`.
     */
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class DlgDatelyTaskBase : DlgPanel
    {
        /// <summary>
        /// Periodic timer for `CheckRedPoint`; it is advanced in milliseconds by `Tick` and reset
        /// after each fire.
        /// </summary>
        private UECounter mCounterForRedPoint;
        public UILabel _progressLabel;
        public DlgScrollView _dailyTaskScollView;
        /// <summary>
        /// Rows shown in the scroll view, filled in place by `UETaskUIMan.RefreshData`; the cell
        /// index equals the list index.
        /// </summary>
        public List<UETaskUIMan.DailyTaskParam> _innerData = new List<UETaskUIMan.DailyTaskParam>();
        /// <summary>
        /// Passed to `UETaskUIMan.RefreshData` together with `_innerData`, which fills it for the
        /// same task type; this class only clears it on destroy.
        /// </summary>
        public List<UETaskUIMan.DailyTaskParam> notFinishedList = new List<UETaskUIMan.DailyTaskParam>();

        public DlgDatelyTaskBase()
        {
            this.mCounterForRedPoint = new UECounter();
            // Period of 500, matched against the millisecond increments fed in by `Tick`.
            this.mCounterForRedPoint.period = 500;
            this.mCounterForRedPoint.pause = false;
        }

        public void CheckRedPoint()
        {
        }

        /// <summary>
        /// Linear search by task ID; only the first match is selected, and an unknown ID changes
        /// nothing.
        /// </summary>
        public void FocusOnTask(uint taskID)
        {
            if (this._innerData != null)
            {
                for (int i = 0; i < this._innerData.Count; i++)
                {
                    if (this._innerData[i].data.taskID == taskID)
                    {
                        this._dailyTaskScollView.SelectCell(i, false);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Invoked by the scroll view for each cell it builds; index is a position in `_innerData`,
        /// and every cell gets the same click callback.
        /// </summary>
        public void OnCreateScrollCell(DlgGridCell item, int index)
        {
            if (this._innerData != null)
            {
                DlgDailyTaskCell component = item.gameObject.GetComponent<DlgDailyTaskCell>();
                if (component != null)
                {
                    component.Init(index, this._innerData[index], new Action<UETaskUIMan.DailyTaskParam>(this.ClickCellBtnCallBack));
                }
            }
        }

        /// <summary>
        /// State 0 runs the task's help action and state 1 acts on a finished task; any other state
        /// does nothing.
        /// </summary>
        private void ClickCellBtnCallBack(UETaskUIMan.DailyTaskParam param)
        {
            switch (param.state)
            {
                case 0:
                    switch ((UETaskUIMan.DailyTaskHelpType) param.data.help_type)
                    {
                        case UETaskUIMan.DailyTaskHelpType.OPEN_UI:
                        {
                            // The help content must parse as an integer link ID; otherwise the
                            // click is ignored.
                            int linkId = -1;
                            if (int.TryParse(param.data.help_content, out linkId) && (UEGlobal.GetLinkOperateMan() != null))
                            {
                                UEGlobal.GetLinkOperateMan().LinkOperate(linkId, string.Empty);
                            }
                            break;
                        }
                        case UETaskUIMan.DailyTaskHelpType.NAV:
                        {
                            // Help content must be exactly four comma-separated floats, e.g.
                            // "3,10.5,0,-4": the first is truncated to an int argument and the
                            // rest form the target Vector3 (10.5, 0, -4).
                            string[] strArray = param.data.help_content.Split(new char[] { ',' });
                            if (strArray.Length != 4)
                            {
                                break;
                            }
                            float[] numArray = new float[strArray.Length];
                            bool allParsed = true;
                            for (int i = 0; i < numArray.Length; i++)
                            {
                                if (!float.TryParse(strArray[i], out numArray[i]))
                                {
                                    allParsed = false;
                                }
                            }
                            if (!allParsed)
                            {
                                break;
                            }
                            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
                            if (hostPlayer == null)
                            {
                                break;
                            }
                            // The instruction carries the task ID so that navigation is tagged
                            // with this task.
                            UEHostInstr instr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_TASK, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
                            instr.SetTaskParam((uint) param.data.taskID);
                            // If navigation fails, the after-move instruction on the host FSM is
                            // cleared so no task instruction stays queued.
                            if (!hostPlayer.NavToPos(new Vector3(numArray[1], numArray[2], numArray[3]), (int) numArray[0], instr, false, true, false))
                            {
                                hostPlayer.FSM.AfterMoveInstr = null;
                            }
                            break;
                        }
                    }
                    break;

                case 1:
                    // Two specific task IDs open the strength dialog with `Free` set instead of
                    // sending the task notify.
                    if ((param.data.taskID != 0xb9L) && (param.data.taskID != 0xbaL))
                    {
                        UEC2SCmd.UEGSC2STaskNotify(1, (uint) param.data.taskID);
                        break;
                    }
                    DlgStrengthPoint point = UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
                    if (point != null)
                    {
                        point.Free = true;
                    }
                    break;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // After destroy, the null guards in `FocusOnTask` and `OnCreateScrollCell` make them
            // no-ops.
            this._innerData = null;
            this.notFinishedList = null;
        }

        protected override void Tick()
        {
            base.Tick();
            // Frame time is converted to whole milliseconds, e.g. 0.0167 s gives 16, so about 32
            // frames at 60 fps reach the 500 period.
            if ((this.mCounterForRedPoint != null) && this.mCounterForRedPoint.IncCounter((uint) (Time.deltaTime * 1000f)))
            {
                this.CheckRedPoint();
                this.mCounterForRedPoint.Reset(false);
            }
        }

        private void UIRefresh(UETaskUIMan.TASK_DATELY_TYPE type)
        {
            UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            UETaskUIMan taskUIMan = UEGlobal.GetTaskUIMan();
            if (((hostTaskMan != null) && (taskMan != null)) && (taskUIMan != null))
            {
                string topString = string.Empty;
                hostTaskMan.GetDailyTaskCompleteResult(ref topString, type);
                // The progress text comes from the host task manager and is wrapped in
                // parentheses, e.g. "(3/5)".
                this._progressLabel.text = "(" + topString + ")";
                // The cell count is read after `RefreshData` has refilled `_innerData`, so the
                // view matches the new data.
                this._dailyTaskScollView.Init(this._innerData.Count, new DlgGridViewBase.DelegateCellEvent(this.OnCreateScrollCell), null);
                this._dailyTaskScollView.UpdateView(-1);
            }
        }

        public void RefreshData(UETaskUIMan.TASK_DATELY_TYPE type)
        {
            UETaskUIMan taskUIMan = UEGlobal.GetTaskUIMan();
            if (taskUIMan != null)
            {
                // Data must be refreshed before `UIRefresh`, because the view is rebuilt from
                // `_innerData.Count`.
                taskUIMan.RefreshData(this._innerData, this.notFinishedList, type);
                this.UIRefresh(type);
            }
        }
    }
