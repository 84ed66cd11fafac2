/*
 * Builds and drives the achievement dialog: a folding category list on the left and a detail
 * scroll list on the right. On init, RefreshAllAchievementData rebuilds _data from the achievement
 * UI table and host task state, then fills the overview rows, and only then does
 * RefreshCategoryList bind the category cells. Selecting category cell 0 shows recently finished
 * achievements. Selecting any other cell expands its subcategories, and a subcategory click
 * reaches RefreshDetailedInfo, which lists that subcategory's achievements. mainCategoryID and
 * subCategoryIndex remember which subcategory is shown, so repeated clicks are skipped and update
 * callbacks can rebuild the same page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Adventure Achievement界面
public class DlgAdventureAchieve : DlgPanel
{
	/// <summary>
	/// Position in _data and in the category list that is handled as the overview page instead of a
	/// real category; it is the first entry RefreshAllAchievementData adds.
	/// </summary>
	public const int OVERVIEW_INDEX = 0;
	public enum CategoryType
	{
		MAIN,
		SUB
	}
	
	public DlgFoldingScrollView _categoryScrollView;
	public DlgScrollView _achievementDetailView;

	/// <summary>
	/// One entry per main category, in the order RefreshAllAchievementData adds them; cell indices
	/// of _categoryScrollView map directly onto this list.
	/// </summary>
	private List<InnerData> _data = new List<InnerData>();
	/// <summary>
	/// Rows of the detail pane for the shown subcategory, ordered claimable, then in progress, then
	/// finished; _normalList and _finishedList are scratch lists used to build that order.
	/// </summary>
	private List<AchievementDetailParam> _curAchievementDetail = new List<AchievementDetailParam>();
	
	private List<AchievementDetailParam> _normalList = new List<AchievementDetailParam>();
	private List<AchievementDetailParam> _finishedList = new List<AchievementDetailParam>();

	/// <summary>
	/// Rows for the overview page; _recentAchievementSortList is a scratch list that is filled and
	/// cleared within UpdateOverviewData.
	/// </summary>
	private List<AchievementDetailParam> _recentAchievementDetail = new List<AchievementDetailParam>();
	private List<AchievementDetailParam> _recentAchievementSortList = new List<AchievementDetailParam>();

	/// <summary>
	/// IDs that were claimable at the last full rebuild; AchievementDataUpdateCallBack checks this
	/// list to decide whether an update needs a full rebuild.
	/// </summary>
	private List<uint> _canGetAwardAchievementList = new List<uint>();
	
	/// <summary>
	/// The subcategory now in the detail pane, stored as main category id plus index in its
	/// subCategoryList; -1 means none.
	/// </summary>
	private int mainCategoryID	= -1;
	private int subCategoryIndex = -1;
	
	public enum AchievementCellState
	{
		NORMAL = 0,
		GET_AWARD,
		FINISHED
	}
	
	public class InnerData
	{
		public MainCategory			_mainCategoryData;

		public int                  categoryFinishedAchievementCount = 0;
		public int                  categoryAchievementMaxCount = 0;
	}
	
	/// <summary>
	/// One detail row built by CreateNewParam, holding text, progress and at most two reward slots.
	/// </summary>
	public class AchievementDetailParam
	{
		public uint _achievementID;
		public string _name;
		public string _des;
		public uint _curScore;
		public uint _maxScore;
		/// <summary>
		/// Starts as NORMAL; CreateNewParam sets GET_AWARD when the reward can be claimed, and that
		/// state wins over FINISHED.
		/// </summary>
		public AchievementCellState _needGetAward;
		// award1
		public AwardType _awardType1;
		public long _awardCount1;
		public long _awardID1;
		// award2
		public AwardType _awardType2;
		public long _awardCount2;
		public long _awardID2;
		
		/// <summary>
		/// Fills the first slot whose type is still None and ignores the reward when both slots are
		/// taken, so the order of calls sets the priority.
		/// </summary>
		public void SetAwardValue(AwardType type, long count, long id = 0)
		{
			if (_awardType1 == AwardType.None)
			{
				_awardType1 = type;
				_awardCount1 = count;
				_awardID1 = id;
			}
			else if (_awardType2 == AwardType.None)
			{
				_awardType2 = type;
				_awardCount2 = count;
				_awardID2 = id;
			}
		}
	}

	public class MainCategory
	{
		public int		      id;
		public string             name;
		public string             typeIcon;
		public List<SubCategory>  subCategoryList = new List<SubCategory>();
	}
	
	public class SubCategory
	{
		public int		id;
		public string	name;
		public string	typeIcon;
		public int      curFinishedCount;
		public int      maxCount;
		public List<uint> achievementList = new List<uint>();
	}
	
	/// <summary>
	/// Data must be built before the list, because the list's cell count and its cell callbacks
	/// read _data.
	/// </summary>
	public override void OnInit()
	{
		base.OnInit();
		RefreshAllAchievementData();
		RefreshCategoryList();
	}

    /// <summary>
    /// Returns the cell at OVERVIEW_INDEX, or null when the scroll view is not assigned.
    /// </summary>
    public DlgGridCell GetRecentFinishedCell()
    {
        if(_categoryScrollView!=null)
            return _categoryScrollView.GetCell(0);
        return null;
    }
	
	#region DATA
	// RefreshCategoryList
	private void RefreshCategoryList()
	{
		// Creates one cell per _data entry and routes cell creation and selection to the two
		// callbacks below.
		_categoryScrollView.Init(_data.Count, OnCreateCategoryScrollCell, OnSelectCategoryScrollCell);
		_categoryScrollView.UpdateView(0);
	}

	private void ResetSavedIndex()
	{
		mainCategoryID = -1;
		subCategoryIndex = -1;
	}
	
	/// <summary>
	/// Rebuilds _data from the achievement table. Entries with type 0 are main categories; their
	/// comma-separated included_sub_category IDs are looked up in the same table, and each
	/// subcategory's comma-separated included_achievements become its achievement IDs. Finished and
	/// total counts are tallied per subcategory and per main category, and claimable IDs are
	/// collected. Example: "12,ab,14" tries 12 and 14, skips "ab", and also skips 14 if it is
	/// missing or lists no achievements.
	/// </summary>
	private void RefreshAllAchievementData()
	{
		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		if (hostTask == null || taskMan == null)
		{
			return;
		}

		// Cleared before the table check, so a missing table leaves this list empty while _data
		// keeps its previous contents.
		_canGetAwardAchievementList.Clear();
		
		Dictionary<int, UIDataBase> mainCategoryDic = UEGlobal.GetUIDataMan().GetDataDic(UIDataType.Achievement, 0);
		if (mainCategoryDic == null)
		{
			return;
		}
		_data.Clear();
		
		using (Dictionary<int, UIDataBase>.Enumerator mainCategoryIter = mainCategoryDic.GetEnumerator())
		{
			while (mainCategoryIter.MoveNext())
			{
				UIDataAchievement tempMainCategoryData = mainCategoryIter.Current.Value as UIDataAchievement;
				if (tempMainCategoryData != null && tempMainCategoryData.type == 0)
				{
					MainCategory mainCategory = new MainCategory();
					mainCategory.id           = tempMainCategoryData.id;
					mainCategory.name         = tempMainCategoryData.name;
					mainCategory.typeIcon     = tempMainCategoryData.typeIcon;
					
					InnerData innerdata = new InnerData();
					innerdata._mainCategoryData = mainCategory;
					
					if (string.IsNullOrEmpty(tempMainCategoryData.included_sub_category) == false)
					{
						string[] subArray = tempMainCategoryData.included_sub_category.Split(',');
						if (subArray != null)
						{
							for (int i = 0; i < subArray.Length; i++)
							{
								int subID = -1;
								if (int.TryParse(subArray[i], out subID))
								{
									UIDataBase childCategory = null;
									if (mainCategoryDic.TryGetValue(subID, out childCategory) == true && childCategory != null)
									{
										UIDataAchievement tempSubCategoryData = childCategory as UIDataAchievement;
										if (tempSubCategoryData == null || string.IsNullOrEmpty(tempSubCategoryData.included_achievements))
										{
											continue;
										}
										string[] achArray = tempSubCategoryData.included_achievements.Split(',');
										if (achArray == null)
										{
											continue;
										}
										
										SubCategory subCategory = new SubCategory();
										subCategory.id          = tempSubCategoryData.id;
										subCategory.name        = tempSubCategoryData.name;
										subCategory.typeIcon    = tempSubCategoryData.typeIcon;
										for (int j = 0; j < achArray.Length; j++)
										{
											uint achievementID = 0;
											if (uint.TryParse(achArray[j], out achievementID))
											{
												// The ID is listed even when its task template is
												// missing below, but in that case it adds nothing to
												// the counts.
												subCategory.achievementList.Add(achievementID);
	
												UETaskDef.UETask achievementTempData = taskMan.GetTaskTempByID(achievementID);
												if (achievementTempData == null)
												{
													BelraVex.UELogMan.LogError("task temp error ! id = " + achievementID, BelraVex.LoggerFile.LF_DEFAULT);
													continue;
												}
												if (hostTask.IsTaskComplete(achievementID, 1))
												{
													++innerdata.categoryFinishedAchievementCount;
													++subCategory.curFinishedCount;
												}
												if (hostTask.CanGetTaskAward(achievementID))
												{
													_canGetAwardAchievementList.Add(achievementID);
												}
												// Only IDs that have a template are counted, so
												// maxCount can be smaller than
												// achievementList.Count.
												++subCategory.maxCount;
												++innerdata.categoryAchievementMaxCount;
											}
										}
										
										mainCategory.subCategoryList.Add(subCategory);
									}
								}
							}
						}
					}
					// A main category is added even when none of its subcategories is valid, which
					// keeps one cell per type-0 entry.
					_data.Add(innerdata);
				}
			}
		}

		// 概览界面属于固定刷新，所以放到最后处理，给以上的数据赋值
		UpdateOverviewData();
	}

	/// <summary>
	/// Passes RefreshDetailedInfo as the subcategory callback, so clicks inside an expanded
	/// category arrive there with the category data and the subcategory index.
	/// </summary>
	private void OnCreateCategoryScrollCell(DlgGridCell cell, int index)
	{
		DlgAchievementCell itemCell = cell.GetComponent<DlgAchievementCell>();
		if (itemCell != null)
		{
			itemCell.Init(index, _data[index], RefreshDetailedInfo);
		}
	}

	/// <summary>
	/// Out-of-range indices are ignored. A category with exactly one subcategory opens that
	/// subcategory at once; a category with more waits for a subcategory click.
	/// </summary>
	private void OnSelectCategoryScrollCell(DlgGridCell cell, int index)
	{
		if (index < 0 || index >= _data.Count)
		{
			return;
		}
		if (index == OVERVIEW_INDEX)
		{
			// overview
			RefreshOverview();
		}
		else
		{
			DlgAchievementCell achievementCell = cell as DlgAchievementCell;

			if (achievementCell != null)
			{
				achievementCell.CreateSubCategories();
			}

			MainCategory data = _data[index]._mainCategoryData;

			if(data.subCategoryList.Count == 1)
			{
				RefreshDetailedInfo(_data[index], 0);
			}
		}
	}

	/// <summary>
	/// Clears the saved subcategory so that returning to a category later always rebuilds its
	/// detail pane, then binds the detail view to the overview rows.
	/// </summary>
	private void RefreshOverview()
	{
		ResetSavedIndex();
		if (_recentAchievementDetail != null)
		{
			_achievementDetailView.Init(_recentAchievementDetail.Count, OnCreateRecentAchievementScrollCell);
			_achievementDetailView.UpdateView(-1);
		}
	}

	/// <summary>
	/// Update overview's data by hosttask, call this func after all achievement data update
	/// </summary>
	private void UpdateOverviewData()
	{
		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		if (hostTask == null || taskMan == null)
		{
			return;
		}
		List<UETaskDef.TaskFinishCounterEntry> recentFinishAchievementList = hostTask.GetRecentFinishedAchievement();
		if (recentFinishAchievementList != null)
		{
			_recentAchievementDetail.Clear();
			_recentAchievementSortList.Clear();

			for (int i = 0; i < recentFinishAchievementList.Count; i++)
			{
				uint taskID = 0;
				// The task ID is written through ref; entries whose group does not map to an
				// achievement are dropped.
				if (taskMan.IsGroupIDPointToAchievementTask((int)recentFinishAchievementList[i].groupID, ref taskID) == false)
				{
					continue;
				}
				AchievementDetailParam newdata = CreateNewParam(taskID);
				if (newdata == null)
				{
					continue;
				}
				if (newdata._needGetAward != AchievementCellState.GET_AWARD)
				{
					_recentAchievementSortList.Add(newdata);
				}
			}
	
			for (int i = 0; i < _recentAchievementSortList.Count; i++)
			{
				_recentAchievementDetail.Add(_recentAchievementSortList[i]);
			}
	
			_recentAchievementSortList.Clear();
		}
	}
	
	/// <summary>
	/// Builds one detail row from the task template and the host's progress. It returns null when a
	/// manager or the template is missing, and every caller skips such IDs.
	/// </summary>
	private AchievementDetailParam CreateNewParam(uint achievementID)
	{
		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		if (hostTask == null || taskMan == null)
		{
			return null;
		}
		UETaskDef.UETask tempData = taskMan.GetTaskTempByID(achievementID);
		if (tempData == null)
		{
			return null;
		}

		bool tempIsFinished = hostTask.IsTaskComplete(achievementID, 1);
		AchievementDetailParam data = new AchievementDetailParam();
		data._achievementID = achievementID;
		data._name	= taskMan.GetTaskNameStringByID(tempData.taskName, tempData.taskId);
		data._des 	= taskMan.GetTaskDesStringByID(tempData.taskDesc, tempData.taskId);
		// A finished task shows the full target score, an active one shows its current score, and
		// one that is neither shows 0. Example: target 10 with the task active at 4 shows 4/10;
		// once complete it shows 10/10.
		if (!tempIsFinished)
		{
			UETaskDef.ActiveTask activeTask = hostTask.GetActiveTaskByID(achievementID);
			if ( activeTask != null )
			{
				data._curScore = activeTask.GetCurrentScore();
			}
			else
			{
				data._curScore = 0;
			}
		}
		else
		{
			data._curScore = tempData.targetTotalScore;
		}
		
		data._maxScore=	tempData.targetTotalScore;
		
		// The claimable check runs first, so a finished but unclaimed achievement shows GET_AWARD;
		// otherwise the row stays NORMAL unless it is finished.
		if (hostTask.CanGetTaskAward(data._achievementID))
		{
			data._needGetAward = AchievementCellState.GET_AWARD;
		}
		else if (tempIsFinished)
		{
			data._needGetAward = AchievementCellState.FINISHED;
		}

		// 信用
		uint diamondValue = tempData.GetDiamondAwardPoint();
		if (diamondValue > 0)
		{
			data.SetAwardValue(AwardType.BindCash, diamondValue);
		}
		// 金币
		long goldValue = tempData.GetGoldAwardPoint();
		if (goldValue > 0)
		{
			data.SetAwardValue(AwardType.Money, goldValue);
		}
		// 声望
		uint shengwanValue = tempData.GetAchievementAwardPoint();
		if (shengwanValue > 0)
		{
			data.SetAwardValue(AwardType.AchievementPoint, shengwanValue);
		}
		// 物品
		uint itemCount = 1;
		uint itemID = tempData.GetFirstItemAwardID(UEGlobal.GetHostPlayer().Profession, ref itemCount);
		if (itemID > 0)
		{
			data.SetAwardValue(AwardType.Item, itemCount, itemID);
		}
		return data;
	}

	/// <summary>
	/// 有成就子项完成时更新
	/// </summary>
	private void RefreshDetailedInfo(InnerData innerdata, int index)
	{
		// Skips the rebuild when the same subcategory is clicked again. The saved pair is set
		// before the manager check, so a build that stops there still counts as shown.
		if (IsClickDifferentCell(innerdata._mainCategoryData.id,index) == false)
		{
			return;
		}
		mainCategoryID = innerdata._mainCategoryData.id;
		subCategoryIndex = index;

		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		if (hostTask == null || taskMan == null)
		{
			return;
		}
		_normalList.Clear();
		_finishedList.Clear();
		_curAchievementDetail.Clear();
		_achievementDetailView.Clear();
		
		// index is used without a range check, so it must be a valid position in subCategoryList.
		List<uint> achievementList = innerdata._mainCategoryData.subCategoryList[index].achievementList;

		for (int i = 0; i < achievementList.Count; i++)
		{
			AchievementDetailParam newdata = CreateNewParam(achievementList[i]);
			if (newdata == null)
			{
				continue;
			}
			// Rows are sorted into buckets and then joined as claimable, in progress, finished.
			// Example: A in progress, B claimable and C finished give the order B, A, C.
			switch (newdata._needGetAward)
			{
			    case AchievementCellState.NORMAL:
				    _normalList.Add(newdata);
				    break;
			    case AchievementCellState.GET_AWARD:
				    _curAchievementDetail.Add(newdata);
				    break;
			    case AchievementCellState.FINISHED:
				    _finishedList.Add(newdata);
				    break;
			}
		}

		for (int i = 0; i < _normalList.Count; i++)
		{
			_curAchievementDetail.Add(_normalList[i]);
		}
		
		for (int i = 0; i < _finishedList.Count; i++)
		{
			_curAchievementDetail.Add(_finishedList[i]);
		}
		
		_achievementDetailView.Init(_curAchievementDetail.Count, OnCreateAchievementScrollCell);
		_achievementDetailView.UpdateView(-1);
	}

	private void OnCreateRecentAchievementScrollCell(DlgGridCell cell, int index)
	{
		DlgAchievementContentCell contentCell = cell.GetComponent<DlgAchievementContentCell>();
		if (contentCell != null)
		{
			contentCell.Init(index, _recentAchievementDetail[index], GetAwardCallBack);
		}
	}
	
	private void OnCreateAchievementScrollCell(DlgGridCell cell, int index)
	{
		DlgAchievementContentCell contentCell = cell.GetComponent<DlgAchievementContentCell>();
		if (contentCell != null)
		{
			contentCell.Init(index, _curAchievementDetail[index], GetAwardCallBack);
		}
	}

	/// <summary>
	/// Returns true unless both the main id and the subcategory index match the saved pair.
	/// </summary>
	private bool IsClickDifferentCell(int mainID,int subIndex)
	{
		if( mainCategoryID==mainID && subCategoryIndex == subIndex)
			return false;
		return true;
	}
	
	/// <summary>
	/// 发送对单一成就子项点击领取的协议
	/// </summary>
	/// <param name="achievementID">Achievement I.</param>
	private void GetAwardCallBack(uint achievementID)
	{
		// Only sends the claim request with the achievement ID; no local row or list changes here.
		UEC2SCmd.UEGSC2STaskNotify(1, achievementID);
	}

	/// <summary>
	/// 收到该成就子项刷新的回调时更新
	/// </summary>
	public void AchievementDataUpdateCallBack(uint achievementID)
	{
		if (_data == null)
		{
			return;
		}

		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		if (hostTask == null || taskMan == null)
		{
			return;
		}

		// 如果该成就子项的进度既可以领取奖励
		bool isInCanGetAwardList = false;
		// The cached list catches an achievement that was claimable at the last rebuild but is no
		// longer reported by the live CanGetTaskAward check, for example right after it was
		// claimed.
		if (_canGetAwardAchievementList != null && _canGetAwardAchievementList.Count > 0)
		{
			for (int i = 0; i < _canGetAwardAchievementList.Count; i++)
			{
				if (_canGetAwardAchievementList[i] == achievementID)
				{
					isInCanGetAwardList = true;
					break;
				}
			}
		}
		
		if (isInCanGetAwardList || hostTask.CanGetTaskAward(achievementID))
		{
			// 则先刷新整个数据，即数据总集合，概览小页，左侧所有成就大页小页标签
			RefreshAllAchievementData();
			// Re-runs cell creation on each existing category cell so that it reads the rebuilt
			// _data entry at the same index.
			if (_categoryScrollView != null && _categoryScrollView.GetCellCount() > 0)
			{
				var cellList = _categoryScrollView.GetCellList();
				if (cellList != null)
				{
					for (int i = 0; i < cellList.Count; i++)
					{
						OnCreateCategoryScrollCell(cellList[i], i);
					}
				}
			}
			// 刷新概览界面
			if (_categoryScrollView.CurSelectlIndex == OVERVIEW_INDEX)
			{
				// Only the overview page is redrawn here; a subcategory page is rebuilt by the
				// loop below.
				RefreshOverview();
			}
		}
		
		// 再刷新该成就子项大页的右侧小页信息
		for (int i = 0; i < _curAchievementDetail.Count; i++)
		{
			if (_curAchievementDetail[i]._achievementID == achievementID)
			{
				for (int j = 0; j < _data.Count; j++)
				{
					// Only the main category saved as shown is rebuilt. The saved index is copied
					// first because ResetSavedIndex sets it to -1, and the reset lets
					// RefreshDetailedInfo pass its same-cell check.
					if (mainCategoryID == _data[j]._mainCategoryData.id)
					{
						// ResetSavedIndex在前方，会重置记录值
						int subIndex = subCategoryIndex;
						ResetSavedIndex();
						RefreshDetailedInfo(_data[j], subIndex);
					}
				}
				// Stops scanning rows after the first match, because one rebuild already covers
				// the whole pane.
				break;
			}
		}
	}
	#endregion
	/// <summary>
	/// 跳转至某成就
	/// </summary>
	public void FocusOnTask(uint taskID)
	{
		// Searches categories in list order and focuses the first subcategory that contains
		// taskID. It selects the main cell, then the matching cell in that cell's subcategory
		// grid, and does nothing when no category holds the ID.
		if(_data == null) return;
		for (int i = 0; i < _data.Count; ++i)
		{
			MainCategory mainData = _data[i]._mainCategoryData;
			if (mainData == null) continue;
			for (int j = 0; j < mainData.subCategoryList.Count; ++j)
			{
				SubCategory subData = mainData.subCategoryList[j];
				for (int k = 0; k < subData.achievementList.Count; ++k)
				{
					if (subData.achievementList[k] == taskID)
					{
						_categoryScrollView.SelectCell(i);
						DlgGridCell cell = _categoryScrollView.GetCell(i);
						if (cell != null)
						{
							DlgAchievementCell achievementCell = cell as DlgAchievementCell;
							if (achievementCell != null)
							{
								achievementCell._subCategoryGridView.SelectCell(j);
							}
						}
						return;
					}
				}
			}
		}
	}
	/// <summary>
	/// Drops the lists; AchievementDataUpdateCallBack and FocusOnTask check _data for null and
	/// return early afterwards.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		_data = null;
		_curAchievementDetail = null;
		_normalList = null;
		_finishedList = null;
		_recentAchievementDetail = null;
		_recentAchievementSortList = null;
		_canGetAwardAchievementList = null;
	}
}
