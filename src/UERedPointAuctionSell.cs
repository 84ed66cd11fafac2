/*
 * Yellow red point that mirrors the auction manager's HaveSoldAuction flag, shown on the main-open
 * button, the auction menu button and the auction dialog's tab cell 1.
 */
using UnityEngine;

public class UERedPointAuctionSell : UERedPointBase
{
    public UERedPointAuctionSell()
    { }

    public override bool CanShow()
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            return auctionMan.HaveSoldAuction;
        }
        // With no auction manager there is nothing to report, so the point is hidden.
        return false;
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
            this.AddBtn(dlgMenu.ButtonAuction);
        }

        DlgAuctionMain auction = UEGlobal.GetUIMan().GetDialog<DlgAuctionMain>();
        // The tab view is checked too, because cell 1 is read from it.
        if (auction != null && auction.TabView!= null)
        {
            this.AddBtn(auction.TabView.GetCell(1));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
