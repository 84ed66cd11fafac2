/*
 * Shows one suggested item with its name and a description; clicking the button closes the dialog
 * and uses that item from the host's equip pack at the slot FindItem returns for its Tid. Init
 * builds the item and fills the labels, SetOptItem builds it and loads local detail data without
 * touching the UI, and the click uses whichever ran last.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// 辅助引导教程中快捷操作
/// </summary>
public class DlgHelpQuickOpt : DlgPanel
{
	// 引导物品显示	
	public DlgInventoryItem _itemDlg;
	// 引导穿戴按钮
	public DlgButton _putOnBtn;
	// 引导物品名
	public UILabel _optTitle;
	// 引导描述
	public UILabel _optDesc;

	private UEIvtrItem mOptItem;

	public DlgHelpQuickOpt()
	{

	}

	public override void OnInit()
	{
		base.OnInit();
		if (_putOnBtn != null)
		{
			_putOnBtn.SetOnClickCallback(PutOnBtnOnClick);
		}
	}

	public void Init(int itemId, string optDesc)
	{
		mOptItem = UEIvtrItem.CreateItem((uint)itemId);
		if (_itemDlg != null)
		{
			_itemDlg.SetItem(mOptItem, -1);
			_optTitle.text = mOptItem.GetNameDesc();
			_optDesc.text = optDesc;
		}
	}

	private void PutOnBtnOnClick()
	{
		this.Close();

		// 使用物品
		if (mOptItem != null)
		{
			int iNum = UEGlobal.GetHostEquipPack().FindItem(mOptItem.Tid);
			mOptItem.Use(IVTR_TYPE.IVTR_EQUIP_PACK, iNum);
		}
	}

	public void SetOptItem(int itemId)
	{
		mOptItem = UEIvtrItem.CreateItem((uint)itemId);
		if(mOptItem == null)
		{
			return;
		}
		mOptItem.GetDetailDataFromLocal();
	}
}
