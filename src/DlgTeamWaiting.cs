/*
 * Lists every matchmaking registration the player is still waiting on, gathered from four platform
 * managers each time the panel is shown. If nothing is pending, the panel closes itself.
 * AddPlatformRegisterInfo adds each registered non-random entry on its own and merges a manager's
 * random-instance entries into one row. CreateMatchDungeonCell passes each entry to a
 * DlgTeamWaitingCell.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class DlgTeamWaiting : DlgPanel
{
    public DlgScrollView ScrollView;

    /// <summary>
    /// Rebuilt by UpdateTeamInfo. Rows follow manager order and then list order, and a manager's
    /// merged random row comes after its other rows.
    /// </summary>
    private List<UETeamPlatformBaseMan.RegisterInfo> teamInfo = new List<UETeamPlatformBaseMan.RegisterInfo>();
    public override void OnShow()
    {
        base.OnShow();
        UpdateTeamInfo();
    }
    
    /// <summary>
    /// Clears and refills teamInfo, then either closes the panel or rebuilds the scroll view with
    /// the new count.
    /// </summary>
    public void UpdateTeamInfo()
    {
        teamInfo.Clear();
        
        AddPlatformRegisterInfo(UEGlobal.GetTeamDungeonMan());
        AddPlatformRegisterInfo(UEGlobal.GetArenaMan());
        AddPlatformRegisterInfo(UEGlobal.GetBattleMan());
        AddPlatformRegisterInfo(UEGlobal.GetChaorsWarMan());

        if (ScrollView != null)
        {
            int count = teamInfo.Count;
            if (count == 0)
            {
                // With no pending registration the panel closes. This happens only when ScrollView
                // is assigned.
                Close();
            }
            else
            {
                ScrollView.Init(count, CreateMatchDungeonCell);
                ScrollView.UpdateView();
            }       
        }  
    }

    /// <summary>
    /// The merged random row is added only if every random entry in the manager's list is
    /// Registered. It takes the first entry's instanceId, BeginTime and type. For example, two
    /// registered random entries started at 100 and 120 give one row with BeginTime 100, while one
    /// registered and one unregistered entry give no row. Once curPlatformRegistered is false,
    /// later registered entries cannot bring it back.
    /// </summary>
    private void AddPlatformRegisterInfo(UETeamPlatformBaseMan man)
    {
        if (man == null) 
        {
            return; 
        }

        List<UETeamPlatformBaseMan.RegisterInfo> regInfoList = man.RegisterInfoList;
        UETeamPlatformBaseMan.RegisterInfo randomRegInfo = null;
        bool curPlatformRegistered = true;

        if (regInfoList != null)
        {
            for (int i = 0; i < regInfoList.Count; i++)
            {
                if (regInfoList[i].type != UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
                {
                    if (regInfoList[i].state == UETeamPlatformBaseMan.TeamPlatform_STATE.Registered)
                    {
                        teamInfo.Add(regInfoList[i]);
                    }
                }
                else 
                {
                    if (regInfoList[i].state == UETeamPlatformBaseMan.TeamPlatform_STATE.Registered)
                    {
                        if (curPlatformRegistered && randomRegInfo == null)
                        {
                            // A new object, so the row does not point at the manager's own entry.
                            randomRegInfo = new UETeamPlatformBaseMan.RegisterInfo();
                            randomRegInfo.instanceId = regInfoList[i].instanceId;
                            randomRegInfo.BeginTime = regInfoList[i].BeginTime;
                            randomRegInfo.type = regInfoList[i].type;
                            randomRegInfo.state = UETeamPlatformBaseMan.TeamPlatform_STATE.Registered;
                        }
                    }
                    else
                    {
                        randomRegInfo = null;
                        curPlatformRegistered = false;
                    }
                }
            }

            if (curPlatformRegistered && randomRegInfo != null)
            {
                teamInfo.Add(randomRegInfo);
            }
        }
    }

    private void CreateMatchDungeonCell(DlgGridCell cell, int index)
    {
        // Cells without a DlgTeamWaitingCell component are left blank.
        DlgTeamWaitingCell dungeonCell = cell.GetComponent<DlgTeamWaitingCell>();
        if (dungeonCell == null)
        {
            return;
        }
        dungeonCell.UpdataInfo(teamInfo[index]);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        teamInfo = null;
    }

    
}
