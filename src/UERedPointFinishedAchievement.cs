/*
 * Yellow red point for achievements with awards waiting. It is lit when the host task manager's
 * award list holds an ID that IsAchieveIdInXML accepts. It marks the main-open button, the
 * adventure menu button and the achievement tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UERedPointFinishedAchievement : UERedPointBase
{
    public UERedPointFinishedAchievement()
    { }

    public override bool CanShow()
    {
        UEHostTask taskHost = UEGlobal.GetHostTaskMan();
        if (taskHost == null)
        {
            return false;
        }
        // A null or empty award list hides the point before the loop.
        if (taskHost.GetAwardAchievementList() == null || taskHost.GetAwardAchievementList().Count < 1)
        {
            return false;
        }

        // Returns at the first accepted ID; IDs that are not accepted never light the point, even
        // when the list is non-empty.
        for (int i = 0; i < taskHost.GetAwardAchievementList().Count; i ++)
        {
            if (taskHost.IsAchieveIdInXML(taskHost.GetAwardAchievementList()[i]))
            {
                return true;
            }
        }
        return false;
    }
    protected override void SetRedPointBtns()
    {
        UEHostTask taskHost = UEGlobal.GetHostTaskMan();
        if (taskHost == null)
        {
            return;
        }
        List<uint> awardAchievements = taskHost.GetAwardAchievementList();

        // Only a null list stops the buttons from being added; an empty list still adds them.
        if (awardAchievements == null)
        {
            return;
        }
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            this.AddBtn(dlgMain._openMainButtons);
        }
        DlgMainMenu dlgMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlgMenu != null)
        {
            this.AddBtn(dlgMenu._adventureButton);
        }
        DlgAdventureMain dlg = UEGlobal.GetUIMan().GetDialog<DlgAdventureMain>();
        if (dlg != null)
        {
            this.AddBtn(dlg.GetTab(DlgAdventureMain.TabType.ACHIEVEMENT));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
