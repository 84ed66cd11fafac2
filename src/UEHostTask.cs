/*
 * Keeps the client's record of the host player's tasks. It holds four stores: the active tasks, a
 * record of finished tasks loaded from a bitset, finish counters grouped by group order id, and a
 * capped list of recently finished achievements. OnCmdActiveTaskList loads a full snapshot and
 * OnCmdVARTaskData applies single changes keyed by a reason code; both rewrite the stores and then
 * refresh whichever dialogs are open. The query methods read the same stores, using the finish
 * counters when a template has recFinishCount set and the finished record otherwise. Which tasks
 * are traced is kept in the game config's traceTask and traceBranchTask fields.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// Several methods below fetch UEGlobal.GetHostTaskMan() and call it rather than using this
/// instance, so those calls act on whatever object that global returns.
/// </summary>
public class UEHostTask
{
    /// <summary>
    /// Created lazily by SetActivityOnTrace and used only to look up a trace id for an activity; it
    /// stays null until the first call.
    /// </summary>
    UEActivityMan mActivity;
    /// <summary>
    /// Field initializers run before this body, so the red-point dictionary is already a fresh
    /// empty one when it is cleared here.
    /// </summary>
    public UEHostTask()
    {
        canRefreshTaskUI = true;
        RedPointFeederTaskNew.Clear();
    }

    /// <summary>
    /// Cap on _recentFinishedAchievements. The list fills in arrival order up to this size, is
    /// sorted once when it reaches it, and after that takes new entries only through
    /// HandleNewFinishedAchievement, which inserts them and trims the list back to this size.
    /// </summary>
    const int RECENT_ACHIEVEMENT_COUNT = 10;

    /// <summary>
    /// Active tasks, rebuilt from scratch by OnCmdActiveTaskList and edited one task at a time by
    /// OnCmdVARTaskData. It also holds the award-task list and the bounty finish states that the
    /// award and bounty queries read.
    /// </summary>
    UETaskDef.ActiveTaskList _activeTaskList = new UETaskDef.ActiveTaskList();
    /// <summary>
    /// Finished-task record used by the completion queries for templates without recFinishCount;
    /// loaded from the server bitset, with single entries set or removed by notifications.
    /// </summary>
    UETaskDef.FinishedTaskList _finishedTaskList = new UETaskDef.FinishedTaskList();
    /// <summary>
    /// Finish counters keyed by group order id, not by task id. Every task that maps to the same
    /// group shares one entry, and SearchOrCreate adds an entry the first time a group is seen.
    /// </summary>
    UETaskDef.TaskFinishCounterMap _finishCntMap = new UETaskDef.TaskFinishCounterMap();
    /// <summary>
    /// Holds references to the same entry objects stored in _finishCntMap. When a notification
    /// later rewrites an entry's timestamps, the change shows up in this list without re-adding the
    /// entry.
    /// </summary>
    List<UETaskDef.TaskFinishCounterEntry> _recentFinishedAchievements = new List<UETaskDef.TaskFinishCounterEntry>();
    /// <summary>
    /// Red-point flags keyed by task id. OnCmdVARTaskData sets one to true when a new visible
    /// branch task arrives; this class never sets a flag back to false.
    /// </summary>
    public Dictionary<uint, bool> RedPointFeederTaskNew = new Dictionary<uint, bool>();

    /************************************************************************/
    /* property and access                                                  */
    /************************************************************************/
    public bool canRefreshTaskUI { get; set; }
    /// <summary>
    /// Returns the live list rather than a copy, so a caller that modifies it changes the ordering
    /// this class maintains.
    /// </summary>
    public List<UETaskDef.TaskFinishCounterEntry> GetRecentFinishedAchievement() { return _recentFinishedAchievements; }

    /// <summary>
    /// Scans every Achievement UI record and splits its comma-separated included_achievements,
    /// returning true at the first entry that parses to id. Example: included_achievements
    /// "5,12,30" with id 12 matches on the second entry. A null dictionary or no match gives false.
    /// The cost grows with the total number of listed ids, and callers run it once per achievement
    /// popup.
    /// </summary>
    public bool IsAchieveIdInXML(uint id)
    {
        Dictionary<int, UIDataBase> dicAchUIData = UEGlobal.GetUIDataMan().GetDataDic(UIDataType.Achievement);
        if (dicAchUIData == null)
            return false;
        foreach (KeyValuePair<int, UIDataBase> kvp in dicAchUIData)
        {
            UIDataAchievement uIDataAch = kvp.Value as UIDataAchievement;
            if (!string.IsNullOrEmpty(uIDataAch.included_achievements))
            {
                string[] achIds = uIDataAch.included_achievements.Split(',');
                if (achIds != null)
                {
                    for (int i = 0; i < achIds.Length; ++i)
                    {
                        int p = -1;
                        // The int from TryParse is compared with the uint id after both are
                        // widened to long, so a negative entry such as "-1" can never match.
                        if (int.TryParse(achIds[i], out p) && p == id)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    // 设置跟踪支线任务
    public void SetTraceBranchTask(uint taskID)
    {
        UETaskDef.ActiveTask task = GetActiveTaskByID(taskID);
        if (task == null || task.taskTID == GetTraceBranchTaskID())
            return;

        // The branch trace lives in the game config, not in this object, so GetTraceBranchTaskID
        // and GetTraceBranchTask read it back from there.
        UEGlobal.GetGame().Config.GameSet.traceBranchTask = taskID;

        DlgFeederTask dlg = UEGlobal.GetUIMan().GetDialog<DlgFeederTask>();
        if (dlg != null)
        {
            dlg.RefreshData();
        }
    }
    /// <summary>
    /// Returns 0 after ResetTraceBranchTask. GetTraceBranchTask then finds no active task unless
    /// some active task has id 0.
    /// </summary>
    public uint GetTraceBranchTaskID()
    {
        return UEGlobal.GetGame().Config.GameSet.traceBranchTask;
    }

    // 设置跟踪赏金任务
    public void SetTraceBountyTask(uint taskID)
    {
        if (UEGlobal.IsFakeBountyTask(taskID))
        {
            return;
        }

        UETaskDef.UETask task = UEGlobal.GetTaskMan().GetTaskTempByID(taskID);
        if (task == null || !task.canBeShown)
            return;

        // Written to the same traceTask field that SetActivityOnTrace writes, so bounty and
        // activity tracing share one slot and whichever writes last wins.
        UEGlobal.GetGame().Config.GameSet.traceTask = taskID;

        DlgBountyTask dlg = UEGlobal.GetUIMan().GetDialog<DlgBountyTask>();
        if (dlg != null)
        {
            dlg.Refresh();
        }
    }
    /// <summary>
    /// Clears the branch trace slot by writing 0. Completing a branch or key task that is being
    /// traced calls this.
    /// </summary>
    public void ResetTraceBranchTask()
    {
        UEGlobal.GetGame().Config.GameSet.traceBranchTask = 0;
    }
    /// <summary>
    /// Reads the shared bounty/activity trace slot; GetTaskState compares against it to tell traced
    /// from untraced tasks.
    /// </summary>
    public uint GetTraceTaskID()
    {
        return UEGlobal.GetGame().Config.GameSet.traceTask;
    }

    public void ResetTraceTask()
    {
        UEGlobal.GetGame().Config.GameSet.traceTask = 0;
    }

    /// <summary>
    /// Passes the question to the active list. A missing list answers false.
    /// </summary>
    public bool IsTaskMonster(uint monsterTID)
    {
        if (_activeTaskList != null)
            return _activeTaskList.IsTaskMonster(monsterTID);
        return false;
    }

    /************************************************************************/
    /* server notification                                                  */
    /************************************************************************/
    // 世界服务器玩家任务列表
    public void OnCmdActiveTaskList(UEGSS2CTaskList cmd)
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
            return;
        if (_activeTaskList == null)
            _activeTaskList = new UETaskDef.ActiveTaskList();
        _activeTaskList.Clear();
        for (int i = 0; i < cmd._taskList.Count; i++)
        {
            InfoTask data = cmd._taskList[i];
            // A task whose template is unknown is logged and skipped, so it never enters the
            // active list and later lookups of that id return null.
            if (taskMan.GetTaskTempByID(data.taskTID) == null)
            {
                UELogMan.LogError("task template cann't find the right task data,id = " + data.taskTID);
                continue;
            }

            // Every field is copied from the server record. The list and map fields (sub targets,
            // summons, slots) are assigned by reference, so the task shares those objects with the
            // command.
            UETaskDef.ActiveTask task = new UETaskDef.ActiveTask(data.taskTID);
            task.taskState = data.taskState;
            task.quality = data.quality;
            task.timeStampReceiveTask = data.timeStampReceiveTask;
            task.timeStampLastIO = data.timeStampLastIO;
            task.timeUsedOnLastIO = data.timeUsedOnLastIO;
            task.timeLimit = data.timeLimit;
            task.finishedSubTargetList = data.finishedSubTargetList;
            task.NPCID = data.NPCID;
            task.subTargetIDList = data.subTargetIDList;
            task.summonedUniteList = data.summonedUniteList;
            task.slotNumMap = data.slotNumMap;
            // The task is added before endTime is computed. The list holds the same object, so the
            // endTime set below is still visible through lookups.
            _activeTaskList.AddActiveTask(task);

            // A fixed time limit on the template gives an absolute deadline counted from when the
            // task was received. Example: received at 1000 with timeLimit 600 gives endTime 1600,
            // truncated to int.
            if (task.taskTemp.timeLimit != 0)
            {
                task.endTime = (int)(task.timeStampReceiveTask + task.taskTemp.timeLimit);
            }
            else
            {
                // Without a fixed limit, the first fail condition of open-time type whose window
                // is open right now sets the deadline to server time plus the time left. Example:
                // server time 5000 and timeRemain 120 give endTime 5120. If no condition matches,
                // endTime keeps its default.
                for (int j = 0; j < task.taskTemp.taskFailConds.Count; ++j)
                {
                    int timeRemain = -1;
                    UETaskDef.UETask.TaskCond taskCond = task.taskTemp.taskFailConds[j];
                    if (UEGlobal.GetGame() != null && taskCond != null &&
                        taskCond.deliverCondType == UETaskDef.ETaskCondition.enumTCOpenTime &&
                        taskCond.openTimeParam != null && taskCond.openTimeParam.IsInOpenTime(ref timeRemain))
                    {
                        task.endTime = UEGlobal.GetGame().GetServGMTTime() + timeRemain;
                        break;
                    }
                }
            }

            // An unfinished rename task opens the rename dialog and sends the tutorial_complete
            // SDK event. A rename task that has already succeeded opens nothing.
            if (task.IsRenameTask() && !task.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_SUCCESS))
            {
                UEGlobal.GetUIMan().OpenDialog<DlgHostRename>(false);
                SDKMan.GetInstance().SendTuneSDKEvent("tutorial_complete");
            }
        }
        // Award data is loaded before the popups below, so the award queries reflect this snapshot
        // by the time any dialog reacts.
        _activeTaskList.InitAwardTaskData(cmd._achievementList);
        // Completion popups for achievements in the snapshot appear only when the session's server
        // is not cross-server. For each achievement, the template must be shown, the client must
        // not be on the central server, and the id must be listed in some Achievement UI record.
        // The loop is the body of this if.
        if (taskMan != null && !UEGlobal.GetServerListMan().IsCrossServer(UEGlobal.GetSession().curSever.OrigClusterId))
        for (int i = 0; i < cmd._achievementList.Count; i++)
        {
            UETaskDef.UETask task = taskMan.GetTaskTempByID(cmd._achievementList[i]);
            if (task != null && task.canBeShown && !UEGlobal.IsServerCentral() && IsAchieveIdInXML(cmd._achievementList[i]))
            {
                DlgTaskComplete taskCompleteDialog = UEGlobal.GetUIMan().OpenDialog<DlgTaskComplete>(false);
                if (taskCompleteDialog != null)
                {
                    taskCompleteDialog.ShowTaskComplte(task.taskId);
                }
            }
        }
        // Bounty finish states are added after the active list is rebuilt and are not cleared
        // here, so they build on the list's existing bounty data.
        for (int i = 0; i < cmd._bountyFinishState.Count; i++)
        {
            _activeTaskList.AddBountyFinishData(cmd._bountyFinishState[i].taskID, cmd._bountyFinishState[i].quality, cmd._bountyFinishState[i].subTargetIndex);
        }

        // The finished-task record is rebuilt from the server's count and bitset; IsTaskComplete
        // reads it for templates without finish counting.
        _finishedTaskList.InitData(cmd._finishedTaskList.taskCount, cmd._finishedTaskList.arrBitset);

        // The recent list is rebuilt from the counter records in server order. The first
        // RECENT_ACHIEVEMENT_COUNT qualifying entries are appended and then sorted by
        // timeStampDeliver, newest first. Each later entry goes through
        // HandleNewFinishedAchievement, which places it by timeStampComplete.
        _recentFinishedAchievements.Clear();
        for (int i = 0; i < cmd._taskFinishCounterInfo.count; ++i)
        {
            // SearchOrCreate returns the existing entry for the group or a new one, and all four
            // fields are overwritten whichever it was.
            UETaskDef.TaskFinishCounterEntry entry = _finishCntMap.SearchOrCreate(cmd._taskFinishCounterInfo.dataList[i].groupID);
            if (entry != null)
            {
                entry.updateTime = cmd._taskFinishCounterInfo.dataList[i].updateTime;
                entry.timeStampComplete = cmd._taskFinishCounterInfo.dataList[i].timeStampComplete;
                entry.finishCount = cmd._taskFinishCounterInfo.dataList[i].finishCount;
                entry.timeStampDeliver = cmd._taskFinishCounterInfo.dataList[i].timeStampDeliver;
                UInt32 taskId = 0;
                // Only groups that point to an achievement task with a shown template reach the
                // recent list. The continue skips just the list step; the counter fields above
                // have already been written.
                if (taskMan != null && taskMan.IsGroupIDPointToAchievementTask((int)cmd._taskFinishCounterInfo.dataList[i].groupID, ref taskId))
                {
                    UETaskDef.UETask task = taskMan.GetTaskTempByID(taskId);
                    if (task == null || !task.canBeShown)
                    {
                        continue;
                    }

                    // Example: with nine entries, the tenth is appended, the count reaches 10, and
                    // the whole list is sorted once. The eleventh entry then takes the else
                    // branch.
                    if (_recentFinishedAchievements.Count < RECENT_ACHIEVEMENT_COUNT)
                    {
                        _recentFinishedAchievements.Add(entry);
                        if (_recentFinishedAchievements.Count == RECENT_ACHIEVEMENT_COUNT)
                        {
                            SortRecentAchievementList();
                        }
                    }
                    else if (_recentFinishedAchievements.Count == RECENT_ACHIEVEMENT_COUNT)
                    {
                        HandleNewFinishedAchievement(entry);
                    }
                }
            }
        }

        // The main task dialog is refreshed once, after all stores are rebuilt, so it never shows
        // a half-loaded state.
        DlgMainTask dlgTask = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
        if (dlgTask != null)
        {
            dlgTask.RefreshTaskData();
        }
        // If the current bounty trace is still active, or no bounty candidate can be picked, the
        // activity manager gets a chance to set the trace, with id 0.
        if (!CheckSetTraceBountyTask())
        {
            SetActivityOnTrace(0U);
        }

        // Unlock checks run last so they see the finished record and counters from this snapshot.
        UIUnlockMan.GetInstance().CheckLock();
    }

    /// <summary>
    /// Creates the activity manager on first use and asks it for a trace id. Only a positive result
    /// overwrites traceTask; 0 leaves the current trace in place. GetTraceID is called a second
    /// time for the write.
    /// </summary>
    public void SetActivityOnTrace(uint taskID = 0)
    {
        if (mActivity == null)
        {
            mActivity = new UEActivityMan();
        }
        if (mActivity.GetTraceID(taskID) > 0)
        {
            UEGlobal.GetGame().Config.GameSet.traceTask = mActivity.GetTraceID(taskID);
        }
    }

    /// <summary>
    /// Returns false without changing anything while the traced task is still active. Otherwise it
    /// builds candidates: fake bounty tasks whose adventureLV equals the host's adventure level; if
    /// there are none, every bounty task. The first candidate that is not complete, is active, and
    /// cannot yet claim its award becomes the trace, and the method returns true. Example:
    /// candidates 101, 102, 103, where 101 is complete, 102 is not active and 103 is active without
    /// success, trace 103.
    /// </summary>
    public bool CheckSetTraceBountyTask()
    {
        UETaskDef.ActiveTask curTrackingTask = GetActiveTaskByID(UEGlobal.GetGame().Config.GameSet.traceTask);
        if (curTrackingTask != null)
        {
            return false;
        }

        // 先找跟踪数据
        List<uint> finalTrackTask = new List<uint>();
        int level = UEGlobal.GetHostAdventureLv();

        List<UIDataBountyTaskFake> lstBountyTaskFake = UIDataUtil.GetLstBountyTaskFake();
        if (lstBountyTaskFake != null)
            for (int i = 0; i < lstBountyTaskFake.Count; i++)
            {
                if (lstBountyTaskFake[i].adventureLV == level)
                {
                    finalTrackTask.Add((uint)lstBountyTaskFake[i].taskId);
                }
            }

        // When fake candidates exist at this level the method returns false at once, so the loop
        // below only ever walks the regular bounty list.
        if (finalTrackTask.Count < 1)
        {
            List<UIDataBountyTask> lstBountyTask = UIDataUtil.GetLstBountyTask();
            if (lstBountyTask != null)
                for (int i = 0; i < lstBountyTask.Count; i++)
                {
                    finalTrackTask.Add((uint)lstBountyTask[i].taskID);
                }
        }
        else
        {
            return false;// 有跟踪任务
        }

        for (int i = 0; i < finalTrackTask.Count; i++)
        {
            // Skipping tasks whose award can already be claimed keeps the trace on work that still
            // has to be done.
            if ( !IsTaskComplete(finalTrackTask[i]))
            {
                UETaskDef.ActiveTask activeTask = GetActiveTaskByID(finalTrackTask[i]);
                if (activeTask != null)
                {
                    if (!CanGetTaskAward(finalTrackTask[i]))
                    {
                        // SetTraceBountyTask checks again that the template is shown and not a
                        // fake id, so a candidate may be refused there even though true is still
                        // returned.
                        SetTraceBountyTask(finalTrackTask[i]);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the == operator on entries taken from the counter map, which finds whether that same
    /// entry is already held, so the same group is not added twice.
    /// </summary>
    bool IsEntryInRecentFinishedAchievements(UETaskDef.TaskFinishCounterEntry entry)
    {
        for (int i = 0; i < _recentFinishedAchievements.Count; ++i)
        {
            if (_recentFinishedAchievements[i] == entry)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Bubble sort, newest timeStampDeliver first. Example: values 5, 9, 7. The first pass swaps 5
    /// with 9 and then 5 with 7, giving 9, 7, 5. The second pass finds 9 and 7 already in order.
    /// Entries with equal values are never swapped, so they keep their order. The list is capped at
    /// ten, so the quadratic cost is small.
    /// </summary>
    void SortRecentAchievementList()
    {
        if (_recentFinishedAchievements == null)
        {
            return;
        }

        for (int i = 0; i < _recentFinishedAchievements.Count - 1; ++i)
        {
            for (int j = 0; j < (_recentFinishedAchievements.Count - 1 - i); ++j)
            {
                if (_recentFinishedAchievements[j].timeStampDeliver < _recentFinishedAchievements[j + 1].timeStampDeliver)
                {
                    UETaskDef.TaskFinishCounterEntry temp = _recentFinishedAchievements[j + 1];
                    _recentFinishedAchievements[j + 1] = _recentFinishedAchievements[j];
                    _recentFinishedAchievements[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Inserts newEntry before the first element whose timeStampComplete is smaller, then drops the
    /// last element if the list grew past the cap. If no element is smaller, newEntry is appended
    /// only while there is room. Example: a full list with complete times 90, 70, 50 and so on, and
    /// a new time of 80: it goes in at index 1 and the oldest falls off. A new time of 10 is
    /// dropped. Duplicates are not checked here.
    /// </summary>
    void HandleNewFinishedAchievement(UETaskDef.TaskFinishCounterEntry newEntry)
    {
        if (_recentFinishedAchievements == null)
        {
            return;
        }

        if (_recentFinishedAchievements.Count > 0)
        {
            for (int i = 0; i < _recentFinishedAchievements.Count; ++i)
            {
                if (_recentFinishedAchievements[i].timeStampComplete < newEntry.timeStampComplete)
                {
                    _recentFinishedAchievements.Insert(i, newEntry);
                    if (_recentFinishedAchievements.Count > RECENT_ACHIEVEMENT_COUNT)
                    {
                        _recentFinishedAchievements.RemoveAt(_recentFinishedAchievements.Count - 1);
                    }

                    return;
                }
            }

            if (_recentFinishedAchievements.Count < RECENT_ACHIEVEMENT_COUNT)
            {
                _recentFinishedAchievements.Add(newEntry);
            }
        }
        else
        {
            _recentFinishedAchievements.Add(newEntry);
        }
    }

    // 世界服务器VAR玩家任务信息
    public void OnCmdVARTaskData(UEGSS2CTaskVARData cmd)
    {
        bool needRefreshBranchTask = false;                  // 需要刷新tracebranchtask
        UInt32 taskId = 0;
        switch (cmd.taskBase.reason)
        {
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_NEW:
                {
                    // Builds a fresh ActiveTask from the notification rather than looking one up.
                    // A task with the same id that is already in the list is handled by
                    // AddActiveTask.
                    if (cmd.notifyNewTask != null)               // 收到
                    {
                        UETaskMan taskMan = UEGlobal.GetTaskMan();
                        if (taskMan == null)
                            return;
                        UETaskDef.UETask taskTemp = taskMan.GetTaskTempByID(cmd.taskBase.id);
                        if (taskTemp == null)
                        {
                            UELogMan.LogError("task template cann't find the right task data,id = " + cmd.taskBase.id);
                            return;
                        }
                        // The analytics breakpoint and the growth event are sent before the task
                        // is added, so they fire even if a later step stops early.
                        SDKMan.GetInstance().DataBreakPoint("Game_Task_Accept", "type:" + taskTemp.taskType.ToString
                            () + " id:" + cmd.taskBase.id.ToString());

                        // Daily tasks get the DAILY growth category and every other type the
                        // DEFAULT one.
                        GROWTHY_ACHIEVEMENT_CAT growthyCat = GROWTHY_ACHIEVEMENT_CAT.DEFAULT;
                        if (taskTemp.taskType == UETaskDef.TaskType.TASK_DAILY)
                        {
                            growthyCat = GROWTHY_ACHIEVEMENT_CAT.DAILY;
                        }

                        UEGrowthyMan.SendGrowthyAchievementEvent(GROWTHY_ACHIEVEMENT_TAG.QUEST, growthyCat, taskTemp.taskName.ToString(), taskTemp.taskId);

                        if (UEGlobal.GetHelpMan() != null)
                        {
                            UEGlobal.GetHelpMan().OnHelpEvent(1, (int)cmd.taskBase.id, -1);
                        }

                        UETaskDef.ActiveTask task = new UETaskDef.ActiveTask(cmd.taskBase.id);
                        task.timeStampReceiveTask = cmd.notifyNewTask.curTime;
                        task.quality = cmd.notifyNewTask.quality;
                        task.taskState = 0;
                        // Copies exactly subTags.size indices from tagsIndex; the sub-target list
                        // on a new task starts out empty from its constructor.
                        for (int i = 0; i < cmd.notifyNewTask.subTags.size; i++)
                        {
                            task.subTargetIDList.Add(cmd.notifyNewTask.subTags.tagsIndex[i]);
                        }

                        // Same deadline rule as the snapshot handler: a fixed limit counts from
                        // the receive time; otherwise the first open-time fail condition whose
                        // window is open sets the deadline.
                        if (task.taskTemp.timeLimit != 0)
                        {
                            task.endTime = (int)(task.timeStampReceiveTask + task.taskTemp.timeLimit);
                        }
                        else
                        {
                            for (int j = 0; j < task.taskTemp.taskFailConds.Count; ++j)
                            {
                                int timeRemain = -1;
                                UETaskDef.UETask.TaskCond taskCond = task.taskTemp.taskFailConds[j];
                                if (UEGlobal.GetGame() != null && taskCond != null &&
                                    taskCond.deliverCondType == UETaskDef.ETaskCondition.enumTCOpenTime &&
                                    taskCond.openTimeParam != null && taskCond.openTimeParam.IsInOpenTime(ref timeRemain))
                                {
                                    task.endTime = UEGlobal.GetGame().GetServGMTTime() + timeRemain;
                                    break;
                                }
                            }
                        }

                        // The task is added before the trace and UI steps below, because
                        // SetTraceBranchTask only accepts active tasks and CheckSetTraceBountyTask
                        // looks tasks up in the active list.
                        _activeTaskList.AddActiveTask(task);

                        // A new task has state 0, so the success check used in the snapshot
                        // handler is not needed and the rename dialog always opens.
                        if (task.IsRenameTask())
                        {
                            UEGlobal.GetUIMan().OpenDialog<DlgHostRename>(false);
                        }

                        task.HandleNewTaskOpertation();

                        // A forced trace goes to the branch slot for key and branch tasks, and to
                        // the bounty/activity slot for every other type except region tasks, which
                        // are not traced here at all.
                        if (task.taskTemp.forceTrace)
                        {
                            if (task.taskTemp.IsKeyTask() || task.taskTemp.IsBranch())
                            {
                                SetTraceBranchTask(task.taskTID);
                            }
                            else if(!task.taskTemp.IsRegionTask())
                            {
                                SetTraceBountyTask(task.taskTID);
                            }
                        }

                        // For a bounty, a leftover finish state with the same id is cleared first
                        // so the dialog does not show the task as done. CheckSetTraceBountyTask
                        // then keeps the trace if it still points at an active task, including one
                        // forced just above.
                        if (task.taskTemp.IsBounty())
                        {
                            if (_activeTaskList != null && _activeTaskList.GetBountyFinishState(cmd.taskBase.id) != null)
                            {
                                _activeTaskList.CleanBountyFinishState(cmd.taskBase.id);
                            }

                            needRefreshBranchTask = true;
                            taskId = task.taskTID;
                            CheckSetTraceBountyTask();
                            DlgBountyTask bountyTaskDlg = UEGlobal.GetUIMan().GetDialog<DlgBountyTask>();
                            if (bountyTaskDlg != null)
                            {
                                bountyTaskDlg.ServerRefreshCallBack(task.taskTID);
                            }
                        }
                        else if (task.taskTemp.IsAdventure())
                        {
                            needRefreshBranchTask = true;
                            taskId = task.taskTID;
                            CheckSetTraceBountyTask();
                        }
                        else if (task.taskTemp.IsKeyTask() || task.taskTemp.IsBranch())
                        {
                            DlgMainTask mainTaskDlg = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
                            if (mainTaskDlg != null)
                            {
                                mainTaskDlg.ShowNewTip();
                            }
                            DlgFeederTask branchTaskDlg = UEGlobal.GetUIMan().GetDialog<DlgFeederTask>();
                            if (branchTaskDlg != null)
                            {
                                branchTaskDlg.RefreshData();
                            }
                            // The new-branch red point appears only for shown branch tasks, and
                            // only when the first red-point level record's task_limit is not
                            // limited. Key tasks reach this block but never set a flag.
                            if (UEGlobal.GetRedPointMan() != null && task.taskTemp.canBeShown && task.taskTemp.IsBranch())
                            {
                                List<UIDataRedPointLevel> _lstRedPointLevel = UIDataUtil.GetLstRedPointLevel();
                                int Level = UEGlobal.GetHostPlayerLevel();
                                if (_lstRedPointLevel != null && _lstRedPointLevel.Count > 0 && !UEGlobal.IsLimited(_lstRedPointLevel[0].task_limit))
                                {
                                    RedPointFeederTaskNew[cmd.taskBase.id] = true;
                                    UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.FeederTask, true);
                                }
                            }
                        }

                        // Checked against whatever the list now reports as the main and region
                        // task, so the receive animation plays only when this new task took one of
                        // those roles.
                        if (task == _activeTaskList.GetActiveMainTask() || task == _activeTaskList.GetActiveRegionTask())
                        {
                            DlgMainTask dlgTask = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
                            if (dlgTask != null)
                            {
                                DlgMainTask.TaskAniParam aniParam = new DlgMainTask.TaskAniParam();
                                aniParam.aniType = DlgMainTask.TaskAniType.TASK_RECEIVE;
                                aniParam.taskTID = cmd.taskBase.id;
                                dlgTask.PlayTaskAni(aniParam);

                                UERobot robot = UEGlobal.GetRobot();
                                // Auto help runs only while the robot is running from a manual
                                // source and the task is not a help-trans-instance task. Outside
                                // an instance it handles key tasks; inside one it handles region
                                // tasks.
                                if (robot != null && robot.IsRunning() && robot.IsSourceFromMannual() && !task.IsTaskHelpTransInstance())
                                {
                                    if (!UEPlayerUtil.IsHostInInstance())
                                    {
                                        if (task.taskTemp.IsKeyTask())
                                        {
                                            UETaskUtil.HandleTaskHelpOperation(cmd.taskBase.id, false);
                                        }
                                    }
                                    else
                                    {
                                        if (task.taskTemp.IsRegionTask())
                                        {
                                            UETaskUtil.HandleTaskHelpOperation(cmd.taskBase.id, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            // Updates an existing slot count or adds the slot. A task that is not active ignores
            // the notification and no refresh is flagged.
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_SLOT_SET_NUM:
                {
                    if (cmd.notifySlotSetNum != null)            // 更新插槽
                    {
                        UETaskDef.ActiveTask task = GetActiveTaskByID(cmd.taskBase.id);
                        if (task != null)
                        {
                            if (task.slotNumMap.ContainsKey(cmd.notifySlotSetNum.slotID))
                            {
                                task.slotNumMap[cmd.notifySlotSetNum.slotID] = cmd.notifySlotSetNum.slotNum;
                            }
                            else
                            {
                                task.slotNumMap.Add(cmd.notifySlotSetNum.slotID, cmd.notifySlotSetNum.slotNum);
                            }

                            needRefreshBranchTask = true;
                            taskId = task.taskTID;
                        }
                    }
                }
                break;
            // Giving up removes the task without any dialog refresh or trace change; a trace still
            // pointing at it simply finds no active task.
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_GIVE_UP:
                {
                    UETaskDef.ActiveTask task = GetActiveTaskByID(cmd.taskBase.id);
                    if (task != null)                            // 放弃任务
                    {
                        _activeTaskList.RemoveActiveTask(task);
                    }
                }
                break;
            // Completion only matters for a task still in the active list. An unknown id does
            // nothing, including the analytics and unlock checks.
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_COMPLETE:
                {
                    UETaskDef.ActiveTask task = GetActiveTaskByID(cmd.taskBase.id);
                    if (task != null)                            // 完成任务
                    {
                        SDKMan.GetInstance().DataBreakPoint("Game_Task_Clear", "type:" + task.taskTemp.taskType.ToString
                            () + " id:" + cmd.taskBase.id.ToString());

                        // Walks every mount config to queue quick actions tied to this task. The
                        // unlock action is queued only for one fixed mount config id. The break
                        // after the time-limit action stops the walk at the first match, but only
                        // when the quick action manager exists.
                        List<UIDataMount> mounts = UIDataUtil.GetLstMount();
                        for (int i = 0; i < mounts.Count; ++i)
                        {
                            UIDataMount mount = mounts[i];
                            MOUNT_CONFIG mountCfg = UEDataUtil.GetMountConfig(mount.tid);
                            if (mountCfg != null)
                            {
                                if (mountCfg.id == 2367 &&
                                    mountCfg.unlock_req_mount_task_id1 == task.taskTID)
                                {
                                    if (UEGlobal.GetQuickActionMan() != null)
                                    {
                                        UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.MOUNT_UNLOCK, mountCfg.id);
                                    }
                                }

                                if (mountCfg.time_limit_active_task_tid == task.taskTID)
                                {
                                    if (UEGlobal.GetQuickActionMan() != null)
                                    {
                                        UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.MOUNT_TIME_LIMIT_ACTIVE, mountCfg.id);

                                        break;
                                    }
                                }
                            }
                        }

                        // A completion without the success flag is treated as a failure: the main
                        // dialog is flagged for refresh, failure handling runs, and the task is
                        // removed. None of the finish record, award or popup steps below run.
                        if (!task.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_SUCCESS))
                        {
                            needRefreshBranchTask = true;
                            taskId = task.taskTID;
                            task.HandleTaskFailedOperation();
                            _activeTaskList.RemoveActiveTask(task);
                        }
                        else
                        {
                            if (UEGlobal.GetHelpMan() != null)
                            {
                                UEGlobal.GetHelpMan().OnHelpEvent(2, (int)cmd.taskBase.id, -1);
                            }
                            // Only templates with needRecord set get an entry in the finished
                            // record that IsTaskComplete reads for templates without finish
                            // counting.
                            if (task.taskTemp.needRecord)
                                _finishedTaskList.SetTaskFinish(cmd.taskBase.id, true);
                            if (task.taskTemp.IsAchievement())
                            {
                                // Achievements whose award the client must claim join the award
                                // list, which CanGetTaskAward checks through the active list.
                                if (task.taskTemp.DoNeedClientGetAward())
                                {
                                    _activeTaskList.AddAwardTask(cmd.taskBase.id);
                                }
                                UEGrowthyMan.SendGrowthyAchievementEvent(GROWTHY_ACHIEVEMENT_TAG.ACHIEVEMENT, GROWTHY_ACHIEVEMENT_CAT.EXPERIENCE, task.taskTemp.taskName.ToString(), task.taskTemp.taskId);
                            }

                            // The task is removed before the per-type steps below, and the local
                            // reference stays usable. This order matters for bounty tasks:
                            // CheckSetTraceBountyTask then no longer finds the traced task active
                            // and picks a new one.
                            _activeTaskList.RemoveActiveTask(task);
                            task.HandleTaskCompleteOperation();

                            if (task.IsRenameTask())
                            {
                                DlgHostRename dlgRename = UEGlobal.GetUIMan().GetDialog<DlgHostRename>();
                                if (dlgRename != null)
                                {
                                    dlgRename.Close();
                                }
                            }

                            if (task.taskTemp.IsAchievement())
                            {
                                // The completion popup needs a shown template and an id listed in
                                // an Achievement UI record; the achievement dialog is refreshed
                                // either way.
                                if (task.taskTemp.canBeShown && IsAchieveIdInXML(task.taskTemp.taskId))
                                {
                                    DlgTaskComplete taskCompleteDialog = UEGlobal.GetUIMan().OpenDialog<DlgTaskComplete>(false);
                                    if (taskCompleteDialog != null)
                                    {
                                        taskCompleteDialog.ShowTaskComplte(task.taskTemp.taskId);
                                    }
                                }

                                DlgAdventureAchieve dlgAchieve = UEGlobal.GetUIMan().GetDialog<DlgAdventureAchieve>();
                                if (dlgAchieve != null)
                                {
                                    dlgAchieve.AchievementDataUpdateCallBack(cmd.taskBase.id);
                                }
                            }
                            else if (task.taskTemp.IsAdventure())
                            {
                                UEGlobal.ShowNotify(UEGlobal.GetString("ADVENTURE_COMPLETE"), DlgTipMan.MessageType.SPECIAL);
                                DlgAdventureLevel dlgAdventure = UEGlobal.GetUIMan().GetDialog<DlgAdventureLevel>();
                                if (dlgAdventure != null)
                                {
                                    dlgAdventure.RefreshTaskCell(cmd.taskBase.id, true);
                                }
                            }
                            else if (task.taskTemp.IsBounty())
                            {
                                // Only when the finished bounty was the traced one is a
                                // replacement chosen, first among bounties and then from the
                                // activity manager.
                                if (UEGlobal.GetGame().Config.GameSet.traceTask == task.taskTID)
                                {
                                    if (!CheckSetTraceBountyTask())
                                    {
                                        SetActivityOnTrace(0U);
                                    }
                                }


                                // The bounty finish record keeps only the first sub target index;
                                // a bounty with no sub targets is logged and gets no record.
                                if (task.subTargetIDList.Count >= 1)
                                {
                                    _activeTaskList.AddBountyFinishData(task.taskTID, task.quality, task.subTargetIDList[0]);
                                }
                                else
                                {
                                    UELogMan.LogError("bounty task do not have any sub target!");
                                }
                                DlgBountyTask bountyTaskDlg = UEGlobal.GetUIMan().GetDialog<DlgBountyTask>();
                                if (bountyTaskDlg != null)
                                {
                                    bountyTaskDlg.ServerFinishedCallBack(cmd.taskBase.id);
                                }

                                DlgActivity dlgActivity = UEGlobal.GetUIMan().GetDialog<DlgActivity>();
                                if (dlgActivity != null)
                                {
                                    dlgActivity.RefreshBountyTask();
                                }
                            }
                            else if (task.taskTemp.IsActivity())
                            {
                                DlgActivityInfo dlgGuild = UEGlobal.GetUIMan().GetDialog<DlgActivityInfo>();
                                if (dlgGuild != null)
                                {
                                    dlgGuild.RefreshActivity();
                                }
                                DlgActivityTimeLimit dlgTime = UEGlobal.GetUIMan().GetDialog<DlgActivityTimeLimit>();
                                if (dlgTime != null)
                                {
                                    dlgTime.RefreshActivity();
                                }
                                DlgLeagueActivity dlgLeague = UEGlobal.GetUIMan().GetDialog<DlgLeagueActivity>();
                                if (dlgLeague != null)
                                {
                                    dlgLeague.RefreshActivity();
                                }

                                // A traced activity asks the activity manager for the next trace
                                // id, passing the finished task's id.
                                if (UEGlobal.GetGame().Config.GameSet.traceTask == task.taskTID)
                                {
                                    SetActivityOnTrace(task.taskTID);
                                }

                                DlgLeagueDonation dld = UEGlobal.GetUIMan().GetDialog<DlgLeagueDonation>();
                                if (dld != null)
                                {
                                    // Only these fixed task ids refresh the donation dialog's
                                    // counts, and only the single id below refreshes the activity
                                    // info dialog a second time.
                                    if (task.taskTID == 736 || task.taskTID == 884 || task.taskTID == 885)
                                        dld.RefreshTimes();
                                }

                                DlgActivityInfo dlga = UEGlobal.GetUIMan().GetDialog<DlgActivityInfo>();
                                if (dlga != null)
                                {
                                    if (task.taskTID == 1382)
                                          dlga.RefreshActivity();
                                }
                            }
                            else if (task.taskTemp.IsBranch() || task.taskTemp.IsKeyTask())
                            {
                                // Uses the global host task manager rather than this instance to
                                // reset the branch trace when the finished task was the traced
                                // one.
                                UEHostTask hostTask = UEGlobal.GetHostTaskMan();
                                if (hostTask != null && hostTask.GetTraceBranchTaskID() == task.taskTID)
                                {
                                    hostTask.ResetTraceBranchTask();
                                }

                                DlgFeederTask dlgTask = UEGlobal.GetUIMan().GetDialog<DlgFeederTask>();
                                if (dlgTask != null)
                                {
                                    dlgTask.RefreshData();
                                }
                            }

                            // Fake bounty ids are handled separately from the type chain above, so
                            // a fake id that is also a bounty type gets both sets of refreshes.
                            if (UEGlobal.IsFakeBountyTask(cmd.taskBase.id))
                            {
                                if (UEGlobal.GetGame().Config.GameSet.traceTask == task.taskTID)
                                {
                                    CheckSetTraceBountyTask();
                                }

                                DlgBountyTask bountyTaskDlg = UEGlobal.GetUIMan().GetDialog<DlgBountyTask>();
                                if (bountyTaskDlg != null)
                                {
                                    bountyTaskDlg.ServerFinishedCallBack(cmd.taskBase.id);
                                }

                                DlgActivity dlgActivity = UEGlobal.GetUIMan().GetDialog<DlgActivity>();
                                if (dlgActivity != null)
                                {
                                    dlgActivity.RefreshBountyTask();
                                }
                            }

                            // Unlock checks run once the finish record and award list reflect this
                            // completion.
                            UIUnlockMan.GetInstance().CheckLock();
                        }
                    }
                }
                break;
            // Claiming an award removes the id from the award list. The achievement and feeder
            // dialogs refresh so the claim state they show goes away.
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_COMPLETE_AWARD:
                {
                    UETaskMan taskMan = UEGlobal.GetTaskMan();
                    if (taskMan == null)
                        return;
                    // 领取奖励
                    UETaskDef.UETask taskTemp = taskMan.GetTaskTempByID(cmd.taskBase.id);
                    if (taskTemp == null)
                        return;

                    _activeTaskList.RemoveAwardTask(cmd.taskBase.id);
                    if (taskTemp.IsAchievement())
                    {
                        DlgAdventureAchieve dlgAchieve = UEGlobal.GetUIMan().GetDialog<DlgAdventureAchieve>();
                        if (dlgAchieve != null)
                        {
                            dlgAchieve.AchievementDataUpdateCallBack(cmd.taskBase.id);
                        }
                    }
                    if (taskTemp.IsBranch() || taskTemp.IsKeyTask())
                    {
                        DlgFeederTask dlgTask = UEGlobal.GetUIMan().GetDialog<DlgFeederTask>();
                        if (dlgTask != null)
                        {
                            dlgTask.RefreshData();
                        }
                    }
                }
                break;
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_ERROR_CODE:
                {
                    // The server's numeric code is cast straight to TaskErrorCode, and
                    // NotifyTaskError looks up its message by the enum name.
                    if (cmd.notifyTaskError != null)             // 错误提示
                    {
                        NotifyTaskError((UETaskDef.TaskErrorCode)cmd.notifyTaskError.errCode);
                    }
                }
                break;
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISHED:
                {
                    if (cmd.notifyTaskFinished != null)          // 任务完成通知
                    {
                        UETaskDef.ActiveTask task = GetActiveTaskByID(cmd.taskBase.id);
                        if (task != null)
                        {
                            // The server state replaces the local flags wholesale, and the success
                            // bit decides between the success and failure analytics events.
                            task.taskState = cmd.notifyTaskFinished.state;
                            if (task.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_SUCCESS))
                            {
                                SDKMan.GetInstance().DataBreakPoint("Game_Task_Success", "type:" + task.taskTemp.taskType.ToString
                                    () + " id:" + cmd.taskBase.id.ToString());

                                // The finished animation plays only for shown key or region tasks;
                                // other types reach only the type-specific steps below.
                                if (task.taskTemp.IsKeyTask() || task.taskTemp.IsRegionTask())
                                {
                                    if (task.taskTemp.canBeShown)
                                    {
                                        DlgMainTask dlgTask = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
                                        if (dlgTask != null)
                                        {
                                            DlgMainTask.TaskAniParam aniParam = new DlgMainTask.TaskAniParam();
                                            aniParam.aniType = DlgMainTask.TaskAniType.TASK_FINISHED;
                                            aniParam.taskTID = cmd.taskBase.id;
                                            dlgTask.PlayTaskAni(aniParam);
                                        }
                                    }
                                }
                                // The type checks form one else-if chain, so a daily task gets
                                // only the popup, even if it also matched a later test.
                                if (task.taskTemp.IsDaily())
                                {
                                    DlgTaskComplete dlgTaskComplete = UEGlobal.GetUIMan().OpenDialog<DlgTaskComplete>(false);
                                    if (dlgTaskComplete != null)
                                    {
                                        dlgTaskComplete.ShowTaskComplte(task.taskTemp.taskId);
                                    }
                                }
                                else if (task.taskTemp.IsAdventure())
                                {
                                    DlgAdventureLevel dlgAdventure = UEGlobal.GetUIMan().GetDialog<DlgAdventureLevel>();
                                    if (dlgAdventure != null)
                                    {
                                        dlgAdventure.RefreshTaskCell(cmd.taskBase.id, false);
                                    }
                                    if (UEGlobal.GetQuickActionMan() != null)
                                    {
                                        UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.UPGRADE_ADVENTURE, cmd.taskBase.id);
                                    }
                                }
                                else if (task.taskTemp.IsBounty() && GetTraceTaskID() == task.taskTID)
                                {
                                    needRefreshBranchTask = true;
                                    taskId = task.taskTID;
                                }
                                else if (task.taskTemp.IsBranch() || task.taskTemp.IsKeyTask())
                                {
                                    if (GetTraceBranchTaskID() == task.taskTID)
                                    {
                                        needRefreshBranchTask = true;
                                        taskId = task.taskTID;

                                        DlgFeederTask dlgTask = UEGlobal.GetUIMan().GetDialog<DlgFeederTask>();
                                        if (dlgTask != null)
                                        {
                                            dlgTask.RefreshData();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                SDKMan.GetInstance().DataBreakPoint("Game_Task_Failed", "type:" + task.taskTemp.taskType.ToString
                                    () + " id:" + cmd.taskBase.id.ToString());
                            }
                        }
                    }
                }
                break;
            // Marks the sub target finished and then runs its completion handling, in that order,
            // so the handler sees the updated state.
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_SUB_FINISHED:
                {
                    if (cmd.notifySubTargetFinished != null)     // 某项子目标完成
                    {
                        UETaskDef.ActiveTask task = GetActiveTaskByID(cmd.taskBase.id);
                        if (task != null)
                        {
                            task.SetSubTargetFinishedState(cmd.notifySubTargetFinished.subTargetIdx);
                            task.HandleSubTargetCompleteOperation((int)cmd.notifySubTargetFinished.subTargetIdx);

                            needRefreshBranchTask = true;
                            taskId = task.taskTID;
                        }
                    }
                }
                break;
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_PROTECT_OBJ:
                {
                    // Stores the object id to protect on the active task; an unknown task id is
                    // ignored.
                    if (cmd.notifyProtectObj != null)            // 保护某NPC
                    {
                        UETaskDef.ActiveTask task = GetActiveTaskByID(cmd.taskBase.id);
                        if (task != null)
                        {
                            task.NPCID = cmd.notifyProtectObj.objID;
                        }
                    }
                }
                break;
            // Removes only the finished-record entry. CLEAR_FIN_REC goes through
            // RemoveFinishedTask and also drops the group's finish counter.
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_REMOVE_FINISH_RECORD:
                {
                    _finishedTaskList.RemoveTask(cmd.taskBase.id);
                }
                break;
            // Updates the group finish counter. Repeatable types (bounty, daily, activity,
            // treasure, branch) are removed from the active list, achievements are placed in the
            // recent list, and activity dialogs and trace are refreshed. The daily, weekly and
            // other dialogs at the end refresh whether or not the task was active.
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISH_TIME:
                {
                    if (cmd.notifyFinishTime != null)            // 任务计数器
                    {
                        UETaskDef.ActiveTask activeTask = GetActiveTaskByID(cmd.taskBase.id);
                        if (activeTask != null)
                        {
                            if (activeTask.taskTemp.IsBounty() || activeTask.taskTemp.IsDaily() || activeTask.taskTemp.IsActivity() || activeTask.taskTemp.IsTreature() ||
                                activeTask.taskTemp.IsBranch())
                            {
                                _activeTaskList.RemoveActiveTask(activeTask);
                            }
                        }

                        UETaskMan taskMan = UEGlobal.GetTaskMan();
                        if (taskMan != null)
                        {
                            // A negative group order id means the task has no counter group, so
                            // nothing is written and none of the achievement or activity steps
                            // run.
                            int groupId = taskMan.GetGroupOrderIDByTaskID(cmd.taskBase.id);
                            if (groupId >= 0)
                            {
                                UETaskDef.TaskFinishCounterEntry entry = _finishCntMap.SearchOrCreate((UInt32)groupId);
                                if (entry != null)
                                {
                                    entry.timeStampComplete = cmd.notifyFinishTime.timeStampComplete;
                                    entry.finishCount = cmd.notifyFinishTime.finishCount;
                                    entry.timeStampDeliver = cmd.notifyFinishTime.timeStampDeliver;
                                    entry.updateTime = cmd.notifyFinishTime.updateTime;

                                    UETaskDef.UETask task = taskMan.GetTaskTempByID(cmd.taskBase.id);
                                    if (task != null && task.IsAchievement() && task.canBeShown)
                                    {
                                        // An entry already in the recent list was changed in
                                        // place, so the list is sorted again by timeStampDeliver.
                                        // A new entry is placed by its timeStampComplete instead.
                                        if (IsEntryInRecentFinishedAchievements(entry))
                                        {
                                            SortRecentAchievementList();
                                        }
                                        else
                                        {
                                            HandleNewFinishedAchievement(entry);
                                        }
                                    }

                                    if (task.IsActivity())
                                    {
                                        DlgActivityInfo dlgGuild = UEGlobal.GetUIMan().GetDialog<DlgActivityInfo>();
                                        if (dlgGuild != null)
                                        {
                                            dlgGuild.RefreshActivity();
                                        }

                                        DlgActivityTimeLimit dlgTime = UEGlobal.GetUIMan().GetDialog<DlgActivityTimeLimit>();
                                        if (dlgTime != null)
                                        {
                                            dlgTime.RefreshActivity();
                                        }

                                        DlgLeagueActivity dlgLeague = UEGlobal.GetUIMan().GetDialog<DlgLeagueActivity>();
                                        if (dlgLeague != null)
                                        {
                                            dlgLeague.RefreshActivity();
                                        }

                                        // The activity trace is recomputed when the traced task
                                        // shares this task's group order id or is this very task.
                                        // The traced id, not this task's id, is passed on.
                                        if ((taskMan.GetGroupOrderIDByTaskID(cmd.taskBase.id) == (taskMan.GetGroupOrderIDByTaskID(UEGlobal.GetGame().Config.GameSet.traceTask))) ||
                                            (UEGlobal.GetGame().Config.GameSet.traceTask == cmd.taskBase.id))
                                        {
                                            SetActivityOnTrace(UEGlobal.GetGame().Config.GameSet.traceTask);
                                        }
                                    }
                                }
                            }
                        }

                        // These dialogs refresh at the end of every FINISH_TIME notification so
                        // their daily counts pick up the new counter.
                        DlgDailyTask dlgDailyTask = UEGlobal.GetUIMan().GetDialog<DlgDailyTask>();
                        if (dlgDailyTask != null)
                        {
                            dlgDailyTask.RefreshData(UETaskUIMan.TASK_DATELY_TYPE.Daily);
                        }

                        DlgWeeklyTask dlgWeeklyTask = UEGlobal.GetUIMan().GetDialog<DlgWeeklyTask>();
                        if (dlgWeeklyTask != null)
                        {
                            dlgWeeklyTask.RefreshData(UETaskUIMan.TASK_DATELY_TYPE.Weekly);
                        }  

                        DlgMainMenu dlgMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
                        if (dlgMenu != null)
                        {
                            dlgMenu.RefreshDailyTaskState();
                        }
                        DlgStrengthPoint dlgSpt = UEGlobal.GetUIMan().GetDialog<DlgStrengthPoint>();
                        if (dlgSpt != null)
                        {
                            dlgSpt.RefreshDailyTaskState();
                        }
                        DlgMidas dlgMidas = UEGlobal.GetUIMan().GetDialog<DlgMidas>();
                        if (dlgMidas != null)
                        {
                            dlgMidas.RefreshDailyTaskState();
                        }

                        DlgBountyTask dlgBounty = UEGlobal.GetUIMan().GetDialog<DlgBountyTask>();
                        if (dlgBounty != null)
                        {
                            dlgBounty.Refresh();
                        }

                        DlgFeederTask dlgBranch = UEGlobal.GetUIMan().GetDialog<DlgFeederTask>();
                        if (dlgBranch != null)
                        {
                            dlgBranch.RefreshData();
                        }

                        DlgDungeonRandom dlgDungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeonRandom>();
                        if (dlgDungeon != null)
                        {
                            dlgDungeon.RefreshTask();
                        }
                    }
                }
                break;
            case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_CLEAR_FIN_REC:
                {
                    RemoveFinishedTask(cmd.taskBase.id);
                }
                break;
            default:
                break;
        }

        // One refresh of the flagged cell covers every case that set the flag. taskId is 0 if no
        // case set it, but then the flag is false too.
        if (needRefreshBranchTask)
        {
            DlgMainTask dlgTask = UEGlobal.GetUIMan().GetDialog<DlgMainTask>();
            if (dlgTask != null)
            {
                dlgTask.RefreshTaskCell(taskId);
            }
        }
    }

    /************************************************************************/
    /* interface used by logic                                              */
    /************************************************************************/
    public UETaskDef.ActiveTask GetActiveTaskByID(UInt32 taskID)
    {
        return _activeTaskList.GetActiveTaskByID(taskID);
    }
    public UETaskDef.ActiveTask GetActiveMainTask()
    {
        return _activeTaskList.GetActiveMainTask();
    }
    public List<UETaskDef.ActiveTask> GetActiveBranchTask()
    {
        return _activeTaskList.GetActiveBranchTask();
    }
    public UETaskDef.ActiveTask GetActiveRegionTask()
    {
        return _activeTaskList.GetActiveRegionTask();
    }
    // 获取追踪任务
    public UETaskDef.ActiveTask GetTraceTask()
    {
        UETaskDef.ActiveTask traceTask = null;

        traceTask = GetActiveTaskByID(UEGlobal.GetGame().Config.GameSet.traceTask);

        return traceTask;
    }
    public UETaskDef.ActiveTask GetTraceBranchTask()
    {
        return GetActiveTaskByID(UEGlobal.GetGame().Config.GameSet.traceBranchTask);
    }

    /// <summary>
    /// The counter is keyed by group, so removing it also clears the finish count for every other
    /// task that maps to the same group order id.
    /// </summary>
    public void RemoveFinishedTask(uint taskID)
    {
        _finishedTaskList.RemoveTask(taskID);
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan != null)
        {
            int groupId = taskMan.GetGroupOrderIDByTaskID(taskID);
            if (groupId >= 0)
            {
                _finishCntMap.Remove((UInt32)groupId);
            }
        }
    }

    /// <summary>
    /// Clears both completion stores; the active list and the recent achievement list are left
    /// untouched.
    /// </summary>
    public void RemoveAllFinishedTask()
    {
        _finishedTaskList.RemoveAll();
        _finishCntMap.RemoveAll();
    }

    public UETaskDef.EFinishState GetTaskCompleteState(uint taskID)
    {
        return _finishedTaskList.GetState(taskID);
    }

    /// <summary>
    /// For templates with finish counting, completion means the group's finishCount has reached
    /// times when times is above 1, otherwise the template's maxFinishCount. Example: max 3 with
    /// count 2 gives false by default, but true with times 2. A missing group or counter entry
    /// gives false. For other templates, times is ignored and only a successful entry in the
    /// finished record counts.
    /// </summary>
    public bool IsTaskComplete(uint taskID, int times = 1)
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return false;
        }

        UETaskDef.UETask task = taskMan.GetTaskTempByID(taskID);
        if (task == null)
        {
            return false;
        }

        if (task.recFinishCount)
        {
            int groupId = taskMan.GetGroupOrderIDByTaskID(taskID);
            if (groupId >= 0)
            {
                UETaskDef.TaskFinishCounterEntry entry = _finishCntMap.Search((UInt32)groupId);
                if (entry != null)
                {
                    if (times > 1)
                    {
                        return entry.finishCount >= times;
                    }
                    else
                    {
                        return entry.finishCount >= task.maxFinishCount;
                    }
                }
            }
        }
        else
        {
            return GetTaskCompleteState(taskID) == UETaskDef.EFinishState.FS_FINISH_SUCCESS;
        }

        return false;
    }

    /// <summary>
    /// Counted templates return the group's finishCount, or 0 without an entry. Other templates
    /// return 1 or 0 from the finished record. A negative group id falls through to the final
    /// return of 0.
    /// </summary>
    public int GetTaskCompleteCount(uint taskID)
    {
        int count = 0;

        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return 0;
        }

        UETaskDef.UETask task = taskMan.GetTaskTempByID(taskID);
        if (task == null)
        {
            return 0;
        }

        if (task.recFinishCount)
        {
            int groupId = taskMan.GetGroupOrderIDByTaskID(taskID);
            if (groupId >= 0)
            {
                UETaskDef.TaskFinishCounterEntry entry = _finishCntMap.Search((UInt32)groupId);
                if (entry != null)
                {
                    return (int)entry.finishCount;
                }

                return 0;
            }
        }
        else
        {
            if (GetTaskCompleteState(taskID) == UETaskDef.EFinishState.FS_FINISH_SUCCESS)
            {
                count = 1;
            }
            else
            {
                count = 0;
            }

            return count;
        }

        return count;
    }

    /// <summary>
    /// Counted templates give finishCount divided by maxFinishCount as a float; example: 2 of 4
    /// gives 0.5. The ratio is not clamped, so a count above the maximum gives more than 1. Other
    /// templates give 1 or 0, and a negative group gives 0.
    /// </summary>
    public float GetTaskCompleteValue(uint taskID)
    {
        float ratio = 0.0f;

        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return 0.0f;
        }

        UETaskDef.UETask task = taskMan.GetTaskTempByID(taskID);
        if (task == null)
        {
            return 0.0f;
        }

        if (task.recFinishCount)
        {
            int groupId = taskMan.GetGroupOrderIDByTaskID(taskID);
            if (groupId >= 0)
            {
                UETaskDef.TaskFinishCounterEntry entry = _finishCntMap.Search((UInt32)groupId);
                if (entry != null)
                {
                    return (float)entry.finishCount / task.maxFinishCount;
                }

                return 0.0f;
            }
        }
        else
        {
            if (GetTaskCompleteState(taskID) == UETaskDef.EFinishState.FS_FINISH_SUCCESS)
            {
                ratio = 1.0f;
            }
            else
            {
                ratio = 0.0f;
            }

            return ratio;
        }

        return ratio;
    }

    /// <summary>
    /// Builds a "done/total" label. For counted templates the done part is capped at the maximum,
    /// so count 7 with max 5 reads "5/5", and a missing entry reads "0/5". Other templates read
    /// "1/1" or "0/1". A missing manager or template, or a negative group id, returns an empty
    /// string.
    /// </summary>
    public string GetTaskCompleteDes(uint taskID)
    {
        string progressText = string.Empty;

        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return progressText;
        }

        UETaskDef.UETask task = taskMan.GetTaskTempByID(taskID);
        if (task == null)
        {
            return progressText;
        }

        if (task.recFinishCount)
        {
            int groupId = taskMan.GetGroupOrderIDByTaskID(taskID);
            if (groupId >= 0)
            {
                UETaskDef.TaskFinishCounterEntry entry = _finishCntMap.Search((UInt32)groupId);
                if (entry != null)
                {
                    if (entry.finishCount >= task.maxFinishCount)
                    {
                        return task.maxFinishCount + "/" + task.maxFinishCount;
                    }
                    else
                    {
                        return entry.finishCount + "/" + task.maxFinishCount;
                    }
                }

                return "0/" + task.maxFinishCount;
            }
        }
        else
        {
            if (GetTaskCompleteState(taskID) == UETaskDef.EFinishState.FS_FINISH_SUCCESS)
            {
                progressText = "1/1";
            }
            else
            {
                progressText = "0/1";
            }

            return progressText;
        }

        return progressText;
    }

    /// <summary>
    /// Achievements answer from the active list's award data, so they need not be active tasks.
    /// Every other type needs an active task with the success flag set.
    /// </summary>
    public bool CanGetTaskAward(uint taskID)
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
        {
            return false;
        }

        UETaskDef.UETask task = taskMan.GetTaskTempByID(taskID);
        if (task == null)
        {
            return false;
        }

        if (task.IsAchievement())
        {
            return _activeTaskList.CanGetAchievementAward(taskID);
        }
        else
        {
            UETaskDef.ActiveTask activeTask = GetActiveTaskByID(taskID);
            if (activeTask == null || activeTask.taskTemp == null)
            {
                return false;
            }

            return activeTask.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_SUCCESS);
        }
    }

    public UETaskDef.BountyFinishState GetBountyFinishState(uint taskID)
    {
        return _activeTaskList.GetBountyFinishState(taskID);
    }

    /// <summary>
    /// Counts progress over the daily task groups. In each group, ids are walked in order and every
    /// completed task adds to finish; the walk stops at the first active task, which then adds to
    /// finish if its award can be claimed and to unfinished otherwise. Example: ids 1, 2, 3 where 1
    /// is complete and 2 is active but unclaimable give "1/2". With a type other than ALL, only
    /// tasks of that task_type count. A missing source leaves result untouched.
    /// </summary>
    public void GetDailyTaskCompleteResult(ref string result, UETaskUIMan.TASK_DATELY_TYPE type = UETaskUIMan.TASK_DATELY_TYPE.ALL)
    {
        Dictionary<int, UIDataBase> _dailyTaskDic = UEGlobal.GetUIDataMan().GetDataDic(UIDataType.DailyTask);
        List<UIDataDailyTaskConf> _lstUIDailyTask = UIDataUtil.GetLstDailyTaskConf();
        int finish = 0, unfinished = 0;

        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (hostTask == null || taskMan == null || _dailyTaskDic == null || _lstUIDailyTask == null)
            return;
        for (int j = 0; j < _lstUIDailyTask.Count; j++)
        {
            string[] sArray = _lstUIDailyTask[j].idList.Split(',');
            if (sArray == null)
                continue;
            UIDataDailyTask UITask = null;
            for (int i = 0; i < sArray.Length; i++)
            {
                int uiKey = 0;
                if (int.TryParse(sArray[i], out uiKey))
                {
                    UIDataBase UIData = null;
                    if (_dailyTaskDic.TryGetValue(uiKey, out UIData))
                    {
                        UIDataDailyTask dailyUIData = UIData as UIDataDailyTask;
						if (dailyUIData != null)
						{
	                        bool IsFishished = hostTask.IsTaskComplete((uint)dailyUIData.taskID);
	                        if (IsFishished)
	                        {
	                            if (type == UETaskUIMan.TASK_DATELY_TYPE.ALL)
	                                finish++;
	                            else if (dailyUIData.task_type == (int)type)
	                                finish++;
	                        }

	                        UETaskDef.ActiveTask actTask = hostTask.GetActiveTaskByID((uint)dailyUIData.taskID);
	                        if (actTask != null)
	                        {
	                            UITask = dailyUIData;
	                            break;
	                        }
						}
                    }
                }
            }
            if (UITask != null)
            {
                if (CanGetTaskAward((uint)UITask.taskID))
                {
                    if (type == UETaskUIMan.TASK_DATELY_TYPE.ALL)
                        finish++;
                    else if (UITask.task_type == (int)type)
                        finish++;
                }
                else
                {
                    if (type == UETaskUIMan.TASK_DATELY_TYPE.ALL)
                        unfinished++;
                    else if (UITask.task_type == (int)type)
                        unfinished++;
                }
            }
        }
        result = finish.ToString() + "/" + (finish + unfinished).ToString();
    }

    /// <summary>
    /// Checks locally whether the player may accept a manually triggered task. The checks run in
    /// order: not already active, past the cooldown, redo allowed, then each delivery condition
    /// until one fails. The first failure fixes errorCode, which is shown only when autoNotify is
    /// true. A missing template, a template without clientTrigManually, or no host player returns
    /// false with no notification.
    /// </summary>
    public bool CheckCanReceiveTaskMannually(uint taskID, bool autoNotify = false)
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
            return false;
        UETaskDef.UETask task = taskMan.GetTaskTempByID(taskID);
        if (task == null || !task.clientTrigManually)
            return false;

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
            return false;

        bool canReceive = true;
        UETaskDef.TaskErrorCode errorCode = UETaskDef.TaskErrorCode.TASK_ERR_NONE;

        if (canReceive)
        {
            UETaskDef.ActiveTask activeTask = GetActiveTaskByID(taskID);
            if (activeTask != null)
            {
                canReceive = false;
                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_SAME_TASK;
            }
        }

        if (canReceive)
        {
            // The cooldown uses the counter of the task's group, so finishing any task in the
            // group starts the wait.
            UETaskDef.TaskFinishCounterEntry counterEntry = _finishCntMap.Search((UInt32)taskMan.GetGroupOrderIDByTaskID(task.taskId));
            if (counterEntry != null)
            {
                UEGame game = UEGlobal.GetGame();
                if (game == null)
                {
                    canReceive = false;
                }
                else if ((UInt32)game.GetServGMTTime() < counterEntry.timeStampComplete + task.timeInterval)
                {
                    canReceive = false;
                }
            }

            if (!canReceive)
            {
                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_WRONG_TIME;
            }

        }

        if (canReceive)
        {
            // A redoable task is blocked only when it counts finishes, has a positive maximum, and
            // has reached it. A non-redoable task is blocked by any completion.
            if (task.canRedo)
            {
                if (task.recFinishCount && task.maxFinishCount > 0 && this.IsTaskComplete(task.taskId, (int)task.maxFinishCount))
                {
                    canReceive = false;
                    errorCode = UETaskDef.TaskErrorCode.TASK_ERR_CANT_REDO;
                }
            }
            else
            {
                if (IsTaskComplete(task.taskId))
                {
                    canReceive = false;
                    errorCode = UETaskDef.TaskErrorCode.TASK_ERR_CANT_REDO;
                }
            }
        }

        if (canReceive)
        {
            // The check at the top of each pass stops the walk on the pass after a condition
            // fails, so errorCode keeps the first failing condition's code.
            for (int i = 0; i < task.taskDeliverConds.Count; ++i)
            {
                if (!canReceive)
                {
                    break;
                }

                UETaskDef.UETask.TaskCond cond = task.taskDeliverConds[i];
                switch (cond.deliverCondType)
                {
                    // The player level must be at least premLvMin; a premLvMax of 0 or less means
                    // no upper bound. Example: min 10, max 0 and level 50 pass; min 10, max 40 and
                    // level 50 fail.
                    case UETaskDef.ETaskCondition.enumTCLevel:
                        {
                            if (cond.lvParam == null || (cond.lvParam.premLvMin > player.Level ||
                                (cond.lvParam.premLvMax > 0 && cond.lvParam.premLvMax < player.Level)))
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_LEVEL;
                            }
                        }
                        break;
                    // Fight power must lie between both bounds inclusive, and a zero maximum is
                    // not treated as unbounded here.
                    case UETaskDef.ETaskCondition.enumTCFight:
                        {
                            if (cond.fightParam == null || (cond.fightParam.premFightMin > player.FightPower ||
                                cond.fightParam.premFightMax < player.FightPower))
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_FIGHT;
                            }
                        }
                        break;
                    // Here only the parameter's presence is checked; the title itself is not
                    // compared. The battle score, reputation, PK value, key value and card
                    // conditions below work the same way.
                    case UETaskDef.ETaskCondition.enumTCTilte:
                        {
                            if (cond.titleParam == null)
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_TITLE;
                            }
                        }
                        break;
                    // Fails when the treasure component is missing or its current vital is below
                    // premVital.
                    case UETaskDef.ETaskCondition.enumTCVital:
                        {
                            if (cond.vitalParam == null || UEGlobal.GetHostTreasure() == null || UEGlobal.GetHostTreasure().CurVital < cond.vitalParam.premVital)
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_VITAL;
                            }
                        }
                        break;
                    case UETaskDef.ETaskCondition.enumTCBattleScore:
                        {
                            if (cond.battleScoreParam == null)
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_BATTLE_SCORE;
                            }
                        }
                        break;
                    case UETaskDef.ETaskCondition.enumTCRepu:
                        {
                            if (cond.repuParam == null)
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_REPU;
                            }
                        }
                        break;
                    // Each prerequisite counts as met by its state code: 0 needs IsTaskComplete, 1
                    // needs a finished-record state equal to the enum's zero value, and 2 needs
                    // the task to be active. premTaskCond true needs all of them met, false needs
                    // any one. Example: 2 of 3 met fails in all mode and passes in any mode. A
                    // count of 0 passes.
                    case UETaskDef.ETaskCondition.enumTCTask:
                        {
                            if (cond.taskParam == null)
                            {
                                canReceive = false;
                            }
                            else if (cond.taskParam.premTaskNum > 0)
                            {
                                UInt32 metCount = 0;
                                for (UInt32 j = 0; j < cond.taskParam.premTaskNum; ++j)
                                {
                                    UETaskDef.UETask.TaskProcessInfo info = cond.taskParam.premTasks[j];
                                    switch (info.state)
                                    {
                                        case 0:
                                            {
                                                if (IsTaskComplete(info.taskId))
                                                {
                                                    ++metCount;
                                                }
                                            }
                                            break;
                                        case 1:
                                            {
                                                if (GetTaskCompleteState(info.taskId) == 0)
                                                {
                                                    ++metCount;
                                                }
                                            }
                                            break;
                                        case 2:
                                            {
                                                if (GetActiveTaskByID(info.taskId) != null)
                                                {
                                                    ++metCount;
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                if ((cond.taskParam.premTaskCond && metCount != cond.taskParam.premTaskNum) || (!cond.taskParam.premTaskCond && metCount == 0))
                                {
                                    canReceive = false;
                                }
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_PREV_TASK;
                            }
                        }
                        break;
                    // Each listed task must pass IsTaskComplete with its required count. A count
                    // of 1 or less therefore compares with the template's maxFinishCount instead
                    // of the count itself. The all/any rule is the same as for prerequisite tasks.
                    case UETaskDef.ETaskCondition.enumTCFinishTaskCount:
                        {
                            if (cond.finishTaskParam == null)
                            {
                                canReceive = false;
                            }
                            else if (cond.finishTaskParam.premFinishTaskNum > 0)
                            {
                                UInt32 metCount = 0;
                                for (UInt32 j = 0; j < cond.finishTaskParam.premFinishTaskNum; ++j)
                                {
                                    UETaskDef.UETask.FinishTaskCountInfo info = cond.finishTaskParam.premFinishTasks[j];
                                    if (IsTaskComplete(info.taskId, (int)info.count))
                                    {
                                        ++metCount;
                                    }
                                }

                                if ((cond.finishTaskParam.premFinishTaskCond && metCount != cond.finishTaskParam.premFinishTaskNum) || 
                                    (!cond.finishTaskParam.premFinishTaskCond && metCount == 0))
                                {
                                    canReceive = false;
                                }
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_FINISH_COUNT;
                            }
                        }
                        break;
                    // Each pass overwrites canReceive, and a match breaks out with true, so the
                    // condition passes when any listed profession matches. With no match, the last
                    // pass leaves false.
                    case UETaskDef.ETaskCondition.enumTCCls:
                        {
                            if (cond.clsParam == null)
                            {
                                canReceive = false;
                            }
                            else if (cond.clsParam.premProfNum > 0)
                            {
                                for (UInt32 j = 0; j < cond.clsParam.premProfNum; ++j)
                                {
                                    if (cond.clsParam.premProf[j] == player.Profession)
                                    {
                                        canReceive = true;
                                        break;
                                    }
                                    else
                                    {
                                        canReceive = false;
                                    }
                                }
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_PROF;
                            }
                        }
                        break;
                    case UETaskDef.ETaskCondition.enumTCPKValue:
                        {
                            if (cond.pkValueParam == null)
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_PK_VALUE;
                            }
                        }
                        break;
                    // Each required skill counts when the host has it at a base level at least the
                    // required level; premSkillCond then chooses between all and any.
                    case UETaskDef.ETaskCondition.enumTCSkill:
                        {
                            if (cond.skillParam == null || UEGlobal.GetHostUserSkill() == null)
                            {
                                canReceive = false;
                            }
                            else if (cond.skillParam.premSkillNum > 0)
                            {
                                UEHostUserSkill userSkill = UEGlobal.GetHostUserSkill();
                                if (userSkill != null)
                                {
                                    Int32 metCount = 0;
                                    for (Int32 j = 0; j < cond.skillParam.premSkillNum; ++j)
                                    {
                                        UESkill skill = userSkill.GetSkill((int)cond.skillParam.premSkills[j].skillId);
                                        if (skill != null && skill.GetBaseLevel() >= (int)cond.skillParam.premSkills[j].skillLv)
                                        {
                                            ++metCount;
                                        }
                                    }

                                    if ((cond.skillParam.premSkillCond && metCount != cond.skillParam.premSkillNum) || (!cond.skillParam.premSkillCond && metCount == 0))
                                    {
                                        canReceive = false;
                                    }
                                }
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_SKILL;
                            }
                        }
                        break;
                    // A buff with premExistMeet counts when it is present with a level at least
                    // minBuffStack; otherwise it counts when absent. The all/any rule follows
                    // premBuffCond.
                    case UETaskDef.ETaskCondition.enumTCBuff:
                        {
                            if (cond.buffParam == null)
                            {
                                canReceive = false;
                            }
                            else if (cond.buffParam.premBuffNum > 0)
                            {
                                UInt32 metCount = 0;
                                for (UInt32 j = 0; j < cond.buffParam.premBuffNum; ++j)
                                {
                                    UETaskDef.UETask.PremBuffInfo buff = cond.buffParam.premBuffs[j];
                                    BuffInfo info = player.GetBuffInfo(buff.buffId);
                                    if (buff.premExistMeet)
                                    {
                                        if (info != null && info.level >= (int)buff.minBuffStack)
                                        {
                                            ++metCount;
                                        }
                                    }
                                    else
                                    {
                                        if (info == null)
                                        {
                                            ++metCount;
                                        }
                                    }
                                }

                                if ((cond.buffParam.premBuffCond && metCount != cond.buffParam.premBuffNum) || (!cond.buffParam.premBuffCond && metCount == 0))
                                {
                                    canReceive = false;
                                }
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_BUFF;
                            }
                        }
                        break;
                    case UETaskDef.ETaskCondition.enumTCAchievementPoint:
                        {
                            // The required achievement points are compared with the player's
                            // achievement value after casting it to uint.
                            if (cond.achievementParam == null || (cond.achievementParam.achievementPoint > (uint)player.Achievement))
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_ACHIEVEMENT_POINT;
                            }
                        }
                        break;
                    // Each item needs a GetItemNum result of at least itemNum, with true passed as
                    // the second argument. If the pack set is missing, canReceive is left true.
                    case UETaskDef.ETaskCondition.enumTCItem:
                        {
                            if (cond.itemParam == null)
                            {
                                canReceive = false;
                            }
                            else if (cond.itemParam.premItemNum > 0)
                            {
                                UEHostPackSet pack = UEGlobal.GetHostPackSet();
                                if (pack != null)
                                {
                                    UInt32 metCount = 0;
                                    for (UInt32 j = 0; j < cond.itemParam.premItemNum; ++j)
                                    {
                                        UETaskDef.UETask.PremItemInfo item = cond.itemParam.premItems[j];
                                        Int32 itemNum = pack.GetItemNum(item.itemTemplID, true);
                                        if (itemNum >= (int)item.itemNum)
                                        {
                                            ++metCount;
                                        }
                                    }

                                    if ((cond.itemParam.premItemCond && metCount != cond.itemParam.premItemNum) || (!cond.itemParam.premItemCond && metCount == 0))
                                    {
                                        canReceive = false;
                                    }
                                }
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_ITEM;
                            }
                        }
                        break;
                    case UETaskDef.ETaskCondition.enumTCOpenTime:
                        {
                            if (cond.openTimeParam == null)
                            {
                                canReceive = false;
                            }
                            else
                            {
                                int timeRemain = -1;
                                // The open-time result becomes canReceive directly; the time
                                // remaining is not used here.
                                canReceive = cond.openTimeParam.IsInOpenTime(ref timeRemain);
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_WRONG_TIME;
                            }
                        }
                        break;
                    // Passes when the current world reports the player in any one of the listed
                    // regions; the loop stops at the first match.
                    case UETaskDef.ETaskCondition.enumTCOpenRegion:
                        {
                            if (cond.worldParam == null || UEGlobal.GetCurWorld() == null)
                            {
                                canReceive = false;
                            }
                            else if (cond.worldParam.regionNum > 0)
                            {
                                UEWorld cuWorld = UEGlobal.GetCurWorld();
                                if (cuWorld != null)
                                {
                                    for (UInt32 j = 0; j < cond.worldParam.regionNum; ++j)
                                    {
                                        if (cuWorld.IsInRegion(cond.worldParam.regionIDS[j]))
                                        {
                                            canReceive = true;
                                        }
                                        else
                                        {
                                            canReceive = false;
                                        }

                                        if (canReceive)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_REGION;
                            }
                        }
                        break;
                    // The world's instance id must equal the zone's map id, and SqrMagnitudeH of
                    // the offset from the zone centre must not exceed the radius squared. Example:
                    // radius 5 gives 25, and an offset of 3 and 4 gives 25, which passes.
                    // Comparing squares avoids a square root.
                    case UETaskDef.ETaskCondition.enumTCOpenZone:
                        {
                            if (cond.zoneParam == null || UEGlobal.GetCurWorld() == null)
                            {
                                canReceive = false;
                            }
                            else
                            {
                                UEWorld cuWorld = UEGlobal.GetCurWorld();
                                if (cuWorld != null)
                                {
                                    if (cuWorld.InstanceID == cond.zoneParam.zone.mapID)
                                    {
                                        // get distance, player pos is start pos, zone pos is end pos
                                        if (UEMathUtil.SqrMagnitudeH(player.GetPos() - cond.zoneParam.zone.pos.pos) > cond.zoneParam.zone.radius * cond.zoneParam.zone.radius)
                                        {
                                            canReceive = false;
                                        }
                                    }
                                    else
                                    {
                                        canReceive = false;
                                    }
                                }
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_ZONE;
                            }
                        }
                        break;
                    case UETaskDef.ETaskCondition.enumTCKeyValue:
                        {
                            if (cond.sceneParam == null)
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_GLOBAL_KEYVAL;
                            }
                        }
                        break;
                    case UETaskDef.ETaskCondition.enumTCCard:
                        {
                            if (cond.cardParam == null)
                            {
                                canReceive = false;
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_CARD;
                            }
                        }
                        break;
                    // When membership is required, the player needs a league id other than 0 and a
                    // caste at least leagueCaste, and with checkLeagueOwnMap the league must also
                    // own a map. When it is not required, any league id other than 0 fails.
                    case UETaskDef.ETaskCondition.enumTCLeagueMember:
                        {
                            if (cond.leagueMemberParam == null)
                            {
                                canReceive = false;
                            }
                            else
                            {
                                if (cond.leagueMemberParam.isLeagueMember)
                                {
                                    if (player.GetLeagueID() == 0 || (int)player.LeagueCaste < cond.leagueMemberParam.leagueCaste)
                                    {
                                        canReceive = false;
                                    }

                                    if (canReceive && cond.leagueMemberParam.checkLeagueOwnMap && !UEGlobal.DoLeagueOwnMap(player.GetLeagueID()))
                                    {
                                        canReceive = false;
                                    }
                                }
                                else
                                {
                                    if (player.GetLeagueID() != 0)
                                    {
                                        canReceive = false;
                                    }
                                }

                                if (!canReceive)
                                {
                                    errorCode = UETaskDef.TaskErrorCode.TASK_ERR_LEAGUE_MEMBER;
                                }
                            }
                        }
                        break;
                    // The money check is passed false as its second argument. With no host user or
                    // treasure, canReceive is left true. The cash check below follows the same
                    // pattern and discards costCash.
                    case UETaskDef.ETaskCondition.enumTCMoney:
                        {
                            if (cond.moneyParam == null)
                            {
                                canReceive = false;
                            }
                            else
                            {
                                UEHostUser hostUser = UEGlobal.GetHostUser();
                                if (hostUser != null && hostUser.HostTreasure != null)
                                {
                                    canReceive = hostUser.HostTreasure.CheckMoney(cond.moneyParam.money, false);
                                }
                            }
                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_MONEY;
                            }
                        }
                        break;
                    case UETaskDef.ETaskCondition.enumTCCash:
                        {
                            if (cond.cashParam == null)
                            {
                                canReceive = false;
                            }
                            else
                            {
                                UEHostUser hostUser = UEGlobal.GetHostUser();
                                if (hostUser != null && hostUser.HostTreasure != null)
                                {
                                    Int64 costCash = 0;
                                    canReceive = hostUser.HostTreasure.CheckCash(cond.cashParam.cash, ref costCash, true, false);
                                }
                            }
                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_CASH;
                            }
                        }
                        break;
                    case UETaskDef.ETaskCondition.enumTCGender:
                        {
                            if (cond.genderParam == null)
                            {
                                canReceive = false;
                            }
                            else
                            {
                                // Passes only on an exact gender match.
                                canReceive = player.Gender == cond.genderParam.gender;
                            }
                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_GENDER;
                            }
                        }
                        break;
                    // Bind state 0 accepts either BIND_HUG or BIND_HUGGED, 1 only BIND_HUG and 2
                    // only BIND_HUGGED. Any other value leaves canReceive unchanged, which is true
                    // at this point.
                    case UETaskDef.ETaskCondition.enumTCBindState:
                        {
                            if (cond.bindParam == null)
                            {
                                canReceive = false;
                            }
                            else
                            {
                                switch (cond.bindParam.bindState)
                                {
                                    case 0:
                                        {
                                            if (player.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || player.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
                                            {
                                                canReceive = true;
                                            }
                                            else
                                            {
                                                canReceive = false;
                                            }
                                        }
                                        break;
                                    case 1:
                                        {
                                            if (player.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG)
                                            {
                                                canReceive = true;
                                            }
                                            else
                                            {
                                                canReceive = false;
                                            }
                                        }
                                        break;
                                    case 2:
                                        {
                                            if (player.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
                                            {
                                                canReceive = true;
                                            }
                                            else
                                            {
                                                canReceive = false;
                                            }
                                        }
                                        break;
                                }
                            }
                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_BIND_STATE;
                            }
                        }
                        break;
                    // Passes when the host's VIP level is at least vipLevel; a missing user or VIP
                    // info fails.
                    case UETaskDef.ETaskCondition.enumTCVIPLevel:
                        {
                            var user = UEGlobal.GetHostUser();
                            if (cond.vipParam == null || user == null || user.VipInfo == null)
                            {
                                canReceive = false;
                            }
                            else
                            {
                                canReceive = user.VipInfo.VipLevel >= cond.vipParam.vipLevel;
                            }

                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_GENDER;
                            }
                        }
                        break;
                    // The player's marriage state, cast to int, must equal marryStatus exactly.
                    case UETaskDef.ETaskCondition.enumTCMarry:
                        {
                            if (cond.marryParam != null && (int)player.MarriageState == cond.marryParam.marryStatus)
                            {
                                canReceive = true;
                            }
                            else
                            {
                                canReceive = false;
                            }
                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_MARRY_STATUS;
                            }
                        }
                        break;
                    // A bound of 0 or less counts as absent. Example: min 100 and max 0 need at
                    // least 100, so 150 passes; min 0 and max 0 always pass. A missing marriage
                    // module or parameter fails.
                    case UETaskDef.ETaskCondition.enumTCIntimacy:
                        {
                            UEHostMarry mod = UEGlobal.GetHostMerry();
                            if (cond.intimacyParam != null && mod != null)
                            {
                                int curRepu = mod.GetCurMarryRepu();
                                if (cond.intimacyParam.intimacyMin > 0 && cond.intimacyParam.intimacyMax > 0)
                                {
                                    canReceive = (curRepu >= cond.intimacyParam.intimacyMin && curRepu <= cond.intimacyParam.intimacyMax);
                                }
                                else if (cond.intimacyParam.intimacyMin > 0 && cond.intimacyParam.intimacyMax <= 0)
                                {
                                    canReceive = curRepu >= cond.intimacyParam.intimacyMin;
                                }
                                else if (cond.intimacyParam.intimacyMin <= 0 && cond.intimacyParam.intimacyMax > 0)
                                {
                                    canReceive = curRepu <= cond.intimacyParam.intimacyMax;
                                }
                                else
                                {
                                    canReceive = true;
                                }
                            }
                            else
                            {
                                canReceive = false;
                            }
                            if (!canReceive)
                            {
                                errorCode = UETaskDef.TaskErrorCode.TASK_ERR_INTIMACY;
                            }
                        }
                        break;
                }
            }
        }

        if (!canReceive && autoNotify)
        {
            NotifyTaskError(errorCode);
        }

        return canReceive;
    }

    /// <summary>
    /// The message is looked up by the enum member's name; for example TASK_ERR_LEVEL looks up the
    /// string "TASK_ERR_LEVEL".
    /// </summary>
    public void NotifyTaskError(UETaskDef.TaskErrorCode errorCode)
    {
        UEGlobal.ShowNotify(UEGlobal.GetString(errorCode.ToString()), DlgTipMan.MessageType.ERROR);
    }

    /// <summary>
    /// Answers 0 when the active list is missing.
    /// </summary>
    public int GetTaskCountWithSameType(UETaskDef.TaskType type)
    {
        if (_activeTaskList != null)
        {
            return _activeTaskList.GetTaskCountWithSameType(type);
        }

        return 0;
    }

    /************************************************************************/
    /* 日常任务                                                             */
    /************************************************************************/
    public List<UIDataDailyTask> GetDailyTaskData()
    {
        Dictionary<int, UIDataBase> _dailyTaskDic = UEGlobal.GetUIDataMan().GetDataDic(UIDataType.DailyTask);
        List<UIDataDailyTaskConf> _lstUIDailyTask = UIDataUtil.GetLstDailyTaskConf();
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (hostTask == null || taskMan == null || _dailyTaskDic == null || _lstUIDailyTask == null)
            return null;
        List<UIDataDailyTask> _temp = new List<UIDataDailyTask>();
        for (int j = 0; j < _lstUIDailyTask.Count; j++)
        {
            string[] sArray = _lstUIDailyTask[j].idList.Split(',');
            if (sArray == null)
                continue;

            for (int i = 0; i < sArray.Length; i++)
            {
                int uiKey = 0;
                if (int.TryParse(sArray[i], out uiKey))
                {
                    UIDataBase UIData = null;
                    if (_dailyTaskDic.TryGetValue(uiKey, out UIData))
                    {
                        UIDataDailyTask dailyUIData = UIData as UIDataDailyTask;
                        if(dailyUIData != null)
						    _temp.Add(dailyUIData);
                    }
                }
            }
        }
        return _temp;
    }
    public List<UInt32> GetAwardAchievementList()
    {
        if (_activeTaskList == null)
        {
            return null;
        }

        // Returns null when the active list is missing, otherwise whatever award list it holds.
        return _activeTaskList.GetAwardAchievementList();
    }

    /// <summary>
    /// Sorts a task into one display state; the checks run in the order written. An inactive task
    /// is acceptable, completed or not completed, judged by CheckCanReceiveTaskMannually without
    /// notification, which may run up to three times. An active task with the finished flag (not
    /// the success flag) can claim its prize. Otherwise it is untraceable if its template is
    /// hidden, traced if it holds traceTask, and traceable if not.
    /// </summary>
    public TaskState GetTaskState(uint mTaskID)
    {
        UETaskMan taskMan = UEGlobal.GetTaskMan();
        if (taskMan == null)
            return TaskState.Invalid;
        UETaskDef.UETask task = taskMan.GetTaskTempByID(mTaskID);
        if (task == null)
            return TaskState.Invalid;

        UETaskDef.ActiveTask activeTask = GetActiveTaskByID(mTaskID);

        if (activeTask == null && !CheckCanReceiveTaskMannually(mTaskID) && IsTaskComplete(mTaskID))
        {
            return TaskState.NotOnSelf_Unacceptable_Completed;
        }

        if (activeTask == null && !CheckCanReceiveTaskMannually(mTaskID) && !IsTaskComplete(mTaskID))
        {
            return TaskState.NotOnSelf_Unacceptable_NotCompleted;
        }

        if (activeTask == null && CheckCanReceiveTaskMannually(mTaskID))
        {
            return TaskState.NotSelf_Acceptable;
        }

        if (activeTask != null && activeTask.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_FINISHED))
        {
            return TaskState.OnSelf_CanGetPrize;
        }

        if (activeTask != null && !activeTask.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_FINISHED) &&
            !activeTask.taskTemp.canBeShown)
        {
            return TaskState.OnSelf_CannotGetPrize_NoTracing;
        }

        if (activeTask != null && !activeTask.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_FINISHED) &&
            mTaskID == GetTraceTaskID())
        {
            return TaskState.OnSelf_CannotGetPrize_Tracing;
        }

        if (activeTask != null && !activeTask.DoesTaskHasState(UETaskDef.ActiveTask.StateFlag.TS_FINISHED) &&
            mTaskID != GetTraceTaskID())
        {
            return TaskState.OnSelf_CannotGetPrize_CanTracing;
        }

        return TaskState.Invalid;
    }

    public enum TaskState
    {
        Invalid,
        NotOnSelf_Unacceptable_NotCompleted,
        NotSelf_Acceptable,
        NotOnSelf_Unacceptable_Completed,
        OnSelf_CanGetPrize,
        OnSelf_CannotGetPrize_Tracing,
        OnSelf_CannotGetPrize_NoTracing,
        OnSelf_CannotGetPrize_CanTracing,
    }

    // trace task by clicking
    public static bool TrackTask(uint taskID)
    {
        UEHostTask mHostTask = UEGlobal.GetHostTaskMan();
        if (mHostTask == null)
            return false;
        UEHostTask.TaskState mState = mHostTask.GetTaskState(taskID);
        if (mState == UEHostTask.TaskState.NotSelf_Acceptable)
        {
            if (mHostTask == null)
                return false;
            if (!mHostTask.CheckCanReceiveTaskMannually(taskID, true))
                return false;

            UEC2SCmd.UEGSC2STaskNotify(4, taskID);
        }
        else if (mState == UEHostTask.TaskState.OnSelf_CannotGetPrize_CanTracing)
        {
            mHostTask.SetTraceBountyTask(taskID);
            UETaskUtil.HandleTaskHelpOperation(taskID, false);
            DlgPanel.CloseAll();
        }
        return true;
    }
}
