/*
 * Lists the host player's active main and branch tasks in a scroll view and handles their red
 * points and button clicks. RefreshData runs on init and on every show. It rebuilds _innerData
 * from the task managers: the main task first, then branch tasks ready to claim, then those still
 * in progress. It then hands the row count to the scroll view, whose create callback binds each
 * DlgFeederTaskCell to one entry. Cell button clicks return to ClickCellBtnCallBack, which either
 * starts the task's help action or claims its award. A counter in Tick reapplies "new" red points
 * from RedPointFeederTaskNew, and selecting a cell clears that cell's flag.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
public class DlgFeederTask : DlgPanel 
{
    #region members
    /// <summary>
    /// Paces CheckRedPoint from Tick. It is built in the constructor.
    /// </summary>
    private UECounter mCounterForRedPoint = null;
    public DlgScrollView _feederTaskScollView = null;
    /// <summary>
    /// Rows in display order. Index i here is cell i of the scroll view, which OnCreateScrollCell,
    /// OnSelectCell, FocusOnTask and GetIndexInInnerData all rely on.
    /// </summary>
    public List<FeederTaskParam> _innerData = new List<FeederTaskParam>();
    
    /// <summary>
    /// Scratch lists that RefreshData uses to group branch tasks by state before appending them to
    /// _innerData. They are cleared on every refresh.
    /// </summary>
    private List<FeederTaskParam> canGetAwardList = new List<FeederTaskParam>();
    private List<FeederTaskParam> normalList = new List<FeederTaskParam>(); 
    public enum DailyTaskHelpType
    {
        OPEN_UI = 0,
        NAV,
        NONE
    }
    /// <summary>
    /// Data for one row: task ID, score progress, texts, up to three awards in fixed slots, claim
    /// state, and the time the task was received.
    /// </summary>
    public class FeederTaskParam
    {
        public uint taskID;
        public uint maxScore;
        public uint curScore;

        public string name;
        public string des;

        public AwardType awardType1;
        public long awardCount1;
        public long awardID1;

        public AwardType awardType2;
        public long awardCount2;
        public long awardID2;

        public AwardType awardType3;
        public long awardCount3;
        public long awardID3;

        public int state; //0进行中 1已完成(可领取)
        public uint timeStampReceiveTask;

        /// <summary>
        /// Fills the first slot whose type is AwardType.None. Once all three slots hold a type,
        /// further calls are ignored. itemID stays -1 unless an item ID is passed.
        /// </summary>
        public void SetAwardValue(AwardType type, long count,long itemID=-1)
        {
            if (awardType1 == AwardType.None)
            {
                awardType1 = type;
                awardCount1 = count;
                awardID1 = itemID;
            }
            else if (awardType2 == AwardType.None)
            {
                awardType2 = type;
                awardCount2 = count;
                awardID2 = itemID;
            }
            else if (awardType3 == AwardType.None)
            {
                awardType3 = type;
                awardCount3 = count;
                awardID3 = itemID;
            }
        }

        public bool IsMainTask()
        {
            var hostTask = UEGlobal.GetHostTaskMan();
            if (null == hostTask)
            {
                return false;
            }
            UETaskDef.ActiveTask mainTask = hostTask.GetActiveMainTask();
            if (null == mainTask)
            {
                return false;
            }
            // True only when this row's ID equals the active main task's ID. It returns false when
            // the task manager or the main task is missing.
            return taskID == mainTask.taskTID;
        }
    }
    #endregion

    #region ctor&dctor
    /// <summary>
    /// The counter exists from construction, with period 500 and not paused, so Tick can advance it
    /// from the first frame.
    /// </summary>
    public DlgFeederTask()
    {
        mCounterForRedPoint = new UECounter();
        mCounterForRedPoint.period = 500;
        mCounterForRedPoint.pause = false;
    }
    #endregion

    #region public methods
    public override void OnInit()
    {
        base.OnInit();
        RefreshData();
    }
    public override void OnShow()
    {
        base.OnShow();
        RefreshData();
    }
    #endregion
    #region main logic
    public void RefreshData()
    {
        var hostTask = UEGlobal.GetHostTaskMan();
        UETaskMan tasker = UEGlobal.GetTaskMan();
        if (null == hostTask || null == tasker)
        {
            return;
        }

        // The numbered log messages mark progress through the refresh steps.
        BelraVex.UELogMan.LogMsg("dlgfeedertask refreshdata 1", BelraVex.LoggerFile.LF_DEFAULT);
        UETaskDef.ActiveTask mainTask = hostTask.GetActiveMainTask();

        BelraVex.UELogMan.LogMsg("dlgfeedertask refreshdata 2", BelraVex.LoggerFile.LF_DEFAULT);
        List<UETaskDef.ActiveTask> branchTask = hostTask.GetActiveBranchTask();

        BelraVex.UELogMan.LogMsg("dlgfeedertask refreshdata 3", BelraVex.LoggerFile.LF_DEFAULT);

        // All three lists are cleared so that repeated refreshes do not duplicate rows.
        _innerData.Clear();

        canGetAwardList.Clear();
        normalList.Clear();

        // The main task is added only when it exists, has a nonzero ID and has a template. It
        // always sits at index 0 whatever its state.
        if (null != mainTask && mainTask.taskTID > 0)
        {
            UETaskDef.UETask taskTemp = tasker.GetTaskTempByID(mainTask.taskTID);
            if (null != taskTemp)
            {
                FeederTaskParam data = new FeederTaskParam();
                data.taskID = mainTask.taskTID;
                data.maxScore = taskTemp.targetTotalScore;
                data.name = tasker.GetTaskNameStringByID(taskTemp.taskName, taskTemp.taskId);

                if (0 < taskTemp.taskDesc)
                {
                    data.des = tasker.GetTaskDesStringByID(taskTemp.taskDesc, 0);
                }
                else
                {
                   // Without a template description, the text comes from the first sub-target.
                   // This requires subTargetIDList to have at least one entry.
                   int targetID  = (int)mainTask.subTargetIDList[0];
                   UETaskDef.UETask.TaskTarget target = tasker.GetTaskTargetTemp(mainTask.taskTID, targetID);
                   if (target != null)
                   {
                       data.des = tasker.GetTaskDesStringByID(target.descriptID, 0);
                   }
                }

                data.state = 0;
                data.curScore = mainTask.GetCurrentScore();
                // A claimable task shows full progress, so 3/5 becomes 5/5.
                if (hostTask.CanGetTaskAward(mainTask.taskTID))
                {
                    data.state = 1;
                    data.curScore = data.maxScore;
                }
                // All three award slots are emptied, so the main-task row shows no awards.
                data.awardType1 = AwardType.None;
                data.awardCount1 = 0;
                data.awardID1 = 0;
                data.awardType2 = AwardType.None;
                data.awardCount2 = 0;
                data.awardID2 = 0;

                data.awardType3 = AwardType.None;
                data.awardCount3 = 0;
                data.awardID3 = 0;
                data.timeStampReceiveTask = mainTask.timeStampReceiveTask;

                _innerData.Add(data);
            }

        }
        BelraVex.UELogMan.LogMsg("dlgfeedertask refreshdata 4", BelraVex.LoggerFile.LF_DEFAULT);
        // Branch tasks that are null or have no template are skipped.
        for (int i = 0; i < branchTask.Count; i++)
        {
            if (null == branchTask[i])
            {
                continue;
            }

            uint nTateID = branchTask[i].taskTID;
            UETaskDef.UETask taskTemp = tasker.GetTaskTempByID(nTateID);
            if (null == taskTemp)
            {
                continue;
            }
            FeederTaskParam data = new FeederTaskParam();
            data.taskID = nTateID;
            data.maxScore = taskTemp.targetTotalScore;

            data.name = tasker.GetTaskNameStringByID(taskTemp.taskName,taskTemp.taskId);
            if (0 < taskTemp.taskDesc)
            {
                data.des = tasker.GetTaskDesStringByID(taskTemp.taskDesc, 0);
            }
            else
            {
                // Falls back to the first target's description, which requires taskTargets to be
                // non-empty.
                data.des = tasker.GetTaskDesStringByID(taskTemp.taskTargets[0].descriptID, 0);
            }

            data.state = 0;
            data.curScore = branchTask[i].GetCurrentScore();
            if (hostTask.CanGetTaskAward(nTateID))
            {
                data.state = 1;
                data.curScore = data.maxScore;
            }

            // Awards are added in a fixed order: money, exp, vitality, bind cash, item. Only
            // positive amounts are added, and only the first three fill slots. For example, money,
            // exp and an item fill all three slots; if vitality and diamond are also positive, the
            // item is dropped.
            long lMoney = taskTemp.GetGoldAwardPoint();
            if (lMoney > 0)
            {
                data.SetAwardValue(AwardType.Money, lMoney);
            }

            long lExp = taskTemp.GetExpAwardPoint();
            if (lExp > 0)
            {
                data.SetAwardValue(AwardType.Exp, lExp);
            }

            long lVita = taskTemp.GetVitalityAwardPoint();
            if (lVita > 0)
            {
                data.SetAwardValue(AwardType.Vitality, lVita);
            }

            long lDiamond = taskTemp.GetDiamondAwardPoint();
            if (lDiamond > 0)
            {
                data.SetAwardValue(AwardType.BindCash, lDiamond);
            }

            uint dwItemCount = 1;
            // dwItemCount starts at 1 and is passed by ref. A returned batch ID of 0 means no item
            // award; otherwise it becomes the item slot's award ID.
            uint itemBatchID = taskTemp.GetFirstItemAwardID(UEGlobal.GetHostPlayer().Profession, ref dwItemCount, 0);
            if (itemBatchID > 0)
            {
                data.SetAwardValue(AwardType.Item, dwItemCount, itemBatchID);
            }

            data.timeStampReceiveTask = branchTask[i].timeStampReceiveTask;

            // 进行中,可领取分开放
            switch (data.state)
            {
                case 0:
                    normalList.Add(data);
                    break;
                case 1:
                    canGetAwardList.Add(data);
                    break;
            }
        }
        BelraVex.UELogMan.LogMsg("dlgfeedertask refreshdata 5", BelraVex.LoggerFile.LF_DEFAULT);
        
        // Claimable branch tasks follow the main task, then the in-progress ones. Each group keeps
        // the order returned by GetActiveBranchTask.
        _innerData.AddRange(canGetAwardList);
        BelraVex.UELogMan.LogMsg("dlgfeedertask refreshdata 6", BelraVex.LoggerFile.LF_DEFAULT);
        _innerData.AddRange(normalList);

        BelraVex.UELogMan.LogMsg("dlgfeedertask refreshdata 7", BelraVex.LoggerFile.LF_DEFAULT);
        // The scroll view is sized to the row count. It builds cells through OnCreateScrollCell
        // and reports selections to OnSelectCell.
        _feederTaskScollView.Init(_innerData.Count, OnCreateScrollCell,OnSelectCell);

        BelraVex.UELogMan.LogMsg("dlgfeedertask refreshdata 8", BelraVex.LoggerFile.LF_DEFAULT);
        _feederTaskScollView.UpdateView();

        BelraVex.UELogMan.LogMsg("dlgfeedertask refreshdata 9", BelraVex.LoggerFile.LF_DEFAULT);
    }
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (null == _innerData)
        {
            return;
        }
        DlgFeederTaskCell cell = item.GetComponent<DlgFeederTaskCell>();
        if (cell != null)
        {
            // The cell receives its position in _innerData and returns the row's param through
            // ClickCellBtnCallBack.
            cell.Init(index, _innerData[index],ClickCellBtnCallBack);
        }
    }
    public void OnSelectCell(DlgGridCell item, int index)
    {
        var hostTask = UEGlobal.GetHostTaskMan();
        if (null == hostTask)
        {
            return;
        }
        // Only tasks that have an entry in RedPointFeederTaskNew are affected. The entry is set
        // false, and the global FeederTask new red point stays shown while any other flag is still
        // true.
        if (UEGlobal.GetRedPointMan() != null && hostTask.RedPointFeederTaskNew.ContainsKey(_innerData[index].taskID))
        {
            hostTask.RedPointFeederTaskNew[_innerData[index].taskID] = false;
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.FeederTask, !IsAllNewFalse());
        }
        
    }

    void ClickCellBtnCallBack(FeederTaskParam param)
    {
        if (param == null || param.taskID == 0)
        {
            return;
        }
        var hostTask = UEGlobal.GetHostTaskMan();
        if (null == hostTask)
        {
            return;
        }
        // The clicked task becomes the traced branch task before either action runs.
        hostTask.SetTraceBranchTask(param.taskID);

        if (param.state == 0)
        {
            UETaskUtil.HandleTaskHelpOperation(param.taskID, true);
        }
        else if (param.state == 1)
        {
            // For these two task IDs the claim goes through the DlgStrengthPoint dialog, opened
            // with Free set, instead of the task notify command.
            if (param.taskID == 185 || param.taskID == 186)
            {
                DlgStrengthPoint strengthPointUI = UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
                if (null != strengthPointUI)
                {
                    strengthPointUI.Free = true;
                }
            }
            else
            {
                // 条件满足领取奖励
                UEC2SCmd.UEGSC2STaskNotify(1, param.taskID);
            }
        }
    }
    public int SortByTimeStamp(FeederTaskParam feeder1, FeederTaskParam feeder2)
    {
        // Sorts by receive timestamp, earliest first. It never returns 0; equal stamps give 1.
        return feeder1.timeStampReceiveTask < feeder2.timeStampReceiveTask ? -1 : 1;
    }

    public void FocusOnTask(uint taskID)
    {
        if (null == _innerData)
        {
            return;
        }
        // Selects the first row with this ID. If the task is not listed, nothing is selected.
        for (int i = 0; i < _innerData.Count; ++i)
        {
            if (_innerData[i].taskID == taskID)
            {
                _feederTaskScollView.SelectCell(i);
                return;
            }
        }
    }

    public void CheckRedPoint()
    {
        var hostTask = UEGlobal.GetHostTaskMan();
        if (null == hostTask)
        {
            return;
        }
        Dictionary<uint, bool> dicredPointFeederTaskNew = hostTask.RedPointFeederTaskNew;

        foreach (KeyValuePair<uint, bool> item in dicredPointFeederTaskNew)
        {
            // Tasks that have a flag but no row in the list are skipped.
            int index = GetIndexInInnerData((int)item.Key);
            if (index >= 0)
            {
                // Claimable tasks are left alone. Only other rows get their New red point set to
                // the flag's value.
                if (!hostTask.CanGetTaskAward(item.Key))
                    _feederTaskScollView.GetCell(index).ShowRedPoint(item.Value, DlgButton.RedPointType.New);
            }
        }
    }
    #endregion

    #region tick methods override
    protected override void Tick()
    {
        base.Tick();

        if (mCounterForRedPoint != null)
        {
            // Frame time is added in milliseconds. When IncCounter returns true, the red points
            // are rechecked and the counter restarts, which happens about every 500 ms.
            if (mCounterForRedPoint.IncCounter((uint)(Time.deltaTime * 1000)))
            {
                CheckRedPoint();
                mCounterForRedPoint.Reset(false);
            }
        }        
    }
    #endregion

    #region inner methods
    private int GetIndexInInnerData(int taskID)
    {
        // Scans the whole list, so it returns the last matching index, or -1 when there is none.
        int index = -1;
        for (int i = 0; i < _innerData.Count; ++i )
        {
            if (_innerData[i].taskID == taskID)
            {
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// True when no flag is set, including when the dictionary is empty. A missing task manager
    /// gives false, which keeps the red point shown in OnSelectCell.
    /// </summary>
    private bool IsAllNewFalse()
    {
        var hostTask = UEGlobal.GetHostTaskMan();
        if (null == hostTask)
        {
            return false;
        }
        Dictionary<uint, bool> dicredPointFeederTaskNew = hostTask.RedPointFeederTaskNew;

        foreach (KeyValuePair<uint, bool> item in dicredPointFeederTaskNew)
        {
            if (item.Value)
            {
                return false;
            }
        }
        return true;
    }

    #endregion

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The lists are dropped on destroy. OnCreateScrollCell checks _innerData for null.
        _innerData = null;
        canGetAwardList = null;
        normalList = null;
    }
}
