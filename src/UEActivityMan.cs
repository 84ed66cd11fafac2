/*
 * Holds one UEActivity per activity table row and answers questions that span all of them.
 * GetTraceID and GetTraceIDFromAll choose which in-progress task to track, and OpenLinkDialog
 * opens the panel for the activity that lists a task. GetNewOpen, SetNewActivityRedPoint and
 * IsAllNewFalse manage the per-activity new flags, which UEActivity.CheckShowRedPointNew clears
 * one at a time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UEActivityMan.
/// activity manager , save all of the light task data 
/// </summary>
public class UEActivityMan
{
	// Indexes of the activities that code looks up by name (the league's is the one its red point reads).
	public enum PredefinedActivityType
	{
		PAT_LEAGUE = 9,
	}

	/// <summary>
	/// The order follows the table list; GetActivity and OpenLinkDialog use positions in this list,
	/// not UEActivity.Index.
	/// </summary>
	private List<UEActivity> mActivitys = new List<UEActivity>();
	// use to show the red point
	public Dictionary<int,bool> RedPointActivity = new Dictionary<int, bool>();

	public UEActivityMan()
	{
		RedPointActivity.Clear();
		Init();
	}

	//initialize activity data , create by activity table , 11 params
	public bool Init()
	{
		// Rebuilds the list from scratch and skips null rows, so a second call drops the earlier
		// UEActivity objects; it always returns true.
		mActivitys.Clear();
		List<UIDataActivityInfo> infos =  UIDataUtil.GetLstActivityInfo();
		UIDataActivityInfo info;
		for (int i = 0; i < infos.Count; i++)// 1.make the activity
		{
			info = infos[i];
			if (info != null)
			{
				var activity = new UEActivity(info);
				mActivitys.Add(activity);
			}
		}
		return true;
	}

	public List<UEActivity> GetActivitys()
	{
		return mActivitys;
	}

	/// <summary>
	/// Returns null for any position outside the list.
	/// </summary>
	public UEActivity GetActivity(int index)
	{
		if (mActivitys != null && index >= 0 && index < mActivitys.Count)
		{
			return mActivitys[index];
		}
		return null;
	}

	//找到同挂载任务的未完成的任务
	public uint GetTraceID(uint taskID = 0)
	{
		UEHostTask htm = UEGlobal.GetHostTaskMan();
		UETaskMan tm = UEGlobal.GetTaskMan();
		if (htm == null || tm == null)
		{
			return 0;
		}

		#region taskID = 0  get the most imporatied task
		// With no task given, the pick is made across all activities by priority.
		if (taskID == 0)
		{
			return GetTraceIDFromAll();
		}
		#endregion

		#region taskID > 0
		UEActivity myActivity = null;
		int index = 0;
		// Finds the activity and slot that list taskID. The break leaves only the innermost loop,
		// so a later match overrides an earlier one.
		for (int i = 0; i < mActivitys.Count; i++)
		{
			// i is the activity , j is the children of the children
			for (int j = 0; j < UEActivity.TOTAL_TASK_COUNT; j++)
			{
				List<uint> items = mActivitys[i].ArrRelateTasks[j];
				for (int t = 0; t < items.Count; t++)
				{
					if (taskID == items[t])
					{
						myActivity = mActivitys[i];
						index = j;
						break;
					}
				}
			}
		}
		#endregion

		#region myactivity is not null
		// Tries another in-progress, incomplete, showable task from the same slot first. Next
		// comes any such task from any slot of the activity, taskID included, and then the global
		// pick. A taskID listed in no activity gives 0.
		if (myActivity != null)
		{
			List<uint> items = myActivity.ArrRelateTasks[index];
			for (int i = 0; i < items.Count; i++)
			{
				UETaskDef.UETask t = tm.GetTaskTempByID(items[i]);
				if( items[i] != taskID 
					&& htm.GetActiveTaskByID(items[i]) != null
					&& !htm.IsTaskComplete(items[i], 1) 
					&& t.canBeShown)
				{
					return items[i];
				}
			}

			for (int i = 0; i < UEActivity.TOTAL_TASK_COUNT; i++)
			{
				List<uint> item = myActivity.ArrRelateTasks[i]; 
				for (int j = 0; j < item.Count; j++)
				{
					UETaskDef.UETask t = tm.GetTaskTempByID(item[j]);
					if (htm.GetActiveTaskByID(item[j]) != null
						&& !htm.IsTaskComplete(item[j], 1)
						&& t.canBeShown)
					{
						return item[j];
					}					
				}
			}

			return GetTraceIDFromAll();
		}
		#endregion

		return 0;
	}

	private uint GetTraceIDFromAll()
	{
		UEHostTask htm = UEGlobal.GetHostTaskMan();

		if (htm == null)
		{
			return 0;
		}

		UETaskMan tm = UEGlobal.GetTaskMan();
		if (tm == null)
		{
			return 0;
		}

		// Collects every in-progress task that is neither complete nor has an award ready, tagged
		// with its activity's priority. After sorting, the first whose template exists and can be
		// shown wins; a priority-5 task is tried before a priority-3 one.
		List<PriotyTask> priotyList = new List<PriotyTask>();

		for (int i = 0; i < mActivitys.Count; i++)
		{
			for (int j = 0; j < UEActivity.TOTAL_TASK_COUNT; j++)
			{
				List<uint> item = mActivitys[i].ArrRelateTasks[j];
				for (int t = 0; t < item.Count; t++)
				{
					PriotyTask pt = new PriotyTask();
					if (htm.GetActiveTaskByID(item[t]) != null 
						&& !htm.IsTaskComplete(item[t], 1) 
						&& !htm.CanGetTaskAward(item[t]))
					{
						pt.id = item[t];
						pt.priority = mActivitys[i].GetPriority();
						priotyList.Add(pt);
					}
				}
			}
		}

		priotyList.Sort(SortByPriority);

		for (int i = 0; i < priotyList.Count; i++)
		{
			UETaskDef.UETask t = tm.GetTaskTempByID(priotyList[i].id);
			if (t != null && t.canBeShown)
			{
				return priotyList[i].id;
			}
		}
		return 0;
	}

	/// <summary>
	/// Higher priority sorts first; the comparer never returns 0, so equal priorities keep no set
	/// order.
	/// </summary>
	public int SortByPriority(PriotyTask item1, PriotyTask item2)
	{
		return item1.priority > item2.priority ? -1 : 1;
	}

	/// <summary>
	/// Finds an activity listing taskID and opens the dialog for its open type: 0 bounty, 1
	/// activity info, 2 time-limited, 3 league. The info and time-limited dialogs also receive the
	/// activity. A task in no activity, or a negative open type, opens nothing.
	/// </summary>
	public void OpenLinkDialog(int taskID)
	{
		int index = -1;
		if (mActivitys == null)
		{
			return;
		}
		for (int i = 0; i < mActivitys.Count; i++)
		{
			var item = mActivitys[i];
			for (int j = 0; j < item.ArrRelateTasks.Length; j++)
			{
				List<uint> list = item.ArrRelateTasks[j];
				for (int t = 0; t < list.Count; t++)
				{
					if (list[t] == taskID)
					{
						index = i;
						break;
					}
				}

				if (index >= 0)
				{
					break;
				}
			}

			if (index > 0)
			{
				break;
			}
		}

		if (index < 0 || index >= mActivitys.Count)
		{
			return;
		}

		if (mActivitys[index].GetOpenType() < 0)
		{
			return;
		}

		if (UEGlobal.GetActivityMan() == null)
		{
			return;
		}

		switch (mActivitys[index].GetOpenType())
		{
			case 0:
				DlgPanel dlg = UEGlobal.GetUIMan().OpenDialog<DlgBountyTask>(false);
				break;
			case 1:
				DlgActivityInfo infoDlg = UEGlobal.GetUIMan().OpenDialog<DlgActivityInfo>(false);
				if (infoDlg != null)
				{
					infoDlg.SetCurTaskData(UEGlobal.GetActivityMan().GetActivity(index));
				}
				break;
			case 2:
				DlgActivityTimeLimit infoDlgTimeLimit = UEGlobal.GetUIMan().OpenDialog<DlgActivityTimeLimit>(false);
				if (infoDlgTimeLimit != null)
				{
					infoDlgTimeLimit.SetCurTaskData(UEGlobal.GetActivityMan().GetActivity(index));
				}
				break;
			// 社团任务
			case 3:
				DlgLeagueMain leagueDlg = UEGlobal.GetUIMan().OpenDialog<DlgLeagueMain>(false);
				break;
		}
	}
	/// <summary>
	/// Marks the list positions of rows whose level lies in (oldLv, newLv]. Going from 10 to 12
	/// marks rows of level 11 and 12 but not 10.
	/// </summary>
	public Dictionary<int,bool> GetNewOpen(int oldLv, int newLv)
	{
		Dictionary<int,bool> dict = new Dictionary<int, bool>();
		List<UIDataActivityInfo> infos =  UIDataUtil.GetLstActivityInfo();
		for(int i = 0; i < infos.Count - 1; i++)
		{
			if (infos[i].level > oldLv && infos[i].level <= newLv)
			{
				dict[i] = true;
			}
		}
		return dict;
	}

	/// <summary>
	/// The old dictionary is cleared before the reference is replaced. The caller's dictionary is
	/// then shared, and CheckShowRedPointNew later changes it.
	/// </summary>
	public void SetNewActivityRedPoint(Dictionary<int, bool> dict)
	{
		RedPointActivity.Clear();
		RedPointActivity = dict;
	}

	/// <summary>
	/// An empty dictionary counts as all false; a null one gives false.
	/// </summary>
	public bool IsAllNewFalse()
	{
		if (RedPointActivity == null) return false;
		var e = RedPointActivity.GetEnumerator();
		while (e.MoveNext())
		{
			if (e.Current.Value) return false;
		}
		return true;
	}
}
