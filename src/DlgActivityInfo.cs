using UnityEngine;

/// <summary>
/// 活跃界面：活动详情. One activity: title with the main task's completion count, its description,
/// one DlgActivityInfoCell per related task, and the buttons to queue (or leave the queue) for the
/// activity's team dungeon.
/// </summary>
public class DlgActivityInfo : DlgPanel
{
    public UILabel TitleLabel;
    public UILabel MainDesLabel;
    public DlgScrollView ScrollView;
    public DlgButton TeamRegisterBtn;
    public DlgButton TeamCancelBtn;

    private UEActivity mActivity;

    public override void OnInit()
    {
        base.OnInit();

        if (TeamRegisterBtn != null)
        {
            TeamRegisterBtn.SetOnClickCallback(TeamRegisterBtnOnClick);
        }
        if (TeamCancelBtn != null)
        {
            TeamCancelBtn.SetOnClickCallback(TeamCancelBtnOnClick);
        }
    }

    public void SetCurTaskData(UEActivity data)
    {
        mActivity = data;
        RefreshActivity();
    }

    public void RefreshActivity()
    {
        if (mActivity == null)
        {
            return;
        }

        if (TitleLabel != null)
        {
            TitleLabel.text = mActivity.GetActivityName();

            // With a main task the title also shows its count, e.g. "Name(3/5)".
            uint mainTaskID = mActivity.GetMainList().Count > 0 ? mActivity.GetMainList()[0] : 0;
            UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
            UETaskMan taskMan = UEGlobal.GetTaskMan();
            if (mainTaskID > 0 && hostTaskMan != null && taskMan != null)
            {
                UETaskDef.UETask task = taskMan.GetTaskTempByID(mainTaskID);
                if (task != null)
                {
                    TitleLabel.text = string.Format("{0}({1}/{2})", mActivity.GetActivityName(), hostTaskMan.GetTaskCompleteCount(mainTaskID), task.maxFinishCount);
                }
            }
        }

        if (MainDesLabel != null)
        {
            MainDesLabel.text = mActivity.GetMainTaskDes();
        }

        if (ScrollView != null)
        {
            ScrollView.Init(mActivity.GetRelatedCowNum(), OnCreateScrollCell);
            ScrollView.UpdateView(-1);
        }

        CheckTeamRegiser();
    }

    /// <summary>
    /// Shows the queue button, or the cancel button while the team dungeon is queued for. Only the
    /// leader, or a player without a team, may use them.
    /// </summary>
    public void CheckTeamRegiser()
    {
        bool hasTeamDungeon = mActivity != null && mActivity.GetTeamDungeonID() > 0;
        bool registered = false;
        UETeamDungeonMan dungeonMan = UEGlobal.GetTeamDungeonMan();
        if (hasTeamDungeon && dungeonMan != null)
        {
            registered = dungeonMan.IsRegisteDungeon((int)mActivity.GetTeamDungeonID(), UETeamPlatformBaseMan.ClientPlatformType.TEAM_INSTANCE);
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        bool canOperate = hostPlayer != null && (hostPlayer.Team == null || hostPlayer.Team.GetLeaderId() == hostPlayer.CID);

        if (TeamRegisterBtn != null)
        {
            TeamRegisterBtn.Show(hasTeamDungeon && !registered);
            TeamRegisterBtn.SetEnable(canOperate);
        }
        if (TeamCancelBtn != null)
        {
            TeamCancelBtn.Show(hasTeamDungeon && registered);
            TeamCancelBtn.SetEnable(canOperate);
        }
    }

    private void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgActivityInfoCell cell = item.GetComponent<DlgActivityInfoCell>();
        if (cell != null && mActivity != null)
        {
            // Task IDs are one-based, so cell 0 shows task 1.
            cell.Init(mActivity, mActivity.GetNowUseID(index + 1));
        }
    }

    private void TeamRegisterBtnOnClick()
    {
        UETeamDungeonMan dungeonMan = UEGlobal.GetTeamDungeonMan();
        if (mActivity != null && dungeonMan != null)
        {
            dungeonMan.DoRegister((int)mActivity.GetTeamDungeonID());
        }
    }

    private void TeamCancelBtnOnClick()
    {
        UETeamDungeonMan dungeonMan = UEGlobal.GetTeamDungeonMan();
        if (mActivity != null && dungeonMan != null)
        {
            dungeonMan.DoRegisterCancel((int)mActivity.GetTeamDungeonID());
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mActivity = null;
    }
}
