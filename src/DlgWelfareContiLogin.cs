/*
 * A continuous-login panel that fills a simple grid with one single-award cell per activity award,
 * bound by index.
 */
using UnityEngine;
public class DlgWelfareContiLogin : DlgWelfareSingleOper
{
	public DlgSimpleGridView LoginView;
	
	protected override void OnInitActivity()
	{
		base.OnInitActivity();
		if(LoginView != null)
		{
			LoginView.Init(OnInitLoginCell);
		}
	}
	private void OnInitLoginCell(DlgGridCell cell, int index)
	{
		DlgWelfareBatchAwardCellSingle awardCell = cell as DlgWelfareBatchAwardCellSingle;
		// Cells of another type, or indexes outside the award list, are left uninitialised.
		if(awardCell != null && index >= 0 && index < mActivity.GetAwards().Count)
		{
			awardCell.Init(mActivity.GetAwards()[index]);
		}
	}
}
