/*
 * Shows one completed-task entry in a grid, filled from the task template for the given ID and
 * styled as an achievement or as a daily entry. Init clears the widgets, fills them, and may start
 * a UI effect that arrives later through EffectLoadedCallBack. Tick then runs a counter, and when
 * it fills, a tween is started with OnRemoveCallBack named in it. The owner gets the task ID back
 * through one callback: true on a button click, false from OnRemoveCallBack.
 */
using System;
using UnityEngine;

public class DlgTaskCompleteCell : DlgGridCell
{
	public UISprite _typeIcon;
	public UILabel _typeDes;
	public UILabel _taskName;
	public DlgButton _button;
	public UILabel _achievementPoint;
	public GameObject _dailyAniRoot;
	public GameObject _achievementAniRoot;
	public GameObject _dailyEffectRoot;
	public GameObject _achievementEffectRoot;
	public string _dailyEffectPath;
	public string _achievementEffectPath;
	private uint _taskID;
	private UETaskDef.UETask _taskTempl;
	/// <summary>
	/// Counts elapsed milliseconds from Tick; created fresh in each Init call.
	/// </summary>
	private UECounter _cnt;
	/// <summary>
	/// Owner's callback, given the task ID and whether the call came from a click (true) or from
	/// removal (false).
	/// </summary>
	private Action<uint, bool> _onClickCallBack;
	/// <summary>
	/// The only UI effect this cell keeps; it is destroyed when replaced or when the cell is
	/// destroyed.
	/// </summary>
	private UIEffect _effect;
	private bool _playedOnShowAni;

	public override bool Show()
	{
		// The opening tween plays only while this flag is unset.
		if (!_playedOnShowAni)
		{
			UEUITools.PlayTween(gameObject, 1, true, false);
		}
		return base.Show();
	}

	public void Init(uint taskID, Action<uint, bool> onClickCallBack)
	{
		// Tick adds whole milliseconds, so a period of 100 * 100 = 10000 gives about ten seconds
		// before the removal tween starts.
		_cnt = new UECounter();
		_cnt.period = 100 * 100;
		_cnt.Reset(false);
		_onClickCallBack = onClickCallBack;
		// Clearing runs before any early return, so a missing task manager or template leaves the
		// cell blank rather than showing an earlier task.
		ResetUI();
		_taskID = taskID;
		if (_button != null)
		{
			_button.SetOnClickCallback(OnClickCallBack);
		}
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		if (taskMan == null)
		{
			return;
		}
		this._taskTempl = taskMan.GetTaskTempByID(this._taskID);
		if (this._taskTempl == null)
		{
			return;
		}
		if (this._taskName != null)
		{
			_taskName.text = taskMan.GetTaskNameStringByID(_taskTempl.taskName, _taskTempl.taskId);
		}
		if (this._taskTempl.IsAchievement())
		{
			if (this._typeIcon != null)
			{
				this._typeIcon.alpha = 1f;
				this._typeIcon.spriteName = "AdventureAchieve_Overview_ico";
			}
			if (this._typeDes != null)
			{
				this._typeDes.text = UEGlobal.GetString("TASK_COMPLETE_ACHIEVEMENT");
			}
			if (this._achievementPoint != null)
			{
				this._achievementPoint.gameObject.SetActive(true);
				this._achievementPoint.text = this._taskTempl.GetAchievementAwardPoint().ToString();
			}
			if (_achievementAniRoot != null)
			{
				_achievementAniRoot.SetActive(true);
			}
			if (_achievementEffectRoot != null && !string.IsNullOrEmpty(_achievementEffectPath))
			{
				UEGlobal.AddUIEffect(_achievementEffectPath, _achievementEffectRoot.transform, new DelegateAddEffect(this.EffectLoadedCallBack), null);
			}
		}
		else if (this._taskTempl.IsDaily())
		{
			if (this._typeIcon != null)
			{
				this._typeIcon.alpha = 1f;
				// Daily entries keep the icon visible but clear its sprite.
				this._typeIcon.spriteName = string.Empty;
			}
			if (this._typeDes != null)
			{
				UETaskUIMan taskUIMan = UEGlobal.GetTaskUIMan();
				if (taskUIMan != null)
				{
					// If the task is neither Daily nor Weekly here, _typeDes keeps the empty text
					// set by ResetUI.
					if (taskUIMan.GetTypeByTaskId(taskID) == UETaskUIMan.TASK_DATELY_TYPE.Daily)
					{
						this._typeDes.text = UEGlobal.GetString("TASK_COMPLETE_DAILY");
					}
					else if (taskUIMan.GetTypeByTaskId(taskID) == UETaskUIMan.TASK_DATELY_TYPE.Weekly)
					{
						this._typeDes.text = UEGlobal.GetString("TASK_COMPLETE_WEEKLY");
					}
				}
			}
			if (_dailyAniRoot != null)
			{
				_dailyAniRoot.SetActive(true);
			}
			if (_dailyEffectRoot != null && !string.IsNullOrEmpty(_dailyEffectPath))
			{
				UEGlobal.AddUIEffect(_dailyEffectPath, this._dailyEffectRoot.transform, new DelegateAddEffect(this.EffectLoadedCallBack), null);
			}
		}
	}

