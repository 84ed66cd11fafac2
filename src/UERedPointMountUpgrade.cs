/*
 * Shows the mount upgrade indicator when the feature is not limited and at least one configured
 * mount can be upgraded. The CanShow check needs both the host player and the host user; without
 * either it reports false. Which buttons receive the indicator depends on the player's level
 * compared with the client config's MountRedPointLvLimit.
 */
using System.Collections.Generic;


/// <summary>
/// 坐骑升级,类似强化.
/// </summary>
public class UERedPointMountUpgrade : UERedPointBase
{

    public override bool CanShow()
    {
        if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostUser() != null)
        {
            List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
            int curLevel = UEGlobal.GetHostPlayerLevel();

            // Only the first row of the red-point level table is consulted; an empty or missing
            // table skips the gate.
            if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.IsLimited(lstRedLevel[0].mount_limit))
            {
                //受限制了.
                return false;
            }

            UEHostMount mountInfo = UEGlobal.GetHostUser().HostMount;
            var listMount = UIDataUtil.GetLstMount();

            // Stops at the first mount tid that CanMountBeUpgraded accepts; an empty mount list
            // falls through to false.
            for (int i = 0; i < listMount.Count; i++)
            {
                int tid = (int)listMount[i].tid;
                if (mountInfo.CanMountBeUpgraded(tid))
                {
                    //OK,一个满足,
                    return true;

                }

            }

        }


        return false;
    }



    /// <summary>
    /// Without client config no buttons are registered, so Tick skips this point. With a limit of
    /// 30, a level-29 player gets both the main-menu minion button and minion tab cell 1. At level
    /// 30 or above only the tab cell is used.
    /// </summary>
    protected override void SetRedPointBtns()
    {
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        if (conf == null)
        {
            return;
        }
        int curLevel = UEGlobal.GetHostPlayerLevel();
        if (curLevel < conf.MountRedPointLvLimit)
        {
            DlgMainMenu menu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
            if (menu != null)
            {
                this.AddBtn(menu._minionButton);
            }

            DlgMinionMain main = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
            if (main != null)
            {
                this.AddBtn(main._gridViewTab.GetCell(1));
            }
        }
        else
        {
            DlgMinionMain main = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
            if (main != null)
            {
                this.AddBtn(main._gridViewTab.GetCell(1));

            }

        }
    }




}
