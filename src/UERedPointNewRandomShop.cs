/*
 * Flag-driven point for the random shop, placed on the main-open button, the exchange menu button
 * and the random exchange tab, drawn in red.
 */
using UnityEngine;

public class UERedPointNewRandomShop : UERedPointNewBase
{
    public UERedPointNewRandomShop()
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
            this.AddBtn(dlgMenu.ButtonExchange);
        }
        DlgExchangeMain dlgExchange = UEGlobal.GetUIMan().GetDialog<DlgExchangeMain>();
        if (dlgExchange != null)
        {
            this.AddBtn(dlgExchange.GetCell(DlgExchangeMain.ExchangeTab.EXCHANGE_RANDOM));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        // Overrides the "New" style from the flag-driven base so this point draws as a plain red
        // point.
        return DlgButton.RedPointType.Red;
    }
}
