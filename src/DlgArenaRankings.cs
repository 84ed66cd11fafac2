/*
 * Arena ranking list. Pages are requested for the host with list type 8001. Each row's rank is
 * pageid times PAGE_CELL_COUNT plus index plus 1, so with 10 rows per page, row 3 of page 2 is
 * rank 24.
 */
using LANRAREL;
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgArenaRankings : DlgRankingBase
{
    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), 8001, pageIndex);
    }

    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (!_data.ContainsKey(curIndex) || _data[curIndex] == null)
            return;

        DlgArenaRankingsCell arenaRankCell = item.GetComponent<DlgArenaRankingsCell>();
        if (arenaRankCell != null)
        {
            arenaRankCell.Init(_data[curIndex].items[index] as TopItem, _data[curIndex].pageid * PAGE_CELL_COUNT + index + 1, index);
        }
    }
}
