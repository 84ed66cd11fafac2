/*
 * Shows a Yellow indicator when any adventure row's hard_id task has an award the host can claim.
 * It marks the main, main-menu adventure and adventure tab buttons, plus the Gold tab of the level
 * dialog. A missing task manager gives false. Apart from the id column and the final tab, it
 * matches the normal-adventure point, so the two merge on the shared buttons.
 */
using System.Collections.Generic;

/// <summary>
/// 摄政王甜点升级
/// </summary>
public class UERedPointUpgradeAdventrueGold : UERedPointBase
{
    public override bool CanShow()
    {
        List<UIDataAdventure> list = UIDataUtil.GetLstAdventure();
        UEHostTask man = UEGlobal.GetHostTaskMan();

        // Without a task manager the result is false without reading the list.
        if (man != null)
        {
            // Returns at the first claimable row. Example: rows with hard_id 101, 102 where only
            // 102 is claimable return true on the second row.
            for (int i = 0; i < list.Count; i++)
            {
                //收益大于0可升级
                bool result = man.CanGetTaskAward((uint)list[i].hard_id);
                if (result)
                {
                    return true;
                }
            }
        }        
        return false;

    }

    /// <summary>
    /// Only the last button differs from the normal-adventure point; the first three are shared.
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
            this.AddBtn(dlgLevel.GetTab(DlgAdventureLevel.AdventureStarRank.Gold));
        }
    }

    /// <summary>
    /// Yellow is merged with the normal-adventure point's result on the shared buttons.
    /// </summary>
    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }

}
