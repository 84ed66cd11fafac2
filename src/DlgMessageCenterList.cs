/*
 * Lists the pending invites from the message center's InvitePropertyList, one grid cell each.
 * Filling each row is delegated to DlgMessageCenterListCell.InitInfo. UpdataInfo runs on show, and
 * the cells call it again after a confirm or cancel leaves invites remaining.
 */
using of = UnityEngine;
using System;
using System.Net.NetworkInformation;
using System.Collections.Generic;

public class DlgMessageCenterList : DlgPanel
{
    public DlgGridView GridView;
    public List<UEMessageCenterMan.UEMessageProperty> InviteList;

    public override void OnShow()
    {
        base.OnShow();
        this.UpdataInfo();
    }

    public void UpdataInfo()
    {
        UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
        if (messageCenter != null)
        {
            // With no manager, the grid keeps whatever rows it last built.
            InviteList = messageCenter.InvitePropertyList;

            if (GridView != null)
            {
                GridView.Init(InviteList.Count, this.InviteCreate);
                GridView.UpdateView(-1);
            }
        }
    }

    private void InviteCreate(DlgGridCell cell, int index)
    { 
        // The row script is looked up on the cell's own GameObject; a cell without it is left
        // unfilled.
        DlgMessageCenterListCell inviteCell = cell.GetComponent<DlgMessageCenterListCell>();
        if (inviteCell != null)
        {
            inviteCell.InitInfo(InviteList[index]);
        }
    }   
}
