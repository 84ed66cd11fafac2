/*
 * Rank list page whose request ID is REQUEST_ID offset by 2000. Its rows are
 * DlgRankAchievementCell components filled from the cached page for curIndex.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgRankAchievement : DlgRankingBase
{
    public DlgRankAchievement()
    {
    }

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        // For example, a REQUEST_ID of 5 requests list 2005.
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
    }
    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (!_data.ContainsKey(curIndex) || _data[curIndex] == null)
        {
            return;
        }

        DlgRankAchievementCell cell = item.GetComponent<DlgRankAchievementCell>();
        if (cell != null)
        {
            // The rank continues across pages as pageid * PAGE_CELL_COUNT + index + 1, so pageid 0
            // and index 0 give rank 1.
            cell.Init(_data[curIndex].items[index] as TopItem, _data[curIndex].pageid * PAGE_CELL_COUNT + index + 1);

            // Even indices show Back1 and odd ones show Back2, giving alternating row shading
            // within a page.
            if ((index % 2) == 0)
            {
                if (cell.Back1 != null)
                {
                    cell.Back1.SetActive(true);
                }
                if (cell.Back2 != null)
                {
                    cell.Back2.SetActive(false);
                }
            }
            else
            {
                if (cell.Back1 != null)
                {
                    cell.Back1.SetActive(false);
                }
                if (cell.Back2 != null)
                {
                    cell.Back2.SetActive(true);
                }
            }
        }
    }
}
