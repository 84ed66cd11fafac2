/*
 * Shows one adventure entry in a folding list for a given star rank: Normal reads the simple_*
 * fields and task, Gold reads the hard_* ones. Init stores the data, rank and claim callback,
 * starts a refresh counter and calls RefreshData. RefreshData first clears all visuals through
 * ResetContent, then redraws the title, reward texts, frames, stars and claim button from host
 * task state. While the cell is expanded, Tick rebuilds the sub-target list about every half
 * second, and OnExtend does so on expanding. GetAward hands the rank's task ID to the owner's
 * callback.
 */
using System;
using UnityEngine;

public class DlgAdventureCell : DlgFoldingScrollCell
{

	/// <summary>
	/// Period of the refresh counter in milliseconds; Tick refreshes once the counter passes a
	/// quarter of it, 2000 / 4 = 500 ms.
	/// </summary>
	public const uint FRESH_DELTA_TIME = 2000;
	// 各个标题
	public UILabel	_titlelabelGray;
	public UILabel	_titlelabelWhite;
	public UILabel	_titlelabelGold;
	
	// 奖励
	public UILabel[]	_awardDes;
	public UILabel _awardFp;
	public UITexture		_bgSprite; // 小头像，会换的图。
	public DlgGridView		_starView;
    public DlgButton        _getAwardBtn;

	// 子成就内容
	public DlgScrollView _subTargetScrollView;
	
	// 角标
	public GameObject	_upgradeNoticeObj;
	public GameObject	_unfinishedObj;
	public GameObject	_finishedObj;
	public GameObject _grayFrame;
	public GameObject _whiteFrame;
	public GameObject _goldFrame;
	public GameObject _finishedLabel;
	public GameObject _starEffectNode;
	// 花瓣UI特效路径
	public string _whiteCellFinishEffectPath;
	public string _goldCellFinishEffectPath;

	// 通用star
	public string _normalStar;
	public string _goldStar;
	public string _grayStar;

	// 灰色的奖励颜色
	public Color _unfinishedPrizeClr;
	// 完成过后的奖励颜色
	public Color _finishedPrizeClr;
	
