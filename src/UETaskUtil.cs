/*
 * Decides whether a task or task target has a help shortcut, and carries it out for the host
 * player. A target's help comes from three fields checked in a fixed priority: a dungeon config
 * ID, then a link operation ID, then a navigation position. HandleTaskHelpOperation adds
 * task-level handling on top: a claimable award opens the matching dialog, and a valid task
 * navigation point overrides the first sub-target. Dungeon configs of the signal type go through a
 * confirmation box whose callback sends the create-instance command.
 */
#pragma warning disable 1591

using System;
using UnityEngine;
using UETask = UETaskDef.UETask;
using EFinishMethod = UETaskDef.EFinishMethod;

public class UETaskUtil
{
    public const uint FREE_VITAL_TASKID1 = 185;
    public const uint FREE_VITAL_TASKID2 = 186;

    #region target help
    /// <summary>
    /// True when the target has any of the three help sources; a null target gives false.
    /// </summary>
    public static bool IsTaskTargetHelpOperation( UETask.TaskTarget targetTemp )
    {
        UETask.TaskTarget target = targetTemp;
        if(target == null)
            return false;
        
        if(target.navConfigTID > 0) return true;
        if(target.operationID > 0) return true;
        if (target.navPos.isValidMap) return true;
        return false;
    }
    #endregion

    #region task help
    /// <summary>
    /// Uses the host's active record for the task, and returns false when the player, either
    /// manager, the active record or any sub-target is missing. A valid task navigation map answers
    /// true at once. Otherwise the first sub-target ID is resolved through GetTaskTargetTemp and
    /// tested as in IsTaskTargetHelpOperation. Award state and whether the dungeon config resolves
    /// are not checked here.
    /// </summary>
    public static bool IsTaskHaveHelpOperation( uint taskTID )
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if(player == null)
        {
            return false;
        }
        
        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        UETaskMan taskManTemp = UEGlobal.GetTaskMan();
        if(taskMan == null || taskManTemp == null)
        {
            return false;
        }
        
