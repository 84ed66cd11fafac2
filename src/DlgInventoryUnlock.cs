/*
 * Dialog for buying extra slots in the pack named by CurPackType. Payment uses the expand-cost
 * item held in the normal pack first and cash for the remainder. The base class supplies the
 * chosen slot count in ItemCount; ClickSureBtn prices it with GetTotalCost and opens a yes/no box.
 * CallbackBuy recomputes the split on confirmation and then sends the new pack size to the server.
 * Tick refreshes balances and the cost display through UpdateUI roughly every 500 ms.
 */
using UnityEngine;

public class DlgInventoryUnlock : DlgItemCountSetBase
{
	public UILabel _PackName;

	public UILabel _unboundCash;

	public UILabel _boundCash;

	public DlgInventoryItem _myItem;

	public DlgButton _myItemBtn;

	public UILabel _myItemLabel;

	public UILabel _costAmount;

	public UISprite _costIcon;

	public DlgInventoryItem _costItem;

	public IVTR_TYPE CurPackType;

	private const int ITEM_TO_CASH_COST = 1;

	/// <summary>
	/// Cost last computed by UpdateUI for the current ItemCount; it drives the cost label and its
	/// affordability colour.
	/// </summary>
	private int mTotalCostCash;

	/// <summary>
	/// Accumulates frame time in milliseconds to throttle UpdateUI.
	/// </summary>
	private UECounter mCntFreshInfo;

	public override void OnInit()
	{
		base.OnInit();
		mCntFreshInfo = new UECounter();
		mCntFreshInfo.period = 10000u;
		mCntFreshInfo.Reset(false);
		SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
		// Both item widgets show the configured expand-cost item: one shows what the player holds,
		// and the other is the cost display that UpdateUI toggles.
		_myItem.SetItem((uint)specialIDConfig.expand_pack_cost_item);
		_costItem.SetItem((uint)specialIDConfig.expand_pack_cost_item);
		if (_myItemBtn != null)
		{
			_myItemBtn.SetOnClickCallback(ItemBtnOnClick);
		}
	}

	public override void InitData(int maxValue)
	{
		base.InitData(maxValue);
	}

