/*
 * Shows the sign-in indicator when the player is not level-limited and either can sign in today or
 * has an unclaimed accumulated sign-in award. Both checks go through the welfare manager, and the
 * accumulated sign-in activity must exist before either is consulted. It reports Yellow on the
 * main, welfare-menu and sign-in tab buttons.
 */
using System.Collections.Generic;


/// <summary>
/// 签到
/// </summary>
public class UERedPointSignIn : UERedPointBase
{


    public override bool CanShow()
    {

        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        // Uses the welfare_sign_in column of the first red-point level row, and only when a host
        // player exists.
        if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].welfare_sign_in))
        {
            //等级不够
            return false;
        }


        /* change to welfare center. */
        if (UEGlobal.GetWelfareMan() != null)
        {
            UEWelfareActivity activity = UEGlobal.GetWelfareMan().GetAccSignInActivity();
            if (activity != null)
            {
                // Example: already signed today but an unclaimed award remains, so the result is
                // true. If the activity lookup returns null, the result is false even when signing
                // in is possible.
                return UEGlobal.GetWelfareMan().CanSignInToday() || activity.HasUngetedAward();
            }
        }

        return false;
    }

    /// <summary>
    /// Each of the three buttons is added only if its dialog is currently open.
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
            AddBtn(menu._welfareButton);
        }
        DlgWelfare welfare = UEGlobal.GetUIMan().GetDialog<DlgWelfare>();
        if (welfare != null)
        {
            AddBtn(welfare.GetSignInTab());
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }



}