        UETaskDef.ActiveTask activeTask = taskMan.GetActiveTaskByID(taskTID);
        if(activeTask != null && activeTask.taskTemp != null && activeTask.subTargetIDList.Count > 0)
        {
            if (activeTask.taskTemp.navParam.isValidMap)
            {
                return true;
            }
            UInt32 targetID = activeTask.subTargetIDList[0];
            UETask.TaskTarget targetTemp = taskManTemp.GetTaskTargetTemp(taskTID,(int)targetID);
            if(targetTemp == null)
            {
                return false;
            }
            if(targetTemp.navConfigTID > 0) return true;
            if(targetTemp.operationID > 0) return true;
            if (targetTemp.navPos.isValidMap) return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Runs the help action for an active task. When CloseAllIfNavToPos is set, dialogs other than
    /// the saved ones are closed after a navigation attempt.
    /// </summary>
    public static void HandleTaskHelpOperation(uint taskTID,bool CloseAllIfNavToPos = false)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if(player == null)
        {
            return;
        }

		// Called before the manager checks, so it happens even when no action follows.
		player.LockFaceTo (0, 0);
        
        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        UETaskMan taskManTemp = UEGlobal.GetTaskMan();
        if(taskMan == null || taskManTemp == null) 
        {
            return;
        }

        UETaskDef.ActiveTask activeTask = taskMan.GetActiveTaskByID(taskTID);
        
        if (activeTask != null && activeTask.taskTemp != null)
        {
            bool isFakeBountyTask = UEGlobal.IsFakeBountyTask(taskTID);

            // A claimable award takes precedence over navigation. Bounty tasks, including ones
            // IsFakeBountyTask reports, open the bounty dialog, and branch tasks open the main
            // task dialog on its feeder tab. The method returns here in every case, even when
            // neither dialog applies.
            if (taskMan.CanGetTaskAward(taskTID))
            {
                if (isFakeBountyTask || activeTask.taskTemp.IsBounty())
                {
                    DlgBountyTask dlgBounty = UEGlobal.GetUIMan().OpenDialog<DlgBountyTask>(false);
                }
                else if (activeTask.taskTemp.IsBranch())
                {
                    DlgTaskMain task = UEGlobal.GetUIMan().OpenDialog<DlgTaskMain>(false);
                    if (taskManTemp != null)
                    {
                        task.ClickTab(DlgTaskMain.TaskTab.FeederTask);
                    }
                }
                return;
            }
        
            if(activeTask.subTargetIDList.Count > 0)
            {
                int mapID = -1;
                Vector3 pos = Vector3.zero;
                // The task's own navigation point wins; the target's fields are consulted only
                // when that point is invalid.
                if (activeTask.taskTemp.navParam.isValidMap)
                {
                    mapID = activeTask.taskTemp.navParam.mapID;
                    pos = activeTask.taskTemp.navParam.pos.pos;
                }
                else
                {
                    // The first sub-target ID is used as the index into the task's target list or
                    // into the bounty or treasure pool.
                    UInt32 targetID = activeTask.subTargetIDList[0];
                    UETask.TaskTarget targetTemp = taskManTemp.GetTaskTargetTemp(taskTID, (int)targetID);
                    if (targetTemp == null)
                    {
                        return;
                    }
                    // Only a config of the dynamic instance type is handled here; any other lookup
                    // result falls through to the operation and position checks.
                    if (targetTemp.navConfigTID > 0)
                    {
                        DATA_TYPE dataType;
                        DATA_BASE dataBase = UEGlobal.GetDataMan().GetData(targetTemp.navConfigTID, ID_SPACE.ID_SPACE_CONFIG, out dataType);
                        if (dataBase != null && dataType == DATA_TYPE.DT_DYNAMIC_INSTANCE_CONFIG)
                        {
                            DYNAMIC_INSTANCE_CONFIG dyninsConfig = dataBase as DYNAMIC_INSTANCE_CONFIG;
                            if (dyninsConfig != null)
                            {
                                if (dyninsConfig.type == (int)UEDataTableDef.DynInsType.SIGNAL)
                                {
                                    string str = string.Format(UEGlobal.GetString("DUNGEON_MSG_BOX_CONTENT"), dyninsConfig.name);
                                    // The config ID is passed as the first extra argument and
                                    // comes back to DelegateTaskDungeonCallBack as info1.
                                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, str, UEGlobal.GetString("DUNGEON_MSG_BOX_TITLE"), DelegateTaskDungeonCallBack, targetTemp.navConfigTID);
                                }
                                else
                                {
                                    //如果自动跟着进CD，那么点击副本进行跟随会报侦错。UE145_20162672
                                    if (!UEPlayerUtil.IsHostInInstance())                                    
                                    {
                                        DlgDungeon dlgDungeon = UEGlobal.GetUIMan().OpenDialog<DlgDungeon>(false);
                                        dlgDungeon.SelectDungeonCell(targetTemp.navConfigTID);
                                    }
                                }
                                // Returns after any dynamic instance config, whether or not a
                                // dialog opened.
                                return;
                            }
                        }
                    }

                    // An operation ID hands control to the link operation manager, and ends the
                    // handling even when that manager is absent.
                    if (targetTemp.operationID > 0)
                    {
                        if (UEGlobal.GetLinkOperateMan() != null)
                        {
                            UEGlobal.GetLinkOperateMan().LinkOperate((int)targetTemp.operationID, string.Empty);
                        }
                        return;
                    }

                    if (targetTemp.navPos.isValidMap)
                    {
                        mapID = targetTemp.navPos.mapID;
                        pos = targetTemp.navPos.pos.pos;
                    }
                }

                // mapID stays -1 unless a valid navigation point was found, so otherwise nothing
                // moves.
                if (mapID >= 0)
                {
                    UEHostInstr instr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_TASK, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
                    instr.SetTaskParam(taskTID);
                    // On failure the pending after-move instruction is cleared; on success
                    // auto-mount tracing of the task is turned on.
                    if (!player.NavToPos(pos, mapID, instr, false, true,false))
                    {
                        player.FSM.AfterMoveInstr = null;
                    }
                    else
                    {
                        player.AutoMountTraceTask = true;
                    }
                    // Dialogs close whenever navigation was attempted, whether it succeeded or
                    // not.
                    if (CloseAllIfNavToPos)
                    {
                        UEGlobal.GetUIMan().CloseAllDialogBut(UIDataUtil.GetDlgsSavedOnBtnClose());
                    }
                }
            }
        }

    }

    /// <summary>
    /// Only OK acts. info1 is unboxed as uint, so the value passed to PopupMsgBox must be a boxed
    /// uint.
    /// </summary>
    static void DelegateTaskDungeonCallBack(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.CmdCreateInstance((uint)info1, 0, 0);
        }
    }

    /// <summary>
    /// Follows the same priority as the task version, but for one target and without award
    /// handling. A dungeon that cannot open because the host is already in an instance shows an
    /// error notice here.
    /// </summary>
    public static void HandleTaskTargetHelpOperation(UETask.TaskTarget targetTemp)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return;
        }

		player.LockFaceTo (0, 0);

        UEHostTask taskMan = UEGlobal.GetHostTaskMan();
        UETaskMan taskManTemp = UEGlobal.GetTaskMan();
        if (taskMan == null || taskManTemp == null)
        {
            return;
        }

        UETask.TaskTarget target = targetTemp;
        if (target == null)
        {
            return;
        }

        int mapID = -1;
        Vector3 pos = Vector3.zero;

        if (target.navConfigTID > 0)
        {
            DATA_TYPE dataType;
            DATA_BASE dataBase = UEGlobal.GetDataMan().GetData(target.navConfigTID, ID_SPACE.ID_SPACE_CONFIG, out dataType);
            if (dataBase != null && dataType == DATA_TYPE.DT_DYNAMIC_INSTANCE_CONFIG)
            {
                DYNAMIC_INSTANCE_CONFIG dyninsConfig = dataBase as DYNAMIC_INSTANCE_CONFIG;
                if (dyninsConfig != null)
                {
                    if (dyninsConfig.type == (int)UEDataTableDef.DynInsType.SIGNAL)
                    {
                        string str = string.Format(UEGlobal.GetString("DUNGEON_MSG_BOX_CONTENT"), dyninsConfig.name);
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, str, UEGlobal.GetString("DUNGEON_MSG_BOX_TITLE"), DelegateTaskDungeonCallBack, target.navConfigTID);
                    }
                    else
                    {
                        if (!UEPlayerUtil.IsHostInInstance())
                        {
                            DlgDungeon dlgDungeon = UEGlobal.GetUIMan().OpenDialog<DlgDungeon>(false);
                            if(dlgDungeon!=null)
                            {
                                dlgDungeon.SelectDungeonCell(target.navConfigTID);
                            }
                        }
                        else
                        {
                            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_INSTANCE"), DlgTipMan.MessageType.ERROR);
                        }
                    }
                    return;
                }
            }
        }

        if (target.operationID > 0)
        {
            if (UEGlobal.GetLinkOperateMan() != null)
            {
                // When the target is finished by completing another task, that task's ID is kept
                // so the adventure dialog, if it is open after the operation, can focus on it;
                // otherwise it focuses on 0.
                UInt32 relatedTaskId = 0;
                if (target.finishMethod == EFinishMethod.enumTMFinishedTask && target.finishedTaskParam != null)
                {
                    relatedTaskId = target.finishedTaskParam.finishedTaskID;
                }
                UEGlobal.GetLinkOperateMan().LinkOperate((int)target.operationID, string.Empty);
                var adventureDlg = UEGlobal.GetUIMan().GetDialog<DlgAdventureAchieve>();
                if (adventureDlg != null)
                {
                    adventureDlg.FocusOnTask(relatedTaskId);
                }
            }
            return;
        }

        if (target.navPos.isValidMap)
        {
            mapID = target.navPos.mapID;
            pos = target.navPos.pos.pos;
        }

        if (mapID >= 0)
        {
            // Uses an unknown-type instruction with no task parameter, and leaves the auto-mount
            // flag unchanged.
            UEHostInstr instr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_UNKNOWN, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
            if (!player.NavToPos(pos, mapID, instr, false, true, false))
            {
                player.FSM.AfterMoveInstr = null;
            }
        }

    }
    #endregion
}
#pragma warning restore 1591
