/*
 * One experience-stone row. It shows the stone item and its exp gain, and opens the item hover on
 * tap. It feeds one stone to the servant selected in the DlgServantExpStone dialog.
 */
using UnityEngine;

public class DlgServantStoneItemCell : DlgGridCell
{
	public DlgInventoryItem IvtrItem;
	public DlgButton UseBtn;

	public UILabel AddExpCountLabel;
	DlgButton mIvtrItemBtn;
	UEServantDef.ExpStoneType mType;
	public void Init(UEServantDef.ExpStoneType type)
	{
		mType = type;
		if (UseBtn != null)
		{
			UseBtn.SetOnClickCallback(UseStoneBtnOnClick);
			// Clicks and press-and-hold ticks share one handler. Holding the button therefore
			// feeds one stone per tick until the level cap or the stock stops it.
			UseBtn.SetKeepPressTickCallback(UseStoneBtnOnClick);
		}
		if (IvtrItem != null)
		{
			IvtrItem.SetItem(UEServantUitl.GetServantExpStoneID(type));
			mIvtrItemBtn = IvtrItem.GetComponent<DlgButton>();
			if (mIvtrItemBtn != null)
			{
				mIvtrItemBtn.SetOnClickCallback(IvtrItemOnClick);
			}
			if (AddExpCountLabel != null)
			{
				AddExpCountLabel.text = UIUtility.GetExpText(UEServantUitl.GetAddExp(type));
			}
		}
	}

	public void IvtrItemOnClick()
	{
		UIUtility.ShowIvtrItemHover(UEServantUitl.GetServantExpStoneID(mType), DlgEquipHover.From.Other);
	}

	void UseStoneBtnOnClick()
	{
		var dlg = UEGlobal.GetUIMan().GetDialog<DlgServantExpStone>();
		if (dlg != null && dlg.ServantView != null)
		{
			DlgServantExpStoneCell cell = dlg.ServantView.GetSelectedCell() as DlgServantExpStoneCell;
			if (cell != null && cell.Item != null)
			{
				// Feeding is refused at max level and when the stock of this stone type is zero,
				// each with its own error notice. With no selected servant, nothing happens.
				if (cell.Item.Level < cell.Item.GetMaxLevel())
				{
					if (UEServantUitl.GetServantExpStoneCount(mType) > 0)
					{
						UEC2SCmd.CmdPlayerFeedServant(cell.Item.GetID(), 1, UEServantUitl.GetServantExpStoneID(mType));
					}
					else
					{
						UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_EXP_STONE_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR, false);
					}
				}
				else
				{
					UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_LEVEL_MAX"), DlgTipMan.MessageType.ERROR, false);
				}
			}
		}
	}
}
