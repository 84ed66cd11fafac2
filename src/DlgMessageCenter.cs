/*
 * Shows one grid cell for each entry in the message center's PropertyList. The panel closes itself
 * when that list is missing, empty or holds only null entries. AddMessage records a new message's
 * type so the next cell built for that type plays a highlight effect once. Clicking an Invite
 * entry opens DlgMessageCenterList; any other entry is handed to the message center's
 * ClickProperty and the grid is rebuilt.
 */
using of = UnityEngine;
using System;
using System.Net.NetworkInformation;
using System.Collections.Generic;

public class DlgMessageCenter : DlgPanel
{
    public DlgGridView _gridView;
    public List<UEMessageCenterMan.UEMessageProperty> mGridTypeList;
    private const string mEffectPath ="Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";

    public MessageTypeIcon[] Icons;
    /// <summary>
    /// Set by AddMessage and cleared by the first matching cell in CreateBallHandler, so the effect
    /// plays on only one cell per new message.
    /// </summary>
    private UEMessageCenterMan.MessageType mNewMessageType = UEMessageCenterMan.MessageType.None;

    [System.Serializable]
    public class MessageTypeIcon
    {
        public UEMessageCenterMan.MessageType MessageType = UEMessageCenterMan.MessageType.None;
        public string BgPath;
        public string IconPath;
    }

	public override void OnShow()
	{
        base.OnShow();
		
		UpdataMessage();
	}

    public void UpdataMessage()
    {
        UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
        if (messageCenter != null)
        {
            // If the manager is unavailable, the previously held list is checked instead.
            mGridTypeList = messageCenter.PropertyList;
        }

        if (mGridTypeList == null || mGridTypeList.Count == 0)
        {
            this.Close();
            return;
        }
       
        //检测是否全为空，全空时关闭面板
        bool isclose = true;
        for (int i = 0; i < mGridTypeList.Count;i++)
        {
            if (!mGridTypeList[i].isNull())
            {
                isclose = false;
                break;
            }
        }

        if (isclose)
        {
            this.Close();
            return;
        }



        if (_gridView != null)
        {
            // The grid is sized to the full list, so null entries still get cells.
            _gridView.Init(mGridTypeList.Count, this.CreateBallHandler, this.ClickBallHandler);
            _gridView.UpdateView(-1);
        }
    }

    public void AddMessage(UEMessageCenterMan.UEMessageProperty property)
    {
        mNewMessageType = property.Type;

        UpdataMessage();
    }

    private void CreateBallHandler(DlgGridCell cell, int index)
    {
        UISprite bg = cell.GetCellComponent<UISprite>(0);
        UISprite icon = cell.GetCellComponent<UISprite>(1);

        if (Icons != null)
        {
            for (int i = 0; i < Icons.Length; ++i)
            {
                // Icons is matched by MessageType, and the first entry with the same type supplies
                // both sprites. An empty path leaves that sprite unchanged.
                if (Icons[i] != null && index >= 0 && index < mGridTypeList.Count)
                {
                    if (Icons[i].MessageType == mGridTypeList[index].Type)
                    {
                        if (bg != null && !string.IsNullOrEmpty(Icons[i].BgPath))
                        {
                            bg.spriteName = Icons[i].BgPath;
                        }

                        if (icon != null && !string.IsNullOrEmpty(Icons[i].IconPath))
                        {
                            icon.spriteName = Icons[i].IconPath;
                        }
                        break;
                    }
                }
            }
        }

        // Resetting the marker below means that only one cell gets the effect, even if several
        // cells share the type.
        if (mNewMessageType == mGridTypeList[index].Type)
        {
            of.Transform effectNode = cell.GetCellComponent<of.Transform>(2);
            if (effectNode != null)
            {
                UEGlobal.AddUIEffect(mEffectPath, effectNode, null);
            }

            mNewMessageType = UEMessageCenterMan.MessageType.None;

        }
    }

    private void ClickBallHandler(DlgGridCell cell, int index)
    {
		if(UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
			return;
		}
        // An index past the end of the current list only triggers a rebuild.
        if (mGridTypeList.Count > index)
        {
            UEMessageCenterMan.UEMessageProperty property = mGridTypeList[index];

            property = mGridTypeList[index];
            // Invite entries are not consumed here; the list dialog's confirm and cancel buttons
            // handle them.
            if (!property.isNull() && property.Type == UEMessageCenterMan.MessageType.Invite)
            {
                UEGlobal.GetUIMan().OpenDialog<DlgMessageCenterList>();
                return;
            }
            else
            {
                UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
                if (messageCenter != null)
                {
                    messageCenter.ClickProperty(property);
                }
                this.UpdataMessage();
            }
        }
        else
        {
            this.UpdataMessage();
        }
    }    

    public of.Vector3 GetNextBallPos()
    {
        if (_gridView != null)
        {
            return _gridView.GetNextPos(false);
        }

        // Returns zero when there is no grid to ask.
        return of.Vector3.zero;
    }
}
