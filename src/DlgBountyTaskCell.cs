/*
 * Fills one bounty task row from the DlgBountyTask.InnerParam it is given. Init stores the data
 * and the two callbacks, then RefreshData resets every widget and sets quality, buttons, labels,
 * target, background and reward from the host task manager. Fake entries use their task template
 * and condition task; regular entries use the active task or the recorded bounty finish state.
 * Info and award clicks hand the row's data back through the stored callbacks, while the wipeout
 * button asks for cash confirmation and sends its own request, gated on VIP level by
 * ShowWipeoutBtn.
 */
using System;
using UnityEngine;

public class DlgBountyTaskCell : DlgScrollCell
{
	public UILabel _qualityText;
	public UILabel _qualityBackText;
	public UITexture _bgIcon;

	public UILabel _targetQualityDes;
	public UILabel _targetName;
	public UILabel _targetDes;

	public UILabel _rewardExp;

	public DlgButton _infoBtn;
	public DlgButton _getRewardBtn;
    public DlgButton WipeoutBtn;
    public UILabel WipeoutCostLabel;
		
	public UILabel _doneLabel;
	public UILabel _doingLabel;

	public Color _colorD;
	public Color _colorC;
	public Color _colorB;
	public Color _colorA;
	public Color _colorS;

	public Color _textColorD;
	public Color _textColorC;
	public Color _textColorB;
	public Color _textColorA;
	public Color _textColorS;
    
	public float _textBackAlpha = 0.5f;

	public UISprite _vipIcon;
	public UILabel _vipExpAddLabel;

	/// <summary>
	/// Row data from the owning panel; it stays null until Init, and the click handlers check it.
	/// </summary>
	private DlgBountyTask.InnerParam _data;

	/// <summary>
	/// Callbacks from the panel, cleared in OnDestroy; the click handlers call them only when they
	/// are set.
	/// </summary>
	private Action<DlgBountyTask.InnerParam> _getAwardCallBack;
	private Action<DlgBountyTask.InnerParam> _moreInfoCallBack;

