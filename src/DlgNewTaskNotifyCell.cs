/*
 * One row of the new-task list. Init clears the text, stores the task id and callback, fills the
 * prompt with the task's name when its template is found, and binds both buttons. The buttons
 * report the stored id with true for yes and false for no.
 */
using System;
using UnityEngine;

public class DlgNewTaskNotifyCell : DlgGridCell {
    public UILabel _content;
    public DlgButton _yesBtn;
    public DlgButton _noBtn;

    private Action<uint, bool> _btnCallBack;
    private uint _taskId;
  
    public void Init(uint taskId, Action<uint, bool> callBack) {
        // Clearing first means a task with no template leaves the row blank rather than showing
        // the previous task's text.
        ResetUI();

        _taskId = taskId;
        _btnCallBack = callBack;

        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan != null) {
            UETaskDef.UETask task = taskMan.GetTaskTempByID(taskId);
            if (task != null && _content != null) {
                _content.text = string.Format(UEGlobal.GetString("TASK_NEW_RECEIVE_NOTIFY"), taskMan.GetTaskNameStringByID(task.taskName, taskId));
            }
        }

        if (_yesBtn != null) {
            _yesBtn.SetOnClickCallback(ClickYesBtnCallBack);
        }
        if (_noBtn != null) {
            _noBtn.SetOnClickCallback(ClickNoBtnCallBack);
        }
    }

    void ClickYesBtnCallBack() {
        if (_btnCallBack != null) {
            _btnCallBack(_taskId, true);
        }
    }

    void ClickNoBtnCallBack() {
        if (_btnCallBack != null) {
            _btnCallBack(_taskId, false);
        }
    }

    void ResetUI() {
        if (_content != null) {
            _content.text = string.Empty;
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        _btnCallBack = null;
    }
}
