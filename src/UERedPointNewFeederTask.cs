/*
 * Flag-driven "New" point for feeder tasks, placed on the main-open button, the daily-task menu
 * button and the task dialog's tab cell 0.
 */
using UnityEngine;

public class UERedPointNewFeederTask : UERedPointNewBase
{
    public UERedPointNewFeederTask()
    {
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
            this.AddBtn(dlgMenu._dailyTaskButton);
        }
        DlgTaskMain dlgTask = UEGlobal.GetUIMan().GetDialog<DlgTaskMain>();
        if (dlgTask != null)
        {
            // This is cell 0, while the daily-task point marks cell 1 of the same tab view.
            this.AddBtn(dlgTask._gridViewTab.GetCell(0));
        }
    }
}