	protected override void ClickSureBtn()
	{
		base.ClickSureBtn();
		UEInventory hostPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
		SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
		// Nothing happens without the normal pack, the config or a positive slot count.
		if (hostPack == null || specialIDConfig == null || ItemCount <= 0)
		{
			return;
		}
		// Each held item covers one unit of cost. Example: a total cost of 7 with 3 items held
		// leaves cashNeeded 4; with 10 items held, cashNeeded is -3 and only items are used.
		int itemValue = hostPack.GetItemTotalNum((uint)specialIDConfig.expand_pack_cost_item) * 1;
		int totalCost = GetTotalCost(ItemCount);
		long cashNeeded = totalCost - itemValue;
		if (cashNeeded <= 0)
		{
			UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("PACK_EXTEND_BUY_ITEM"), totalCost / 1), string.Empty, CallbackBuy, ItemCount, CurPackType);
			return;
		}
		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (hostTreasure == null)
		{
			return;
		}
		// Mixed payment and cash-only payment show different messages; if CheckCash fails, no box
		// is shown.
		if (itemValue > 0)
		{
			long newCash = 0L;
			if (hostTreasure.CheckCash(cashNeeded, ref newCash, true, true))
			{
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("PACK_EXTEND_BUY_ITEM_CASH"), itemValue / 1, cashNeeded), string.Empty, CallbackBuy, ItemCount, CurPackType);
			}
		}
		else
		{
			long newCash = 0L;
			if (hostTreasure.CheckCash(cashNeeded, ref newCash, true, true))
			{
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("PACK_EXTEND_BUY_CASH"), cashNeeded), string.Empty, CallbackBuy, ItemCount, CurPackType);
			}
		}
	}

	/// <summary>
	/// Runs when the yes/no box closes, and only OK proceeds. extendcount and extendPackType carry
	/// the values boxed when the box was opened.
	/// </summary>
	protected void CallbackBuy(DlgMsgBox.MB_BUTTON btn, object extendcount = null, object extendPackType = null, object info3 = null)
	{
		if (btn != DlgMsgBox.MB_BUTTON.OK)
		{
			return;
		}
		UEInventory hostPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
		SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
		if (hostPack == null || specialIDConfig == null || (int)extendcount <= 0)
		{
			return;
		}
		IVTR_TYPE packType = (IVTR_TYPE)(int)extendPackType;
		UEInventory targetPack = UEGlobal.GetHostPack(packType);
		if (targetPack == null)
		{
			return;
		}
		// Costs are recomputed here, so the items and cash held at confirmation decide the
		// payment. The request asks for the current size plus extendcount.
		int size = targetPack.GetSize();
		int itemValue = hostPack.GetItemTotalNum((uint)specialIDConfig.expand_pack_cost_item) * 1;
		int totalCost = GetTotalCost(ItemCount);
		long cashNeeded = totalCost - itemValue;
		if (cashNeeded <= 0)
		{
			UEC2SCmd.CmdSetInventorySize(packType, size + (int)extendcount);
			return;
		}
		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (hostTreasure != null)
		{
			long newCash = 0L;
			if (hostTreasure.CheckCash(cashNeeded, ref newCash, true, true))
			{
				UEC2SCmd.CmdSetInventorySize(packType, size + (int)extendcount);
			}
		}
	}

	public void BuySucceed()
	{
		UEGlobal.ShowNotify(UEGlobal.GetString("BUY_SUCCEED"), DlgTipMan.MessageType.ERROR, false);
	}

	protected override void Tick()
	{
		base.Tick();
		if (mCntFreshInfo != null)
		{
			// Converts frame time to whole milliseconds, for example 0.016 s becomes 16.
			int deltaMs = (int)(Time.deltaTime * 1000f);
			mCntFreshInfo.IncCounter((uint)deltaMs);
			// UpdateUI runs once more than 500 ms has accumulated, and then the counter restarts.
			if (mCntFreshInfo.counter > 500)
			{
				UpdateUI();
				mCntFreshInfo.Reset(false);
			}
		}
	}

	public void setBuyCount(int count)
	{
		// Non-positive counts are ignored, leaving ItemCount unchanged.
		if (count > 0)
		{
			ItemCount = count;
		}
	}

	/// <summary>
	/// Sums per-slot prices for the next slotCount slots after the current size, relative to 48
	/// base slots.
	/// </summary>
	public int GetTotalCost(int slotCount)
	{
		UEInventory hostPack = UEGlobal.GetHostPack(CurPackType);
		int packSize = ((hostPack != null) ? hostPack.GetSize() : 0);
		int totalCost = 0;
		for (int i = 0; i < slotCount; i++)
		{
			// Example: with pack size 50 and slotCount 2, the indices are 3 and 4, costing 3 + 4 =
			// 7. Sizes below 48 give indices of 0 or less, which cost nothing.
			int expidx = packSize + 1 - 48 + i;
			totalCost += GetUnlockCostByExpandIndex(expidx);
		}
		return totalCost;
	}

	/// <summary>
	/// Indices 1 to 48 cost their own value; beyond 48 the cost doubles, for example index 49 costs
	/// 98.
	/// </summary>
	private int GetUnlockCostByExpandIndex(int expidx)
	{
		if (expidx <= 0)
		{
			return 0;
		}
		if (expidx <= 48)
		{
			return expidx;
		}
		return expidx * 2;
	}

	private void ItemBtnOnClick()
	{
		SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
		UIUtility.ShowIvtrItemHover((uint)specialIDConfig.expand_pack_cost_item, DlgEquipHover.From.Other);
	}

	protected override void UpdateUI()
	{
		base.UpdateUI();
		if (_PackName != null)
		{
			string packName = string.Empty;
			switch (CurPackType)
			{
			case IVTR_TYPE.IVTR_EQUIP_PACK:
				packName = UEGlobal.GetString("PACK_TAB1");
				break;
			case IVTR_TYPE.IVTR_MINION_PACK:
				packName = UEGlobal.GetString("PACK_TAB2");
				break;
			case IVTR_TYPE.IVTR_NORMAL_PACK:
				packName = UEGlobal.GetString("PACK_TAB3");
				break;
			}
			_PackName.text = packName + UEGlobal.GetString("PACK_EXTEND_NAME");
		}
		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (hostTreasure == null)
		{
			return;
		}
		if (_boundCash != null)
		{
			_boundCash.text = hostTreasure.GetBindCashStr();
		}
		if (_unboundCash != null)
		{
			_unboundCash.text = hostTreasure.GetCashStr();
		}
		UEInventory hostPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
		SPECIAL_ID_CONFIG specialIDConfig = UEDataUtil.GetSpecialIDConfig();
		int itemTotalNum = hostPack.GetItemTotalNum((uint)specialIDConfig.expand_pack_cost_item);
		if (_myItemLabel != null)
		{
			_myItemLabel.text = itemTotalNum.ToString();
		}
		mTotalCostCash = GetTotalCost(ItemCount);
		// With expand items held, the item is shown as the cost; with none, the currency icon is
		// shown.
		if (itemTotalNum > 0)
		{
			_costItem.active = true;
			_costIcon.active = false;
		}
		else
		{
			_costItem.active = false;
			_costIcon.active = true;
		}
		if (_costIcon != null)
		{
			// Blue icon when any bind cash is held, gold otherwise.
			_costIcon.spriteName = ((hostTreasure.BindCash > 0) ? "common_ico_diamond_blue" : "common_ico_diamond_gold");
		}
		if (_costAmount != null)
		{
			_costAmount.text = mTotalCostCash.ToString();
			long newCash = 0L;
			// Checks the full cost, not the remainder after held items, and turns the label red
			// when the check fails.
			_costAmount.color = ((!hostTreasure.CheckCash(mTotalCostCash, ref newCash, true, false)) ? Color.red : Color.white);
		}
	}
}
