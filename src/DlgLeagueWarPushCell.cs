/*
 * One row of the league war map list, showing the map name and line and either a choose button or,
 * for the selected instance, a navigate button. Choose sends the war activity request with this
 * row's line and instance id. Navigate asks the open push dialog to start navigating and hides its
 * list.
 */
using UnityEngine;

public class DlgLeagueWarPushCell : DlgScrollCell
{
    public UILabel MapName;
    public UILabel Line;
    public DlgButton ChooseBtn;
    public DlgButton NavigateBtn;

    private InstanceInfo mInfo;

    public override void OnInit()
    {
        base.OnInit();
        if (ChooseBtn != null)
        {
            ChooseBtn.SetOnClickCallback(ChooseBtnOnClick);
        }
        if (NavigateBtn != null)
        {
            NavigateBtn.SetOnClickCallback(NavigateBtnOnClick);
        }
    }
    
    public void Init(InstanceInfo info, bool isSelected)
    {
        mInfo = info;
        // With no info the labels and buttons keep their previous state.
        if (mInfo == null) return;
        if (MapName != null)
        {
            MapName.text = mInfo.Name;
        }
        if (Line != null)
        {
            Line.text = UEPlayerUtil.GetLineDesc(mInfo.leagueWarLine);
        }
        if (isSelected)
        {
            if (ChooseBtn != null)
            {
                ChooseBtn.Show(false);
            }
            if (NavigateBtn != null)
            {
                NavigateBtn.Show(true);
            }
        }
        else
        {
            if (ChooseBtn != null)
            {
                ChooseBtn.Show(true);
            }
            if (NavigateBtn != null)
            {
                NavigateBtn.Show(false);
            }
        }
    }

    void NavigateBtnOnClick()
    {
        // Does nothing if the push dialog is not open.
        DlgLeagueWarPush dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueWarPush>();
        if (dlg != null)
        {
            dlg.StartNavgate();
            dlg.ShowMapList(false);

        }
    }

    void ChooseBtnOnClick()
    {
        // Ignored until Init has given the row an instance.
        if (mInfo != null)
        {
            //发送消息
            UEC2SDlv.SetLeagueActivity(UELeagueActivityMan.LeagueActivityType.War,mInfo.leagueWarLine, mInfo.InstID);
        }
    }
}
