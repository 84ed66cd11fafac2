/*
 * Plays scripted talks as a queue. ShowTalk looks up the starting TALK_PROC template and appends a
 * talk. Tick is called with elapsed time and drives only the head talk through a per-step state
 * machine of delay, display and finish. Each step names its successor by nextDialogID, so a talk
 * is a chain of templates walked one step at a time until an id below 1 or a failed lookup ends
 * it. Three lazily opened windows and the path of the playing quest sound are shared by all talks.
 * ClickDialog and EndTalk finish a step or a whole chain early, and OnJumpToInstance prunes the
 * queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEDialogMan
{
    #region MemberVar
    /// <summary>
    /// Pending talks. Tick only ever advances index 0, and later entries wait until
    /// DoThingsWhenTalkEnd or the null-entry branch removes the ones ahead of them.
    /// </summary>
    public List<UETalkParam> talkList = new List<UETalkParam>();
    /// <summary>
    /// Window for FULL_SCREEN steps. RefreshDialog opens it on first use and reuses it afterward,
    /// and this field keeps the reference even after the window is closed.
    /// </summary>
    private DlgFSDialog fsDialogUI;
    /// <summary>
    /// One notice window serves both NOTICE_TEXT and NOTICE_NEW steps.
    /// </summary>
    private DlgNoticeDialog noticeDialogUI;
    private DlgNormalDialog normalDialogUI;
    /// <summary>
    /// Path of the last quest sound started, kept across steps and talks. Keeping it lets the
    /// previous sound be stopped before a new one starts, and lets OnJumpToInstance decide whether
    /// to keep it.
    /// </summary>
    private string curAudioPath = null;
    #endregion

    public UEDialogMan()
    {
        
    }

    /// <summary>
    /// Queues a talk that starts at template talkStartTID, or returns false and queues nothing when
    /// that template is missing. The first step waits delayTime before showing, counted by Tick in
    /// the same units as its delTime argument.
    /// </summary>
    public bool ShowTalk(uint talkStartTID, UETalkType dialogType, string dialogMsg = "")
    {
        UETalkParam temUETalkParam = new UETalkParam();
        temUETalkParam.talkType = dialogType;
        temUETalkParam.curDialog.dialogTID = talkStartTID;
        temUETalkParam.curDialog.dialogState = UEDialogParam.DialogShowState.NOT_SHOW;
        temUETalkParam.curDialog.dialogMsg = dialogMsg;
        DATA_TYPE temDataType;
        temUETalkParam.curDialog.dialogTem = UEGlobal.GetDataMan().GetData(talkStartTID, ID_SPACE.ID_SPACE_TALK, out temDataType) as TALK_PROC;
        if (temUETalkParam.curDialog.dialogTem == null)
        {
            BelraVex.UELogMan.LogError("template cann't be found!", BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }
        // The counter's first period is the pre-show delay; Tick swaps it to showTime when the
        // step appears.
        temUETalkParam.curDialog.cnt.period = temUETalkParam.curDialog.dialogTem.delayTime;
        // Marks the talk so its first displayed step is told that it opens the talk; Tick clears
        // the flag after that display.
        temUETalkParam.isFirst = true;
        talkList.Add(temUETalkParam);
        return true;
    }

    /// <summary>
    /// Advances only the head talk by delTime. A step goes from NOT_SHOW to SHOW when the delay
    /// counter fires, then to FINISHED when the show counter fires or ClickDialog sets it. The
    /// FINISHED check after the switch runs in the same call, so a step is closed in the tick it
    /// finishes.
    /// </summary>
    public void Tick(uint delTime)
    {
        if (talkList.Count <= 0)
        {
            return;
        }

        UETalkParam talk = talkList[0];
        if (talk != null)
        {
            UEDialogParam dialog = talk.curDialog;
            // A talk without a usable step is ended rather than left blocking the queue.
            if (dialog == null || dialog.dialogTem == null)
            {
                BelraVex.UELogMan.LogError("dialog inner error!", BelraVex.LoggerFile.LF_DEFAULT);
                DoThingsWhenTalkEnd(talk);
                return;
            }

            switch (dialog.dialogState)
            {
                case UEDialogParam.DialogShowState.NOT_SHOW:
                    // Until IncCounter returns true for the delay period, the step stays hidden.
                    if (dialog.cnt.IncCounter(delTime))
                    {
                        if (dialog != null)
                        {
                            UEHostUser host = UEGlobal.GetHostUser();
                            if (host != null)
                            {
                                host.HelpHintMan.OnHelpEvent((int)GeneralHelpHint.HelpConditionEnum.CLIENT_JOB_TYPE_QUEST_TALK_STEP_INCOMING, (int)dialog.dialogTID);
                            }
                        }

                        // The same counter is reused for the display time. Reset makes sure time
                        // spent in the delay does not count toward showTime.
                        dialog.cnt.period = dialog.dialogTem.showTime;
                        dialog.cnt.Reset(false);
                        dialog.dialogState = UEDialogParam.DialogShowState.SHOW;
                        // isFirst is read here before it is cleared below, so only the first shown
                        // step of a talk gets true.
                        RefreshDialog(dialog, talk.isFirst);
                        // audioPath is an id that resolves to a file path. A positive id replaces
                        // whatever quest sound is still playing, even one from an earlier step or
                        // talk.
                        if (dialog.dialogTem.audioPath > 0)
                        {
                            if (!string.IsNullOrEmpty(curAudioPath))
                            {
                                BelraVex.BelraVexRoot.SoundMan.StopSound(curAudioPath, BelraVex.UE_SOUND_TYPE.SOUND_QUEST);
                            }

                            curAudioPath = UEGlobal.GetDataMan().GetPathByID(dialog.dialogTem.audioPath);
                            if (!string.IsNullOrEmpty(curAudioPath))
                            {
                                BelraVex.BelraVexRoot.SoundMan.PlaySoundByType(curAudioPath, BelraVex.UE_SOUND_TYPE.SOUND_QUEST, Vector3.zero);
                            }
                        }
                        
                        if (talk.isFirst)
                        {
                            talk.isFirst = false;
                        }
                    }
                    break;
                // Display timer. ClickDialog may already have skipped past this state by setting
                // FINISHED directly.
                case UEDialogParam.DialogShowState.SHOW:
                    if (dialog.cnt.IncCounter(delTime))
                    {
                        dialog.dialogState = UEDialogParam.DialogShowState.FINISHED;
                    }
                    break;
                default:
                    break;
            }

            if (dialog.dialogState == UEDialogParam.DialogShowState.FINISHED)
            {
                // DisableDialog runs while this talk is still at index 0 and the finished step is
                // still its curDialog. IsNextDialogShowTypeSame relies on that to look up the
                // successor.
                DisableDialog(dialog);
                if (dialog != null)
                {
                    UEHostUser host = UEGlobal.GetHostUser();
                    if (host != null)
                    {
                        host.HelpHintMan.OnHelpEvent((int)GeneralHelpHint.HelpConditionEnum.CLIENT_JOB_TYPE_QUEST_TALK_STEP_CHANGE, (int)dialog.dialogTID);
                    }
                }
                
                // An id below 1 ends the chain. Otherwise a fresh step replaces curDialog: for
                // example, nextDialogID 12 loads template 12 in NOT_SHOW with that template's
                // delayTime, and the next Tick starts its delay, possibly in a window left open by
                // this step.
                if (dialog.dialogTem.nextDialogID < 1)
                {
                    DoThingsWhenTalkEnd(talk);
                }
                else
                {
                    UEDialogParam param = new UEDialogParam();
                    param.dialogTID = dialog.dialogTem.nextDialogID;
                    param.dialogState = UEDialogParam.DialogShowState.NOT_SHOW;
                    DATA_TYPE temDataType;
                    param.dialogTem = UEGlobal.GetDataMan().GetData(param.dialogTID, ID_SPACE.ID_SPACE_TALK, out temDataType) as TALK_PROC;
                    if (param.dialogTem == null)
                    {
                        BelraVex.UELogMan.LogError("template cann't be found!", BelraVex.LoggerFile.LF_DEFAULT);
                        // A broken link ends the whole talk instead of stalling on it.
                        DoThingsWhenTalkEnd(talk);
                        return;
                    }
                    param.cnt.period = param.dialogTem.delayTime;
                    talk.curDialog = param;
                }
            }
        }
        else
        {
            // Null entries are dropped so the next talk can reach index 0.
            talkList.Remove(talk);
        }
    }

    /// <summary>
    /// Shows the step's template in the window for its type, opening that window on first use.
    /// Types not listed here show nothing, but their timers still run in Tick.
    /// </summary>
    private void RefreshDialog(UEDialogParam dialog, bool isFirst)
    {
        switch (dialog.dialogTem.type)
        {
            case TALK_PROC.TalkType.FULL_SCREEN:
                if (fsDialogUI == null)
                {
                    fsDialogUI = UEGlobal.GetUIMan().OpenDialog<DlgFSDialog>(false);
                }
                if (fsDialogUI != null)
                {
                    // A window that was hidden earlier is shown again before its content is set.
                    if (!fsDialogUI.IsShowInHierarchy())
                    {
                        fsDialogUI.Show();
                    }
                    fsDialogUI.ShowDialog(dialog.dialogTem, isFirst);
                }

                BelraVex.UECamera ecamer = BelraVex.BelraVexRoot.UECamera;
                if (ecamer != null)
                {
                    // The camera is switched for the full-screen step here and restored by
                    // ResetCamLayers in DisableDialog or EndTalk.
                    ecamer.OnlyLookTerAndBlds();
                }
                break;
            case TALK_PROC.TalkType.NORMAL:
                if (normalDialogUI == null)
                {
                    normalDialogUI = UEGlobal.GetUIMan().OpenDialog<DlgNormalDialog>(false);
                }
                if (normalDialogUI != null)
                {
                    // SetInvisible(true) here pairs with SetInvisible(false) when the step or the
                    // whole queue ends.
                    normalDialogUI.SetInvisible(true);
                    normalDialogUI.ShowDialog(dialog.dialogTem);
                }
                break;
            case TALK_PROC.TalkType.NOTICE_TEXT:
                if (noticeDialogUI == null)
                {
                    noticeDialogUI = UEGlobal.GetUIMan().OpenDialog<DlgNoticeDialog>(false);
                }
                if (noticeDialogUI != null)
                {
                    noticeDialogUI.ShowDialog(dialog.GetMsg());
                    noticeDialogUI.SetInvisible(true);
                }
                break;
            case TALK_PROC.TalkType.NOTICE_NEW:
                if (noticeDialogUI == null)
                {
                    noticeDialogUI = UEGlobal.GetUIMan().OpenDialog<DlgNoticeDialog>(false);
                }
                if (noticeDialogUI != null)
                {
                    noticeDialogUI.ShowDialogNew(dialog.GetMsg());
                    noticeDialogUI.SetInvisible(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides a finished step's window unless the next step in the chain has the same type.
    /// Consecutive steps of one type therefore keep their window, and for FULL_SCREEN also the
    /// camera setting, across the change.
    /// </summary>
    private void DisableDialog(UEDialogParam dialog)
    {
        switch (dialog.dialogTem.type)
        {
            case TALK_PROC.TalkType.FULL_SCREEN:
                if (!IsNextDialogShowTypeSame(TALK_PROC.TalkType.FULL_SCREEN))
                {
                    if (fsDialogUI != null)
                    {
                        fsDialogUI.Hide();
                    }

                    BelraVex.UECamera ecamer = BelraVex.BelraVexRoot.UECamera;
                    if (ecamer != null)
                    {
                        ecamer.ResetCamLayers();
                    }
                }
                break;
            case TALK_PROC.TalkType.NORMAL:
                if (!IsNextDialogShowTypeSame(TALK_PROC.TalkType.NORMAL))
                {
                    if (normalDialogUI != null)
                    {
                        normalDialogUI.SetInvisible(false);
                        normalDialogUI.Close();
                    }
                }
                break;
            case TALK_PROC.TalkType.NOTICE_TEXT:
                if (!IsNextDialogShowTypeSame(TALK_PROC.TalkType.NOTICE_TEXT))
                {
                    if (noticeDialogUI != null)
                    {
                        noticeDialogUI.SetInvisible(false);
                    }
                }
                break;
            case TALK_PROC.TalkType.NOTICE_NEW:
                if (!IsNextDialogShowTypeSame(TALK_PROC.TalkType.NOTICE_NEW))
                {
                    if (noticeDialogUI != null)
                    {
                        noticeDialogUI.SetInvisible(false);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Looks up the successor of the head talk's current step and reports whether its template has
    /// the given type. Returns false with an empty queue, no successor or a failed lookup. Because
    /// it reads talkList[0], it only describes the dialog being disabled when that dialog belongs
    /// to the head talk.
    /// </summary>
    private bool IsNextDialogShowTypeSame(TALK_PROC.TalkType type)
    {
        if (talkList.Count < 1)
        {
            return false;
        }

        if (talkList[0].curDialog.dialogTem.nextDialogID > 0)
        {
            DATA_TYPE temDataType;
            TALK_PROC temTalkProc = UEGlobal.GetDataMan().GetData(talkList[0].curDialog.dialogTem.nextDialogID, ID_SPACE.ID_SPACE_TALK, out temDataType) as TALK_PROC;
            if (temTalkProc != null && temTalkProc.type == type)
            {
                return true;
            }
        }
        else
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Finishes a talk. For task-completion talks it lets the task UI refresh, then it removes the
    /// talk, and when the queue is empty it closes or hides all three windows. With null, only the
    /// removal and the window cleanup run.
    /// </summary>
    private void DoThingsWhenTalkEnd(UETalkParam talk)
    {
        if (talk != null)
        {
            switch (talk.talkType)
            {
                case UETalkType.TASK_FINISH:
                case UETalkType.TASK_SUB_TARGET_FINISH:
                    UEHostTask taskMan = UEGlobal.GetHostTaskMan();
                    if (taskMan != null)
                    {
                        // Only TASK_FINISH and TASK_SUB_TARGET_FINISH talks set this flag; other
                        // talk types end without touching the task manager.
                        taskMan.canRefreshTaskUI = true;
                    }
                    break;
            }
        }

        talkList.Remove(talk);
        // While more talks wait, the windows stay as they are so the next talk can reuse them.
        if (talkList.Count < 1)
        {
            if (fsDialogUI != null)
            {
                fsDialogUI.Close();
            }

            if (noticeDialogUI != null)
            {
                noticeDialogUI.SetInvisible(false);
            }

            if (normalDialogUI != null)
            {
                normalDialogUI.SetInvisible(false);
                normalDialogUI.Close();
            }
        }
    }

    /// <summary>
    /// Skips the rest of the head talk when dialogTID matches its current template's id_talk. Any
    /// other id, or an empty queue, is ignored.
    /// </summary>
    public void EndTalk(uint dialogTID)
    {
        if (talkList.Count < 1)
        {
            return;
        }

        UETalkParam talk = talkList[0];
        if (talk != null && talk.curDialog != null && talk.curDialog.dialogTem != null && talk.curDialog.dialogTem.id_talk == dialogTID)
        {
            DisableDialog(talk.curDialog);
            // DisableDialog may have kept the full-screen window because the next step is also
            // full screen. Since the whole talk is ending, the window is hidden and the camera
            // restored here regardless.
            if (talk.curDialog.dialogTem.type == TALK_PROC.TalkType.FULL_SCREEN)
            {
                if (fsDialogUI != null)
                {
                    fsDialogUI.Hide();
                }

                BelraVex.UECamera ecamer = BelraVex.BelraVexRoot.UECamera;
                if (ecamer != null)
                {
                    ecamer.ResetCamLayers();
                }
            }
            if (talk.curDialog != null)
            {
                UEHostUser host = UEGlobal.GetHostUser();
                host.HelpHintMan.OnHelpEvent((int)GeneralHelpHint.HelpConditionEnum.CLIENT_JOB_TYPE_QUEST_TALK_STEP_CHANGE, (int)talk.curDialog.dialogTID);
            }

            if (talk.curDialog.dialogTem.nextDialogID < 1)
            {
                DoThingsWhenTalkEnd(talk);
            }
            else
            {
                // Walks nextDialogID links until a lookup yields no TALK_PROC, keeping the last
                // template found. For example, a chain 5 -> 6 -> 9 where 9 has no successor
                // reports 9. A step-change event for that last id follows the one already sent for
                // the current step, and then the talk ends.
                TALK_PROC curTALK_PROC = talk.curDialog.dialogTem;
                TALK_PROC lastTALK_PROC = talk.curDialog.dialogTem;
                while(curTALK_PROC != null)
                {
                    DATA_TYPE temDataType;
                    curTALK_PROC = UEGlobal.GetDataMan().GetData(curTALK_PROC.nextDialogID, ID_SPACE.ID_SPACE_TALK, out temDataType) as TALK_PROC;
                    if (curTALK_PROC != null)
                    {
                        lastTALK_PROC = curTALK_PROC;
                    }
                }
                if (lastTALK_PROC != null)
                {
                    UEHostUser host = UEGlobal.GetHostUser();
                    host.HelpHintMan.OnHelpEvent((int)GeneralHelpHint.HelpConditionEnum.CLIENT_JOB_TYPE_QUEST_TALK_STEP_CHANGE, (int)lastTALK_PROC.id_talk);
                }
                DoThingsWhenTalkEnd(talk);
            }
        }
    }

    /// <summary>
    /// Ends the head talk's current step early when dialogTID matches its template id. The next
    /// Tick then treats the step as FINISHED and advances the chain, even if the step was still
    /// waiting in NOT_SHOW.
    /// </summary>
    public void ClickDialog(uint dialogTID)
    {
        if (talkList.Count < 1)
        {
            return;
        }

        UETalkParam talk = talkList[0];
        if (talk != null && talk.curDialog != null && talk.curDialog.dialogTem != null && talk.curDialog.dialogTem.id_talk == dialogTID)
        {
            talk.curDialog.dialogState = UEDialogParam.DialogShowState.FINISHED;
        }
    }

    /// <summary>
    /// Closes the notice and normal windows and keeps only talks whose current step is FULL_SCREEN,
    /// in their original order. The full-screen window and its camera state are left alone.
    /// </summary>
    public void OnJumpToInstance()
    {
        if (noticeDialogUI != null)
        {
            noticeDialogUI.Close();
        }
        if (normalDialogUI != null)
        {
            normalDialogUI.Close();
        }

        if (talkList != null)
        {
            List<UETalkParam> list = new List<UETalkParam>();
            for (int i = 0; i < talkList.Count; i++)
            {
                UETalkParam temp = talkList[i];
                if (temp != null && temp.curDialog.dialogTem != null && temp.curDialog.dialogTem.type == TALK_PROC.TalkType.FULL_SCREEN)
                {
                    list.Add(temp);
                }
            }
            talkList.Clear();
            // The list object is replaced rather than filtered in place, so any other reference to
            // the old list sees it emptied by Clear.
            talkList = list;
        }

        // The playing quest sound survives only if the new head talk's template resolves to the
        // very same audio path. For example, path A playing with the head's audio also resolving
        // to A is kept. An empty queue, a missing template or a different path stops it and clears
        // curAudioPath.
        if (!string.IsNullOrEmpty(curAudioPath))
        {
            if (talkList == null 
                || talkList.Count < 1 
                || talkList[0].curDialog.dialogTem == null
                || string.IsNullOrEmpty(UEGlobal.GetDataMan().GetPathByID(talkList[0].curDialog.dialogTem.audioPath))
                || !curAudioPath.Equals(UEGlobal.GetDataMan().GetPathByID(talkList[0].curDialog.dialogTem.audioPath)))
            {
                BelraVex.BelraVexRoot.SoundMan.StopSound(curAudioPath, BelraVex.UE_SOUND_TYPE.SOUND_QUEST);
                curAudioPath = null;
            }
        }
    }
}
