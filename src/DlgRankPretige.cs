/*
 * Prestige ranking board: RequestPageData fetches pages with REQUEST_ID offset by 2000, and
 * OnCreateScrollCell turns the cached page for curIndex into DlgRankPretigeCell rows with an
 * overall rank and alternating backgrounds. DlgRanksMain opens or reuses it and calls Init(15)
 * when its root entry is picked.
 */
using LANRAREL;
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgRankPretige : DlgRankingBase
{
    public DlgRankPretige()
    {
    }

    protected override void RequestPageData(int pageIndex)
    {
        base.RequestPageData(pageIndex);
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
    }

    protected override void OnCreateScrollCell(DlgGridCell item, int index)
    {
        // Nothing is drawn until a non-null page for curIndex is cached.
        if (!this._data.ContainsKey(this.curIndex) || this._data[this.curIndex] == null)
        {
            return;
        }
        DlgRankPretigeCell component = item.GetComponent<DlgRankPretigeCell>();
        if (component != null)
        {
            component.Init(this._data[this.curIndex].items[index] as TopItem, this._data[this.curIndex].pageid * PAGE_CELL_COUNT + index + 1);
            // Even index shows Back1, odd shows Back2.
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
