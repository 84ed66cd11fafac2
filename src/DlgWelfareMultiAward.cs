/*
 * A welfare panel that lists an activity's awards in a scroll view, one DlgWelfareBatchAwardCell
 * per award, scrolled to the first unclaimed award. A buy button appears while the activity lacks
 * qualification; clicking it replaces this panel with the activity's buy panel.
 */
using UnityEngine;

public class DlgWelfareMultiAward : DlgWelfareBase
{
	public DlgScrollView BatchAwardScrollView;
	public DlgButton BuyBtn;
	protected override void OnInitActivity()
	{
		base.OnInitActivity();
		// A missing welfare manager, activity or award list leaves the view and the buy button
		// unset.
		if(UEGlobal.GetWelfareMan() == null || mActivity == null || mActivity.GetAwards() == null)
		{
			return;
		}
		
		if(BatchAwardScrollView != null)
		{
			BatchAwardScrollView.Init(mActivity.GetAwards().Count,
				OnCreateWelfareCell);
			BatchAwardScrollView.UpdateView();
			BatchAwardScrollView.ScrollToCell(mActivity.GetFirstUngetedAwardIndex());
		}
		if(BuyBtn != null)
		{
			BuyBtn.SetOnClickCallback(BuyBtnOnClick);
			BuyBtn.Show(!mActivity.HasQualification());
		}
	}

	private void BuyBtnOnClick()
	{
		if(mActivity != null)
		{
			Close();
			DlgWelfareBase panel = DlgWelfareCell.OpenRefPanel(mActivity.GetRefBuyPanelName());
			if(panel != null)
			{
				panel.InitActivity(mActivity);
			}
		}
	}
	protected virtual void OnCreateWelfareCell(DlgGridCell cell, int index)
	{
		DlgWelfareBatchAwardCell welfareCell = cell as DlgWelfareBatchAwardCell;
		if(welfareCell != null)
		{
			// The view was created with the award count, so index points at an entry of the award
			// list.
			welfareCell.Init(mActivity.GetAwards()[index]);
		}
	}
}
