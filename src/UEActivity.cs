/*
 * Wraps one activity table row. The constructor copies the row's ten icon paths, ten error tips
 * and nine prizes into lists, and parses the main-task column and ten related-task ID columns into
 * ArrRelateTasks. The getters return row fields, or an empty or zero value when no row is held.
 * The slot lookups ask the global host task manager about each ID in a slot, and GetNowUseID tries
 * them in a fixed order to pick the ID shown for that slot.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Pairs a task ID with the priority of the activity that lists it, so UEActivityMan can sort
/// candidate tasks.
/// </summary>
public class PriotyTask
{
	public uint id;
	public uint priority;
}

public class UEActivity
{
	public int Index;
	private List<string> mPathList;
	private List<uint> mPrizes;
	private List<string> mErrorTips;
	private UIDataActivityInfo mData;

	/// <summary>
	/// Slot 0 holds the main task IDs and slots 1 to 10 the related task IDs, each list kept in
	/// table order.
	/// </summary>
	public List<uint>[] ArrRelateTasks = new List<uint>[11];

	/// <summary>
	/// the tast's index for bounty task
	/// </summary>
	public const int BOUNTY_TASK_ACTIVITY_INDEX = 0;

	public const int MAIN_TASK_INDEX = 0;
	public const int RELATE_TASK_MAX_COUNT = 10;
	public const int TOTAL_TASK_COUNT = 11;

	public const int LEAGUE_ACTIVITY_INDEX = 9;
	public const int EMERGENCY_ACTIVITY_INDEX = 6;

	//相关任务列表
	private List<uint> mRelateChildTasks = new List<uint>();


	public UEActivity(UIDataActivityInfo data)
	{
		mData = data;
		// Index is the row's id, not its position in the manager's list; IsBountyTaskActivity and
		// CheckShowRedPointNew key on it.
		Index = data.id;
		mPathList = new List<string>();
		mPathList.Add(data.path1);
		mPathList.Add(data.path2);
		mPathList.Add(data.path3);
		mPathList.Add(data.path4);
		mPathList.Add(data.path5);
		mPathList.Add(data.path6);
		mPathList.Add(data.path7);
		mPathList.Add(data.path8);
		mPathList.Add(data.path9);
		mPathList.Add(data.path10);

		mErrorTips = new List<string>();
		mErrorTips.Add(data.tips1);
		mErrorTips.Add(data.tips2);
		mErrorTips.Add(data.tips3);
		mErrorTips.Add(data.tips4);
		mErrorTips.Add(data.tips5);
		mErrorTips.Add(data.tips6);
		mErrorTips.Add(data.tips7);
		mErrorTips.Add(data.tips8);
		mErrorTips.Add(data.tips9);
		mErrorTips.Add(data.tips10);

		// Only nine prizes are stored, so GetTaskPrize accepts indexes 0 to 8, while icons and
		// tips accept 0 to 9.
		mPrizes = new List<uint>();
		mPrizes.Add(data.prize1);
		mPrizes.Add(data.prize2);
		mPrizes.Add(data.prize3);
		mPrizes.Add(data.prize4);
		mPrizes.Add(data.prize5);
		mPrizes.Add(data.prize6);
		mPrizes.Add(data.prize7);
		mPrizes.Add(data.prize8);
		mPrizes.Add(data.prize9);

		string dataStr = string.Empty;
		// Every piece of a column that parses as uint is kept: "101,102,,x" gives [101, 102]. An
		// empty column gives an empty list, because its single empty piece fails to parse.
		for (int i = 0; i < TOTAL_TASK_COUNT; i++)
		{
			switch (i)
			{
				case 0:
					dataStr = data.mainTaskID;
					break;
				case 1:
					dataStr = data.relateTaskID1;
					break;
				case 2:
					dataStr = data.relateTaskID2;
					break;
				case 3:
					dataStr = data.relateTaskID3;
					break;
				case 4:
					dataStr = data.relateTaskID4;
					break;
				case 5:
					dataStr = data.relateTaskID5;
					break;
				case 6:
					dataStr = data.relateTaskID6;
					break;
				case 7:
					dataStr = data.relateTaskID7;
					break;
				case 8:
					dataStr = data.relateTaskID8;
					break;
				case 9:
					dataStr = data.relateTaskID9;
					break;
				case 10:
					dataStr = data.relateTaskID10;
					break;
				default:
					break;
			}

			string[] strIDs = dataStr.Split(',');
			if (strIDs == null) continue;
			ArrRelateTasks[i] = new List<uint>();
			for (int j = 0; j < strIDs.Length; j++)
			{
				uint id = 0;
				if (uint.TryParse(strIDs[j], out id))
				{
					ArrRelateTasks[i].Add(id);
				}
			}
		}
	}

	/// <summary>
	/// Each getter below returns the row field, or an empty string, 0, or -1 for GetOpenType when
	/// no row is held.
	/// </summary>
	public string GetActivityName()
	{
		if (mData != null)
			return mData.name;
		return string.Empty;
	}

	public int GetOpenLevel()
	{
		if (mData != null)
			return mData.level;
		return 0;
	}

	public string GetMainTaskDes()
	{
		if (mData != null)
			return mData.mainTaskDes;
		return string.Empty;
	}

	public string GetMainTaskDes1()
	{
		if (mData != null)
			return mData.mainTaskDes1;
		return string.Empty;
	}
	
	public uint GetDungeonSingleLevel()
	{
		if (mData != null)
			return mData.dungeonSingleLevel;
		return 0;
	}

	public uint GetDungeonTeamLevel()
	{
		if (mData != null)
			return mData.dungeonTeamLevel;
		return 0;
	}

	public uint GetSingleDungeonID()
	{
		if (mData != null)
			return mData.dungeonSingleID;
		return 0;
	}

	public uint GetTeamDungeonID()
	{
		if (mData != null)
			return mData.dungeonTeamID;
		return 0;
	}  

	public uint GetPriority()
	{
		if (mData != null)
			return mData.priority;
		return 0;
	}

	/// <summary>
	/// There is no range check here: an index outside the list throws from the List indexer.
	/// </summary>
	public string GetTaskIcon(int taskIndex)
	{
		return mPathList[taskIndex];
	}

	public string GetErrorTip(int taskIndex)
	{
		return mErrorTips[taskIndex];
	}

	public uint GetTaskPrize(int taskIndex)
	{
		return mPrizes[taskIndex];
	}

	/// <summary>
	/// activityIndex selects a slot of ArrRelateTasks, and the method returns true as soon as any
	/// ID in it is complete. A slot index outside 0 to 10 throws inside the try, is logged, and
	/// gives false.
	/// </summary>
	public bool IsTaskComplete(int activityIndex)
	{
		UEHostTask tm = UEGlobal.GetHostTaskMan();

		if (tm != null)
		{
			try
			{
				List<uint> taskIds = ArrRelateTasks[activityIndex];
				for (int j = 0; j < taskIds.Count; j++)
				{
					if (tm.IsTaskComplete(taskIds[j], 1))
						return true;
					
				}
	
			}
			catch (System.Exception e)
			{
				BelraVex.UELogMan.LogError("IsTaskComplete error:" + e.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
			}
		}
		return false;
	}


	/// <summary>
	/// Collects the shown ID of related slots 1 to 10 and skips slots that resolve to 0. The same
	/// list instance is cleared and refilled on every call, so a kept result changes on the next
	/// call.
	/// </summary>
	public List<uint> GetRelateChildTasks()
	{
		mRelateChildTasks.Clear();
		//主任务从0开始,发生变化时 需要修改此处代码
		for (int i = 1; i < TOTAL_TASK_COUNT; i++)
		{
			uint id = GetNowUseID(i);
			if (id > 0)
			{
				mRelateChildTasks.Add(id);
			}
		}
		return mRelateChildTasks;
	}

	/// <summary>
	/// The first match wins, in this order: a task in progress, then one receivable manually, then
	/// the last completed one, then the first ID in table order. For slot [201, 202] with 201
	/// complete and 202 receivable, it returns 202.
	/// </summary>
	public uint GetNowUseID(int index)
	{
		//在接取任务列表里面看看有没有正在进行的任务，如果有就返回有效的任务
		uint retID = GetActiveTaskID(index);
		if (retID > 0)
		{
			return retID;
		}

		UEHostTask tm = UEGlobal.GetHostTaskMan();
		if (tm == null)
		{
			return 0;
		}

		retID = GetReceiveMannuallyTaskID(index);
		if (retID > 0)
		{
			return retID;
		}

		retID = GetLastFinishedTaskID(index);
		if (retID > 0)
		{
			return retID;
		}

		//这儿直接拿第一个ID  按照他存表的顺序
		if (ArrRelateTasks[index].Count > 0)
		{
			retID = ArrRelateTasks[index][0];
		}
		return retID;
	}

	public uint GetReceiveMannuallyTaskID(int index)
	{
		UEHostTask tm = UEGlobal.GetHostTaskMan();
		if (tm == null)
		{
			return 0;
		}

		// The accepted range, 0 to RELATE_TASK_MAX_COUNT inclusive, covers all 11 slots.
		if (index < 0 || index > RELATE_TASK_MAX_COUNT)
		{
			return 0;	
		}
		
		//查找接取任务列表
		for (int i = 0; i < ArrRelateTasks[index].Count; i++)
		{
			uint id = ArrRelateTasks[index][i];
			if (tm.CheckCanReceiveTaskMannually(id, false))
			{
				return id;
			}
		}
		return 0;
		
	}

	public uint GetActiveTaskID(int index)
	{
		UEHostTask tm = UEGlobal.GetHostTaskMan();
		if (tm == null)
		{
			return 0;
		}

		if (index < 0 || index > RELATE_TASK_MAX_COUNT)
		{
			return 0;
		}

		//查找接取任务列表
		for (int i = 0; i < ArrRelateTasks[index].Count; i++)
		{
			uint id = ArrRelateTasks[index][i];
			if (tm.GetActiveTaskByID(id) != null)
			{
				return id;
			}
		}
		return 0;
	}

	//返回最后一个完成的任务
	public uint GetLastFinishedTaskID(int index)
	{
		UEHostTask tm = UEGlobal.GetHostTaskMan();
		if (tm == null)
		{
			return 0;
		}

		if (index < 0 || index > RELATE_TASK_MAX_COUNT)
		{
			return 0;
		}

		// "Last" means the latest position in table order, not the latest completion. For [5, 6,
		// 7] with 5 and 7 complete it returns 7; with none complete it returns 0.
		int lastFinishedTask = 0;
		bool hasCompleted = false;
		for (int i = 0; i < ArrRelateTasks[index].Count; i++)
		{
			uint id = ArrRelateTasks[index][i];
			if (tm.IsTaskComplete(id, 1))
			{
				lastFinishedTask = i;
				hasCompleted = true;
			}
		}

		if (hasCompleted)
		{
			return ArrRelateTasks[index][lastFinishedTask];
		}
		return 0;
	}

	public List<uint> GetMainList()
	{
		return ArrRelateTasks[0];
	}

	/// <summary>
	/// Counts related slots 1 to 10 that hold a real ID; a slot that is empty or holds only 0
	/// counts as unused. With six filled slots the result is 10 - 4 = 6.
	/// </summary>
	public int GetRelatedCowNum()
	{
		int nullCount = 0;
		for (int i = 0; i < RELATE_TASK_MAX_COUNT; i++)
		{
			int index = i + 1;
			if (ArrRelateTasks[index].Count == 0 ||
				(ArrRelateTasks[index].Count == 1 && ArrRelateTasks[index][0] == 0))
			{
				nullCount++;
			}
		}

		return RELATE_TASK_MAX_COUNT - nullCount;
	}

	public int GetOpenType()
	{
		if (mData != null)
		{
			return mData.openType;
		}
		return -1;
	}

	public uint GetWipeOutVipLevel()
	{
		if (mData != null)
		{
			return mData.wipeoutVipLevel;
		}
		return 0;
	}
	public bool IsBountyTaskActivity()
	{
		return Index == BOUNTY_TASK_ACTIVITY_INDEX ;
	}

	/// <summary>
	/// Clears this activity's new flag, then keeps the activity red point shown only while some
	/// other flag is still set. Nothing happens if the dictionary has no entry for Index.
	/// </summary>
	public void CheckShowRedPointNew()
	{
		if (UEGlobal.GetActivityMan() != null
		    && UEGlobal.GetRedPointMan() != null
		    && UEGlobal.GetActivityMan().RedPointActivity.ContainsKey(this.Index))
		{
			UEGlobal.GetActivityMan().RedPointActivity[this.Index] = false;
			UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Activity, !UEGlobal.GetActivityMan().IsAllNewFalse());
		}
	}
}
