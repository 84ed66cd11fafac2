/*
 * Renders one row of the task tracker: the title, the description or up to two sub-target lines, a
 * progress bar, a time-limit countdown and an award label, plus arrival and completion tween
 * animations. RefreshData binds a task id, and UpdateData rebuilds all content from the active
 * task record and its template. Tick rewrites the countdown when a counter whose period UpdateData
 * sets to 500 ms fires. PlayAni sets isPlayingAni and starts a tween whose completion callback is
 * named by string; that callback, or ResetAllAnim on bind and on enable, clears it again. The
 * click effect loads asynchronously, and _isShowClickEffect decides whether the loaded effect is
 * kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgMainTaskCell : DlgGridCell
{
    public UILabel _taskTitle = null;
    public UILabel _timeLimitLabel = null;
    public UILabel _taskDes = null;
    public DlgButton _detailInfoBtn = null;

    public UISlider _taskProgressSlider = null;

    public GameObject _subTarget1 = null;
    public GameObject _subTarget2 = null;

    /// <summary>
    /// 特效挂接点
    /// </summary>
    public GameObject _titleLoad = null;
    public GameObject _progressLoad = null;
    public GameObject _taskIconLoad = null;
    public GameObject _progress = null;
    public GameObject _subLoad = null;

    /// <summary>
    /// 点击特效挂接点
    /// </summary>
    public Transform _clickEffectParent = null;

    /// <summary>
    /// 子Tips
    /// </summary>
    public UILabel _subTargetDes1 = null;
    public UILabel _subTargetDes2 = null;
    public UISprite _subTargetFinishIcon1 = null;
    public UISprite _subTargetFinishIcon2 = null;

    public GameObject _getAwardLabel = null;

    /// <summary>
    /// Tween group ids used by PlayTween, StopTween and ResetTween on this object;
    /// _RecoverPositionID is the one ResetAllAnim resets to restore the layout.
    /// </summary>
    public int _receiveAniTweenID = 10;
    public int _finishedAniTweenID = 11;
    public int _RecoverPositionID = 13;

    /// <summary>
    /// 任务ID
    /// </summary>
    public uint _taskID = 0;

    public string _receiveTitleEffect = null;
    public string _finishTagEffect = null;
    public string _finishTitleEffect = null;
    public string _subFinishEffect = null;
    public string _taskProcess = null;
    public string _taskProcessFrame = null;

    /// <summary>
    /// taskCell点击特效
    /// </summary>
    public string _clickEffectPath = null;

    // 副本奖励任务点颜色
    public Color _textColorD;
    public Color _textColorC;
    public Color _textColorB;
    public Color _textColorA;
    public Color _textColorS;

    /// <summary>
    /// 当日有任务会显示NewTip
    /// </summary>
    public GameObject NewTipObj;
    public GameObject TaskTitleObj;

    /// <summary>
    /// Last request passed to PlayAni; the finish callbacks compare its type before clearing
    /// isPlayingAni.
    /// </summary>
    private DlgMainTask.TaskAniParam _aniParam = null;
    /// <summary>
    /// Countdown throttle; UpdateData sets its period to 500 and Tick feeds it elapsed
    /// milliseconds.
    /// </summary>
    private UECounter _timeLimitCnt = new UECounter();
    private UIEffect _clickEffect = null;
    /// <summary>
    /// Whether a click effect is currently wanted; ClickEffectCallback destroys a loaded effect
    /// when this is false.
    /// </summary>
    private bool _isShowClickEffect = false;

    /// <summary>
    /// True from PlayAni until the matching finish callback or ResetAllAnim; the panel reads it to
    /// delay rebinding and refreshes.
    /// </summary>
    public bool isPlayingAni
    {
        get;
        private set;
    }

    #region override
    /// <summary>
    /// Keeps the time-limit label current for the bound task, and clears it when the task has no
    /// limit or is no longer active.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if (_timeLimitLabel != null)
        {
            UEHostTask hostTask = UEGlobal.GetHostTaskMan();
            if (hostTask != null)
            {
                UETaskDef.ActiveTask activeTask = hostTask.GetActiveTaskByID(_taskID);
                if (activeTask != null)
                {
                    if (activeTask.endTime > 0)
                    {
                        // A given-up, finished or succeeded task freezes the label at its last
                        // text.
                        if (activeTask.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_GIVEUP) ||
                           activeTask.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_FINISHED) ||
                           activeTask.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_SUCCESS))
                        {
                           // nothing
                        }
                        else if (_timeLimitCnt.IncCounter((uint)(Time.deltaTime * 1000)))
                        {
                            int iServTime = UEGlobal.GetGame().GetServGMTTime();
                            // Remaining time is clamped at zero. For example, endTime 1000 with
                            // server time 940 gives 60, and 1010 gives 0.
                            int iLeftTime = activeTask.endTime - iServTime;
                            if (iLeftTime < 0)
                                iLeftTime = 0;

                            // The string is rebuilt only when the remaining value changed since
                            // the last write.
                            if (mLastToStringTaskLimitTime != iLeftTime)
                            {
                                mLastToStringTaskLimitTime = iLeftTime;
                                _timeLimitLabel.text = string.Format(UEGlobal.GetString("TASK_LIMIT_TIME"), UIUtility.TimeToString(iLeftTime));
                            }

                            _timeLimitCnt.Reset();
                        }
                    }
                    else
                    {
                        _timeLimitLabel.text = string.Empty;
                    }
                }
                else
                {
                    _timeLimitLabel.text = string.Empty;
                }

            }
        }
    }

    #endregion

    public void PlayAni(DlgMainTask.TaskAniParam aniParam)
    {
        // The click effect is removed for the duration of any animation.
        ShowClickEffect(false);

        UIManager uiMan = UEGlobal.GetUIMan();

        isPlayingAni = true;
        this._aniParam = aniParam;
        switch (_aniParam.aniType)
        {
            case DlgMainTask.TaskAniType.TASK_RECEIVE:
                {
                    UETaskMan taskMan = UEGlobal.GetTaskMan();
                    if (taskMan != null)
                    {
                        // Arrival into a cell that already shows a task with the same display name
                        // skips the tween. The cell rebinds and OnReceiveAniFinished runs at once,
                        // so isPlayingAni is set and cleared within this call.
                        bool isSameTemp = false;
                        UETaskDef.UETask aniTemp = taskMan.GetTaskTempByID(aniParam.taskTID);
                        UETaskDef.UETask thisTemp = taskMan.GetTaskTempByID(_taskID);
                        if (aniTemp != null && thisTemp != null)
                        {
                            string aniTaskName = taskMan.GetTaskNameStringByID(aniTemp.taskName, aniTemp.taskId);
                            string thisTaskName = taskMan.GetTaskNameStringByID(thisTemp.taskName, thisTemp.taskId);
                            if (aniTaskName.Equals(thisTaskName))
                            {
                                isSameTemp = true;
                            }
                        }
                        // The cell is rebound to the new task before the tween starts, so the
                        // animation plays over the new content.
                        RefreshData(_aniParam.taskTID);

                        if (isSameTemp)
                        {
                            this.OnReceiveAniFinished();
                            break;
                        }
                        
                        // OnReceiveAniFinished is invoked by name when the tween ends; renaming it
                        // would leave isPlayingAni stuck at true.
                        UEUITools.PlayTween(this, _receiveAniTweenID, true, "OnReceiveAniFinished", false);

                        if (uiMan != null)
                            uiMan.AddEffect(_receiveTitleEffect, _titleLoad.transform);
                    }
                }
                break;
            // Completion does not rebind; the cell keeps showing the finished task until the
            // panel's deferred refresh.
            case DlgMainTask.TaskAniType.TASK_FINISHED:
                {
                    UEUITools.PlayTween(this, _finishedAniTweenID, true, "OnFinishedAniFinished", false);

                    if(uiMan != null)
                    {
                        uiMan.AddEffect(_finishTagEffect, _taskIconLoad.transform);
                        uiMan.AddEffect(_finishTitleEffect, _titleLoad.transform);
                    }
                }
                break;
        }
    }

    public void RefreshData(uint taskTID)
    {
        // The only place _taskID changes; the content is then rebuilt from scratch.
        _taskID = taskTID;

        UpdateData();
    }

    public bool CanShowNewTip()
    {
        // Returns false only when the red-point level list has entries, a host player exists and
        // the first entry's daily_limit is limited; otherwise true.
        bool ret = true;
        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        if (lstRedLevel != null && lstRedLevel.Count > 0 &&
            UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].daily_limit))
        {
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// Last value written to the time-limit label; -1 forces the first write.
    /// </summary>
    int mLastToStringTaskLimitTime = -1;

    public void UpdateData()
    {
        // Restarts the countdown throttle at a 500 ms period for the newly bound task.
        _timeLimitCnt.period = 500U;
        _timeLimitCnt.Reset(false);

        _isShowClickEffect = false;

        UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
        if (hostTaskMan == null)
            return;

        UETaskDef.ActiveTask activeTask = hostTaskMan.GetActiveTaskByID(_taskID);

        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan != null)
        {
            // Every section is hidden or emptied first, so anything not filled below stays hidden.
            ResetContent();

            UETaskDef.UETask taskTemp = taskMan.GetTaskTempByID(_taskID);
            if (taskTemp != null)
            {
                if (_detailInfoBtn != null)
                {
                    // The detail button appears only for key, branch, bounty, activity and
                    // treasure tasks, and opens the matching dialog in ClickDetailInfoBtnCallBack.
                    if (taskTemp.IsKeyTask() || taskTemp.IsBranch() || taskTemp.IsBounty() || taskTemp.IsActivity() || taskTemp.IsTreature())
                    {
                        _detailInfoBtn.Show();
                        _detailInfoBtn.SetOnClickCallback(ClickDetailInfoBtnCallBack);

                        if (NewTipObj != null && !CanShowNewTip())
                        {
                            NewTipObj.SetActive(false);
                        }
                    }
                    else
                    {
                        _detailInfoBtn.Hide();
                    }
                }

                // Bounty titles are filled further down from the first part of the sub-target
                // description instead of the template name.
                if (!taskTemp.IsBounty())
                    _taskTitle.text = taskMan.GetTaskNameStringByID(taskTemp.taskName, taskTemp.taskId);

                // 奖励任务随机品质 标题要做颜色变换
                if (taskTemp.IsBounty())
                {
                    Color textColor = _textColorD;
                    // With no active record, or for qualities not listed, such as D, the title
                    // keeps _textColorD.
                    if (activeTask != null)
                    switch ((UETaskDef.TaskQuality)activeTask.quality)
                    {
                        case UETaskDef.TaskQuality.C: textColor = _textColorC; break;
                        case UETaskDef.TaskQuality.B: textColor = _textColorB; break;
                        case UETaskDef.TaskQuality.A: textColor = _textColorA; break;
                        case UETaskDef.TaskQuality.S: textColor = _textColorS; break;
                    }
                    _taskTitle.color = textColor;
                }

                if (UEGlobal.GetConfig().DebugSet.showID)
                {
                    // 显示任务ID
                    _taskTitle.text = _taskTitle.text + " " + _taskID.ToString();
                }

                // Tasks with a target total score of 1 or less show no bar.
                if (taskTemp.targetTotalScore <= 1)
                {
                    // 隐藏进度条
                    _taskProgressSlider.gameObject.SetActive(false);
                }
                else
                {
                    _taskProgressSlider.gameObject.SetActive(true);

                    // With no active record the bar shows full.
                    if (activeTask == null)
                    {
                        _taskProgressSlider.value = 1f;
                    }
                    else
                    {
                        // Fraction of the template's total score. For example, a score of 3 of 10
                        // gives 0.3.
                        _taskProgressSlider.value = (float)activeTask.GetCurrentScore() / (float)activeTask.taskTemp.targetTotalScore;

                        // The marker is centred on the filled end of a centre-anchored slider. A
                        // value of 0.3 with a foreground width of 200 gives x = -40.
                        _progressLoad.transform.localPosition = new Vector3((_taskProgressSlider.value - 0.5f) * _taskProgressSlider.foregroundWidget.width, 1f, 0f);

                        UIManager uiMan = UEGlobal.GetUIMan();
                        if (uiMan != null && _taskProgressSlider.value > 0)
                        {
                            _progressLoad.gameObject.SetActive(true);
                            uiMan.AddEffect(_taskProcess, _progressLoad.transform);
                            uiMan.AddEffect(_taskProcessFrame, _progress.transform);
                            _progress.transform.localScale = new Vector3(175, 107, 0);
                        }
                    }
                }

                bool canGetTaskAward = hostTaskMan.CanGetTaskAward(_taskID);

                if (canGetTaskAward)
                {
                    _getAwardLabel.SetActive(true);
                }

                // The text description is shown only when the template has one and no award is
                // waiting; otherwise the sub-target lines below are used.
                if (taskTemp.taskDesc > 0 && !canGetTaskAward)
                {
                    // 显示任务文本描述
                    _taskDes.gameObject.SetActive(true);
                    _taskDes.text = taskMan.GetTaskDesStringByID(taskTemp.taskDesc, taskTemp.taskId);
                }
                else if (activeTask != null)
                {
                    if (canGetTaskAward)
                    {
                        if (taskTemp.IsBounty())
                        {
                            // An award-ready bounty task shows the first part of its '&'-separated
                            // description as the title.
                            if (activeTask.subTargetIDList.Count > 0)
                            {
                                UETaskDef.UETask.TaskTarget subTarget = taskMan.GetTaskTargetTemp(_taskID, (int)activeTask.subTargetIDList[0]);
                                if (subTarget != null)
                                {
                                    string descStr = taskMan.GetTaskDesStringByID(subTarget.descriptID, 0);
                                    // The description is expected to have exactly two parts: a
                                    // title before '&' and sub-target text after it.
                                    string[] descSplitString = descStr.Split('&');
                                    if (descSplitString.Length != 2)
                                    {
                                        BelraVex.UELogMan.LogError("fake bounty task des error!", BelraVex.LoggerFile.LF_DEFAULT);
                                    }
                                    _taskTitle.text = descSplitString[0];
                                }
                            }
                        }
                    }
                    else
                    {
                        // Writes the countdown immediately so the label is not blank until Tick's
                        // first 500 ms update.
                        if (_timeLimitLabel != null && activeTask.endTime > 0)
                        { // set time limit
                            int iServTime = UEGlobal.GetGame().GetServGMTTime();
                            int iLeftTime = activeTask.endTime - iServTime;
                            if (iLeftTime < 0)
                                iLeftTime = 0;

                            if (mLastToStringTaskLimitTime != iLeftTime)
                            {
                                mLastToStringTaskLimitTime = iLeftTime;
                                _timeLimitLabel.text = string.Format(UEGlobal.GetString("TASK_LIMIT_TIME"), UIUtility.TimeToString(iLeftTime));
                            }
                        }

                        if (activeTask.subTargetIDList.Count > 0)
                        { // 有子目标 显示第一个子目标的目标描述信息
                            _subTarget1.SetActive(true);

                            int iSubTargetIdx = (int)activeTask.subTargetIDList[0];
                            // Bounty and treasure tasks skip the check of the server's sub-target
                            // index against the template's target list.
                            if (!taskTemp.IsBounty() && !taskTemp.IsTreature() && iSubTargetIdx >= taskTemp.taskTargets.Count)
                            {
                                BelraVex.UELogMan.LogError("task temp is not the same with server, id = " + taskTemp.taskId, BelraVex.LoggerFile.LF_DEFAULT);
                            }
                            else
                            {
                                UETaskDef.UETask.TaskTarget subTarget = taskMan.GetTaskTargetTemp(_taskID, iSubTargetIdx);
                                if (subTarget != null)
                                {
                                    // Stage-variable targets override the score bar with scene
                                    // progress. A stored value of 3 against a required num of 5
                                    // gives 0.6, and a missing key gives 0.
                                    if (subTarget.finishMethod == UETaskDef.EFinishMethod.enumTMStageVar)
                                    {
                                        _taskProgressSlider.gameObject.SetActive(true);

                                        float fSceneVarProgress = 0.0f;
                                        // check current scene var
                                        UEWorld curWorld = UEGlobal.GetCurWorld();
                                        if (curWorld != null && subTarget.sceneParam != null)
                                        {
                                            int iCombVarValue = 0;
                                            if (curWorld.sceneVarInfo.ContainsKey(subTarget.sceneParam.key))
                                            {
                                                iCombVarValue = curWorld.sceneVarInfo[subTarget.sceneParam.key];
                                            }
                                            fSceneVarProgress = (float)iCombVarValue / (float)subTarget.sceneParam.num;
                                        }
                                        _taskProgressSlider.value = fSceneVarProgress;
                                    }

                                    // 假的奖励任务要切分当前服务器显示的字符串
                                    if (UEGlobal.IsFakeBountyTask(_taskID) || taskTemp.IsBounty())
                                    {
                                        string descStr = taskMan.GetTaskDesStringByID(subTarget.descriptID, 0);
                                        string[] clientServerString = descStr.Split('&');
                                        if (clientServerString.Length != 2)
                                        {
                                            BelraVex.UELogMan.LogError("fake bounty task des error!", BelraVex.LoggerFile.LF_DEFAULT);
                                        }
                                        else
                                        {
                                            _subTargetDes1.text = clientServerString[1];
                                        }

                                        if (taskTemp.IsBounty() || taskTemp.IsTreature())
                                            _taskTitle.text = clientServerString[0];
                                    }
                                    else
                                    {
                                        _subTargetDes1.text = taskMan.GetTaskDesStringByID(subTarget.descriptID, 0);
                                    }

                                    string strProgress = string.Empty;
                                    // The progress suffix is appended only when
                                    // GetTargetProgressDes returns true.
                                    if (activeTask.GetTargetProgressDes(ref strProgress, (int)activeTask.subTargetIDList[0]))
                                    {
                                        _subTargetDes1.text += strProgress;
                                    }
                                }
                            }
                        }
                        else
                            _subTarget1.SetActive(false);

                        // The second sub-target uses the plain description, with no '&' split.
                        if (activeTask.subTargetIDList.Count > 1)
                        { // 有两个子目标 显示第二个子目标的目标描述信息
                            _subTarget2.SetActive(true);

                            int iSubTargetIdx = (int)activeTask.subTargetIDList[1];
                            if (iSubTargetIdx >= taskTemp.taskTargets.Count)
                            {
                                BelraVex.UELogMan.LogError("task temp is not the same with server, id = " + taskTemp.taskId, BelraVex.LoggerFile.LF_DEFAULT);
                            }
                            else
                            {
                                UETaskDef.UETask.TaskTarget subTarget = taskMan.GetTaskTargetTemp(_taskID, iSubTargetIdx);
                                if (subTarget != null)
                                {
                                    _subTargetDes2.text = taskMan.GetTaskDesStringByID(subTarget.descriptID, 0);

                                    string strProgress = string.Empty;
                                    if (activeTask.GetTargetProgressDes(ref strProgress, (int)activeTask.subTargetIDList[1]))
                                    {
                                        _subTargetDes2.text += strProgress;
                                    }
                                }
                            }
                        }
                        else
                            _subTarget2.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// reset content
    /// </summary>
    private void ResetContent()
    {
        // Restores the defaults UpdateData relies on: a white title, both sub-target rows and the
        // description hidden, and the award label and time label cleared.
        _taskTitle.color = Color.white;

        _subTarget1.SetActive(false);
        _subTarget2.SetActive(false);
        _taskDes.gameObject.SetActive(false);
        _taskTitle.text = string.Empty;

        if (_getAwardLabel != null)
        {
            _getAwardLabel.SetActive(false);
        }

        if (_timeLimitLabel != null)
        {
            _timeLimitLabel.text = string.Empty;
        }
    }

    #region UI EVENT

    public override void OnClickCell()
    {
        // Forwards the tap to the parent view's selection with this cell's index.
        if (ParentView != null)
        {
            ParentView.SelectCell(Index);
        }
    }

    public void OnReceiveAniFinished()
    {
        // isPlayingAni is cleared only if the last request was an arrival, so a stale callback of
        // the other kind leaves it set.
        if (_aniParam != null && _aniParam.aniType == DlgMainTask.TaskAniType.TASK_RECEIVE)
        {
            isPlayingAni = false;
        }

        ForceRefresh();
    }

    public void OnFinishedAniFinished()
    {
        if (_aniParam != null && _aniParam.aniType == DlgMainTask.TaskAniType.TASK_FINISHED)
        {
            isPlayingAni = false;
        }

        ForceRefresh();
    }

    public void ShowClickEffect(bool trueOrFalse)
    {
        // Showing starts an asynchronous load only if no effect is held; hiding acts only when an
        // effect has already been attached.
        if (trueOrFalse)
        {
            _isShowClickEffect = true;
            if (_clickEffect == null)
                UEGlobal.AddUIEffect(_clickEffectPath, _clickEffectParent, ClickEffectCallback);
        }
        else
        {
            if (_clickEffect != null)
            {
                _isShowClickEffect = false;
                _clickEffect.Destory();
                _clickEffect = null;
            }
        }
    }

    private void ClickDetailInfoBtnCallBack()
    {
        // Uses the same level check as CanShowNewTip; when limited, it shows a notice and opens
        // nothing.
        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        if (lstRedLevel != null && lstRedLevel.Count > 0 && 
            UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].daily_limit))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TASK_TRACE_LOW_LV"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        UETaskMan taskMan = UEGlobal.GetTaskMan();


        if (taskMan == null)
            return;

        UETaskDef.UETask taskTemp = taskMan.GetTaskTempByID(_taskID);
        if (taskTemp == null)
            return;

        // Key and branch tasks open the task dialog on its feeder tab and focus this task; bounty
        // tasks open the bounty dialog; other tasks go to the activity manager's link dialog.
        if (taskTemp.IsKeyTask() || taskTemp.IsBranch())
        {
            DlgTaskMain taskMainDlg = UEGlobal.GetUIMan().OpenDialog<DlgTaskMain>(false);
            if (taskMainDlg != null)
            {
                taskMainDlg.ClickTab(DlgTaskMain.TaskTab.FeederTask);
            }

            DlgFeederTask feederTaskDlg = UEGlobal.GetUIMan().GetDialog<DlgFeederTask>();
            if (feederTaskDlg != null)
            {
                feederTaskDlg.FocusOnTask(_taskID);
            }
        }
        else if (taskTemp.IsBounty())
        {
            UEGlobal.GetUIMan().OpenDialog<DlgBountyTask>(false);
        }
        else if (taskTemp.IsActivity() || taskTemp.IsTreature() || UEGlobal.GetActivityMan() != null)
        {
            UEGlobal.GetActivityMan().OpenLinkDialog((int)_taskID);
        }

        // Any click that gets past the level check hides the new-task tip.
        if (NewTipObj.activeSelf)
            NewTipObj.SetActive(false);
    }

    private void ClickEffectCallback(UIEffect effect)
    {
        // A load that completes after the effect was turned off is destroyed at once and not kept.
        if (!_isShowClickEffect)
        {
            effect.Destory();
            return;
        }

        _clickEffect = effect;
    }

    public void ResetAllAnim()
    {
        // Stops both animation tweens, clears isPlayingAni and snaps the layout back through the
        // recover-position tween before the forced redraw.
        UEUITools.StopTween(gameObject, _receiveAniTweenID);
        UEUITools.StopTween(gameObject, _finishedAniTweenID);

        isPlayingAni = false;

        UEUITools.ResetTween(gameObject, _RecoverPositionID, true, true);

        ForceRefresh();
    }

    /// <summary>
    /// 由于tween动画会闪烁 用切换gameObject来刷新正常
    /// </summary>
    private void ForceRefresh()
    {
        // 重置一下父节点 防止被tweenpos后修改了父节点的位置
        if (TaskTitleObj != null)
        {
            TaskTitleObj.SetActive(false);
            TaskTitleObj.SetActive(true);
        }
    }
    #endregion

    protected override void OnEnable()
    {
        base.OnEnable();

        // Any re-enable resets the animation state, so a cell disabled mid-tween does not keep
        // reporting isPlayingAni.
        ResetAllAnim();
    }
}
