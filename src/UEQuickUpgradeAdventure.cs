/*
 * Runs a quick action tied to one adventure task ID. SetData stores that ID and GetID returns it.
 * CanShow hides the action below a configured player level, or when the host task manager has no
 * active task with that ID. SetContent marks the row's star by difficulty. DoAction opens the
 * adventure dialog on its adventure tab and focuses the level view on the task.
 */
using System.Collections.Generic;
using UnityEngine;

public class UEQuickUpgradeAdventure : UEQuickActionBase
{
	public uint taskID;
    public UEQuickUpgradeAdventure(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.UPGRADE_ADVENTURE, quickActionMan)
    {
    }

    public override void SetData(object data)
    {
        // This is an unboxing cast, so data must be a boxed uint; a boxed int or a null throws
        // here.
        taskID = (uint)data;
    }

    public override void DoAction()
    {
        DlgAdventureMain dlgAdventure = UEGlobal.GetUIMan().OpenDialog<DlgAdventureMain>(false);
        if (dlgAdventure != null)
        {
            dlgAdventure.OpenSubPanel(DlgAdventureMain.TabType.ADVENTURE);
            // The level dialog is fetched only after switching tabs; if it is not found, the
            // action ends on the open tab without focusing.
            DlgAdventureLevel dlgChapter = UEGlobal.GetUIMan().GetDialog<DlgAdventureLevel>();
            if (dlgChapter != null)
            {
                dlgChapter.FocusOnTask(taskID);
            }
        }
    }


    public override void SetContent(GameObject obj)
    {
        base.SetContent(obj);
        List<UIDataAdventure> advenList = UIDataUtil.GetLstAdventure();
        if (advenList != null && obj != null)
        {
            Transform silver = obj.transform.FindChild("WhiteStar");
            Transform gold = obj.transform.FindChild("GoldStar");
            for (int i = 0; i < advenList.Count; i++)
            {
                // Simple is checked before hard in each entry: a simple_id match shows the silver
                // star and hides the gold one, a hard_id match does the reverse, and if no entry
                // matches, neither star is touched.
                if (advenList[i].simple_id == taskID)
                {
                    if (silver != null)
                    {
                        silver.gameObject.SetActive(true);
                    }
                    if (gold != null)
                    {
                        gold.gameObject.SetActive(false);
                    }
                    return;
                }
                if (advenList[i].hard_id == taskID)
                {
                    if (silver != null)
                    {
                        silver.gameObject.SetActive(false);
                    }
                    if (gold != null)
                    {
                        gold.gameObject.SetActive(true);
                    }
                    return;
                }
            }
        }
    }

    public override uint GetID()
    {
        return taskID;
    }

    public override bool CanShow()
    {
        // The level gate applies only when both the config and the host player exist; otherwise
        // this check is skipped.
        if (UEDataUtil.GetSpecialIDConfig() != null && UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Level < UEDataUtil.GetSpecialIDConfig().quick_action_lvl_upgrade_adventure)
        {
            return false;
        }
        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        // 没有该任务
        if(taskMan != null && taskMan.GetActiveTaskByID(taskID) == null)
        {
            return false;
        }
        return true;
    }
}