	/// <summary>
	/// Achievements can go once their award can no longer be claimed, and daily tasks once
	/// IsTaskComplete reports them done. With no template, no host task manager, or any other task
	/// kind, the result is true.
	/// </summary>
	public bool CanBeDeleted()
	{
		if (_taskTempl != null)
		{
			UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
			if (hostTaskMan != null)
			{
				if (this._taskTempl.IsAchievement())
				{
					return !hostTaskMan.CanGetTaskAward(_taskTempl.taskId);
				}
				if (this._taskTempl.IsDaily())
				{
					return hostTaskMan.IsTaskComplete(_taskTempl.taskId, 1);
				}
			}
		}
		return true;
	}

	private void EffectLoadedCallBack(UIEffect effect)
	{
		// If Init runs again, the earlier effect is destroyed first, so only the latest one is
		// held.
		if (_effect != null)
		{
			_effect.Destory();
			_effect = null;
		}
		_effect = effect;
	}

	private void OnClickCallBack()
	{
		if (_onClickCallBack != null)
		{
			_onClickCallBack.Invoke(_taskID, true);
		}
	}

	protected override void Tick()
	{
		base.Tick();
		// Once the counter is full it stops being advanced, so the removal tween is started at
		// most once per Init. At 60 frames per second each step adds (uint)(0.0167 * 1000) = 16
		// ms, so the 10000 ms period takes about 625 frames.
		if (_cnt != null && !_cnt.IsFull())
		{
			uint inc_ms = (uint)(Time.deltaTime * 1000f);
			if (_cnt.IncCounter(inc_ms))
			{
				// The string passes the name of the public OnRemoveCallBack method along with the
				// tween.
				UEUITools.PlayTween(this, 2, true, "OnRemoveCallBack", false);
			}
		}
	}

	public uint GetTaskID()
	{
		return _taskID;
	}

	/// <summary>
	/// Hides or empties every widget that Init may fill, so both task kinds start from the same
	/// blank state.
	/// </summary>
	private void ResetUI()
	{
		if (_typeIcon != null)
		{
			_typeIcon.alpha = 0f;
		}
		if (_typeDes != null)
		{
			_typeDes.text = string.Empty;
		}
		if (_taskName != null)
		{
			_taskName.text = string.Empty;
		}
		if (_achievementPoint != null)
		{
			_achievementPoint.gameObject.SetActive(false);
		}
		if (_dailyAniRoot != null)
		{
			_dailyAniRoot.SetActive(false);
		}
		if (_achievementAniRoot != null)
		{
			_achievementAniRoot.SetActive(false);
		}
	}

	public void OnRemoveCallBack()
	{
		if (_onClickCallBack != null)
		{
			_onClickCallBack.Invoke(_taskID, false);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (_effect != null)
		{
			_effect.Destory();
			_effect = null;
		}
		_onClickCallBack = null;
	}
}
