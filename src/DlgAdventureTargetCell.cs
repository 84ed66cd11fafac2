/*
 * Shows one target of an adventure task; Index picks which of the task's targets this cell stands
 * for. RefreshTarget clears the cell and writes the target's description from the task template.
 * It marks the target done when the whole task is complete, or when the host's active task reports
 * that target finished; otherwise it shows the progress text in the to-do state. The help button
 * stays visible only for an unfinished target of an active task that supports a help operation,
 * and clicking it runs that operation.
 */
using UnityEngine;

/// <summary>
/// 冒险界面：目标数据定义
/// </summary>
public class DlgAdventureTargetCell : DlgGridCell
{
    public UILabel _targetName;
    public UILabel _targetCount;
    public DlgButton _helpOperateBtn;

    public GameObject _doneObj;
    public GameObject _todoObj;

    private uint _taskID;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(int index, uint taskID)
    {
        base.OnInit();

        // Index must be set before RefreshTarget, which reads it as the target position.
        Index = index;
        _taskID = taskID;

        RefreshTarget();

        if (_helpOperateBtn != null)
        {
            _helpOperateBtn.SetOnClickCallback(ClickOnHelpBtnCallBack);
        }
    }

    /// <summary>
    ///刷新任务进度
    /// </summary>
    public void RefreshTarget()
    {
        // Clearing first keeps a reused cell from showing another task's text. The help button is
        // shown again here and hidden below where it does not apply.
        ResetContent();

        // A task id of 0 leaves the cell cleared.
        if (_taskID < 1)
        {
            return;
        }

        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        UETaskMan tempTask = UEGlobal.GetTaskMan();
        if (taskMan == null || tempTask == null)
        {
            return;
        }

        //任务已经完成
        bool isFinished = taskMan.IsTaskComplete(_taskID, 1);
        UETaskDef.UETask taskTemp = tempTask.GetTaskTempByID(_taskID);
        // The name is written only when Index falls within the template's targets. Example: with 3
        // targets, Index 3 writes no name.
        if (taskTemp != null && this.Index < taskTemp.taskTargets.Count && _targetName != null)
        {
            _targetName.text = tempTask.GetTaskDesStringByID(taskTemp.taskTargets[this.Index].descriptID, 0);
        }

        if (isFinished)
        {
            ShowFinishState(true);
        }
        //否则是进行中
        else
        {
            UETaskDef.ActiveTask activeTask = taskMan.GetActiveTaskByID(_taskID);
            if (activeTask != null)
            {
                bool isSubFinished = activeTask.IsSubTargetFinished((uint)this.Index);
                if (isSubFinished)
                {
                    ShowFinishState(true);
                }
                else
                {
                    string targetCount = string.Empty;
                    if (activeTask.GetTargetProgressDes(ref targetCount, this.Index))
                    {
                        _targetCount.text = targetCount;
                    }

                    ShowFinishState(false);

                    // The help button stays only if this target's template supports a help
                    // operation.
                    if (!UETaskUtil.IsTaskTargetHelpOperation(taskTemp.taskTargets[this.Index]))
                    {
                        if (_helpOperateBtn != null)
                        {
                            _helpOperateBtn.Hide();
                        }
                    }
                }
            }
            else
            {
                // With no active task, the target is shown as to-do and has no help button.
                ShowFinishState(false);   
                
                if (_helpOperateBtn != null)
                {
                    _helpOperateBtn.Hide();
                }
            }
        }
    }
    /// <summary>
    /// 根据目标完成状态，显示不同目标文字
    /// </summary>
    private void ShowFinishState(bool isFinished)
    {
        if (_doneObj != null)
        {
            _doneObj.SetActive(isFinished);
        }

        if (_todoObj != null)
        {
            _todoObj.SetActive(!isFinished);
        }
    }

    /// <summary>
    /// 重置任务目标表现
    /// </summary>
    private void ResetContent()
    {
        if (_targetName != null)
        {
            _targetName.text = string.Empty;
        }

        if (_targetCount != null)
        {
            _targetCount.text = string.Empty;
        }

        if (_helpOperateBtn != null)
        {
            _helpOperateBtn.Show();
        }
    }


    /// <summary>
    /// 快捷操作点击按钮
    /// </summary>
    private void ClickOnHelpBtnCallBack()
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return;
        }

        // The target template is found from the stored task id and this cell's Index, then handed
        // to the help handler.
        UETaskDef.UETask.TaskTarget target = taskMan.GetTaskTargetTemp(_taskID, this.Index);
        UETaskUtil.HandleTaskTargetHelpOperation(target);

        DlgAdventureLevel dlgAdventure = UEGlobal.GetUIMan().GetDialog<DlgAdventureLevel>();
        var advenRank = dlgAdventure != null ? dlgAdventure.GetCurRank() : DlgAdventureLevel.AdventureStarRank.Normal;
    }
}
