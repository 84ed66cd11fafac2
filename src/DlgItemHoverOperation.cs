/*
 * Provides the hover's action buttons for an item in a pack slot. Those are previous/next
 * navigation, sell, auction and bind. Init records the item and slot index and sets button
 * visibility from the item's rules. Navigation asks the current pack, chosen by the inventory
 * dialog, for the neighbouring item and redisplays the hover with it. Sell and bind go through a
 * message box whose callback sends the server command with the values stored in the box.
 */
using UnityEngine;

public class DlgItemHoverOperation : DlgChild
{
	public DlgButton PreviousBtn;
	public DlgButton NextBtn;
	public DlgButton SellBtn;
	public DlgButton AuctionBtn;
	public DlgButton BindButton;
	private int mPackIndex;
	private UEIvtrItem mItem;

	public DlgItemHoverOperation()
	{
		// -1 marks "no slot", which blocks navigation and binding.
		this.mPackIndex = -1;
		this.mItem = null;
	}

	public override void OnInit()
	{
		base.OnInit();
		if (this.PreviousBtn != null)
		{
			this.PreviousBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.PreviousBtnOnClick));
		}
		if (this.NextBtn != null)
		{
			this.NextBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.NextBtnOnClick));
		}
		if (this.SellBtn != null)
		{
			this.SellBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.SellBtnOnClick));
		}
		if (this.AuctionBtn != null)
		{
			this.AuctionBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.AuctionBtnOnClick));
		}
		if (this.BindButton != null)
		{
			this.BindButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.BindButtonOnClick));
		}
	}

	public void Init(UEIvtrItem ivtrItem, int packIndex = -1)
	{
		this.mPackIndex = packIndex;
		this.mItem = ivtrItem;
		if (this.SellBtn != null)
		{
			this.SellBtn.Show(ivtrItem.CanBeSold());
		}
		if (this.AuctionBtn != null)
		{
			// Auction also depends on UEGlobal.IsLimited(30) being false.
			this.AuctionBtn.Show(ivtrItem.CanBeAuctioned() && !UEGlobal.IsLimited(30));
		}
		if (this.BindButton != null)
		{
			this.BindButton.Show(!ivtrItem.IsBind());
		}
		// Needs the visibility above set first, since UpdateBtn only touches shown buttons.
		this.UpdateBtn();
	}

	private void PreviousBtnOnClick()
	{
		this.ChooseNearItem(false);
	}

	private void NextBtnOnClick()
	{
		this.ChooseNearItem(true);
	}

	private void ChooseNearItem(bool isNext)
	{
		DlgItemHover dialog = UEGlobal.GetUIMan().GetDialog<DlgItemHover>();
		if (dialog != null)
		{
			DlgInventory inventoryDlg = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
			if (inventoryDlg != null)
			{
				UEInventory hostPack = UEGlobal.GetHostPack(inventoryDlg.CurPackType);
				if (hostPack != null && this.mPackIndex >= 0)
				{
					int nearSlot;
					UEIvtrItem nearItemBySlot = hostPack.GetNearItemBySlot(this.mPackIndex, isNext, out nearSlot, true);
					// Updated even if no item comes back, so the next step starts from the
					// returned slot.
					this.mPackIndex = nearSlot;
					if (nearItemBySlot != null)
					{
						// Equipment uses a different hover, so this one is closed and the
						// equipment hover opened at the new slot.
						if (nearItemBySlot.IsEquipment())
						{
							UEGlobal.GetUIMan().CloseDialog<DlgItemHover>();
							UIUtility.ShowIvtrItemHover(nearItemBySlot, DlgEquipHover.From.EquipPack, EQUIPMENT_SLOT.INVALID, nearSlot);
						}
						else
						{
							dialog.UpdateItem(nearItemBySlot, nearSlot);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only a lookup for UpdateBtn; unlike ChooseNearItem it leaves mPackIndex unchanged.
	/// </summary>
	private UEIvtrItem GetNearItem(bool isNext)
	{
		DlgItemHover dialog = UEGlobal.GetUIMan().GetDialog<DlgItemHover>();
		if (dialog != null)
		{
			DlgInventory inventoryDlg = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
			if (inventoryDlg != null)
			{
				UEInventory hostPack = UEGlobal.GetHostPack(inventoryDlg.CurPackType);
				if (hostPack != null)
				{
					int nearSlot;
					return hostPack.GetNearItemBySlot(this.mPackIndex, isNext, out nearSlot, true);
				}
			}
		}
		return null;
	}

	private void UpdateBtn()
	{
		if (this.PreviousBtn != null && this.PreviousBtn.IsShow())
		{
			// Each arrow is enabled only when a neighbouring item exists in that direction.
			this.PreviousBtn.SetEnable(this.GetNearItem(false) != null, true);
		}
		if (this.NextBtn != null && this.NextBtn.IsShow())
		{
			this.NextBtn.SetEnable(this.GetNearItem(true) != null, true);
		}
	}

	/// <summary>
	/// Hides navigation and sell, and shows auction and bind.
	/// </summary>
	public void ShowBtn()
	{
		if (this.PreviousBtn != null)
		{
			this.PreviousBtn.Show(false);
		}
		if (this.NextBtn != null)
		{
			this.NextBtn.Show(false);
		}
		if (this.SellBtn != null)
		{
			this.SellBtn.Show(false);
		}
		if (this.AuctionBtn != null)
		{
			this.AuctionBtn.Show(true);
		}
		if (this.BindButton != null)
		{
			this.BindButton.Show(true);
		}
	}

	public void ShowAll()
	{
		if (this.PreviousBtn != null)
		{
			this.PreviousBtn.Show(true);
		}
		if (this.NextBtn != null)
		{
			this.NextBtn.Show(true);
		}
		if (this.SellBtn != null)
		{
			this.SellBtn.Show(true);
		}
		if (this.AuctionBtn != null)
		{
			this.AuctionBtn.Show(true);
		}
		if (this.BindButton != null)
		{
			this.BindButton.Show(true);
		}
	}

	private void SellBtnOnClick()
	{
		if (UEGlobal.GetHostPackSet() != null)
		{
			IVTR_TYPE packType;
			int slot;
			// The pack is found by tid, but the count is read from mPackIndex in that pack.
			UEGlobal.GetHostPackSet().FindItem(this.mItem.Tid, out packType, out slot);
			if (UEGlobal.GetHostPack(packType) != null)
			{
				int itemNumBySlot = UEGlobal.GetHostPack(packType).GetItemNumBySlot(this.mPackIndex);
				// Price is unit price times the slot count, e.g. 20 each for 5 items gives 100.
				// The tid and slot travel as info1 and info2 to OnConfirmSell.
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("ITEM_HOVER_SELL"), this.mItem.SellPrice * itemNumBySlot, this.mItem.Name, itemNumBySlot), string.Empty, new DlgMsgBox.DelegateMsgBox(this.OnConfirmSell), this.mItem.Tid, this.mPackIndex, null, false, false, false);
			}
		}
	}

	private void OnConfirmSell(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
	{
		if (btn == DlgMsgBox.MB_BUTTON.OK)
		{
			// Equipment is always sold from the equip pack; other items are sold from the pack
			// FindItem reports, and packs other than these three send nothing.
			if (this.mItem.IsEquipment())
			{
				UEC2SCmd.CmdItemToMoney(IVTR_TYPE.IVTR_EQUIP_PACK, (int)info2, (uint)info1, UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK).GetItemNumBySlot((int)info2));
			}
			else
			{
				IVTR_TYPE packType;
				int slot;
				UEGlobal.GetHostPackSet().FindItem((uint)info1, out packType, out slot);
				if (packType == IVTR_TYPE.IVTR_MINION_PACK)
				{
					UEC2SCmd.CmdItemToMoney(IVTR_TYPE.IVTR_MINION_PACK, (int)info2, (uint)info1, UEGlobal.GetHostPack(IVTR_TYPE.IVTR_MINION_PACK).GetItemNumBySlot((int)info2));
				}
				else if (packType == IVTR_TYPE.IVTR_NORMAL_PACK)
				{
					UEC2SCmd.CmdItemToMoney(IVTR_TYPE.IVTR_NORMAL_PACK, (int)info2, (uint)info1, UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemNumBySlot((int)info2));
				}
				else if (packType == IVTR_TYPE.IVTR_EQUIP_PACK)
				{
					UEC2SCmd.CmdItemToMoney(IVTR_TYPE.IVTR_EQUIP_PACK, (int)info2, (uint)info1, UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK).GetItemNumBySlot((int)info2));
				}
			}
			// Both hover dialogs are closed after OK, whichever hover was open.
			UEGlobal.GetUIMan().CloseDialog<DlgItemHover>();
			UEGlobal.GetUIMan().CloseDialog<DlgEquipHover>();
		}
	}

	private void AuctionBtnOnClick()
	{
		DlgAuctionMain dlgAuctionMain = UEGlobal.GetUIMan().OpenDialog<DlgAuctionMain>(false);
		if (dlgAuctionMain != null)
		{
			dlgAuctionMain.SelectTabView(true);
		}
	}

	private void BindButtonOnClick()
	{
		if (this.mPackIndex >= 0)
		{
			DlgInventory dialog = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
			if (dialog != null)
			{
				// The pack type and slot are boxed as byte and ushort because CallbackBuy unboxes
				// them with those exact types; unboxing to another type throws.
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("BIND_CHECK"), new object[0]), string.Empty, new DlgMsgBox.DelegateMsgBox(this.CallbackBuy), (byte)dialog.CurPackType, (ushort)this.mPackIndex, null, false, false, false);
			}
		}
	}

	protected void CallbackBuy(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
	{
		if (btn == DlgMsgBox.MB_BUTTON.OK && info1 != null && info2 != null)
		{
			byte packType = (byte)info1;
			ushort pos = (ushort)info2;
			if (pos >= 0)
			{
				UEC2SCmd.BindItem(packType, pos);
			}
		}
	}
}
