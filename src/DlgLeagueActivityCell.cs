/*
 * Activity cell for the league activity list: a help button opens DlgLeagueActivityHelp at the
 * page matching this cell's Index, the task icon is set from the activity, and closing the parent
 * closes the main league dialog. Cells whose Index is below SHOW_LEAGUE_ACTIVITY_NUM also get the
 * time-limited red point whenever the doing state is shown.
 */
using System;
using UnityEngine;

public class DlgLeagueActivityCell : DlgActivityInfoCell
{
    public DlgButton HelpBtn;
    public UISprite Icon;

    public override void OnInit()
    {
        base.OnInit();
        if(HelpBtn!=null)
        {
            HelpBtn.SetOnClickCallback(HelpBtnOnClick);
        }
    }

    private void HelpBtnOnClick()
    {
        DlgLeagueActivityHelp dlg = UEGlobal.GetUIMan().OpenDialog<DlgLeagueActivityHelp>(false);
        if(dlg!=null)
        {
            dlg.ShowHelp(this.Index); // 显示与cell对应的帮助
        }
    }

    protected override void UpdateTask()
    {
        base.UpdateTask();
		if (Icon != null)
		{
			// Sprite name is CommonUtility.GetFileName applied to the activity's task icon at this
			// Index.
			Icon.spriteName = CommonUtility.GetFileName(mActivity.GetTaskIcon(Index));
		}
    }

    protected override void CloseParentDlg()
    {
        UEGlobal.GetUIMan().CloseDialog<DlgLeagueMain>();
    }

    protected override void ShowDoing(bool isShow)
    {
        base.ShowDoing(isShow);
        if(Index<DlgLeagueActivity.SHOW_LEAGUE_ACTIVITY_NUM) // 战盟活动活动需要开限时活动红标
        {
            ShowRedPoint(isShow, DlgButton.RedPointType.TimeLimit);
        }  
    }
}
