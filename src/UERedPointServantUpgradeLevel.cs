/// <summary>
/// 仆从可以升级
/// </summary>
public class UERedPointServantUpgradeLevel : UERedPointBase
{
    /// <summary>
    /// Scans summoned servants from index 0 to GetCurSummonNum() − 1 and stops at the first that
    /// CanShowUpgradeRedPoint. Zero summons or missing servant data gives false.
    /// </summary>
    public override bool CanShow()
    {
        if (UEGlobal.GetHostServant() != null)
        {
            for (int i = 0; i < UEGlobal.GetHostServant().GetCurSummonNum(); i++)
            {
                UEHostServant.ServantItem item = UEGlobal.GetHostServant().GetSummonServant(i);
                if (item != null && item.CanShowUpgradeRedPoint())
                {
                    return true;
                }
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Only the property dialog's first tab is marked.
    /// </summary>
    protected override void SetRedPointBtns()
    {
        DlgServantPropertyMain property = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
        if (property != null)
        {
            this.AddBtn(property.GetFirstTab());
        }
    }
}
