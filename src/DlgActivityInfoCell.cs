/*
 * Shows one task of an activity as a scroll cell. Init stores the activity and task id, then fills
 * the name and description labels, a reward grid and the state markers. Rewards come from the
 * activity by a flat index, so each cell takes three consecutive prizes. The host task state
 * drives both the markers, through ShowDoing and ShowOver, and the click action, which can accept,
 * trace, show an error tip or claim the prize. Tracing opens the main dialog, marks the task as
 * traced and closes the activity info dialog.
 */
using UnityEngine;

public class DlgActivityInfoCell : DlgScrollCell
{
    public UILabel TaskName;
    public UILabel TaskTitle;

    public UnityEngine.GameObject IngObj;

    public UnityEngine.GameObject OverObj;

    public UnityEngine.GameObject NormalObj;

    public UnityEngine.GameObject LockObj;

    public DlgSimpleGridView GridView;

    protected uint mTaskID;

    protected UEActivity mActivity;

    /// <summary>
    /// Must be called before the other members, since every later step reads mActivity and mTaskID;
    /// calling it again rebuilds the whole cell for the new task.
    /// </summary>
    public void Init(UEActivity activity, uint taskID)
    {
        mActivity = activity;
        mTaskID = taskID;
        UpdateTask();
    }

    protected virtual void UpdateTask()
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();

        // Without the task manager or a template for the id, the cell is left as it was: labels,
        // grid and markers are not touched.
        if (taskMan == null)
        {
            return;
        }

        UETaskDef.UETask task = taskMan.GetTaskTempByID(mTaskID);

        if (task == null)
        {
            return;
        }

        if (TaskTitle != null)
        {
            TaskTitle.text = UEGlobal.GetTaskMan().GetTaskDesc(mTaskID);
        }

        if (TaskName != null)
        {
            TaskName.text = UEGlobal.GetTaskMan().GetTaskName(mTaskID);
        }

        if (GridView != null)
        {
            // The grid is given this cell's callbacks on every update, so OnCreateGridCell fills
            // each reward slot and OnSelectCell handles a click on one.
            GridView.Init(OnCreateGridCell, OnSelectCell);
            GridView.UpdateView(-1);
        }

        UpdateBtnRelate();
    }

    public void OnCreateGridCell(DlgGridCell item, int index)
    {
        DlgInventoryItem inventoryItem = item.GetComponent<DlgInventoryItem>();

        if (inventoryItem != null)
        {
            // Prizes are stored flat, three per cell: for the cell at Index 2, grid slot 1 reads
            // prize 1 + 2 * 3 = 7.
            inventoryItem.SetItem(mActivity.GetTaskPrize(index + Index * 3));
        }

    }

    public void OnSelectCell(DlgGridCell cell, int index)
    {
        DlgInventoryItem inventoryItem = cell.GetComponent<DlgInventoryItem>();

        if (inventoryItem != null)
        {
            // Opens the item hover for the clicked reward with no equipment slot (INVALID) and -1
            // as the last argument.
            UIUtility.ShowIvtrItemHover(inventoryItem.IvtrItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
        }
    }

    private void UpdateBtnRelate()
    {
        UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();

        if (hostTaskMan == null)
        {
            return;
        }

        UEHostTask.TaskState taskState = hostTaskMan.GetTaskState(mTaskID);

        // Acceptable tasks and any unlisted state show the in-progress marker and hide the lock.
        // Completed and prize-ready tasks show the over marker. The other listed states show
        // neither, which leaves the lock and the normal object visible.
        if (taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_NotCompleted)
        {
            ShowDoing(false);
            ShowOver(false);
        }
        else if (taskState == UEHostTask.TaskState.NotSelf_Acceptable)
        {
            ShowDoing(true);
            ShowOver(false);
        }
        else if (taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_Completed)
        {
            ShowDoing(false);
            ShowOver(true);
        }
        else if (taskState == UEHostTask.TaskState.OnSelf_CanGetPrize)
        {
            ShowDoing(false);
            ShowOver(true);
        }
        else if (taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_Tracing)
        {
            ShowDoing(false);
            ShowOver(false);
        }
        else if (taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_NoTracing)
        {
            ShowDoing(false);
            ShowOver(false);
        }
        else
        {
            ShowDoing(true);
            ShowOver(false);
        }
    }

    /// <summary>
    /// ShowDoing always runs before this in UpdateBtnRelate. As a result, a completed or
    /// prize-ready task ends with the lock hidden, even though ShowDoing(false) had just shown it.
    /// </summary>
    protected virtual void ShowOver(bool isShow)
    {
        if (OverObj != null)
        {
            OverObj.gameObject.SetActive(isShow);
        }

        if (NormalObj != null)
        {
            NormalObj.SetActive(!isShow);
        }

        // Only hides the lock and never shows it, so the lock state set earlier by ShowDoing stays
        // unless the over marker is shown.
        if (isShow && LockObj != null)
        {
            LockObj.SetActive(false);
        }
    }

    protected virtual void ShowDoing(bool isShow)
    {
        if (IngObj != null)
        {
            IngObj.SetActive(isShow);
        }

        if (LockObj != null)
        {
            LockObj.SetActive(!isShow);
        }
    }

    private void DoTracing(uint taskID)
    {
        UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();

        if (hostTaskMan == null)
        {
            return;
        }

        // Steps run in this order. The main dialog opens first, then the task is set as the traced
        // bounty task and the markers are refreshed from the new state. The task help operation
        // runs next, and the activity info dialog closes last.
        UEGlobal.GetUIMan().OpenDialog<DlgMain>(false);
        hostTaskMan.SetTraceBountyTask(mTaskID);
        UpdateBtnRelate();
        UETaskUtil.HandleTaskHelpOperation(mTaskID, false);
        CloseParentDlg();
    }

    public override void OnClickCell()
    {
        base.OnClickCell();
        UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();

        if (hostTaskMan == null)
        {
            return;
        }

        UEHostTask.TaskState taskState = hostTaskMan.GetTaskState(mTaskID);

        // For an acceptable task, a manual-receipt check runs first; on success the server gets
        // notify code 4 and the task is traced. Traceable tasks are just traced. Locked,
        // uncompleted tasks show the activity's error tip for this cell's Index. Prize-ready tasks
        // send notify code 1, and other states do nothing.
        switch (taskState)
        {
            case UEHostTask.TaskState.NotSelf_Acceptable:
                if (!hostTaskMan.CheckCanReceiveTaskMannually(mTaskID, true))
                {
                    return;
                }

                UEC2SCmd.UEGSC2STaskNotify(4, mTaskID);
                DoTracing(mTaskID);
                break;

            case UEHostTask.TaskState.OnSelf_CannotGetPrize_CanTracing:
                DoTracing(mTaskID);
                break;

            case UEHostTask.TaskState.NotOnSelf_Unacceptable_NotCompleted:
                UEGlobal.ShowNotify(mActivity.GetErrorTip(Index), DlgTipMan.MessageType.ERROR, false);
                break;

            case UEHostTask.TaskState.OnSelf_CanGetPrize:
                UEC2SCmd.UEGSC2STaskNotify(1, mTaskID);
                break;

            case UEHostTask.TaskState.OnSelf_CannotGetPrize_NoTracing:
                break;
        }
    }

    /// <summary>
    /// Overridable; DoTracing calls this as its last step.
    /// </summary>
    protected virtual void CloseParentDlg()
    {
        UEGlobal.GetUIMan().CloseDialog<DlgActivityInfo>();
    }

    protected virtual int GetTaskIndex()
    {
        return Index;
    }
}
