/*
 * Flag-driven "New" point for activities, placed on the main-open button and the activity menu
 * button; visibility comes from ShowRedPoint.
 */
using UnityEngine;

public class UERedPointNewActivity : UERedPointNewBase
{
    public UERedPointNewActivity()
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
            this.AddBtn(dlgMenu._activeButton);
        }
    }
}
