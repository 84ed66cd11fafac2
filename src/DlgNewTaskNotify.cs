/*
 * Lists newly offered tasks, each id at most once, in a scroll view that is rebuilt whenever the
 * list changes. Each cell reports yes or no through ClickCallBack. Yes sends a task notify command
 * and resets the world's slow region check, and either answer removes the task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgNewTaskNotify : DlgPanel {
    public DlgScrollView _scrollView;
    private List<uint> newTaskList = new List<uint>();

    public void AddNewTask(uint taskId) {
        if (!newTaskList.Contains(taskId)) {
            newTaskList.Add(taskId);
            RefreshUI();
        }
    }

    public void RemoveNewTask(uint taskId) {
        if (newTaskList.Contains(taskId)) {
            newTaskList.Remove(taskId);
            RefreshUI();
        }
    }

    protected override void Tick() {
        base.Tick();

        // The panel closes itself on any tick with no pending tasks, including before the first
        // task is added.
        if (newTaskList.Count == 0) {
            Close();
        }
    }

    void RefreshUI() {
        if (_scrollView != null) {
            _scrollView.Init(newTaskList.Count, CreateTaskCallBack);
            _scrollView.UpdateView();
        }
    }

    void CreateTaskCallBack(DlgGridCell cell, int index) {
        if (cell == null) {
            return;
        }
        DlgNewTaskNotifyCell taskCell = cell as DlgNewTaskNotifyCell;
        if (taskCell == null) {
            return;
        }
        taskCell.Init(newTaskList[index], ClickCallBack);
    }

    void ClickCallBack(uint taskId, bool clickYes) {
        // A click for a task that was already removed is ignored.
        if (!newTaskList.Contains(taskId)) {
            return;
        }

        if (clickYes) {
            UEC2SCmd.UEGSC2STaskNotify(4, taskId);

            UEWorld curWorld = UEGlobal.GetCurWorld();
            if (curWorld != null) {
                curWorld.ResetRegionSlowCheck(false);
            }
        }

        newTaskList.Remove(taskId);
        RefreshUI();
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        newTaskList = null;
    }
}
