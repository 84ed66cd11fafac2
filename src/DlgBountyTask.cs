/*
 * Builds the bounty task list panel. Refresh fills _data with fake tasks for the host's adventure
 * level, or with the regular bounty list when none match. It then re-initializes the scroll view,
 * whose cells are filled through OnCreateScrollCell, and updates the completion summary and the
 * refresh cost. A refresh click passes cooldown, completion and item-or-cash checks, may ask for
 * confirmation, and then JustSendRefreshMessage sends the request. _useItem is shared state:
 * ClickForRefreshCallBack sets it and JustSendRefreshMessage reads it later, possibly from a
 * message box callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgBountyTask : DlgPanel
{
	/// <summary>
	/// Per-row data handed to each DlgBountyTaskCell; bgIcon and conditionTaskID are filled only
	/// for fake entries, so regular entries keep their defaults.
	/// </summary>
	public class InnerParam
	{
		public uint taskID;
		public string bgIcon;
		public bool isFake;
		public uint conditionTaskID;
	};

	public DlgScrollView _scrollView;
	public DlgButton _refreshBtn;

	public string itemIcon;
	public string bindCashIcon;
	public string cashIcon;

	public GameObject _unFinishedDesObj;
	public GameObject _finishedDesObj;

	public UILabel _unfinishedDes;

	public UISprite _requiredItemIcon;
	public UILabel _requiredCount;

	public DlgButton _helpBtn;

	/// <summary>
	/// Rows shown by the scroll view, rebuilt by each Refresh, with cell indexes pointing into it;
	/// OnDestroy sets it to null, which is why the callbacks check it.
	/// </summary>
	private List<InnerParam> _data = new List<InnerParam>();
	/// <summary>
	/// Refresh-button cooldown that Tick advances in milliseconds; refresh clicks are ignored until
	/// it is full.
	/// </summary>
	private UECounter _btnDisableCnt = new UECounter();
	/// <summary>
	/// Whether the next refresh pays with the refresh item rather than cash; UpdateRequiredItemUI
	/// and ClickForRefreshCallBack set it and JustSendRefreshMessage reads it.
	/// </summary>
	private bool _useItem = false;

	public override void OnInit()
	{
		base.OnInit();

		// The period is in milliseconds, because Tick feeds the counter frame time converted to
		// milliseconds.
		_btnDisableCnt.period = 1500;
		_btnDisableCnt.Reset(true);

		Refresh();

		if (_helpBtn != null)
		{
			_helpBtn.SetOnClickCallback(HelpBtnCallBack);
		}
	}

	private void HelpBtnCallBack()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgBountyHelp>(false);
	}

	protected override void Tick()
	{
		base.Tick();

		// Frame time in whole milliseconds; the cast truncates, so 16.7 ms becomes 16.
		uint deltaTime = (uint)(Time.deltaTime * 1000);

		// The gray state follows the cooldown every frame, so the button becomes active again as
		// soon as the counter fills.
		if (_btnDisableCnt.IsFull())
		{
			_refreshBtn.SetGray(false);
		}
		else
		{
			_btnDisableCnt.IncCounter(deltaTime);
			_refreshBtn.SetGray(true);
		}
	}

	private void RefreshMainUI()
	{
		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		if (hostTask != null)
		{
			int count = 0;
			// Counts completed rows: 3 rows with 2 complete show the unfinished text with 2. An
			// empty list gives 0 >= 0 and shows the finished text.
			for (int cnt = 0; cnt < _data.Count; ++cnt)
			{
				if (hostTask.IsTaskComplete(_data[cnt].taskID, 1))
				{
					count++;
				}
			}

			if (count >= _data.Count)
			{
				_finishedDesObj.SetActive(true);
				_unFinishedDesObj.SetActive(false);
			}
			else
			{
				_finishedDesObj.SetActive(false);
				_unFinishedDesObj.SetActive(true);

				_unfinishedDes.text = string.Format(UEGlobal.GetString("BOUNTY_COMPLETE_COUNT"), count.ToString());
			}
		}
		else
		{
			// Without a task manager neither summary is shown.
			_finishedDesObj.SetActive(false);
			_unFinishedDesObj.SetActive(false);
		}
	}

	public void Refresh()
	{
		// The list is cleared first so a new build never mixes with the previous one.
		_data.Clear();

		int curLevel = UEGlobal.GetHostAdventureLv();
		List<UIDataBountyTaskFake> fakeTaskList = UIDataUtil.GetLstBountyTaskFake();
		if (fakeTaskList != null)
		{
			for (int cnt = 0; cnt < fakeTaskList.Count; ++cnt)
			{
				// Only fake tasks whose adventure level equals the host's level exactly are
				// listed.
				if (fakeTaskList[cnt].adventureLV == curLevel)
				{
					InnerParam data = new InnerParam();
					data.taskID = (uint)fakeTaskList[cnt].taskId;
					data.isFake = true;
					data.bgIcon = fakeTaskList[cnt].bgIcon;
					data.conditionTaskID = (uint)fakeTaskList[cnt].traceCondition;
					_data.Add(data);
				}
			}	
		}

		// Regular bounty tasks are used only when no fake task matched, and the refresh button is
		// shown only for them.
		if (_data.Count < 1)
		{
			List<UIDataBountyTask> taskList = UIDataUtil.GetLstBountyTask();
			if (taskList != null)
			{
				for (int cnt = 0; cnt < taskList.Count; ++cnt)
				{
					InnerParam data = new InnerParam();
					data.taskID = (uint)taskList[cnt].taskID;
					data.isFake = false;
					_data.Add(data);
				}
			}

			_refreshBtn.Show();
		}
		else
		{
			_refreshBtn.Hide();
		}
	   
		// 初始化Scroll
		_scrollView.Init(_data.Count, OnCreateScrollCell);
		_scrollView.UpdateView();

		RefreshMainUI();

		// 刷新按钮
		_refreshBtn.SetOnClickCallback(ClickForRefreshCallBack);

		UpdateRequiredItemUI();
	}

	private void UpdateRequiredItemUI()
	{
		// The icon is hidden and the count cleared first, so every early return leaves the cost
		// display empty.
		_requiredItemIcon.alpha = 0f;
		_requiredCount.text = string.Empty;

		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (hostTreasure == null)
		{
			return;
		}

		SPECIAL_ID_CONFIG specialConfig = UEDataUtil.GetSpecialIDConfig();
		if (specialConfig == null)
		{
			return;
		}

		_useItem = false;
		int itemNum = 0;
		UEHostPackSet packSet = UEGlobal.GetHostPackSet();
		if (packSet != null)
		{
			itemNum = packSet.GetItemNum(specialConfig.refresh_bounty_task_tid, true);
			if (itemNum > 0)
			{
				_useItem = true;
			}
		}

		if (_useItem)
		{
			// 道具
			_requiredItemIcon.spriteName = itemIcon;
			_requiredItemIcon.alpha = 1f;
			// Shows one item needed out of the number held: holding 4 gives 1/4.
			_requiredCount.text = "1/" + itemNum;
		}
		else
		{
			// needCash holds the balance to display, not the cost, which goes left of the slash: a
			// cost of 50 with 200 bind cash shows 50/200.
			long needCash = 0;
			// 先绑定
			if (hostTreasure.CheckBindCash(specialConfig.refresh_bounty_task_cash))
			{
				needCash = hostTreasure.BindCash;
				_requiredItemIcon.spriteName = bindCashIcon;
				_requiredItemIcon.alpha = 1f;
			}

			// The non-bind check runs whenever needCash is still zero or less, which also happens
			// when the bind check passed but BindCash is 0.
			long lackValue = 0;
			// 再查非绑
			if (needCash <= 0 && hostTreasure.CheckCash(specialConfig.refresh_bounty_task_cash, ref lackValue, false, false))
			{
				needCash = hostTreasure.Cash;
				_requiredItemIcon.spriteName = cashIcon;
				_requiredItemIcon.alpha = 1f;
			}

			// 再查绑定
			if (needCash <= 0)
			{
				// When neither check passed, the bind-cash balance is shown anyway.
				needCash = hostTreasure.BindCash;
				_requiredItemIcon.spriteName = bindCashIcon;
				_requiredItemIcon.alpha = 1f;
			}

			_requiredCount.text = specialConfig.refresh_bounty_task_cash.ToString() + "/" + needCash;
		}
	}

	// Scroll的子Item调用，用于Scroll创建
	public void OnCreateScrollCell(DlgGridCell item, int index)
	{
		if (_data == null)
		{
			return;
		}

		// The scroll view was initialized with _data.Count, so index stays within the list built
		// by the latest Refresh.
		DlgBountyTaskCell taskCell = item.GetComponent<DlgBountyTaskCell>();
		if (taskCell != null)
		{
			taskCell.Init(index, _data[index], ClickForMoreInfoCallBack, ClickForGetAwardCallBack);
		}
	}

	private void ClickForMoreInfoCallBack(InnerParam bountyTask)
	{
		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		if (hostTask == null)
		{
			return;
		}

		// Marks the task as traced, then closes every panel and the activity main dialog.
		hostTask.SetTraceBountyTask(bountyTask.taskID);
		DlgPanel.CloseAll();

		DlgActivityMain dlgActivityMain = UEGlobal.GetUIMan().GetDialog<DlgActivityMain>();
		if (dlgActivityMain != null)
		{
			dlgActivityMain.Close();
		}
	}

	private void ClickForGetAwardCallBack(InnerParam data)
	{
		UEC2SCmd.UEGSC2STaskNotify(1, data.taskID);
	}

	private void ClickForRefreshCallBack()
	{
		// Clicks during the cooldown are dropped without a notice.
		if (!_btnDisableCnt.IsFull())
		{
			return;
		}

		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		if (hostTask == null)
		{
			return;
		}

		UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
		if (hostTreasure == null)
		{
			return;
		}

		SPECIAL_ID_CONFIG specialConfig = UEDataUtil.GetSpecialIDConfig();
		if (specialConfig == null)
		{
			return;
		}

		if (hostTask != null)
		{
			// A refresh is refused when every row is complete, and an empty list counts as all
			// complete.
			int completeCount = 0;
			for (int cnt = 0; cnt < _data.Count; ++cnt)
			{
				if (hostTask.IsTaskComplete(_data[cnt].taskID, 1))
				{
					completeCount++;
				}
			}

			if (completeCount == _data.Count)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_NOTIFY_CAN_NOT_REFRESH"), DlgTipMan.MessageType.ERROR);
				return;
			}
		}

		// _useItem is recomputed here because JustSendRefreshMessage relies on it to choose
		// between item and cash payment.
		_useItem = false;
		bool haveItem = false;
		UEHostPackSet hostPackSet = UEGlobal.GetHostPackSet();
		if (hostPackSet != null)
		{
			int haveRefreshItem = hostPackSet.GetItemNum(specialConfig.refresh_bounty_task_tid, true);
			if (haveRefreshItem > 0)
			{
				_useItem = true;
				haveItem = true;
			}
		}

		if (!_useItem)
		{
			// Cash is checked only when no item is held; haveItem then means the refresh can be
			// paid one way or the other.
			long lackValue = 0;
			// 能知道数量并且不足的话那么下面不会点击
			if (hostTreasure.CheckCash(specialConfig.refresh_bounty_task_cash, ref lackValue, true, false))
			{
				haveItem = true;
			}
		}

		if (!haveItem)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_NOTIFY_NOT_ENOUGH_ITEM"), DlgTipMan.MessageType.ERROR);
			return;
		}
		
		bool confirm = false;
		// If any row still has an award to claim, the player confirms first; otherwise the request
		// is sent at once.
		for (int cnt = 0; cnt < _data.Count; ++cnt)
		{
			if (hostTask.CanGetTaskAward(_data[cnt].taskID))
			{
				confirm = true;
				break;
			}
		}

		if (confirm)
		{
			UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
				UEGlobal.GetString("BOUNTY_CONFIRM_BOX_CONTENT"), UEGlobal.GetString("BOUNTY_CONFIRM_BOX_TITLE"),
				DelegateRefreshCallBack);
		}
		else
		{
			JustSendRefreshMessage();
		}
	}

	private void DelegateRefreshCallBack(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null,
		object info3 = null)
	{
		// Only OK continues; any other button leaves everything unchanged.
		if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
		{
			JustSendRefreshMessage();
		}
	}

	private void JustSendRefreshMessage()
	{
		// Item payment sends at once and restarts the cooldown.
		if (_useItem)
		{
			UEC2SCmd.UEGSC2STaskNotify(2, 0);
			_btnDisableCnt.Reset(false);
		}
		else
		{

			UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
			if (hostTreasure == null)
			{
				return;
			}

			SPECIAL_ID_CONFIG specialConfig = UEDataUtil.GetSpecialIDConfig();
			if (specialConfig == null)
			{
				return;
			}

			// Cash is checked again because this can run later from a message box, and a second
			// box then shows the cost before sending.
			long lackValue = 0;
			if (!hostTreasure.CheckCash(specialConfig.refresh_bounty_task_cash, ref lackValue, true, false))
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_NOTIFY_NOT_ENOUGH_ITEM"), DlgTipMan.MessageType.ERROR);
				return;
			}

			string msgString = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_BOUNTYTASKREFRESH"),
				specialConfig.refresh_bounty_task_cash);
			UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, msgString,
				string.Empty, (whichBtn, info1, info2, info3) =>
				{
					if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
					{
						UEC2SCmd.UEGSC2STaskNotify(2, 0);
						// The cooldown restarts only when the request is actually sent.
						_btnDisableCnt.Reset(false);
					}
				});			
		}
	}

	// 服务器完成回调
	public void ServerFinishedCallBack(uint taskID)
	{
		if (_data == null)
		{
			return;
		}

		// Refresh rebuilds _data, so the loop breaks right after it rather than scanning the new
		// list. Task ids that are not in the panel cause no rebuild.
		for (int cnt = 0; cnt < _data.Count; ++cnt)
		{
			if (_data[cnt].taskID == taskID)
			{
			    Refresh();

				break;
			}
		}
	}

	public void ServerRefreshCallBack(uint taskID)
	{
		// taskID is not used; the whole list is rebuilt.
		Refresh();
		UEUITools.PlayTween(this.gameObject, -1);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// After this, OnCreateScrollCell and ServerFinishedCallBack return early.
		_data = null;
	}
}
