/*
 * Shows the host servant's summon slots in a five-cell grid and handles clicks on them. OnInit
 * wires the cell create and select callbacks, and UpdateView redraws the grid only when a host
 * servant exists. Cells below SummonLocationNum show their assigned servant and the rest are drawn
 * locked. A click unlocks, summons, recalls or opens details, depending on the cell state and the
 * parent panel. SelectFirstServant selects the lowest-index slot that holds a servant.
 */
using UnityEngine;


public class DlgServantSummonSlot : DlgChild
{
	public DlgGridView ServantFightView = null;

	#region UI相关
	public override void OnInit()
	{
		base.OnInit();

		// Five cells, matching the fixed loop bound in SelectFirstServant; these two callbacks
		// produce all cell content and click behaviour.
		ServantFightView.Init(5, OnCreateServantCell, OnSelectServantCell);
	}

	public void UpdateView()
	{
		// Without a host servant the grid is left untouched, since the create callback reads slot
		// data from it.
		if(UEGlobal.GetHostServant() != null)
			ServantFightView.UpdateView();
	}

	private void OnCreateServantCell(DlgGridCell cell, int index)
	{
		DlgServantCell servantCell = cell as DlgServantCell;	//仆从图片. 根据当前格子index和出战index判断哪个仆从出战. 把仆从出战属性传入到cell中
		if(servantCell != null && UEGlobal.GetHostServant() != null)
		{
			// Slots unlock in order from zero: with SummonLocationNum 3, cells 0 to 2 show
			// servants and cells 3 and 4 are drawn locked.
			if(index < UEGlobal.GetHostServant().SummonLocationNum)
			{	//已解锁格子显示
				var item = UEGlobal.GetHostServant().GetSummonServant(index);	//获取当前格子出战的仆从
				servantCell.Init(item, false);
			}
			else
			{	//未解锁格子显示
				servantCell.Init(null, true);
			}

			if(ParentPanel is DlgServantSummon)
			{
				// Cell component 0 is toggled only on the summon panel, visible while the cell
				// reports a summoned servant.
				Transform transLoad = servantCell.GetCellComponent<Transform>(0);
				if (transLoad != null)
					transLoad.gameObject.SetActive(servantCell.IsSummoned());
			}
		}
	}

	private void OnSelectServantCell(DlgGridCell cell, int index)
	{
		DlgServantCell servantCell = cell as DlgServantCell;
		// Only the next locked slot may proceed: with SummonLocationNum 3, index 3 goes on to the
		// unlock check, while index 4 gets the error notice formatted with 4.
		if (UEGlobal.GetHostServant() != null && index > UEGlobal.GetHostServant().SummonLocationNum)
		{
			UEGlobal.ShowNotify(
				string.Format(UEGlobal.GetString("SERVANT_UMLOCK_IN_ORDER"), UEGlobal.GetHostServant().SummonLocationNum + 1), 
				DlgTipMan.MessageType.ERROR, 
				false);
			return;
		}

		if (servantCell != null)
		{
			if (servantCell.IsLocked && UEGlobal.GetHostServant() != null)
			{
				// The level requirement is checked first; the cost is shown in a yes/no box, and
				// the unlock request is sent only from UnlockSlotCallback.
				if (UIUtility.CheckPlayerLevel(UEGlobal.GetHostServant().GetUnlockSummonLocationRequireLevel(index), true))
				{	//解锁格子
					string msg = string.Format(UEGlobal.GetString("SERVANT_SUMMON_SLOT_UMLOCK"), UEGlobal.GetHostServant().GetUnlockSummonLocationCost());
					UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, msg, string.Empty, UnlockSlotCallback, null, null, null, false, false, false);
				}
			}
			else if (servantCell.IsEmptySlot())
			{	//唤出仆从
				var dlg = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
				if (dlg != null)
					dlg.ShowSummon();
			}
			else if (ParentPanel is DlgServantSummon)
			{	//如果已经出战,点击后召回仆从
				if (servantCell.Item != null && 
					servantCell.Item.BaseConf != null)
				{
					var coolTimeMan = UEGlobal.GetCoolTimeMan();
					if (coolTimeMan == null)
						return;

					// A recall is ignored while cooldown entry 8 is missing or still counting
					// down.
					var coolTime = coolTimeMan.GetCoolTime(8);
					if (coolTime == null || coolTime.CurTime > 0)
						return;

					if(UEGlobal.GetHostServant() != null)	//客户端状态表示召回,服务器端执行召回
						UEGlobal.GetHostServant().RequestRecallServant(servantCell.Item.BaseConf.id);
					var dlg = ParentPanel as DlgServantSummon;
					if (dlg != null && UEGlobal.GetHostServant() != null)
						dlg.PlayTweenCell(index, UEGlobal.GetHostServant().GetActivedServantIndex(servantCell.Item.GetID()), false);
				}
			}
			else if (ParentPanel is DlgServantMain)
			{	//不是召唤阵设置界面,打开仆从信息界面
				//根据点击的格子打开相应的仆从详细属性界面
				DlgServantInfo dlg = UEGlobal.GetUIMan().OpenDialog< DlgServantInfo>(false);
				if(dlg != null)
					dlg.UpdateView(servantCell.Item, false, null);
			}
		}
	}
	#endregion

	#region 消息回调
	/// <summary>
	/// 解锁召唤阵格子的回调
	/// </summary>
	private void UnlockSlotCallback(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
	{
		// Any button other than OK leaves the slot locked.
		if (DlgMsgBox.MB_BUTTON.OK == whickBtn)
			UEC2SCmd.CmdSummonLocationUnlock();
	}

	public void SelectFirstServant()
	{
		UEHostServant.ServantItem servant = null;

		int findIndex = -1;
		for(int index = 0; index < 5; index++)
		{
			servant = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetSummonServant(index) : null;
			if(servant != null)
			{
				findIndex = index;
				break;
			}
		}
			
		// If no slot holds a servant, the current selection is left unchanged.
		if(findIndex >= 0 && ServantFightView != null)
		{
			ServantFightView.SelectCell(findIndex, true);
		}
	}
	#endregion
}
