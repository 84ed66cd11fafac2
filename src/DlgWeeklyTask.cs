
/// <summary>
/// Weekly variant of the dated task dialog; it reloads Weekly task data on init and on each show.
/// </summary>
public class DlgWeeklyTask : DlgDatelyTaskBase
{
    #region public

    public override void OnInit()
    {
        base.OnInit();
        RefreshData(UETaskUIMan.TASK_DATELY_TYPE.Weekly);
    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshData(UETaskUIMan.TASK_DATELY_TYPE.Weekly);
    }
    #endregion
}
