/*
 * Wing fight-power ranking board, opened from the first root's sub-entry 4, registered under slot
 * 10 and given Init(6); it fetches pages with REQUEST_ID offset by 2000 and fills
 * DlgRankWingFightPointCell rows.
 */
using LANRAREL;
using LANRAREL.Rpcdata;
using UnityEngine;

internal class DlgRankWingFightPoint : DlgRankingBase
{
	public DlgRankWingFightPoint()
	{
	}

	protected override void RequestPageData(int pageIndex)
	{
		base.RequestPageData(pageIndex);
		UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), REQUEST_ID + 2000, pageIndex);
	}

	protected override void OnCreateScrollCell(DlgGridCell item, int index)
	{
		// Rows wait until the page for curIndex is cached and non-null.
		if (!this._data.ContainsKey(this.curIndex) || this._data[this.curIndex] == null)
		{
			return;
		}
		DlgRankWingFightPointCell component = item.GetComponent<DlgRankWingFightPointCell>();
		if (component != null)
		{
			// Rank = pageid * PAGE_CELL_COUNT + index + 1, so it counts from 1 across pages.
			component.Init(this._data[this.curIndex].items[index] as TopItem, this._data[this.curIndex].pageid * PAGE_CELL_COUNT + index + 1);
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
