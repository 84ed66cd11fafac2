/*
 * Selecting a row opens the league rank dialog and requests that entry's killer top list.
 */
using UnityEngine;

public class DlgLeagueWar : DlgLeagueActivityBase
{
    protected override void OnSelectCell(DlgGridCell cell, int index)
    {
        DlgLeagueRank dlg = UEGlobal.GetUIMan().OpenDialog<DlgLeagueRank>();
        UEC2SCmd.GetLeagueKillerTopList(mInfos[index].GetID());
    }
}
