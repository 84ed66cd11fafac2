/*
 * Hosts three task tabs and opens the matching child dialog for whichever tab is selected, closing
 * the others. The opened children are kept in mChildDlgs, indexed by tab, so that closing this
 * panel also closes them.
 */
using UnityEngine;

public class DlgTaskMain : DlgPanel
{
	public enum TaskTab
	{
		FeederTask,
		DailyTask,
		WeeklyTask
	}

	/// <summary>
	/// The tab loops below use the literal 3, which must stay equal to this count and to the number
	/// of TaskTab values.
	/// </summary>
	public const int TAB_COUNT = 3;

	public DlgTabView _gridViewTab;

	public DlgButton HelpBtn;

	private DlgPanel[] mChildDlgs;

	public override void OnPostInit()
	{
		base.OnPostInit();
		if (HelpBtn != null)
		{
			this.HelpBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.HelpBtnHandler));
		}
		string[] tabNames = new string[3];
		for (int i = 0; i < 3; i++)
		{
			// Tab titles come from the string keys "TASK_TAB1" to "TASK_TAB3".
			tabNames[i] = UEGlobal.GetString("TASK_TAB" + (i + 1).ToString());
		}
		this.mChildDlgs = new DlgPanel[3];
		this._gridViewTab.Init(tabNames, new DlgGridViewBase.DelegateCellEvent(this.OnSelectTab));
		// Starts on tab 0, the FeederTask tab.
		this._gridViewTab.UpdateView(0);
	}

	private void OnSelectTab(DlgGridCell item, int index)
	{
		if (this.mChildDlgs == null)
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			if (i != index && this.mChildDlgs[i] != null)
			{
				this.mChildDlgs[i].Close();
			}
		}
		if (index == 0)
		{
			// Opening the feeder tab also clears its new-item red point.
			if (UEGlobal.GetRedPointMan() != null)
			{
				UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.FeederTask, false);
			}
			this.mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgFeederTask>(false);
		}
		else
		{
			if (index == 1)
			{
				this.mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgDailyTask>(false);
				return;
			}
			if (index == 2)
			{
				this.mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgWeeklyTask>(false);
			}
		}
	}

	public void ClickTab(DlgTaskMain.TaskTab tabIndex)
	{
		// The enum value is used directly as the cell index, so the TaskTab order must match the
		// tab order.
		this._gridViewTab.SelectCell((int)tabIndex, true);
	}

	public override void Close()
	{
		base.Close();
		for (int i = 0; i < 3; i++)
		{
			if (this.mChildDlgs[i] != null)
			{
				this.mChildDlgs[i].Close();
			}
		}
	}

	private void HelpBtnHandler()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgTaskHelp>(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		this.mChildDlgs = null;
	}
}
