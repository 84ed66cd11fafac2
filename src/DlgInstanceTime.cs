/*
 * Shows the in-instance countdown HUD: a clearance timer, a three-star time limit and a
 * remaining-deaths counter for dungeons, or a single countdown for arena, battle, 3v3 and chaos
 * war modes. OnShow reads the current dungeon's type and calls SetInstanceInfo once, which loads
 * the template config, fills limits and counters and resets every tween. Each Tick then copies
 * UsedTime from the dungeon and updates labels and sliders only when the whole-second value
 * changes, firing each warning tween once. DyingTimeInc and ShowDyingTimes keep the death counter
 * in step with the dungeon's own DyingTimes. The exit button confirms through a message box before
 * sending the leave command.
 */
using UnityEngine;

public class DlgInstanceTime : DlgChild
{
    public UIPlayTween _OpenTween;
    public UIPlayTween[] _passTween;
    public UIPlayTween[] _fastTween;
    public UIPlayTween[] _dyingTween;
    /// <summary>
    /// Seconds of lead before a limit at which a warning tween fires, tested as UsedTime +
    /// _warningTime &gt;= limit.
    /// </summary>
    public int _warningTime;
    /// <summary>
    /// Remaining BuffTimes value that triggers the dying warning; ShowDyingTimes tests for
    /// equality, so the warning fires only when the count lands exactly on this value.
    /// </summary>
    public int _dyingWaringTime;
    public GameObject _dungeonGrade;
    public UISlider _clearanceSlider;
    public UISlider _threeStarTimeLimitSlider;

    public UISlider _severeTimeSlider;
    public UILabel _threeStarTime;
    public UILabel _severeTime;
    public DlgButton _exitInstanceBtn;
    public UILabel _timeLabel;

    //主场景记时刷新 begin
    public UILabel _arenaleftTime;
    //--end

    public float    UsedTime;
    public float    LastLimit;//全通关限时
    public float    GradeLimit;//三星限时
    /// <summary>
    /// Set by SetInstanceInfo; while true, Tick counts down the three-star limit.
    /// </summary>
    public bool     IsGradeCounting;

    protected DUNGEON_STATE	        mState;
    protected INSTANCE_TYPE         mType;
    /// <summary>
    /// Template id last loaded by SetInstanceInfo; a repeated id skips reloading, and OnHide sets
    /// it to 0 so the next show reloads.
    /// </summary>
    protected int    mTempID;

    /// <summary>
    /// Last whole-second remainders shown; Tick compares the truncated remainder with these so
    /// labels are rebuilt only when the second changes. In arena-style modes second holds
    /// CountDownTime instead.
    /// </summary>
    protected int second;//总计时
    protected int gradeSecond;
    /// <summary>
    /// Cleared once the final dying tween has played, so DyingTimeInc stops decrementing after the
    /// counter runs out.
    /// </summary>
    private bool    needTickSevereTime;
    /// <summary>
    /// Each flag makes its warning tween play at most once per SetInstanceInfo setup.
    /// </summary>
    private bool    PlayedPassWarning;
    private bool    PlayedFastWarning;
    private bool    PlayedArenaWarning;
    public bool   DungeonOpened;

    /// <summary>
    /// Start at -1 so the first update always writes the label, because no remainder equals -1
    /// before the limit passes.
    /// </summary>
    private int mLastToStringGradeSecond = -1;
    private int mLastToStringSecond = -1;

    /// <summary>
    /// Animation group ids passed to UEUITools: the notify group plays once when 10 seconds remain,
    /// and SetInstanceInfo resets both groups.
    /// </summary>
    public int pvpCntNotifyAniGroupId = 41;
    public int pvpCntResetAniGroupId = 42;
    /// <summary>
    /// Starts as SevereTimeLimit minus deaths already taken and drops by one in DyingTimeInc.
    /// </summary>
    public int BuffTimes
    {
        get;
        set;
    }

    public int SevereTimeLimit
    {
        get;
        set;
    }

