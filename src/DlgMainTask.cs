/*
 * Runs a heads-up task tracker panel that keeps three fixed cells in a vertical scroll list: one
 * for the main or branch task, one for the region task and one for another tracked task. Init
 * builds the cells through CreateTaskCallBack. Each Tick is gated on the host task manager's
 * canRefreshTaskUI flag and does three things in order. It starts at most one queued animation.
 * When the queue is empty and no cell is animating, it runs a deferred full refresh. It then
 * checks each cell against the current active tasks, hiding, showing or rebinding it and
 * repositioning the list. PlayTaskAni feeds the queue that Tick drains, and the animation state of
 * each DlgMainTaskCell decides when a cell may be rebound.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgMainTask : DlgChild
{
    /// <summary>
    /// Scroll view holding TaskCellDef.TASKCOUNT cells, addressed by the TaskCellDef index
    /// constants (MAIN_BRANCH, REGION, OTHER).
    /// </summary>
    public DlgScrollView _taskListUI = null;

    /// <summary>
    /// FIFO queue of requested animations; Tick only ever looks at and removes index 0.
    /// </summary>
    private List<TaskAniParam> _taskAniList = new List<TaskAniParam>();
    /// <summary>
    /// Set by PlayTaskAni and cleared in Tick only after RefreshTaskData has run at a moment when
    /// no cell reports isPlayingAni.
    /// </summary>
    private bool _isNeedRefreshData = false;

    #region override
    public override void OnInit()
    {
        base.OnInit();

        // Vertical sorting plus hideInactive lets hidden cells drop out of the layout whenever
        // Reposition is called.
        _taskListUI._uiGridBase.sorting = DlgGridBase.Sorting.Vertical;
        _taskListUI._uiGridBase.hideInactive = true;

        // CreateTaskCallBack receives each cell with its index, so the indices must line up with
        // TaskCellDef; SelectTaskCallBack handles clicks.
        _taskListUI.Init(TaskCellDef.TASKCOUNT, CreateTaskCallBack, SelectTaskCallBack);
        RefreshTaskData();
    }

    public void OnWorldChanged()
    {
        RefreshTaskData();
    }

    public override void OnShow()
    {
        base.OnShow();

        RefreshTaskData();
    }

    protected override void Tick()
    {
        base.Tick();

        // Nothing below runs while the host task manager is missing or reports it cannot refresh
        // the task UI.
        UEHostTask uehostTask = UEGlobal.GetHostTaskMan();
        if (uehostTask != null && uehostTask.canRefreshTaskUI)
        {
            // 前端动画先行 需要等待动画结束
            if (_taskAniList.Count > 0)
            {
                // The head request is dropped once it has been played, or when it cannot be played
                // (no template, no matching cell, cell hidden). It stays queued while its target
                // cell is still animating and is retried on a later tick.
                bool bRemoveAni = false;

                TaskAniParam taskAniParam = _taskAniList[0];
                UETaskDef.UETask taskTemp = UEGlobal.GetTaskMan().GetTaskTempByID(taskAniParam.taskTID);
                if (taskTemp != null)
                {
                    // The target cell follows the task kind. Key or branch tasks go to MAIN_BRANCH
                    // (0), region tasks to REGION (1) and everything else to OTHER (2).
                    int aniTaskCellType = -1;
                    if (taskTemp.IsKeyTask() || taskTemp.IsBranch())
                    {
                        aniTaskCellType = TaskCellDef.MAIN_BRANCH;
                    }
                    else if (taskTemp.IsRegionTask())
                    {
                        aniTaskCellType = TaskCellDef.REGION;
                    }
                    else
                    {
                        aniTaskCellType = TaskCellDef.OTHER;
                    }

                    DlgGridCell taskCell = _taskListUI.GetCell(aniTaskCellType);
                    if (taskCell != null)
                    {
                        DlgMainTaskCell mainTaskCell = taskCell as DlgMainTaskCell;
                        if (mainTaskCell.IsShow())
                        {
                            if (!mainTaskCell.isPlayingAni)
                            {
                                mainTaskCell.PlayAni(taskAniParam);
                                bRemoveAni = true;
                            }
                        }
                        else
                            bRemoveAni = true;
                    }
                    else
                        bRemoveAni = true;
                }
                else
                    bRemoveAni = true;

                // Only the head is removed, so at most one queued animation starts per tick and
                // requests play in the order they were added.
                if (bRemoveAni)
                    _taskAniList.RemoveAt(0);
            }
            // 动画完成之后再刷新数据
            else if (_isNeedRefreshData)
            {
                // The refresh is postponed while any cell is still tweening. For example, with the
                // queue empty but the main cell mid-animation, bWaitAni becomes true and
                // _isNeedRefreshData stays set for the next tick.
                bool bWaitAni = false;
                List<DlgGridCell> cellList = _taskListUI.GetCellList();
                if (cellList != null)
                {
                    for (int i = 0; i < cellList.Count; ++i)
                    {
                        DlgMainTaskCell mainTaskCell = cellList[i] as DlgMainTaskCell;
                        if (mainTaskCell != null)
                        {
                            if (mainTaskCell.isPlayingAni)
                            {
                                bWaitAni = true;
                                break;
                            }
                        }
                    }
                }

                if (!bWaitAni)
                {
                    RefreshTaskData();
                    _isNeedRefreshData = false;
                }
            }


            // Per-cell checking runs on every gated tick, whatever the queue step did above.
            DlgGridCell mainBranchTaskCell = _taskListUI.GetCell(TaskCellDef.MAIN_BRANCH);
            bool bDoAni = false;
            if(mainBranchTaskCell!=null)
            {
                DlgMainTaskCell mainTaskCell = mainBranchTaskCell as DlgMainTaskCell;
                if (mainTaskCell != null)
                {
                    // A cell is left untouched while its bound task still has a queued request or
                    // the cell itself is animating, so the check cannot overwrite content an
                    // animation is showing.
                    bDoAni = DoNeedWaitTaskAni(mainTaskCell._taskID) || mainTaskCell.isPlayingAni;
                }
            }
            if (!bDoAni)
            {
                // Prefers the traced branch task and falls back to the active main task.
                UETaskDef.ActiveTask traceTask = uehostTask.GetActiveTaskByID(uehostTask.GetTraceBranchTaskID());
                if (traceTask == null)
                    traceTask = uehostTask.GetActiveMainTask();
                // The main cell is also hidden while the host player is inside an instance.
                if (traceTask == null || UEPlayerUtil.IsHostInInstance())
                {
                    if (mainBranchTaskCell != null && mainBranchTaskCell.IsShow())
                    {
                        mainBranchTaskCell.Hide();
                        _taskListUI.Reposition();
                    }
                }
                else
                {
                    if (mainBranchTaskCell != null)
                    {
                        DlgMainTaskCell mainTaskCell = mainBranchTaskCell as DlgMainTaskCell;
                        if (mainTaskCell != null)
                        {
                            // Rebinding happens only when the task changed or the cell was hidden,
                            // so an unchanged visible cell is not refreshed every tick.
                            if (mainTaskCell._taskID != traceTask.taskTID ||
                                !mainTaskCell.IsShow())
                            {
                                mainTaskCell.Show();
                                mainTaskCell.RefreshData(traceTask.taskTID);

                                // The main cell is pinned to the top slot at y = 10.
                                mainTaskCell.gameObject.transform.localPosition = new Vector3(0, 10, 0);

                                _taskListUI.Reposition();
                            }
                        }
                    }
                }
            }

            DlgGridCell regionTaskCell = _taskListUI.GetCell(TaskCellDef.REGION);
            bool bDoAni2 = false;
            if (regionTaskCell != null)
            {
                DlgMainTaskCell mainTaskCell = regionTaskCell as DlgMainTaskCell;
                if (mainTaskCell != null)
                {
                    bDoAni2 = DoNeedWaitTaskAni(mainTaskCell._taskID) || mainTaskCell.isPlayingAni;
                }
            }
            if (!bDoAni2)
            {
                UETaskDef.ActiveTask traceTask = uehostTask.GetActiveRegionTask();
                if (traceTask == null)
                {
                    if (regionTaskCell != null && regionTaskCell.IsShow())
                    {
                        regionTaskCell.Hide();
                        _taskListUI.Reposition();
                    }
                }
                else
                {
                    if (regionTaskCell != null)
                    {
                        DlgMainTaskCell mainTaskCell = regionTaskCell as DlgMainTaskCell;
                        if (mainTaskCell != null)
                        {
                            if (mainTaskCell._taskID != traceTask.taskTID ||
                                !mainTaskCell.IsShow())
                            {
                                mainTaskCell.Show();
                                mainTaskCell.RefreshData(traceTask.taskTID);

                                // The region cell sits one cell height below the main cell when
                                // that cell is visible, otherwise it takes the top slot. With
                                // _cellSize.y = 80 the two positions are -79 and 10.
                                if (mainBranchTaskCell != null && mainBranchTaskCell.IsShow())
                                    mainTaskCell.gameObject.transform.localPosition = new Vector3(0, -this._taskListUI._cellSize.y+1, 0);
                                else
                                    mainTaskCell.gameObject.transform.localPosition = new Vector3(0, 10, 0);

                                _taskListUI.Reposition();
                            }
                        }
                    }
                }
            }

            DlgGridCell otherTaskCell = _taskListUI.GetCell(TaskCellDef.OTHER);
            // The OTHER cell is managed only when a region cell exists. A visible region cell
            // always hides it, so region and other are never both shown after this step.
            if (otherTaskCell != null && regionTaskCell != null)
            {
                if (regionTaskCell.IsShow())
                {
                    otherTaskCell.Hide();
                    _taskListUI.Reposition();
                }
                else
                {
                    UETaskDef.ActiveTask traceTask = uehostTask.GetTraceTask();
                    if (traceTask != null)
                    {
                        // Inside an instance, or for a fake bounty task, the traced task is
                        // treated as absent and the cell is hidden.
                        if (UEPlayerUtil.IsHostInInstance() || UEGlobal.IsFakeBountyTask(traceTask.taskTID))
                            traceTask = null;
                    }
                    if (traceTask != null)
                    {
                        DlgMainTaskCell otherCell = otherTaskCell as DlgMainTaskCell;
                        if (otherCell != null)
                        {
                            if (otherCell._taskID != traceTask.taskTID ||
                                !otherCell.IsShow())
                            {
                                otherCell.Show();
                                otherCell.RefreshData(traceTask.taskTID);

                                // The other cell is placed two cell heights down, in the third
                                // slot, regardless of whether the main cell is visible.
                                otherCell.gameObject.transform.localPosition = new Vector3(0, -this._taskListUI._cellSize.y * 2, 0);
                                _taskListUI.Reposition();
                            }
                        }
                    }
                    else
                    {
                        otherTaskCell.Hide();
                        _taskListUI.Reposition();
                    }
                }
            }
        }
    }

    #endregion

    #region 刷新UI数据
    /// <summary>
    /// 等待该任务动画结束之后在刷新数据
    /// </summary>
    /// <param name="taskTID"></param>
    /// <returns></returns>
    private bool DoNeedWaitTaskAni(uint taskTID)
    {
        // Linear scan of the animation queue; returns true if any pending request targets taskTID.
        for (int i = 0; i < _taskAniList.Count; ++i)
        {
            if (_taskAniList[i].taskTID == taskTID)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 刷新任务信息
    /// </summary>
    public void RefreshTaskData()
    {
        if (_taskListUI == null)
            return;

        // Rebuilds every cell and relayouts the list.
        _taskListUI.UpdateView(-1);
        _taskListUI.Reposition();
    }

    public void RefreshTaskCell(uint taskTID)
    {
        // Updates only the first cell bound to taskTID; does nothing when no cell shows that task.
        List<DlgGridCell> cellList = _taskListUI.GetCellList();
        if (cellList != null)
        {
            for (int i = 0; i < cellList.Count; ++i)
            {
                DlgMainTaskCell mainTaskCell = cellList[i] as DlgMainTaskCell;
                if (mainTaskCell != null)
                {
                    if (taskTID == mainTaskCell._taskID)
                    {
                        mainTaskCell.UpdateData();
                        break;
                    }
                }
            }
        }
    }

    #endregion

    #region 任务动画
    /// <summary>
    /// One queued animation request: the task it belongs to and whether it is an arrival or a
    /// completion.
    /// </summary>
    public class TaskAniParam
    {
        public uint taskTID;
        public TaskAniType aniType;
    }

    public enum TaskAniType
    {
        TASK_RECEIVE = 0x0001,        // 任务到达
        TASK_FINISHED = 0x0002,       // 任务完成
    }

    /// <summary>
    /// 添加动画
    /// </summary>
    public void PlayTaskAni(TaskAniParam taskAniParam)
    {
        // Appends to the tail, so requests play in call order once Tick reaches them.
        _taskAniList.Add(taskAniParam);
        _isNeedRefreshData = true;   // 有动画效果 先播放动画
    }

    #endregion

    #region EVENT_FUNC

    /// <summary>
    /// 创建任务Cell回调
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void CreateTaskCallBack(DlgGridCell cell, int index)
    {
        UEHostTask uehostTask = UEGlobal.GetHostTaskMan();
        if (uehostTask == null)
            return;

        // Binds one freshly created cell; index matches the TaskCellDef constants 0, 1 and 2.
        if (cell == null)
        {
            BelraVex.UELogMan.LogError("task cell is null!", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        DlgMainTaskCell mainTaskCell = cell as DlgMainTaskCell;
        if (mainTaskCell == null)
        {
            BelraVex.UELogMan.LogError("task cell ui error!", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }
        // Clears leftover tween state before the cell is bound to a task.
        mainTaskCell.ResetAllAnim();

        UETaskDef.ActiveTask traceTask = null;
        switch (index)
        {
            case 0:
                { // 主线任务
                    traceTask = uehostTask.GetActiveMainTask();
                    if (UEPlayerUtil.IsHostInInstance())
                    {
                        mainTaskCell.Hide();
                    }
                    else
                    {
                        mainTaskCell.ShowClickEffect(true);
                    }
                }
                break;
            case 1:
                { // 区域出现任务
                    traceTask = uehostTask.GetActiveRegionTask();
                    mainTaskCell.ShowClickEffect(true);
                }
                break;
            case 2:
                { // 追踪任务
                    traceTask = uehostTask.GetTraceTask();
                    if (UEPlayerUtil.IsHostInInstance())
                    {
                        // 暂时隐藏(因为副本是走驻留任务)
                        mainTaskCell.Hide();
                    }
                    else
                    {
                        mainTaskCell.ShowClickEffect(true);
                    }
                }
                break;
        }

        // The fake bounty check applies only to the tracked-task cell at index 2; any cell with no
        // task is hidden.
        if (traceTask == null || (index == 2 && UEGlobal.IsFakeBountyTask(traceTask.taskTID)))
            mainTaskCell.Hide();
        else
            mainTaskCell.RefreshData(traceTask.taskTID);
    }

    /// <summary>
    /// 选中任务Cell回调
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void SelectTaskCallBack(DlgGridCell cell, int index)
    {
        if (cell != null)
        {
            DlgMainTaskCell cellUI = cell as DlgMainTaskCell;
            if (cellUI != null)
            {
                // Reacts to a tap on a cell: the click effect is removed only when the task is
                // still active with a template.
                uint taskID = cellUI._taskID;

                // 操作任务的时候隐藏特效
                UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
                if (hostTaskMan != null)
                {
                    UETaskDef.ActiveTask activeTask = hostTaskMan.GetActiveTaskByID(taskID);
                    if (activeTask != null && activeTask.taskTemp != null)
                    {
                        cellUI.ShowClickEffect(false);
                    }
                }

                // Runs the task help operation for the selected task whether or not the effect was
                // removed.
                UETaskUtil.HandleTaskHelpOperation(taskID);
            }
        }
    }

    #endregion

    public void ShowNewTip()
    {
        // Only the main/branch cell can show the new-task tip, and only when CanShowNewTip allows
        // it.
        DlgMainTaskCell cellUI = _taskListUI.GetCell(TaskCellDef.MAIN_BRANCH) as DlgMainTaskCell;
        if (cellUI != null && cellUI.CanShowNewTip())
        {
            cellUI.NewTipObj.SetActive(true);
        }
    }

    public void RefreshSceneVarData()
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
            return;

        // Each of the three cells that is not animating is updated only when its task template
        // says it depends on scene variables.
        DlgMainTaskCell mainBranchTaskCell = _taskListUI.GetCell(TaskCellDef.MAIN_BRANCH) as DlgMainTaskCell;
        if (mainBranchTaskCell != null && !mainBranchTaskCell.isPlayingAni)
        {
            UETaskDef.UETask uETask = taskMan.GetTaskTempByID(mainBranchTaskCell._taskID);
            if (uETask != null && uETask.DoNeedFreshSceneVar())
                mainBranchTaskCell.UpdateData();
        }
        DlgMainTaskCell regionTaskCell = _taskListUI.GetCell(TaskCellDef.REGION) as DlgMainTaskCell;
        if (regionTaskCell != null && !regionTaskCell.isPlayingAni)
        {
            UETaskDef.UETask uETask = taskMan.GetTaskTempByID(regionTaskCell._taskID);
            if (uETask != null && uETask.DoNeedFreshSceneVar())
                regionTaskCell.UpdateData();
        }

        DlgMainTaskCell otherTaskCell = _taskListUI.GetCell(TaskCellDef.OTHER) as DlgMainTaskCell;
        if (otherTaskCell != null && !otherTaskCell.isPlayingAni)
        {
            UETaskDef.UETask uETask = taskMan.GetTaskTempByID(otherTaskCell._taskID);
            if (uETask != null && uETask.DoNeedFreshSceneVar())
                otherTaskCell.UpdateData();
        }
    }

    public void ResetPos()
    {
        if (_taskListUI != null)
        {
            // Resets tween state on every cell in the list; an animation stopped this way leaves
            // its request already removed from the queue.
            for (int i = 0; i < _taskListUI.GetCellCount(); ++i)
            {
                DlgMainTaskCell mainTaskCell = _taskListUI.GetCell(i) as DlgMainTaskCell;
                if (mainTaskCell != null)
                {
                    mainTaskCell.ResetAllAnim();
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _taskAniList = null;
    }

    #region 任务分类
    /// <summary>
    /// Index constants for the three cells; TASKCOUNT is the number of cells passed to Init.
    /// </summary>
    public class TaskCellDef
    {
        public const int INVALID = -1;
        public const int MAIN_BRANCH = 0;   // 主线 支线
        public const int REGION = 1;        // 出现区域
        public const int OTHER = 2;         // 其他
        public const int TASKCOUNT = 3;     // 任务类型总数
    }

    #endregion
}
