/*
 * Rank list page that requests REQUEST_ID unchanged and fills DlgRankFlowerCell rows from the
 * cached page for curIndex, alternating backgrounds by index parity.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgRankFlower : DlgRankingBase
{
    public DlgRankFlower()
    {
    }

    public bool IsThisWeekRank()
    {
        // Only a REQUEST_ID of 13 counts as this week's list. Any other value hides the
        // send-flower button in the rows.
        return REQUEST_ID == 13;
    }

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID, pageIndex);
    }
    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        // Rows stay untouched until the page for curIndex has been received.
        if (!_data.ContainsKey(curIndex) || _data[curIndex] == null)
        {
            return;
        }

        DlgRankFlowerCell cell = item.GetComponent<DlgRankFlowerCell>();
        if (cell != null)
        {
            // With a page size of 10, pageid 0 and index 4 give rank 5.
            cell.Init(_data[curIndex].items[index] as TopItem, _data[curIndex].pageid * PAGE_CELL_COUNT + index + 1);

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
