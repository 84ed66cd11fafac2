/*
 * Yellow red point for daily tasks. With a host player and no task_limit, it is lit when any
 * daily-task entry of task_type 0 has an award the host can claim. It marks the daily-task menu
 * button and the task dialog's tab cell 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointDailyTask : UERedPointBase
{
    public UERedPointDailyTask()
    {
    }

    public override bool CanShow()
    {
        if (UEGlobal.GetHostPlayer() != null)
        {
            List<UIDataRedPointLevel> data = UIDataUtil.GetLstRedPointLevel();
            int Level = UEGlobal.GetHostPlayerLevel();
            if (data != null && data.Count > 0 && UEGlobal.IsLimited(data[0].task_limit)) return false;

            UEHostTask taskHost = UEGlobal.GetHostTaskMan();
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            // Either manager missing hides the point.
            if (taskHost == null || taskMan == null)
            {
                return false;
            }
            UETaskDef.ActiveTask task = taskHost.GetActiveMainTask();
            List<UIDataDailyTask> lstDailyTask = UIDataUtil.GetLstDailyTask();
            // GetLstDailyTask must return a list here, because it is read without a null check.
            // The loop returns at the first entry that qualifies.
            for (int i = 0; i < lstDailyTask.Count; i++)
            {
                int taskID = lstDailyTask[i].taskID;
                // The int task ID is cast to uint for the award query; entries of other task types
                // never light the point.
                if (taskHost.CanGetTaskAward((uint)taskID) && lstDailyTask[i].task_type == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgMainMenu dlgMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlgMenu != null)
        {
            this.AddBtn(dlgMenu._dailyTaskButton);
        }
        DlgTaskMain dlgTask = UEGlobal.GetUIMan().GetDialog<DlgTaskMain>();
        if (dlgTask != null)
        {
            this.AddBtn(dlgTask._gridViewTab.GetCell(1));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
