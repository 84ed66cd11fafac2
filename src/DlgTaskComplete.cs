/*
 * Keeps a grid of task-completion cells. ShowTaskComplte adds one cell per call and gives it
 * OnClickCallBack, so a click removes the cell and opens the matching task view. Tick removes
 * cells that report CanBeDeleted through the same callback with isClick false, and closes the
 * panel once the grid is empty. Ids are gathered into _deleteList first so the removal happens
 * after the scan of the cell list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DlgTaskComplete : DlgPanel
{
    public DlgGridView _gridView;
    private List<uint> _deleteList = new List<uint>();
    public override void OnInit()
    {
        base.OnInit();

        // Starts with an empty grid.
        _gridView.Init(0, null, null);

        _gridView.UpdateView(-1);
    }

    /// <summary>
    /// A cell is added to the grid before the component check, so a cell without
    /// DlgTaskCompleteCell stays in the grid uninitialised.
    /// </summary>
    public void ShowTaskComplte(uint taskID)
    {
        DlgGridCell newCell = _gridView.AddCell();
        if (newCell == null)
        {
            return;
        }

        DlgTaskCompleteCell child = newCell.GetComponent<DlgTaskCompleteCell>();
        if (child == null)
        {
            return;
        }
        child.Init(taskID,OnClickCallBack);
    }

    protected override void Tick()
    {
        base.Tick();

        _deleteList.Clear();
        List<DlgGridCell> cellList = _gridView.GetCellList();
        // An empty or missing cell list closes the panel; this is how the popup goes away once
        // every cell is gone.
        if (cellList == null || cellList.Count <= 0)
        {
            this.Close();
            return;
        }
        for (int i = 0; i < cellList.Count; i++)
        {
            DlgGridCell cell = cellList[i];
            if (cell == null)
            {
                continue;
            }
            DlgTaskCompleteCell child = cell as DlgTaskCompleteCell;
            if (child == null)
            {
                continue;
            }
            if (child.CanBeDeleted())
            {
                _deleteList.Add(child.GetTaskID());
            }        
        }

        // Removal is by task id, so every cell sharing a deletable id goes at once.
        for (int i = 0; i < _deleteList.Count; i++)
        {
            OnClickCallBack(_deleteList[i], false);
        }
        _deleteList.Clear();
    }

    public override void OnShow()
    {
        base.OnShow();
        _gridView.Reposition();
    }

    /// <summary>
    /// Removes every cell whose task id matches; when isClick is true it then navigates to the
    /// task. Daily tasks of the Daily type open the daily tab and any other type opens the weekly
    /// tab. Achievement tasks open the adventure achievement sub-panel, and the task is focused in
    /// each case.
    /// </summary>
    private void OnClickCallBack(uint taskID, bool isClick)
    {
        List<DlgGridCell> cellList = _gridView.GetCellList();
        // An already empty grid closes the panel before any navigation.
        if (cellList.Count <= 0)
        {
            this.Close();
            return;
        }

        for (int i = 0; i < cellList.Count; i++)
        {
            DlgGridCell cell = cellList[i];
            if (cell == null)
            {
                continue;
            }
            DlgTaskCompleteCell child = cell as DlgTaskCompleteCell;
            if (child == null)
            {
                continue;
            }
            if (child.GetTaskID() == taskID)
            {
                _gridView.RemoveCell(cell);
            }
        }

        if (isClick)
        {
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            if (taskMan != null)
            {
                UETaskDef.UETask task = taskMan.GetTaskTempByID(taskID);
                if (task != null)
                {
                    if (task.IsDaily())
                    {
                        UETaskUIMan taskUiMan = UEGlobal.GetTaskUIMan();
                        if (taskUiMan != null)
                        {
                            UETaskUIMan.TASK_DATELY_TYPE type = taskUiMan.GetTypeByTaskId(taskID);
                            if (type == UETaskUIMan.TASK_DATELY_TYPE.Daily)
                            {
                                DlgTaskMain taskMain = UEGlobal.GetUIMan().OpenDialog<DlgTaskMain>();
                                if (taskMain != null)
                                {
                                    taskMain.ClickTab(DlgTaskMain.TaskTab.DailyTask);
                                }
                                DlgDailyTask dailyTask = UEGlobal.GetUIMan().OpenDialog<DlgDailyTask>();
                                if (dailyTask != null)
                                {
                                    dailyTask.FocusOnTask(taskID);
                                }
                            }
                            else
                            {
                                DlgTaskMain taskMain = UEGlobal.GetUIMan().OpenDialog<DlgTaskMain>();
                                if (taskMain != null)
                                {
                                    taskMain.ClickTab(DlgTaskMain.TaskTab.WeeklyTask);
                                }
                                DlgWeeklyTask weeklyTask = UEGlobal.GetUIMan().OpenDialog<DlgWeeklyTask>();
                                if (weeklyTask != null)
                                {
                                    weeklyTask.FocusOnTask(taskID);
                                }
                            }
                        }
                    }
                    else if (task.IsAchievement())
                    {
                        DlgAdventureMain adventureMain = UEGlobal.GetUIMan().OpenDialog<DlgAdventureMain>();
                        if (adventureMain != null)
                        {
                            adventureMain.OpenSubPanel(DlgAdventureMain.TabType.ACHIEVEMENT);
                            // The sub-panel is opened first so GetDialog can find the achievement
                            // panel to focus.
                            DlgAdventureAchieve achievePanel = UEGlobal.GetUIMan().GetDialog<DlgAdventureAchieve>();
                            if (achievePanel != null)
                            {
                                achievePanel.FocusOnTask(taskID);
                            }
                        }
                    }
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the reusable id list with the panel.
        _deleteList = null;
    }
}
