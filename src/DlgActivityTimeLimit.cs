/*
 * Shows one time-limited challenge activity: a title with its completion count, the main
 * description and a scroll list of its tasks. SetCurTaskData stores the activity and calls
 * RefreshActivity. That refresh also reloads tips from the activity info rows into mTipsData,
 * keyed by row position with ten tips per row. Each list cell uses the task id the activity gives
 * for position index + 1, with the required level taken from its level deliver condition.
 * Selecting a cell shows a level error, or this activity's tip for that position, when the task
 * state allows no action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活跃界面：限时挑战
/// </summary> 

public class DlgActivityTimeLimit : DlgPanel
{
    public UILabel TitleLabel;

    public UILabel MainDesLabel;
    public DlgScrollView ScrollView;

    private UEActivity mActivity;

    public int ITEMNUM = 10;

    /// <summary>
    /// Maps a row position to its ten tip strings; it is rebuilt on each refresh and set to null on
    /// destroy.
    /// </summary>
    private Dictionary<int, List<string>> mTipsData = new Dictionary<int, List<string>>();
    private int mActivityIndex = -1;

    public void RefreshActivity()
    {
        // Reads the first main task id, so GetMainList must return at least one entry. An id of 0
        // means no main task, and the title is then the bare activity name.
        uint MainTaskID = mActivity.GetMainList()[0];
        mActivityIndex = mActivity.Index;

        if (MainTaskID > 0)
        {
            UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();

            if (hostTaskMan == null)
            {
                return;
            }

            UETaskMan taskMan = UEGlobal.GetTaskMan();

            if (taskMan == null)
            {
                return;
            }

            // If the host task manager, task manager or template is missing, the refresh stops
            // here, so tips, description and list are not rebuilt.
            UETaskDef.UETask task = taskMan.GetTaskTempByID(MainTaskID);

            if (task == null)
            {
                return;
            }

            // For example, a name "Trial" with 3 completions and a maximum of 5 gives
            // "Trial(3/5)".
            TitleLabel.text = string.Format("{0}({1}/{2})", mActivity.GetActivityName(), hostTaskMan.GetTaskCompleteCount(MainTaskID), task.maxFinishCount);
        }
        else
        {
            TitleLabel.text = mActivity.GetActivityName();
        }


        mTipsData.Clear();
        var acInfoDatas = UIDataUtil.GetLstActivityInfo();

        for (int i = 0; i < acInfoDatas.Count; i++)
        {
            List<string> tips = new List<string>();
            tips.Add(acInfoDatas[i].tips1);
            tips.Add(acInfoDatas[i].tips2);
            tips.Add(acInfoDatas[i].tips3);
            tips.Add(acInfoDatas[i].tips4);
            tips.Add(acInfoDatas[i].tips5);
            tips.Add(acInfoDatas[i].tips6);
            tips.Add(acInfoDatas[i].tips7);
            tips.Add(acInfoDatas[i].tips8);
            tips.Add(acInfoDatas[i].tips9);
            tips.Add(acInfoDatas[i].tips10);
            // Keys are list positions, so mTipsData[k] belongs to the k-th activity info row, and
            // tip i is field tips(i + 1).
            mTipsData[i] = tips;
        }


        MainDesLabel.text = mActivity.GetMainTaskDes();

        if (ScrollView != null)
        {
            // The row count comes from the activity. Cell positions are 0-based and are passed as
            // index + 1 to GetNowUseID.
            ScrollView.Init(mActivity.GetRelatedCowNum(), OnCreateScrollCell, OnSelectCell);
            ScrollView.UpdateView(-1);
        }
    }

    public void SetCurTaskData(UEActivity data)
    {
        mActivity = data;
        RefreshActivity();
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgActivityTimeLimitCell itemcell = item.GetComponent<DlgActivityTimeLimitCell>();

        if (itemcell != null)
        {
            uint taskID = mActivity.GetNowUseID(index + 1);
            UETaskMan taskMan = UEGlobal.GetTaskMan();

            if (taskMan == null) 
            {
                return;
            }

            UETaskDef.UETask task = taskMan.GetTaskTempByID(taskID);

            if (task == null)
            {
                return;
            }

            uint levelNeed = 0;

            // If several level conditions exist, the last one wins. With none, the required level
            // stays 0.
            for (int i = 0; i < task.taskDeliverConds.Count; i++)
            {
                if (task.taskDeliverConds[i].deliverCondType == UETaskDef.ETaskCondition.enumTCLevel)
                {
                    levelNeed = task.taskDeliverConds[i].lvParam.premLvMin;
                }
            }

            itemcell.Init(index, taskID, mActivity.GetTaskIcon(index), levelNeed);
        }
    }

    public void OnSelectCell(DlgGridCell item, int index)
    {
        uint taskID = mActivity.GetNowUseID(index + 1);

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UETaskDef.UETask task = taskMan.GetTaskTempByID(taskID);

        if (task == null || taskMan == null || hostPlayer == null)
        {
            return;
        }

        uint levelNeed = 0;

        for (int i = 0; i < task.taskDeliverConds.Count; i++)
        {
            if (task.taskDeliverConds[i].deliverCondType == UETaskDef.ETaskCondition.enumTCLevel)
            {
                levelNeed = task.taskDeliverConds[i].lvParam.premLvMin;
            }
        }

        List<UIDataActivityInfo> infos = UIDataUtil.GetLstActivityInfo();
        string tipContent = string.Empty;

        // The tip is looked up by the activity's Index and the cell position. Index must therefore
        // be a key in mTipsData, and the position must be below ten. While mActivityIndex is still
        // -1, the tip stays empty.
        if (mActivityIndex >= 0)
        {
            tipContent = mTipsData[mActivityIndex][index];
        }

        // The level check comes first, so an under-level player gets the level error even when the
        // task state would also fail.
        if (hostPlayer.Level < levelNeed)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ACTIVITY_TIME_LEVEL_ERROR"), DlgTipMan.MessageType.ERROR, false);
        }
        else if (!TaskInOperateState(taskID))
        {
            UEGlobal.ShowNotify(tipContent, DlgTipMan.MessageType.ERROR, false);
        }
    }

    public bool TaskInOperateState(uint taskID)
    {
        UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();

        if (hostTaskMan == null)
        {
            return false;
        }

        UEHostTask.TaskState taskState = hostTaskMan.GetTaskState(taskID);
        bool isOperate = false;

        // Actionable states are prize ready, acceptable, traceable, being traced, and completed.
        // Every other state, and a missing host task manager, count as not actionable.
        if (taskState == UEHostTask.TaskState.OnSelf_CanGetPrize)
        {
            isOperate = true;
        }
        else if (taskState == UEHostTask.TaskState.NotSelf_Acceptable || taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_CanTracing)
        {
            isOperate = true;
        }
        else if (taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_Tracing)
        {
            isOperate = true;
        }
        else if (taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_Completed)
        {
            isOperate = true;
        }
        else
        {
            isOperate = false;
        }

        return isOperate;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mTipsData = null;
    }
}
