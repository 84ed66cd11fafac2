/*
 * Shows a Yellow indicator when the player is not skin-limited and the user skin data reports an
 * unlockable fashion skin. It marks the main-menu skin button and the skin dialog's skin tab.
 * Missing skin data gives false.
 */
using System.Collections.Generic;

/// <summary>
/// 皮肤解锁-时装
/// </summary>
public class UERedPointUnlockFashion : UERedPointBase
{
    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        // Shares skin_limit with the plain skin point, so both are gated together.
        if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].skin_limit))
        {
            //等级不够
            return false;
        }


        if (UEGlobal.GetUserSkin() != null)
        {
            // Only the FASHION skin type is checked here; SKIN is checked by a separate point.
            return UEGlobal.GetUserSkin().CanUnlockSkin(UEHostUserSkin.SKINTYPE.FASHION);
        }
        return false;
    }

    /// <summary>
    /// These are the same skin button and skin tab that the skin point marks, so the merge combines
    /// the two results.
    /// </summary>
    protected override void SetRedPointBtns()
    {
        DlgMainMenu menu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (menu != null)
        {
            AddBtn(menu.ButtonSkin);
        }
        DlgSkinMain skin = UEGlobal.GetUIMan().GetDialog<DlgSkinMain>();
        if (skin != null)
        {
            AddBtn(skin.GetSkinTab());
        }
    }

    /// <summary>
    /// Yellow is the type merged with the skin point on the shared buttons.
    /// </summary>
    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
