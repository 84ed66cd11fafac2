/// <summary>
/// 祭品不足--签到,杀怪，竞技场副本
/// </summary>
public class UERedPointSacrifice : UERedPointBase
{
    /// <summary>
    /// Delegates entirely to the sacrifice manager's time warning; without a manager the result is
    /// false.
    /// </summary>
    public override bool CanShow()
    {

        UESacrificeMan man = UEGlobal.GetSacrificeMan();
        if (man != null)
        {
            return man.IsRemainingTimeWarning();
        }

        return false;
    }

    /// <summary>
    /// Marks the main open-buttons control, the main-menu league button and league tab cell 3;
    /// other points sharing these buttons are merged per button.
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
            this.AddBtn(menu.ButtonLeague);
        }

        DlgLeagueMain league = UEGlobal.GetUIMan().GetDialog<DlgLeagueMain>();
        if (league != null)
        {
            this.AddBtn(league._gridViewTab.GetCell(3));
        }
    }

    //祭品不足,显示时限类型
    public override DlgButton.RedPointType GetRedPointType()
    {
        // Reports TimeLimit rather than the default, so in the per-button merge this type competes
        // with other showing points on shared buttons.
        return DlgButton.RedPointType.TimeLimit;
    }
}