    public enum INSTANCE_TYPE
    {
        DUNGEON,
        ARENA,
        INVADER,
        LEAGUE_WAR,
        BATTLE,
        ARENA3V3,
        CHAOSWAR
    };

    public enum DUNGEON_STATE
    {
        NORMAL,
        DUNGEON_SUCCESS,
    }

    public override void OnInit()
    {
        base.OnInit();
        // The exit button is optional here, but SetInstanceInfo later calls Show on it without a
        // check.
        if (_exitInstanceBtn != null)
        {
            _exitInstanceBtn.SetOnClickCallback(ExitInstanceBtnOnClick);
        }

        _timeLabel.text = string.Empty;

        needTickSevereTime = true;
        PlayedPassWarning = false;
        PlayedFastWarning = false;
        // DungeonOpened false lets the first OnShow configure the HUD.
        DungeonOpened = false;
        PlayedArenaWarning = false;
        
    }

    public override void OnShow()
    {
        base.OnShow();

        if (UEGlobal.GetDungeon() == null)
        {
            return;
        }

        // DungeonOpened stops repeated OnShow calls from reconfiguring until OnHide clears it.
        if (!DungeonOpened)
        {
            switch (UEGlobal.GetDungeon().GetDungeonType())
            {
                case UEDungeon.DUNGEON_TYPE.SINGLE:
                case UEDungeon.DUNGEON_TYPE.TEAM:
                        SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes,
                                INSTANCE_TYPE.DUNGEON);
                        DungeonOpened = true;
                        // Both first-play flags live on the dungeon, so they survive hiding this
                        // dialog. The open tween plays only if neither final tween has fired yet;
                        // otherwise it is only reset. ShowDyingTimes restores the death counter in
                        // both paths.
                        if (UEGlobal.GetDungeon().is_dyingTween_First_Play && UEGlobal.GetDungeon().is_FastTween_First_Play)
                        {
                            _OpenTween.ResetTween();
                            _OpenTween.Play();
                            ShowDyingTimes();
                        }
                        else
                        {
                            _OpenTween.ResetTween(false);
                            ShowDyingTimes();
                        }
                    break;
                case UEDungeon.DUNGEON_TYPE.PVP:
                    // This case and the three below need a positive countdown; a mode without one
                    // hides the HUD and leaves DungeonOpened false.
                    if(UEGlobal.GetDungeon().CountDownTime>0)
                    {
                        SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, INSTANCE_TYPE.ARENA);
                        DungeonOpened = true;
                    }
                    else
                    {
                        Hide();
                    }
                    break;
                case UEDungeon.DUNGEON_TYPE.ARENA3V3:
                    if (UEGlobal.GetDungeon().CountDownTime > 0)
                    {
                        SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, INSTANCE_TYPE.ARENA3V3);
                        DungeonOpened = true;
                    }
                    else
                    {
                        Hide();
                    }
                    break;
                case UEDungeon.DUNGEON_TYPE.BATTLE:
                    if (UEGlobal.GetDungeon().CountDownTime > 0)
                    {
                        SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, INSTANCE_TYPE.BATTLE);
                        DungeonOpened = true;
                    }
                    else
                    {
                        Hide();
                    }
                    break;
                case UEDungeon.DUNGEON_TYPE.CHAOS_WAR:
                    if (UEGlobal.GetDungeon().CountDownTime > 0)
                    {
                        SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, INSTANCE_TYPE.CHAOSWAR);
                        DungeonOpened = true;
                    }
                    else
                    {
                        Hide();
                    }
                    break;
                default:
                    Hide();
                    break;
            }
            
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        // Clearing both makes the next OnShow run SetInstanceInfo fully instead of returning early
        // on the same template.
        mTempID = 0;
        DungeonOpened = false;
    }

    protected override void Tick()
    {
        if (UEGlobal.GetDungeon() == null)
        {
            return;
        }

        // Only the arena-style branch sets DUNGEON_SUCCESS, when its countdown reaches zero; after
        // that Tick does nothing.
        if (mState == DUNGEON_STATE.DUNGEON_SUCCESS)
        {
            return;
        }
        else if (mState == DUNGEON_STATE.NORMAL)
        {
             UsedTime = UEGlobal.GetDungeon().UsedTime;
             switch (mType)
             {
                 case INSTANCE_TYPE.DUNGEON:
                     {

                         // At the three-star limit, if the dungeon's fast flag is still set, the
                         // warning stops, tween 1 plays, the label and slider are zeroed and grade
                         // counting ends. Clearing the flag keeps the tween from replaying after
                         // the dialog is reopened.
                         if (IsGradeCounting && UsedTime >= GradeLimit)
                         {
                             if (UEGlobal.GetDungeon().is_FastTween_First_Play)
                             {
                                 _fastTween[2].StopAll();
                                 _fastTween[1].ResetTween();
                                 _fastTween[1].Play();
                                 _threeStarTime.text = "00:00";
                                 _threeStarTimeLimitSlider.value = 0.0f;
                                 IsGradeCounting = false;
                                 UEGlobal.GetDungeon().is_FastTween_First_Play = false;
                             }
                             else
                             {
                                 _fastTween[1].ResetTween(false);
                             }
                         }
                         else if (IsGradeCounting)
                         {
                             // Example: GradeLimit 120, UsedTime 100.4 and _warningTime 30 give
                             // 130.4 >= 120, so the warning plays once.
                             if ((UsedTime + _warningTime) >= GradeLimit && !PlayedFastWarning && UsedTime < GradeLimit)
                             {
                                 _fastTween[2].ResetTween();
                                 _fastTween[2].Play();
                                 PlayedFastWarning = true;
                             }
                             // The cast truncates, so 120 - 100.4 = 19.6 shows as 19.
                             int tsecond = (int)(GradeLimit - UsedTime);
                             if (tsecond != gradeSecond)
                             {
                                 gradeSecond = tsecond;
                                 UpdateGradeTime();
                             }
                         }
                         // Past LastLimit Tick returns before updating, so the clearance label
                         // keeps its last value.
                         if (UsedTime >= LastLimit)
                         {
                             return;
                         }
                         else
                         {
                             if ((UsedTime + _warningTime) >= LastLimit && !PlayedPassWarning)
                             {
                                 _passTween[2].ResetTween();
                                 _passTween[2].Play();
                                 PlayedPassWarning = true;
                             }
                             // Same truncation as the grade timer: LastLimit 600 and UsedTime 10.7
                             // give 589.
                             int tsecond = (int)(LastLimit - UsedTime);
                             if (tsecond != second)
                             {
                                 second = tsecond;
                                 UpdateSecTime();
                             }
                         }
                         break;
                     }
                 case INSTANCE_TYPE.ARENA:
                 case INSTANCE_TYPE.BATTLE:
                 case INSTANCE_TYPE.ARENA3V3:
                 case INSTANCE_TYPE.CHAOSWAR:
                     {
                         // Example: CountDownTime 300 and UsedTime 295.2 give (int)4.8 = 4, which
                         // is 10 or less, so the notify group plays once.
                         second = (int)UEGlobal.GetDungeon().CountDownTime;
                         var tsecond = (int)(second - UsedTime);
                         if (!PlayedArenaWarning && tsecond <= 10)
                         {
                             UEUITools.PlayTween(gameObject, pvpCntNotifyAniGroupId);
                             PlayedArenaWarning = true;
                         }
                         _arenaleftTime.text = UIUtility.TimeToString(tsecond);
                         // At zero the timer's parent object is hidden and the state change stops
                         // all later ticks.
                         if (tsecond <= 0)
                         {
                             _arenaleftTime.transform.parent.gameObject.SetActive(false);
                             mState = DUNGEON_STATE.DUNGEON_SUCCESS;
                         }
                         break;
                     }
             }
        }
    }

    private void UpdateGradeTime()
    {
        if (mLastToStringGradeSecond != gradeSecond)
        {
            mLastToStringGradeSecond = gradeSecond;
            _threeStarTime.text = UIUtility.TimeToString(gradeSecond);

            // Example: (120 - 100.4) / 120 ≈ 0.163 of the slider remains.
            _threeStarTimeLimitSlider.value = (GradeLimit - UsedTime) / GradeLimit;
        }
    }

    private void UpdateSecTime()
    {
        if (mLastToStringSecond != second)
        {
            mLastToStringSecond = second;
            _timeLabel.text = UIUtility.TimeToString(second);

            if (LastLimit - UsedTime <= 0)//为负数时，_clearanceSlider.value也应该更新为正确的值。
            {
                _clearanceSlider.value = 0.0f;
            }
            else
            {
                _clearanceSlider.value = (LastLimit - UsedTime) / LastLimit;
            }
        }
    }

    public void SetInstanceInfo(int tempID, uint period, uint curDyingTime, INSTANCE_TYPE instType)//总限时，
    {
                // Reset before the template check, so it is cleared even when the rest of the
                // setup is skipped.
                PlayedFastWarning = false;
        if (tempID == mTempID)
        {
            return;
        }

        DYNAMIC_INSTANCE_CONFIG	pInstanceInfo = UEDataUtil.GetDungeonConfig((uint)tempID);
        if (pInstanceInfo != null)
        {
            IsGradeCounting = true;
            LastLimit = pInstanceInfo.last_seconds;
            GradeLimit = pInstanceInfo.eva_time_limit;
            SevereTimeLimit = pInstanceInfo.eva_dying_times;
            // Example: eva_dying_times 5 with 2 deaths gives BuffTimes 3, a label showing 2 and a
            // slider at 3/5 = 0.6.
            BuffTimes = SevereTimeLimit - (int)curDyingTime;
            needTickSevereTime = true;
            _severeTime.text = string.Format(UEGlobal.GetString("SEVERE_TIME"), Mathf.Max(BuffTimes - 1, 0));
            _severeTimeSlider.value = (float)(BuffTimes) / SevereTimeLimit;


            mType = instType;
            mState = DUNGEON_STATE.NORMAL;

            // For dungeons Tick overwrites second from LastLimit; gradeSecond 0 forces the first
            // grade update.
            second = (int)period;
            gradeSecond = 0;

             if (mType == INSTANCE_TYPE.DUNGEON)
             {
                 _dungeonGrade.SetActive(true);

                 // A template with neither a death limit nor a time limit hides both grade
                 // sliders.
                 if (pInstanceInfo.eva_dying_times==0 && pInstanceInfo.eva_time_limit == 0)
                 {
                     _threeStarTimeLimitSlider.gameObject.SetActive(false);
                     _severeTimeSlider.gameObject.SetActive(false);
                 }
                 else
                 {
                     _threeStarTimeLimitSlider.gameObject.SetActive(true);
                     _severeTimeSlider.gameObject.SetActive(true);
                 }
             }
             else
             {
                 _dungeonGrade.SetActive(false);
             }
           

            UEUITools.ResetTween(gameObject, pvpCntNotifyAniGroupId);
            UEUITools.ResetTween(gameObject, pvpCntResetAniGroupId);

            mTempID = tempID;

            // Arena and 3v3 show the timer, hide the exit button and play group 1; battle shows
            // both; chaos war shows only the timer; dungeons show only the exit button.
            if (mType == INSTANCE_TYPE.ARENA||(mType == INSTANCE_TYPE.ARENA3V3))
            {
                _arenaleftTime.transform.parent.gameObject.SetActive(true);
                _exitInstanceBtn.Show(false);
                UEUITools.PlayTween(gameObject, 1);
                PlayedArenaWarning = false; 
            }
            else if (mType == INSTANCE_TYPE.BATTLE)
            {
                _arenaleftTime.transform.parent.gameObject.SetActive(true);
                _exitInstanceBtn.Show(true);
            }
            else if (mType == INSTANCE_TYPE.CHAOSWAR)
            {
                _arenaleftTime.transform.parent.gameObject.SetActive(true);
                _exitInstanceBtn.Show(false);
            }
            else
            {
                _arenaleftTime.transform.parent.gameObject.SetActive(false);
                _exitInstanceBtn.Show(true);
            }
            // All pass, fast and dying tweens are stopped and reset so a reused dialog starts
            // without leftover warnings.
            _passTween[1].StopAll();
            _passTween[2].StopAll();
            _passTween[1].ResetTween(true, true);
            _passTween[2].ResetTween(false, true);
            _fastTween[1].StopAll();
            _fastTween[2].StopAll();
            _fastTween[1].ResetTween(true, true);
            _fastTween[2].ResetTween(false, true);
            _dyingTween[1].StopAll();
            _dyingTween[2].StopAll();
            _dyingTween[1].ResetTween(true, true);
            _dyingTween[2].ResetTween(false, true);
        }
        else
        {
            // Without a config for the template the HUD is hidden and mTempID is left unchanged.
            Hide();
        }
    }

    public void DyingTimeInc()
    {
        if (UEGlobal.GetDungeon() == null)
        {
            return;
        }

        // After the counter runs out, further deaths no longer change BuffTimes or the dungeon's
        // DyingTimes.
        if (!needTickSevereTime)
        {
            return;
        }

        --BuffTimes;
        // Keeps the dungeon's count in step, so a later SetInstanceInfo derives the same
        // BuffTimes.
        UEGlobal.GetDungeon().DyingTimes++;

        ShowDyingTimes();
    }

    public void ShowDyingTimes()
    {
        if (UEGlobal.GetDungeon() == null)
        {
            return;
        }

        // The label shows one less than BuffTimes, never below 0.
        _severeTime.text = string.Format(UEGlobal.GetString("SEVERE_TIME"), Mathf.Max(BuffTimes-1, 0));
        _severeTimeSlider.value = (float)(BuffTimes) / SevereTimeLimit;

         if (BuffTimes > 0)	//警告
         {
             if (BuffTimes == _dyingWaringTime)
             {
                 _OpenTween.ResetTween(false);
                 _OpenTween.StopAll();
                 _dyingTween[2].ResetTween();
                 _dyingTween[2].Play();
             }
         }
         else if (UEGlobal.GetDungeon().is_dyingTween_First_Play)
         {
             // Reached once BuffTimes is 0 or less while the dungeon's flag is set: the slider is
             // emptied, the final tween plays once, and counting stops.
             _severeTimeSlider.value = 0.0f;
             _dyingTween[2].StopAll();
             _dyingTween[1].ResetTween();
             _dyingTween[1].Play();
             needTickSevereTime = false;
             UEGlobal.GetDungeon().is_dyingTween_First_Play = false;
         }
         else
         {
             // The final tween has already played, so it is only stopped and reset.
             _dyingTween[2].StopAll();
             _dyingTween[1].StopAll();
             _dyingTween[1].ResetTween(false);
         }
    }

     public void FastTimeout()
     {
     }

    public void ExitInstanceBtnOnClick()
    {
        // Battle uses its own confirmation text; all modes share the title and the callback.
        if (mType == INSTANCE_TYPE.BATTLE)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("BATTLE_EXIT_TIP"), UEGlobal.GetString("EXIT_DUNGEON_TITLE"), RealExitInstanceOnClick);
        }
        else
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("EXIT_DUNGEON_DES"), UEGlobal.GetString("EXIT_DUNGEON_TITLE"), RealExitInstanceOnClick);
        }
    }

    private void RealExitInstanceOnClick(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        // Only OK leaves; any other button just dismisses the box.
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.CmdLeaveInstance();
            UEGlobal.GetUIMan().CloseDialog<DlgInstanceResult>();                                                                   
        }
    }
}
