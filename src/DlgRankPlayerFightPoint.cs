/*
 * Serves one paged ranking board as a DlgRankingBase subclass: RequestPageData asks the server for
 * a page using REQUEST_ID offset by 2000, and OnCreateScrollCell fills each visible row from the
 * cached page for curIndex, giving it its overall rank and an alternating background.
 */
using LANRAREL;
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgRankPlayerFightPoint : DlgRankingBase
{
    public DlgRankPlayerFightPoint()
    {
    }

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
    }

    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        // Rows are left untouched until a non-null page for curIndex is cached.
        if (!this._data.ContainsKey(this.curIndex) || this._data[this.curIndex] == null)
        {
            return;
        }
        DlgRankPlayerFightPointCell component = item.GetComponent<DlgRankPlayerFightPointCell>();
        if (component != null)
        {
            // Rank counts from 1 across pages as pageid * PAGE_CELL_COUNT + index + 1, so with 10
            // cells a page, row 3 of page 2 is rank 24.
            component.Init(this._data[this.curIndex].items[index] as TopItem, this._data[this.curIndex].pageid * PAGE_CELL_COUNT + index + 1);
            // Even rows show Back1 and odd rows Back2, striping the list.
            if (index % 2 == 0)
            {
                if (component.Back1 != null)
                {
                    component.Back1.SetActive(true);
                }
                if (component.Back2 != null)
                {
                    component.Back2.SetActive(false);
                }
            }
            else
            {
                if (component.Back1 != null)
                {
                    component.Back1.SetActive(false);
                }
                if (component.Back2 != null)
                {
                    component.Back2.SetActive(true);
                }
            }
        }
    }
}
