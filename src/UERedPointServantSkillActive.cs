/// <summary>
/// 伙伴系统-技能-仆从可以激活
/// </summary>
public class UERedPointServantSkillActive : UERedPointBase
{
    /// <summary>
    /// Uses the servant's shape-unlock check. When no servant data exists, this reports true.
    /// </summary>
    public override bool CanShow()
    {
        if (UEGlobal.GetHostServant() != null)
        {
            return UEGlobal.GetHostServant().CanUnlockServantShape();
        }
        return true;
    }

    /// <summary>
    /// Marks the main open-buttons control, the minion menu button, the minion servant tab and the
    /// property shape tab, each only if its dialog currently exists.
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
            this.AddBtn(property.GetShapeTab());
        }
    }
}
