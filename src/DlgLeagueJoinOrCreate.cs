/*
 * Panel for a player who is in no league. Create opens the create dialog and closes this panel,
 * while join requests league list page 0.
 */
using UnityEngine;

//未加入帮会并且没有邀请释的面板
public class DlgLeagueJoinOrCreate : DlgPanel
{
    public DlgButton CreateBtn;
    public DlgButton JoinBtn;

    public override void OnInit()
    {
        base.OnInit();

        CreateBtn.SetOnClickCallback(CreateBtnOnClick);
        JoinBtn.SetOnClickCallback(JoinBtnOnClick);
    }

    void CreateBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueCreate>(false);

        Close();
    }

    void JoinBtnOnClick()
    {
        if (UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RequestGetLeagueList(0);
        }
    }
}
