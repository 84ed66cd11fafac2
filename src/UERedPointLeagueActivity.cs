/*
 * Time-limited red point for league activity, checked only for a player in a league. It looks up
 * the predefined league activity, reads its related child tasks and checks only the first two. It
 * lights if either task is acceptable and not yet taken, or is held and traceable but not yet
 * claimable. It marks the main-open button, the league menu button and the league dialog's tab
 * cell 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UERedPointLeagueActivity : UERedPointBase
{
    public UERedPointLeagueActivity()
    {
    }

    public override bool CanShow()
    {
        if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().GetLeague() != null)
        {
            UEHostTask hostTask = UEGlobal.GetHostTaskMan();
            if (hostTask == null)
            {
                // A missing host task manager or task manager hides the point.
                return false;
            }
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            if (taskMan == null)
            {
                return false;
            }

            if (UEGlobal.GetActivityMan() != null)
            {
                // The activity and its child-task list are used without null checks, so both must
                // exist whenever the activity manager does.
                UEActivity activity = UEGlobal.GetActivityMan().GetActivity((int)UEActivityMan.PredefinedActivityType.PAT_LEAGUE);
                List<uint> tasks = activity.GetRelateChildTasks();
                // Caps the check at two tasks: with 5 tasks only indices 0 and 1 are read, with 1
                // task only index 0, and with none the point stays hidden.
                int maxShowCount = Math.Min(2, tasks.Count);
                for (int i = 0; i < maxShowCount; i++)
                {
                    UEHostTask.TaskState taskstate = hostTask.GetTaskState(tasks[i]);
                    if (taskstate == UEHostTask.TaskState.NotSelf_Acceptable
                    || taskstate == UEHostTask.TaskState.OnSelf_CannotGetPrize_CanTracing)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    protected override void SetRedPointBtns()
    {
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            this.AddBtn(dlgMain._openMainButtons);
        }
        DlgMainMenu dlgMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlgMenu != null)
        {
            this.AddBtn(dlgMenu.ButtonLeague);
        }
        DlgLeagueMain dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueMain>();
        if (dlg != null)
        {
            this.AddBtn(dlg._gridViewTab.GetCell(0));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.TimeLimit;
    }
}
