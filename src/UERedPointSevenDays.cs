/// <summary>
/// 七日任务：七日登录中有可领取的
/// </summary>
public class UERedPointSevenDays : UERedPointBase
{
    //检测
    public override bool CanShow()
    {
        // True only when the seven-day activity has an unclaimed award. A missing welfare manager
        // or a missing activity gives false.
        if (UEGlobal.GetWelfareMan() != null)
        {
            UEWelfareActivity welfareActivity = UEGlobal.GetWelfareMan().GetSevenDayActivity();
            if (welfareActivity != null)
            {
                return welfareActivity.HasUngetedAward();
            }
        }
        return false;
    }

    /// <summary>
    /// Only the welfare dialog's seven-days button is marked.
    /// </summary>
    protected override void SetRedPointBtns()
    {
        DlgWelfareBtn dlg = UEGlobal.GetUIMan().GetDialog<DlgWelfareBtn>();
        if (dlg != null)
        {
            AddBtn(dlg.WelfareSevenDaysBtn);
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        // Yellow feeds the per-button merge against other points on the same button.
        return DlgButton.RedPointType.Yellow;
    }

}
