/*
 * A batch-award cell that shows only the first profession award of its batch, in one award cell,
 * and shows that cell's hover on click. It can also attach a UI effect under EffectNode; the
 * effect loads asynchronously and is kept for later show and hide calls.
 */
using UnityEngine;

public class DlgWelfareBatchAwardCellSingle : DlgWelfareBatchAwardCellBase
{
	public DlgAwardCell AwardCell;
	public Transform EffectNode;
	public string EffectPath = "UI_ChongZhiJiangLi";
	private UIEffect mEffect;
	
	protected override void OnInitAward()
	{
		if(AwardCell != null && this.mBatchAward != null && this.mBatchAward.ProfAwards != null && this.mBatchAward.ProfAwards.Count > 0)
		{
			AwardCell.OnInit();
			InitAwardCell(AwardCell, this.mBatchAward.ProfAwards[0]);
		}
	}
	
	public void ShowEffect(bool isShow)
	{
		if (EffectNode != null)
		{
			// The effect is requested only on a show call. A hide call made before the load
			// callback has stored the effect changes nothing.
			if (isShow && mEffect == null)
			{
				UEGlobal.AddUIEffect(EffectPath, EffectNode, EffectObjLoadedCallBack);
			}
			if (mEffect != null)
			{
				mEffect.SetVisible(isShow);
			}
		}
	}
	private void EffectObjLoadedCallBack(UIEffect effect)
	{
		mEffect = effect;
	}
	
	protected override void OnClick()
	{
		base.OnClick();
		if(AwardCell != null)
		{
			AwardCell.ShowAwardHover();
		}
	}
}
