/*
 * Rank list page that requests pages with a fixed list ID and fills each DlgRank3V3Cell from the
 * cached page for curIndex, alternating row backgrounds.
 */
using UnityEngine;
using LANRAREL.Rpcdata;


public class DlgRank3V3 : DlgRankingBase
{
    public DlgRank3V3()
    {
    }

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        // The list ID is a literal here, not derived from REQUEST_ID as in the offset-based pages.
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), 8002, pageIndex);
    }
    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
		// When the page for curIndex has not arrived or is null, the cell is left untouched.
		if (!_data.ContainsKey(curIndex) || _data[curIndex]==null)
		{
			return;
		}

        DlgRank3V3Cell cell = item.GetComponent<DlgRank3V3Cell>();
        if (cell != null)
        {
            // The displayed rank is pageid * PAGE_CELL_COUNT + index + 1; with a page size of 10,
            // pageid 2 and index 3 give rank 24.
            cell.Init(_data[curIndex].items[index] as TopItem, _data[curIndex].pageid * PAGE_CELL_COUNT + index + 1);

            if ((index % 2) == 0)
            {
                if(cell.Back1 != null)
                {
                    cell.Back1.SetActive(true);
                }
                if(cell.Back2 != null)
                {
                    cell.Back2.SetActive(false);
                }
            }
            else
            {
                if(cell.Back1 != null)
                {
                    cell.Back1.SetActive(false);
                }
                if(cell.Back2 != null)
                {
                    cell.Back2.SetActive(true);
                }
            }
        }
    }

    public override void OnHide()
    {
        base.OnHide();
    }
}
