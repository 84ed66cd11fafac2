/// <summary>
/// Shows the default red point when the host servant reports an unlockable summon slot, and reports
/// false without servant data. It marks the main open-buttons control, the minion button, the
/// servant tab and the summon tab, each only when its dialog is found.
/// </summary>
public class UERedPointServantSummonSlot : UERedPointBase
{
    public override bool CanShow()
    {
        if (UEGlobal.GetHostServant() != null)
        {
            return UEGlobal.GetHostServant().CanShowSlotRedPoint();
        }
        return false;
    }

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
            this.AddBtn(menu._minionButton);
        }
        DlgMinionMain minion = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (minion != null)
        {
            this.AddBtn(minion.GetServantTab());
        }
        DlgServantPropertyMain property = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
        if (property != null)
        {
            this.AddBtn(property.GetSummonTab());
        }
    }
}
