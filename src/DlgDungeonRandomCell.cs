/*
 * Shows one row of the random dungeon task list: the task description with score progress, the
 * item rewards that fit the host player, and a tip for the task's state. SetInfo stores the task
 * id, hooks the award button, then builds the reward grid and computes the state. RefreshTaskState
 * can run again later to update progress and state alone. The state it picks gates the award
 * button, which sends a task notify only when the award can be claimed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgDungeonRandomCell : DlgGridCell
{
    public UILabel TaskNameLabel;
    public GameObject UncompleteTip;
    public GameObject CompleteTip;
    public GameObject FinalTip;
    public DlgButton GetAwardBtn;
    public DlgGridView AwardView;

    /// <summary>
    /// Item template id and count for one reward shown in AwardView.
    /// </summary>
    private struct AwardInfo
    {
        public uint tid;
        public uint num;
    }

    /// <summary>
    /// Complete means the award can be claimed, Final means the task is done with no claimable
    /// award, and Uncomplete covers the rest; Invalid is only the value before the first refresh.
    /// </summary>
    private enum TaskState
    {
        Invalid,
        Uncomplete,
        Complete,
        Final,
    }

    private uint mTaskId = 0;

    private TaskState mTaskState = TaskState.Invalid;

    private List<AwardInfo> mAwardList;

    public void SetInfo(uint taskId)
    {
        mTaskId = taskId;

        // The callback is set on every SetInfo call, and the handler reads mTaskId, so it acts on
        // the newest task id.
        if (GetAwardBtn != null)
        {
            GetAwardBtn.SetOnClickCallback(GetAwardClickHandler);
        }

        RefreshTaskAward();
        RefreshTaskState();
    }

    /// <summary>
    /// Collects item rewards from the task's finish operations, keeping those whose profession and
    /// level limits match the host. If the host, task manager or template is missing, the previous
    /// list and grid stay as they were.
    /// </summary>
    private void RefreshTaskAward()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UETaskMan man = UEGlobal.GetTaskMan();
        if (man != null && host != null )
        {
            UETaskDef.UETask task = man.GetTaskTempByID(mTaskId);
            if (task != null)
            {
                // The list is reused across calls and cleared, so a reused cell does not keep
                // rewards from its previous task.
                if (mAwardList == null)
                {
                    mAwardList = new List<AwardInfo>();
                }
                else
                {
                    mAwardList.Clear();
                }

                for (int i = 0; i < task.taskFinishOps.Count; i++ )
                {
                    if (task.taskFinishOps[i].taskOpertaion == UETaskDef.ETaskOperation.enumTOItem
                        && task.taskFinishOps[i].itemParam != null)
                    {
                        // Iterates awardItemNum entries rather than the array length, so only the
                        // first awardItemNum items are considered.
                        for (int j = 0; j < task.taskFinishOps[i].itemParam.awardItemNum; j++)
                        {
                            // Profession 0 matches any profession, and lvMax 0 means no upper
                            // level limit. For example, with lvMin 10 and lvMax 0 a level-35 host
                            // qualifies, while lvMax 30 would reject that host.
                            if ((task.taskFinishOps[i].itemParam.awardItems[j].prof == host.Profession
                                || task.taskFinishOps[i].itemParam.awardItems[j].prof == 0)
                                && host.Level >= task.taskFinishOps[i].itemParam.awardItems[j].lvMin
                                && (task.taskFinishOps[i].itemParam.awardItems[j].lvMax == 0
                                || host.Level <= task.taskFinishOps[i].itemParam.awardItems[j].lvMax))
                            {
                                AwardInfo info = new AwardInfo();
                                info.tid = task.taskFinishOps[i].itemParam.awardItems[j].itemTemplID;
                                info.num = task.taskFinishOps[i].itemParam.awardItems[j].itemNum;
                                mAwardList.Add(info);
                            }
                        }
                    }
                }

                if (AwardView != null)
                {
                    AwardView.Init(mAwardList.Count, AwardCellCreate);
                    AwardView.UpdateView();
                }
            }
        }
    }

    /// <summary>
    /// The index follows mAwardList order, since AwardView was sized from its Count.
    /// </summary>
    private void AwardCellCreate(DlgGridCell cell, int index)
    {
        DlgAwardCell awardCell = cell as DlgAwardCell;
        if (awardCell != null)
        {
            awardCell.InitAward(AwardType.Item, mAwardList[index].num, mAwardList[index].tid);
        }
    }

    /// <summary>
    /// Builds the progress text and picks a state from the host task manager; if either manager is
    /// missing it returns and changes nothing.
    /// </summary>
    public void RefreshTaskState()
    {
        UETaskMan man = UEGlobal.GetTaskMan();
        if (man == null)
        {
            return;
        }

        UEHostTask host_man = UEGlobal.GetHostTaskMan();
        if (host_man == null)
        {
            return;
        }

        string score = string.Empty; 
        // An active task reports its live score. Otherwise progress shows as full when completed
        // or as zero, so a targetTotalScore of 5 gives "5/5" or "0/5".
        UETaskDef.ActiveTask active_task = host_man.GetActiveTaskByID(mTaskId);
        if (active_task != null)
        {
            score = active_task.GetCurrentScore() + "/" + active_task.taskTemp.targetTotalScore;
        }
        else
        {
            UETaskDef.UETask task = man.GetTaskTempByID(mTaskId);
            if (task != null)
            {
                uint totalScore = task.targetTotalScore;
                if (host_man.IsTaskComplete(mTaskId))
                {
                    score = totalScore + "/" + totalScore;
                }
                else
                {
                    score = "0/" +totalScore;
                }
            }
        }

        if (TaskNameLabel != null)
        {
            // score stays empty when neither an active task nor a template is found, so only the
            // description is shown.
            TaskNameLabel.text = man.GetTaskDesc(mTaskId) + score;
        }

        // Claimability is checked before completion, so a completed task with an unclaimed award
        // shows as Complete rather than Final.
        if (host_man.CanGetTaskAward(mTaskId))
        {
            mTaskState = TaskState.Complete;
        }
        else if (host_man.IsTaskComplete(mTaskId))
        {
            mTaskState = TaskState.Final;
        }
        else
        {
            mTaskState = TaskState.Uncomplete;
        }

        // Each tip compares against a different state, so at most one of the three is active.
        if (CompleteTip != null)
        {
            CompleteTip.SetActive(mTaskState == TaskState.Complete);
        }

        if (UncompleteTip != null)
        {
            UncompleteTip.SetActive(mTaskState == TaskState.Uncomplete);
        }

        if (FinalTip != null)
        {
            FinalTip.SetActive(mTaskState == TaskState.Final);
        }
    }

    private void GetAwardClickHandler()
    {
        // Clicks in any state other than Complete do nothing.
        if (mTaskState != TaskState.Complete)
        {
            return;
        }

        // The state is not changed here, so the row's display updates only when RefreshTaskState
        // runs again.
        UEC2SCmd.UEGSC2STaskNotify(1, mTaskId);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mAwardList = null;
    }
}
