/*
 * Shows a Yellow indicator when the player is not skin-limited and the user skin data reports an
 * unlockable SKIN-type skin. It marks the main open-buttons control, the main-menu skin button and
 * the skin tab. Missing skin data gives false.
 */
using System.Collections.Generic;

/// <summary>
/// 皮肤解锁-皮肤
/// </summary>
public class UERedPointUnlockSkin : UERedPointBase
{

    public override bool CanShow()
    {

        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        // Same skin_limit column as the fashion point; this gate applies only when a host player
        // exists.
        if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].skin_limit))
        {
            //等级不够
            return false;
        }

        if (UEGlobal.GetUserSkin() != null)
        {
            // Only the SKIN type is checked; fashion unlocks are handled by a separate point.
            return UEGlobal.GetUserSkin().CanUnlockSkin(UEHostUserSkin.SKINTYPE.SKIN);
        }
        return false;
    }

    /// <summary>
    /// The skin tab and skin button are also reported by the fashion point, so either can light
    /// them.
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
            AddBtn(skin.GetSkinTab());
        }
    }

    /// <summary>
    /// Yellow is the type this point contributes to the per-button merge.
    /// </summary>
    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }

}
