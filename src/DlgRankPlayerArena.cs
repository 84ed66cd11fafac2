/*
 * Rank list page that requests pages with a fixed list ID and fills DlgRankPlayerArenaCell rows
 * from the cached page for curIndex.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgRankPlayerArena : DlgRankingBase
{
    public DlgRankPlayerArena()
    {
    }

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        // Like the 3V3 page, the list ID is a literal rather than derived from REQUEST_ID.
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), 8001, pageIndex);
    }
    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (!_data.ContainsKey(curIndex) || _data[curIndex] == null)
        {
            return;
        }

        DlgRankPlayerArenaCell cell = item.GetComponent<DlgRankPlayerArenaCell>();
        if (cell != null)
        {
            // With a page size of 10, pageid 0 and index 9 give rank 10.
            cell.Init(_data[curIndex].items[index] as TopItem, _data[curIndex].pageid * PAGE_CELL_COUNT + index + 1);

            // Even indices show Back1 and odd ones show Back2.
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