	public void Init(int index, DlgBountyTask.InnerParam data, Action<DlgBountyTask.InnerParam> moreInfoCallBack, Action<DlgBountyTask.InnerParam> getAwardCallBack)
	{
		Index = index;
		_data = data;

		_moreInfoCallBack = moreInfoCallBack;
		_getAwardCallBack = getAwardCallBack;

		// RefreshData runs before the wipeout setup, so the cost label is set even when the row
		// hides the button.
		RefreshData();
        // 初始化移除废弃任务按钮
        if (WipeoutBtn != null)
        {
            WipeoutBtn.SetOnClickCallback(WipeoutBtnOnClick);
        }
        if (WipeoutCostLabel != null && UEDataUtil.GetSpecialIDConfig()!=null)
        {
            WipeoutCostLabel.text = UEDataUtil.GetSpecialIDConfig().wipeout_bounty_task_cash.ToString();
        }
    }
    // 抛弃废弃竞赛按钮
    private void WipeoutBtnOnClick()
    {
        if(UEGlobal.GetHostTreasure()!=null && UEDataUtil.GetSpecialIDConfig()!=null
            && _data != null)
        {
            long needCash = 0;
            // Cash is checked with both flags true before the confirmation box appears; if the
            // check fails, nothing more happens here.
            if(UEGlobal.GetHostTreasure().CheckCash(UEDataUtil.GetSpecialIDConfig().wipeout_bounty_task_cash, ref needCash, true,true))
            {
                // The row's task id is passed as message box info and returns as info1 in
                // CallbackBuy, so the id sent is the one current at click time.
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                    string.Format(UEGlobal.GetString("WIPEOUT_BOUNTY_COST_CASH"), UEDataUtil.GetSpecialIDConfig().wipeout_bounty_task_cash),
                    string.Empty,
                    CallbackBuy,
                    _data.taskID);
            }
        }
    }
    private void CallbackBuy(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if(whichBtn == DlgMsgBox.MB_BUTTON.OK && _data != null)
        {
            // info1 is unboxed directly to uint, which works because WipeoutBtnOnClick boxes a
            // uint task id.
            UEC2SCmd.UEGSC2STaskNotify(3, (uint)info1);
        }
    }

	public void RefreshData()
	{
		// ResetData clears the previous state first, so any return below leaves a blank row with
		// its buttons hidden.
		ResetData();

		if (_data == null)
		{
			return;
		}

		UEHostTask hostTask = UEGlobal.GetHostTaskMan();
		if (hostTask == null)
		{
			return;
		}

		UETaskMan taskMan = UEGlobal.GetTaskMan();
		if (taskMan == null)
		{
			return;
		}

		uint taskQuality = 0;
		uint progressIndex = 0;
		UETaskDef.UETask.TaskTarget finishedTaskTarget = null;

		// A traced task shows the doing label in place of the info button.
		bool isTraced = hostTask.GetTraceTaskID() == _data.taskID;

		// For a fake task that is neither complete nor claimable, its condition task decides the
		// buttons. A complete condition lets the player trace or wipe out the task; an incomplete
		// one shows a grayed info button that only shows a notice.
		if (_data.isFake && !hostTask.IsTaskComplete(_data.taskID, 1) && !hostTask.CanGetTaskAward(_data.taskID))
		{
			bool isConditionTaskComplete = hostTask.IsTaskComplete(_data.conditionTaskID, 1);
			if (isConditionTaskComplete)
			{
                if (isTraced)
                {
                    _doingLabel.alpha = 1;
                }
                else
                {
                    _infoBtn.Show();
                    _infoBtn.SetOnClickCallback(OnClickMoreInfo);
                    ShowWipeoutBtn(true);
                }
			}
			else
			{
				_infoBtn.SetGray(true);
                _infoBtn.SetOnClickCallback(OnClickFakeMoreInfo);
                // 前置条件未完成时不显示废弃按钮
                ShowWipeoutBtn(false);
			}
		}

		// Quality and target come from one of three sources: the active task, the fake task's
		// template when inactive, or the recorded finish state of a regular task.
		UETaskDef.ActiveTask activeTask = hostTask.GetActiveTaskByID(_data.taskID);
		if (activeTask != null)
		{
			taskQuality = activeTask.quality;
			progressIndex = 0;

			if (_data.isFake)
			{
				// Fake tasks always use their first target, whatever their progress.
				finishedTaskTarget = activeTask.taskTemp.taskTargets[0];

				if (hostTask.CanGetTaskAward(_data.taskID))
				{
					_getRewardBtn.Show();
					_getRewardBtn.SetOnClickCallback(OnClickGetAward);
				}
			}
			else
			{
				// Regular tasks take their first sub target id as the index that is later passed
				// to GetBountyTarget and used to find the background.
				progressIndex = activeTask.subTargetIDList[0];
                if (hostTask.CanGetTaskAward(_data.taskID))
				{
					_getRewardBtn.Show();
					_getRewardBtn.SetOnClickCallback(OnClickGetAward);
                    ShowWipeoutBtn(false);
				}
				else
				{
                    ShowWipeoutBtn(true);
					if (isTraced)
					{
						_doingLabel.alpha = 1;
                    }
					else
					{
						_infoBtn.Show();
						_infoBtn.SetOnClickCallback(OnClickMoreInfo);
					}
				}
			}
		}
		else if (_data.isFake)
		{
			UETaskDef.UETask task = taskMan.GetTaskTempByID(_data.taskID);
			if (task != null)
			{
				taskQuality = task.taskQuality;
				progressIndex = 0;
				finishedTaskTarget = task.taskTargets[(int)progressIndex];

				if (hostTask.IsTaskComplete(_data.taskID, 1))
				{
					_doneLabel.alpha = 1;
				}
			}
		}
		else
		{
			// A regular task that is not active is shown as done. If it has no finish state,
			// quality and index stay 0 and an error is logged.
			UETaskDef.BountyFinishState finishState = hostTask.GetBountyFinishState(_data.taskID);
			if (finishState == null)
			{
				BelraVex.UELogMan.LogError("do not have bounty task, id = " + _data.taskID + " and this bounty task is not finished!");
			}
			else
			{
				taskQuality = finishState.quality;
				progressIndex = finishState.subTargetIndex;

				_doneLabel.alpha = 1;
			}
		}

		bool isSQuality = false;
		// A value outside the five cases leaves _qualityText empty from ResetData, and
		// _qualityBackText keeps its previous text and color.
		switch ((UETaskDef.TaskQuality)taskQuality)
		{
			case UETaskDef.TaskQuality.D:
				_qualityText.text = "D";
				_qualityBackText.text = "D";
				_qualityText.color = _textColorD;
				// The back text uses the same color at _textBackAlpha, so the default 0.5 gives a
				// half-transparent copy.
				_qualityBackText.color = new Color(_textColorD.r, _textColorD.g, _textColorD.b, _textBackAlpha);
				break;
			case UETaskDef.TaskQuality.C:
				_qualityText.text = "C";
				_qualityBackText.text = "C";
				_qualityText.color = _textColorC;
				_qualityBackText.color = new Color(_textColorC.r, _textColorC.g, _textColorC.b, _textBackAlpha);
				break;
			case UETaskDef.TaskQuality.B:
				_qualityText.text = "B";
				_qualityBackText.text = "B";
				_qualityText.color = _textColorB;
				_qualityBackText.color = new Color(_textColorB.r, _textColorB.g, _textColorB.b, _textBackAlpha);
				break;
			case UETaskDef.TaskQuality.A:
				_qualityText.text = "A";
				_qualityBackText.text = "A";
				_qualityText.color = _textColorA;
				_qualityBackText.color = new Color(_textColorA.r, _textColorA.g, _textColorA.b, _textBackAlpha);
				break;
			case UETaskDef.TaskQuality.S:
				_qualityText.text = "S";
				_qualityBackText.text = "S";
				_qualityText.color = _textColorS;
				_qualityBackText.color = new Color(_textColorS.r, _textColorS.g, _textColorS.b, _textBackAlpha);
				isSQuality = true;
				break;
		}

		// With no VIP info the level counts as 0.
		int tagLevel = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;

		if (_vipIcon != null && _vipExpAddLabel != null)
		{
			if (isSQuality)
			{
				_vipExpAddLabel.active = true;
				_vipIcon.active = true;
				_vipExpAddLabel.text = UEHostVip.GetShowExpString(UEHostVip.EXP_RATIO.BOUNTY_EXP_RATIO);

				// An S-quality row shows the VIP bonus. If the host has it, the icon shows the
				// host's own level; otherwise it shows the first level with the bonus, grayed.
				if (UEHostVip.IsMyVipHaveExpAddtion(UEHostVip.EXP_RATIO.BOUNTY_EXP_RATIO))
				{
					_vipIcon.spriteName = UEHostVip.GetVipIconName(tagLevel);
					_vipIcon.SetGray(false);
					_vipExpAddLabel.SetGray(false);

				}
				else
				{
					_vipIcon.spriteName = UEHostVip.GetVipIconName(UEHostVip.GetFirstExpHaveAddition(UEHostVip.EXP_RATIO.BOUNTY_EXP_RATIO));
					_vipIcon.SetGray(true);
					_vipExpAddLabel.SetGray(true);
				}
			}
			else
			{
				_vipExpAddLabel.active = false;
				_vipIcon.active = false;
			}
		}

		if (!_data.isFake)
		{			
			// For regular tasks the progress index picks the target and also keys the background
			// in the BountyTaskTarget data; a missing entry leaves the texture unchanged.
			finishedTaskTarget = taskMan.GetBountyTarget((int)progressIndex);

			System.Collections.Generic.Dictionary<int, UIDataBase> datas = UEGlobal.GetUIDataMan().GetDataDic(UIDataType.BountyTaskTarget, 0);
			if (datas != null)
			{
				if (datas.ContainsKey((int)progressIndex)) {
					UIDataBountyTaskTarget data = datas[(int)progressIndex] as UIDataBountyTaskTarget;
					if (data != null) {
						_bgIcon.mainTexture = UIUtility.LoadDungeonSprite(data.bgIcon);
					}
				}
			}
		}
		else
		{
			_bgIcon.mainTexture = UIUtility.LoadDungeonSprite(_data.bgIcon);
		}

		if (finishedTaskTarget != null)
		{
			UETaskDef.UETask bountyTask = taskMan.GetTaskTempByID(_data.taskID);

			_targetQualityDes.text = finishedTaskTarget.level.ToString();

			if (bountyTask != null)
			{
				if (!_data.isFake)
				{
					// Regular rewards scale the base points by the quality factor and by 2.5 + 1.6
					// × target level, then truncate: 100 points, factor 1 and level 5 give 100 ×
					// 10.5 = 1050.
					long rewardExp = (long)((bountyTask.GetExpAwardPoint() *
					                         UETaskDef.GetBountyTaskExpFactor((UETaskDef.TaskQuality)taskQuality) *
					                         (2.5f + finishedTaskTarget.level*1.6f)));
					_rewardExp.text = rewardExp.ToString();
				}
				else
				{
					// Fake tasks show the template's base points unchanged.
					_rewardExp.text = bountyTask.GetExpAwardPoint().ToString();
				}
			}

			string rawString = taskMan.GetTaskDesStringByID(finishedTaskTarget.descriptID, 0);
			// The description must split on '&' into exactly a name and a text, such as "X&Y"; any
			// other count logs an error and leaves both labels empty.
			string[] rawStrings = rawString.Split('&');
			if (rawStrings.Length != 2)
			{
				BelraVex.UELogMan.LogError("bounty task des error! target index = " + progressIndex);
			}
			else
			{
				_targetName.text = rawStrings[0];
				_targetDes.text = rawStrings[1];
			}				
		}
		else
		{
			BelraVex.UELogMan.LogError("bounty task error! can not find target, index = " + progressIndex + " is fake: " + _data.isFake);
		}
	}

	private void ResetData()
	{
		// Clears what RefreshData sets only under conditions; _qualityBackText, the background
		// texture and the VIP widgets are not reset here.
		_qualityText.text = string.Empty;
		_targetQualityDes.text = string.Empty;
		_targetName.text = string.Empty;
		_targetDes.text = string.Empty;
		_rewardExp.text = string.Empty;
		_infoBtn.SetGray(false);
		_infoBtn.Hide();
		_getRewardBtn.Hide();
		_doingLabel.alpha = 0;
		_doneLabel.alpha = 0;
        ShowWipeoutBtn(false);
	}

	private void OnClickFakeMoreInfo()
	{
		UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_FAKE_CONDITION_NOTIFY"), DlgTipMan.MessageType.ERROR);
	}

	private void OnClickMoreInfo()
	{
		if (_data == null)
		{
			return;
		}

		if (_moreInfoCallBack != null)
		{
			_moreInfoCallBack(_data);
		}
	}

	private void OnClickGetAward()
	{
		if (_data == null)
		{
			return;
		}

		if (_getAwardCallBack != null)
		{
			_getAwardCallBack(_data);
		}
	}



	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Later clicks find no callback and do nothing.
		_getAwardCallBack = null;
		_moreInfoCallBack = null;
	}

    //设置移除废弃竞赛按钮是否可见  
    private void ShowWipeoutBtn(bool isShow)
    {
        if(WipeoutBtn != null)
        {
            if (isShow)
            {
                // Showing also needs the host user, the config and a VIP level at or above the
                // configured minimum. If the user or config is missing, the button keeps its
                // current state, which after ResetData is hidden.
                UEHostUser hostUser = UEGlobal.GetHostUser();
                //处于可见状态时看vip等级是否足够
                if (hostUser != null && UEDataUtil.GetSpecialIDConfig() != null)
                {
                    //如果vip足够则显示，否则不显示
                    if (hostUser.VipInfo.VipLevel < UEDataUtil.GetSpecialIDConfig().wipeout_bounty_task_min_vip_level)
                    {
                        WipeoutBtn.Show(false);
                    }
                    else
                    {
                        WipeoutBtn.Show(true);
                    }
                }
            }
            else
            {
                WipeoutBtn.Show(false);
            }
        }
    }
}
