/*
 * A panel for buying an activity's qualification with cash. It shows the cost, checks that the
 * treasure holds enough cash, and then either asks for confirmation or sends the pay command
 * directly, depending on a function switch. The preview button closes this panel and opens the
 * activity's award panel for the same activity.
 */
using UnityEngine;

public class DlgWelfareCashBuy : DlgWelfareBase
{
	public DlgButton BuyBtn;
	public DlgButton PreviewBtn;
	public UILabel CostLabel;
	public override void OnInit()
	{
		base.OnInit();
		if(BuyBtn != null)
		{
			BuyBtn.SetOnClickCallback(BuyBtnOnClick);
		}
		if(PreviewBtn != null)
		{
			PreviewBtn.SetOnClickCallback(PreviewBtnOnClick);
		}
	}
	private void PreviewBtnOnClick()
	{
		if(mActivity != null)
		{
			Close();
			// Closed first, then the award panel is opened by name and bound to the same activity.
			DlgWelfareBase panel = DlgWelfareCell.OpenRefPanel(mActivity.GetRefAwardPanelName());
			if(panel != null)
			{
				panel.InitActivity(mActivity);
			}
		}
	}
	private void BuyBtnOnClick()
	{
		if(mActivity != null && UEGlobal.GetHostTreasure() != null)
		{
			long dummy = 0;
			// The value returned through the ref argument is not read afterwards; only the boolean
			// result gates the purchase.
			if(UEGlobal.GetHostTreasure().CheckCash(mActivity.GetBuyQualificationCost(), ref dummy, false, true))
			{
				if(UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
				{
					string confirmText = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_WELFARE"), mActivity.GetBuyQualificationCost());
					// The activity ID travels through the message box as info1 and is cast back in
					// the callback; nothing is sent on cancel.
					UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, confirmText, string.Empty,
						(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3) =>
						{
							if(whichBtn == DlgMsgBox.MB_BUTTON.OK)
							{
								UEC2SCmd.PayActivityAward((uint)info1);
							}
						},
						(uint)mActivity.GetID(), null, null, false, false, false);
				}
				else
				{
					UEC2SCmd.PayActivityAward((uint)mActivity.GetID());
				}
			}
		}
	}
	protected override void OnInitActivity()
	{
		base.OnInitActivity();
		if(mActivity != null && CostLabel != null)
		{
			CostLabel.text = mActivity.GetBuyQualificationCost().ToString();
		}
	}
}
