/*
 * Player-level ranking board built on DlgRankingBase; it requests each page with the fixed id 2001
 * instead of one built from REQUEST_ID, and fills rows with DlgRankPlayerlevelCell, numbering and
 * striping them the same way as the other boards.
 */
using LANRAREL;
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgRankPlayerlevel : DlgRankingBase
{
	public DlgRankPlayerlevel()
	{
	}

	protected override void RequestPageData(int pageIndex)
	{
		base.RequestPageData(pageIndex);
		UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), 2001, pageIndex);
	}

	protected override void OnCreateScrollCell(DlgGridCell item, int index)
	{
		if (!this._data.ContainsKey(this.curIndex) || this._data[this.curIndex] == null)
		{
			return;
		}
		DlgRankPlayerlevelCell component = item.GetComponent<DlgRankPlayerlevelCell>();
		if (component != null)
		{
			// Rank is pageid * PAGE_CELL_COUNT + index + 1, so the first row of page 0 is rank 1.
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