	/// <summary>
	/// _starRank selects which task and which award fields the cell uses; in RefreshData and
	/// RefreshTargetView, ranks other than Normal and Gold leave the task ID at 0.
	/// </summary>
	private UIDataAdventure _data;
	private Action<uint> _upgradeCallBack;
	private DlgAdventureLevel.AdventureStarRank _starRank;
	/// <summary>
	/// Set by RefreshData from task completion and read by OnCreateStar, so the stars are built
	/// after this flag is set.
	/// </summary>
	private bool _alreadyHaveAward;
	private UECounter mCntFreshInfo;
	/// <summary>
	/// A new counter is created on every call, so re-initialising a reused cell restarts its
	/// refresh timing.
	/// </summary>
	public void Init(int index, UIDataAdventure data,  Action<uint> upgradeCallBack, DlgAdventureLevel.AdventureStarRank starRank)
	{
		_data = data;
		_starRank = starRank;
		_upgradeCallBack = upgradeCallBack;
		Index = index;
		
		mCntFreshInfo = new UECounter();
		mCntFreshInfo.period = FRESH_DELTA_TIME;
		mCntFreshInfo.Reset(false);
		
		RefreshData();
	}
	/// <summary>
	/// Redraws whenever the cell is re-enabled; before Init this does nothing because _data is
	/// still null.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		RefreshData();
	}
	public override void OnExtend(bool isExtend)
	{
		base.OnExtend(isExtend);
		if (isExtend)
		{
			RefreshTargetView();
		}
	}
	/// <summary>
	/// Sizes the sub-target list to the task's target count; OnCreateSubTarget fills the cells.
	/// </summary>
	private void RefreshTargetView()
	{
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		if (taskMan == null)
		{
			return;
		}
		uint taskID = 0;
		switch (_starRank)
		{
		case DlgAdventureLevel.AdventureStarRank.Normal:
			taskID = (uint)_data.simple_id;
			break;
		case DlgAdventureLevel.AdventureStarRank.Gold:
			taskID = (uint)_data.hard_id;
			break;
		}
		UETaskDef.UETask tempData = taskMan.GetTaskTempByID(taskID);
		if (tempData != null && _subTargetScrollView != null)
		{
			_subTargetScrollView.Init(tempData.taskTargets.Count, OnCreateSubTarget);
			_subTargetScrollView.UpdateView(-1);
		}
	}
	/// <summary>
	/// Counts only while the cell is expanded. Frame time is cut to whole milliseconds: at 60 fps
	/// each frame adds 16, so the 32nd frame passes 500 and triggers a refresh.
	/// </summary>
	protected override void Tick()
	{
		base.Tick();
		if(!IsFolding && mCntFreshInfo != null)
		{
			int delatetimeMSec = (int)(Time.deltaTime*1000);
			mCntFreshInfo.IncCounter((uint)delatetimeMSec);
			if( mCntFreshInfo.counter > (FRESH_DELTA_TIME / 4) )
			{
				//刷新子任务
				RefreshTargetView();
				mCntFreshInfo.Reset(false);
			}
		}
	}
	public void RefreshData()
	{
		if(_data == null)
		{
			return;
		}
		// Everything is cleared first, so when a manager is missing the cell stays blank, with the
		// background alpha at 0.
		ResetContent();

		if(_getAwardBtn != null) _getAwardBtn.SetOnClickCallback(GetAward);
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		if (taskMan != null && hostTask != null)
		{
			// 背景图，头像
			_bgSprite.mainTexture = UIUtility.LoadDungeonSprite(_data.bg_name);
			_bgSprite.alpha = 1f;

			uint tempTaskId = 0;

			switch (_starRank)
			{
			case DlgAdventureLevel.AdventureStarRank.Normal:
				tempTaskId = (uint)_data.simple_id;
				if (!string.IsNullOrEmpty(_data.simple_award_des1)&&_awardDes != null && _awardDes .Length > 0)
				{
					_awardDes[0].text = _data.simple_award_des1;
				}
				if (!string.IsNullOrEmpty(_data.simple_award_des2) && _awardDes != null && _awardDes.Length > 1)
				{
					_awardDes[1].text = _data.simple_award_des2;
				}
				if (!string.IsNullOrEmpty(_data.simple_award_des3) && _awardDes != null && _awardDes.Length > 2)
				{
					_awardDes[2].text = _data.simple_award_des3;
				}
				if (_awardFp != null)
				{
					_awardFp.text = _data.simple_award_fp.ToString();
				}
				break;
			case DlgAdventureLevel.AdventureStarRank.Gold:
				tempTaskId = (uint)_data.hard_id;
				if (!string.IsNullOrEmpty(_data.hard_award_des1) && _awardDes != null && _awardDes.Length > 0)
				{
					_awardDes[0].text = _data.hard_award_des1;
				}
				if (!string.IsNullOrEmpty(_data.hard_award_des2) && _awardDes != null && _awardDes.Length > 1)
				{
					_awardDes[1].text = _data.hard_award_des2;
				}
				if (!string.IsNullOrEmpty(_data.hard_award_des3) && _awardDes != null && _awardDes.Length > 2)
				{
					_awardDes[2].text = _data.hard_award_des3;
				}
				if (_awardFp != null)
				{
					_awardFp.text = _data.hard_award_fp.ToString();
				}
				break;
			}

			// Completion of the rank's task drives the frame, the reward colours, the background
			// graying and the stars below.
			_alreadyHaveAward = hostTask.IsTaskComplete(tempTaskId, 1);

			if (_alreadyHaveAward)
			{
				if(_finishedObj != null) _finishedObj.SetActive(true);
				switch (_starRank)
				{
				case DlgAdventureLevel.AdventureStarRank.Normal:
					if (_whiteFrame != null)
					{
						_whiteFrame.SetActive(true);
					}
					break;
				case DlgAdventureLevel.AdventureStarRank.Gold:
					if (_goldFrame != null)
					{
						_goldFrame.SetActive(true);
					}
					break;
				}
				if (_awardDes != null)
				{
					for (int i = 0; i < _awardDes.Length; ++i)
					{
						_awardDes[i].color = _finishedPrizeClr;
					}
				}
				if (_bgSprite != null)
				{
					_bgSprite.SetGray(false);
				}
				if (_finishedLabel != null)
				{
					_finishedLabel.SetActive(true);
				}
			}
			else
			{
				if(_unfinishedObj != null) _unfinishedObj.SetActive(true);
				if (_awardDes != null)
				{
					for (int i = 0; i < _awardDes.Length; ++i)
					{
						_awardDes[i].color = _unfinishedPrizeClr;
					}
				}
				if (_bgSprite != null)
				{
					_bgSprite.SetGray(true);
				}
				// 灰色框框
				if (_grayFrame != null)
				{
					_grayFrame.SetActive(true);
				}
			}

			UETaskDef.UETask tempTask = taskMan.GetTaskTempByID(tempTaskId);
			UETaskDef.ActiveTask tempActiveTask = hostTask.GetActiveTaskByID(tempTaskId);
			if (tempTask != null)
			{
				if (_titlelabelGray != null) _titlelabelGray.text = _data.name;
				if (_titlelabelWhite != null) _titlelabelWhite.text = _data.name;
				if (_titlelabelGold != null) _titlelabelGold.text = _data.name;  
				// The sub-target list is filled here only while the cell is folded; OnExtend and
				// Tick handle the expanded case.
				if (_subTargetScrollView != null && IsFolding) 
				{
					_subTargetScrollView.Init(tempTask.taskTargets.Count, OnCreateSubTarget);
					_subTargetScrollView.UpdateView(-1);
				}
			}

			// 是否可领取奖励
            bool canGetAward = hostTask.CanGetTaskAward(tempTaskId);

			// A claimable task shows the claim button, an incomplete task that is not claimable
			// shows the upgrade notice, and a completed task that is not claimable shows neither.
			if (canGetAward)
			{
				if(_getAwardBtn!= null) 
					_getAwardBtn.Show();
			}
            else if (!_alreadyHaveAward && _upgradeNoticeObj != null)
            {
                _upgradeNoticeObj.SetActive(true);
            }
			// 星级,
			if (_starView != null)
			{
				// The star count is the cell index plus one: index 0 shows one star, index 2 shows
				// three.
				_starView.Init(Index + 1, OnCreateStar);
                _starView.UpdateView(-1);
			}
		}
	}

	public void PlayFinishTween(uint taskID)
	{
		if (_data == null)
		{
			return;
		}
		// Any taskID other than simple_id, including an unrelated one, plays the gold effect.
		bool isNormal = (_data.simple_id == (int)taskID);
		if (isNormal)
		{
			UEGlobal.AddUIEffect(_whiteCellFinishEffectPath, _starEffectNode.transform);
		}
		else
		{
			UEGlobal.AddUIEffect(_goldCellFinishEffectPath, _starEffectNode.transform);
		}
	}
	
	/// <summary>
	/// Passes the task ID for the cell's rank: Gold uses hard_id and every other rank uses
	/// simple_id.
	/// </summary>
	private void GetAward()
	{
		if (_upgradeCallBack != null)
		{
			_upgradeCallBack.Invoke((uint)(_starRank == DlgAdventureLevel.AdventureStarRank.Normal ? _data.simple_id : _data.hard_id));
		}
	}
	
	private void OnCreateSubTarget(DlgGridCell cell, int index)
	{
		if (_data == null)
		{
			return;
		}
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		if (taskMan == null)
		{
			return;
		}
		UETaskDef.UETask tempData = taskMan.GetTaskTempByID((uint)(_starRank == DlgAdventureLevel.AdventureStarRank.Normal ? _data.simple_id : _data.hard_id));
		if (tempData == null)
		{
			return;
		}
		// Indices beyond the template's target count are ignored.
		if (index >= tempData.taskTargets.Count)
		{
			return;
		}

		DlgAdventureTargetCell subcell = cell.GetComponent<DlgAdventureTargetCell>();
		if (subcell != null)
		{
			subcell.Init(index, tempData.taskId);
		}
	}

	private void OnCreateStar(DlgGridCell cell, int index)
	{
		if (cell != null)
		{
			UISprite starSprite = cell.GetComponentInChildren<UISprite>();
			if (starSprite != null)
			{
				// An incomplete task shows gray stars whatever its rank; a completed one uses the
				// rank's own star.
				if (!_alreadyHaveAward)
				{
					starSprite.spriteName = _grayStar;
				}
				else if (_starRank == DlgAdventureLevel.AdventureStarRank.Normal)
				{
					starSprite.spriteName = _normalStar;
				}
				else if (_starRank == DlgAdventureLevel.AdventureStarRank.Gold)
				{
					starSprite.spriteName = _goldStar;
				}
			}
		}
	}
	
	/// <summary>
	/// Hides or empties every element that depends on rank or state, because RefreshData only turns
	/// on the pieces that apply and would otherwise leave earlier ones visible.
	/// </summary>
	private void ResetContent()
	{
		if (_upgradeNoticeObj != null)
		{
			_upgradeNoticeObj.SetActive(false);
		}
		if (_titlelabelGray != null)
		{
			_titlelabelGray.text = string.Empty;
		}
		if (_titlelabelWhite != null)
		{
			_titlelabelWhite.text = string.Empty;
		}
		if (_titlelabelGold != null)
		{
			_titlelabelGold.text = string.Empty;
		}
		if (_awardDes != null && _awardDes.Length > 0)
		{
			for (int i = 0; i < _awardDes.Length; ++i)
			{
				_awardDes[i].text = string.Empty;
			}
		}
		if (_bgSprite != null)
		{
			_bgSprite.alpha = 0f;
		}
		// 重置三个花瓣底图
		if (_grayFrame != null)
		{
			_grayFrame.SetActive(false);
		}
		if (_whiteFrame != null)
		{
			_whiteFrame.SetActive(false);
		}
		if (_goldFrame != null)
		{
			_goldFrame.SetActive(false);
		}
		if (_finishedObj != null)
		{
			_finishedObj.SetActive(false);
		}
		if (_unfinishedObj != null)
		{
			_unfinishedObj.SetActive(false);
		}
		if (_finishedLabel != null)
		{
			_finishedLabel.SetActive(false);
		}
        if (_getAwardBtn != null)
        {
            _getAwardBtn.Hide();
        }
		_alreadyHaveAward = false;
	}
	/// <summary>
	/// Clears the callback so the destroyed cell no longer holds a reference to its owner.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		_upgradeCallBack = null;
	}
}
