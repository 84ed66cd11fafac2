/*
 * Lets the host register for random-instance dungeon matching, cancel it, and see the tasks tied
 * to it. OnInit wires both buttons and builds one grid cell per task id from the client special
 * config, and TaskCellCreate fills each cell. OnShow and RefreshRegisterState swap the register
 * and cancel buttons based on the team dungeon manager's registration list. RefreshTask has each
 * existing cell re-read its task state.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgDungeonRandom : DlgPanel
{
    public DlgButton CancelBtn;
    public DlgButton RegisteBtn;
    public DlgGridView TaskGridView;

    /// <summary>
    /// Stays null when the client special config is missing, and then no task grid is built.
    /// </summary>
    private List<uint> mTaskIds;

    public override void OnInit()
    {
        base.OnInit();

        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelClickHandler);
        }

        if (RegisteBtn != null)
        {
            RegisteBtn.SetOnClickCallback(RegisteClickHandler);
        }

        if (UEGlobal.GetClientSpecialConf() != null)
        {
            mTaskIds = UEGlobal.GetClientSpecialConf().RandomDungeonTaskId;
        }

        if (mTaskIds != null && TaskGridView != null)
        {
            // The grid is sized from mTaskIds, and TaskCellCreate uses each cell index directly as
            // an index into that list.
            TaskGridView.Init(mTaskIds.Count, TaskCellCreate);
            TaskGridView.UpdateView();
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshRegisterState();
    }

    private void TaskCellCreate(DlgGridCell cell, int index)
    {
        DlgDungeonRandomCell newCell = cell as DlgDungeonRandomCell;
        if (newCell != null)
        {
            newCell.SetInfo(mTaskIds[index]);
        }
    }

    private void CancelClickHandler()
    {
        UEGlobal.GetTeamDungeonMan().DoRegisterCancel(0);
    }

    private void RegisteClickHandler()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // Being in a team shows an error notice and stops registration here.
        if (host != null && host.Team!=null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_RANDOM_ERR_TEAM"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        UETeamDungeonMan man = UEGlobal.GetTeamDungeonMan();
        if (man!=null)
        {
            // An existing team-instance or activity-instance registration first needs
            // confirmation, and RejectCallback registers only when OK is pressed.
            if (man.IsHaveRegistType(UETeamPlatformBaseMan.ClientPlatformType.TEAM_INSTANCE)
                || man.IsHaveRegistType(UETeamPlatformBaseMan.ClientPlatformType.ACTIVITY_INSTANCE))
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("DUNGEON_CANCEL_TEAM_TIP"),
                    UEGlobal.GetString("DUNGEON_REGISTER"), RejectCallback);    
                return;
            }
        }

        UEGlobal.GetTeamDungeonMan().DoRegister(0, 1);
    }

    private void RejectCallback(DlgMsgBox.MB_BUTTON btn, object tid = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEGlobal.GetTeamDungeonMan().DoRegister(0, 1);
        }
    }

    /// <summary>
    /// Shows Cancel when any RANDOM_INSTANCE entry is in a state other than UnRegister, and shows
    /// Register otherwise, so the two buttons get opposite visibility.
    /// </summary>
    public void RefreshRegisterState()
    {
        bool state = false;
        UETeamDungeonMan man = UEGlobal.GetTeamDungeonMan();

        if (man != null)
        {
            // The loop does not stop at the first match; any single matching entry is enough to
            // set state to true.
            for (int i = 0; i < man.RegisterInfoList.Count; i++)
            {
                if (man.RegisterInfoList[i].type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE &&
                    man.RegisterInfoList[i].state != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
                {
                    state = true;
                }
            }
        }


        if(CancelBtn != null)
        {
            CancelBtn.Show(state);
        }

        if(RegisteBtn != null)
        {
            RegisteBtn.Show(!state);
        }
    }

    /// <summary>
    /// Updates progress on the cells that already exist without rebuilding the grid.
    /// </summary>
    public void RefreshTask()
    {
        if (TaskGridView != null)
        {
            for (int i = 0; i < TaskGridView.GetCellCount(); i++)
            {
                DlgDungeonRandomCell cell = TaskGridView.GetCell(i) as DlgDungeonRandomCell;
                if (cell != null)
                {
                    cell.RefreshTaskState();
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mTaskIds = null;
    }
}
