/*
 * Shows a league's killer ranking list and re-requests it every ten seconds while the panel ticks.
 * RefreshInfo stores the received list and league id, then rebuilds the scroll view. The view's
 * CellCreate callback fills each DlgLeagueRankCell from that stored list by index.
 */
using UnityEngine;

public class DlgLeagueRank : DlgPanel
{
    public UILabel NameLabel;
    public DlgScrollView ScrollView;
    public GameObject Root;

    private UECounter mCounter;
    private long mLeagueId;
    private UEGSS2CLeagueKillerTopList mInfo;

    public override void OnInit()
    {
        base.OnInit();

        mCounter = new UECounter();
        // Ten seconds expressed in milliseconds, the unit that Tick feeds into the counter.
        mCounter.period = 10 * (uint)UICommon.MSEC_PER_SEC;
        mCounter.pause = false;

        if(Root != null)
        {
            // The content stays hidden until the first RefreshInfo delivers data.
            Root.SetActive(false);
        }
    }

    public void RefreshInfo(UEGSS2CLeagueKillerTopList info)
    {
        if(Root != null)
        {
            Root.SetActive(true);
        }

        mInfo = info;
        mLeagueId = info.leagueId;

        if(NameLabel != null)
        {
            // The league name is resolved from the stored id, and the label is left empty when no
            // league manager exists.
            NameLabel.text = UEGlobal.GetLeagueMan() == null ? string.Empty : UEGlobal.GetLeagueMan().GetLeagueName(mLeagueId);
        }
        if(ScrollView != null)
        {
            ScrollView.Init(info.killerInfos.Length, CellCreate, CellSelect);
            ScrollView.UpdateView(0);
        }
    }

    private void CellCreate(DlgGridCell cell, int index)
    {
        DlgLeagueRankCell ui = cell as DlgLeagueRankCell;
        if(ui != null)
        {
            ui.SetInfo(mInfo.killerInfos[index], index);
        }
    }

    private void CellSelect(DlgGridCell cell, int index)
    {

    }

    protected override void Tick()
    {
        base.Tick();
        if(mCounter == null)
        {
            return;
        }

        // Frame time is converted to whole milliseconds. Once the counter reports its period
        // reached, a new list is requested only if a league id is known, and the counter restarts
        // either way.
        uint dtMS = (uint)(Time.deltaTime * UICommon.MSEC_PER_SEC);
        if(mCounter.IncCounter(dtMS))
        {
            if(mLeagueId > 0)
            {
                UEC2SCmd.GetLeagueKillerTopList(mLeagueId);
            }
            mCounter.Reset();
        }
    }
}
