/*
 * Inner-grid cell for a sub-entry; Init shows the row's name.
 */
using UnityEngine;

public class DlgRanksMainGridCell : DlgGridCell
{
	public UILabel NameLabel;

	public DlgRanksMainGridCell()
	{
	}

	public void Init(int index, UIDataRank data)
	{
		if (this.NameLabel != null)
		{
			this.NameLabel.text = data.name;
		}
	}
}
