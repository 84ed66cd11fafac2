/*
 * Shows a Yellow indicator when the player is not flash-limited and the host player's highest
 * active effect level is below the highest effect level. A missing player gives false. It marks
 * the main open-buttons control, the main-menu skin button and the skin dialog's flash tab.
 */
using System.Collections.Generic;

/// <summary>
/// 闪烁解锁-幻境
/// </summary>
public class UERedPointUnlockFlash : UERedPointBase
{
    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        // The gate uses flash_limit from the first red-point level row and applies only when a
        // host player exists.
        if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].flash_limit))
        {
            //等级不够
            return false;
        }

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return false;
        }
        // Example: 3 active of 5 goes on to return true; 5 of 5, or 6 of 5, returns false.
        if (player.MaxActiveEffectLvl >= player.MaxEffectLvl)
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// The skin button is shared with the skin and fashion points, so their results are merged
    /// there.
    /// </summary>
    protected override void SetRedPointBtns()
    {
        DlgMain main = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (main != null)
        {
            AddBtn(main._openMainButtons);
        }
        DlgMainMenu menu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (menu != null)
        {
            AddBtn(menu.ButtonSkin);
        }
        DlgSkinMain skin = UEGlobal.GetUIMan().GetDialog<DlgSkinMain>();
        if (skin != null)
        {
            AddBtn(skin.GetFlashTab());
        }
    }

    /// <summary>
    /// Yellow is merged with other showing points on the shared buttons.
    /// </summary>
    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
