/*
 * Shows a Yellow indicator when any adventure row's simple_id task has a claimable award. It marks
 * the main, main-menu adventure and adventure tab buttons, plus the Normal tab of the level
 * dialog. A missing task manager gives false. Apart from the id column and the final tab, it
 * matches the gold-adventure point.
 */
using System.Collections.Generic;

/// <summary>
/// 冒险升级
/// </summary>
public class UERedPointUpgradeAdventrueNormal : UERedPointBase
{
    public override bool CanShow()
    {
        List<UIDataAdventure> listAdventure = UIDataUtil.GetLstAdventure();
        UEHostTask man = UEGlobal.GetHostTaskMan();

        // Without a task manager the list is never read and the result is false.
        if (man != null)
        {
            // Stops at the first row whose simple_id task award can be claimed; an empty list
            // gives false.
            for (int i = 0; i < listAdventure.Count; i++)
            {
                //收益大于0可升级
                bool result = man.CanGetTaskAward((uint)listAdventure[i].simple_id);
                if (result)
                {
                    return true;
                }
            }
        }
        return false;

    }

    /// <summary>
    /// The Normal tab is the only button not shared with the gold-adventure point.
    /// </summary>
    protected override void SetRedPointBtns()
    {
        DlgMain main = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (main != null)
        {
            this.AddBtn(main._openMainButtons);
        }
        DlgMainMenu menu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (menu != null)
        {
            this.AddBtn(menu._adventureButton);
        }
        DlgAdventureMain dlg = UEGlobal.GetUIMan().GetDialog<DlgAdventureMain>();
        if (dlg != null)
        {
            this.AddBtn(dlg.GetTab(DlgAdventureMain.TabType.ADVENTURE));
        }
        DlgAdventureLevel dlgLevel = UEGlobal.GetUIMan().GetDialog<DlgAdventureLevel>();
        if (dlgLevel != null)
        {
            this.AddBtn(dlgLevel.GetTab(DlgAdventureLevel.AdventureStarRank.Normal));
        }
    }

    /// <summary>
    /// Yellow is merged with the gold-adventure point on the shared buttons.
    /// </summary>
    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }

}
