/*
 * Rank list page that requests REQUEST_ID + 2000 and fills DlgRankOccupationLevelCell rows from
 * the cached page for curIndex.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgRankOccupationLevel : DlgRankingBase
{
    public DlgRankOccupationLevel()
    {
    }

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
    }
    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
		if (!_data.ContainsKey(curIndex) || _data[curIndex]==null)
		{
			return;
		}

		// The grid cell is cast directly rather than fetched with GetComponent, so the cell object
		// itself must be a DlgRankOccupationLevelCell or nothing is drawn.
		DlgRankOccupationLevelCell cell = item as DlgRankOccupationLevelCell;
		if(cell!=null) 
		{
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
}
