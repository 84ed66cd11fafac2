/*
 * Plays the opening tween for a newly entered scene while it hides the main UI, and shows the
 * instance names and the owning league. Replay resets the timing flags and starts the tween, whose
 * finish callback sets mTweenFinish. Tick brings back the main UI after _ShowUITime and closes the
 * dialog once both the UI is shown and the tween has finished.
 */
using System;
using UnityEngine;

class DlgSceneOpen : DlgPanel
{
	public UIPlayTween		_OpenPlayTween;			//播放时间
	public float			_ShowUITime;			//在此时间开始显示UI
	public UILabel        NameLabelCn;			//全图描述
	public UILabel        NameLabelEn;			//全图描述
	public GameObject	OwnerLeagueObj;
	public UILabel		OwnerLeagueLabel;

	private float         mPlayTime;
	private bool  mTweenFinish;     //播放动画结束
	private bool          mIsShowUI;            //是否显示了UI
	private string			mLeagueName;
	protected override void Awake()
	{
		// The finish callback is only attached when the tween has a finish list, so OnFinish
		// depends on that list.
		if (_OpenPlayTween != null && _OpenPlayTween.onFinished != null)
		{
			_OpenPlayTween.resetOnPlay = true;
			EventDelegate ed = new EventDelegate(this, "OnFinish");
			_OpenPlayTween.onFinished.Add(ed);

			Replay();
		}
	}

	public void Replay()
	{
		mPlayTime			= 0.0f;
		mTweenFinish 	= false;
		mIsShowUI			= false;
		// Both names come from the instance entry of the current world.
		if (UEGlobal.GetInsanceConf() != null && UEGlobal.GetCurWorld() != null)
		{
			InstanceInfo instInfo = UEGlobal.GetInsanceConf().GetInstanceInfo(UEGlobal.GetCurWorld().InstanceID);
			if (NameLabelCn != null)
			NameLabelCn.text = instInfo.Name;

			if (NameLabelEn != null)
			NameLabelEn.text = instInfo.NameEn;
		}

		if (_OpenPlayTween != null)
		{
			if (_OpenPlayTween.onFinished != null)
				EventDelegate.Add(_OpenPlayTween.onFinished, OnFinish);
			_OpenPlayTween.Play(true);
		}
	}

	private void OnFinish()
	{
		if (_OpenPlayTween != null && _OpenPlayTween.onFinished!=null)
		{
			// Clears the finish list; Replay adds the callback back before playing again.
			_OpenPlayTween.onFinished.Clear();
		}

		mTweenFinish = true;
	}

	protected override void Tick()
	{
		base.Tick();

		if (OwnerLeagueLabel != null
			&& UEGlobal.GetSceneInfoMan() != null
			&& UEGlobal.GetLeagueMan() != null)
		{
			// Refreshed each frame, so a change of owning league appears while the dialog is open.
			mLeagueName = UEGlobal.GetLeagueMan().GetLeagueName(UEGlobal.GetSceneInfoMan().OwnerLeagueID);
			OwnerLeagueLabel.text = String.Format(UEGlobal.GetString("LEAGUE_SCENE_OWNER"), mLeagueName);
			if (OwnerLeagueObj != null)
			{
				// With no owner name, the whole league block is hidden.
				OwnerLeagueObj.SetActive(!String.IsNullOrEmpty(mLeagueName));
			}
		}
		
		mPlayTime += Time.deltaTime;
		// The main UI is shown only once, the first time the elapsed time reaches _ShowUITime.
		if (mPlayTime >= _ShowUITime && !mIsShowUI)
		{
			mIsShowUI = true;
			UIUtility.ShowOrHideMainUI(true);
		}

		//一切Over了
		if (mIsShowUI
				&& mTweenFinish)
		{
			UEGlobal.GetUIMan().CloseDialog<DlgSceneOpen>();
		}
	}

	public override void OnShow()
	{
		base.OnShow();
		// Hidden on show; Tick shows it again after the delay.
		UIUtility.ShowOrHideMainUI(false);
	}

	public bool CanShowMainUI()
	{
		return mIsShowUI;
	}
}
