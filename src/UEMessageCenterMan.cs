/*
 * Tracks pending notifications for the message-center UI. PropertyList holds at most one entry per
 * MessageType, shown as a message ball, while InvitePropertyList holds every pending invite.
 * AddMessage routes invites to the invite dialog or to a ball, ClickProperty runs an entry's
 * callback and removes it, and Tick expires old invites and refreshes the dialogs. Entries are
 * structs, so removal matches on sid.
 */
using UnityEngine;
using System.Collections.Generic;

public class UEMessageCenterMan
{
    public delegate void MessageDelegate( bool b, object obj );

    public enum MessageType
    {
        None = -1,
        Invite = 0,
        LevelUp,
        Task,
        Mail,
        TeamMatch,
    };

    public enum InviteType
    {
        None = 0,
        FriendInvite = 1,
        TeamInvite = 2,
        TeamInviteSuggest = 3,
        TeamApply = 4,
        LeagueInvite = 5,
    }

    public struct UEMessageProperty
    {
        public int sid;
        public string Str;
        public MessageType Type;
        public MessageDelegate CallBack;
        public object obj;

        /// <summary>
        /// Marks the entry empty by setting sid to -1, which isNull checks; sids handed out by
        /// AddMessage start at 0.
        /// </summary>
        public void clear()
        {
            sid = -1;
            Str = string.Empty;
            Type = MessageType.None;
            CallBack = null;
            obj = null;
        }

        public bool isNull()
        {
            return sid == -1;
        }
    }

    //Invite Info
    public class InviteInfo
    {
        public System.Int64 Roleid;
        public int Profession;
        public string Name;
        public int Level;
        public string Desc;
        public InviteType InvType;
        public int time;
        public object obj = null;
    }

    
    /// <summary>
    /// Static, so sids are unique across all instances; it is incremented once per AddMessage.
    /// </summary>
    private static int mPropertyID = 0;


    public UEMessageCenterMan()
    {

    }

    public void AddMessage( string str, MessageType type, MessageDelegate callBack = null, object obj = null )
    {
        UEMessageProperty property = new UEMessageProperty();
        property.sid = mPropertyID++;
        property.Str = str;
        property.Type = type;
        property.CallBack = callBack;
        property.obj = obj;

        bool bShowMessage = false;

        // Every invite is stored first. If no Invite ball exists yet, the first two pending
        // invites open the invite dialog directly. From the third invite on, each goes to the
        // invite dialog if GetDialog returns one, otherwise it becomes a ball. If an Invite ball
        // already exists, the invite is only stored.
        if (type == MessageType.Invite)
        {
            InvitePropertyList.Add(property);
            if ( ContainType(MessageType.Invite) == false)
            {
                if ( InvitePropertyList.Count > 2)
                {
                    DlgInviteMessage dialog = UEGlobal.GetUIMan().GetDialog<DlgInviteMessage>();
                    if (dialog != null)
                    {
                        dialog.AddMessage(property);

                    }
                    else
                    {
                        AddMessageBall(property);
                    }
                }
                else
                {
                    DlgInviteMessage dialog = UEGlobal.GetUIMan().OpenDialog<DlgInviteMessage>(false);
                    if (dialog != null)
                    {
                        dialog.AddMessage(property);
                    }
                }
            }
        }
        else
        {
            AddMessageBall(property);
        }

    }

    public void AddMessageBall( UEMessageProperty property )
    {
        // Only the first entry of each type is kept and shown, so a later entry of a type already
        // present is dropped here.
        if (ContainType(property.Type) == false)
        {
            PropertyList.Add(property);
            DlgMessageCenter messagecenter = UEGlobal.GetUIMan().OpenDialog<DlgMessageCenter>(false);
            if (messagecenter != null)
            {
                messagecenter.AddMessage(property);
            }
        }
    }

    public bool ContainType( MessageType msgType )
    {
        for ( int i = 0; i < PropertyList.Count; ++i )
        {
            if ( msgType == PropertyList[i].Type )
                return true;
        }

        return false;
    }

    private void RemoveProperty( UEMessageProperty property )
    {
        // An invite is removed by sid, and the single Invite ball goes away only when the last
        // pending invite is removed.
        if (property.Type == MessageType.Invite)
        {
            for ( int i = 0; i < InvitePropertyList.Count; ++i )
            {
                if ( InvitePropertyList[i].sid == property.sid )
                {
                    InvitePropertyList.RemoveAt( i );
                    break;
                }
            }

            if ( InvitePropertyList.Count == 0 )
            {
                for ( int i = 0; i < PropertyList.Count; ++i )
                {
                    if ( PropertyList[i].Type == MessageType.Invite )
                    {
                        PropertyList.RemoveAt( i );
                        break;
                    }
                }
            }
        }
        else
        {
            for ( int i = 0; i < PropertyList.Count; ++i )
            {
                if ( PropertyList[i].sid == property.sid )
                {
                    PropertyList.RemoveAt( i );
                    break;
                }
            }
        }
    }

    public bool HaveInviteProperty(int sid)
    {
        for ( int i = 0; i < InvitePropertyList.Count; ++i )
        {
            if (InvitePropertyList[i].sid == sid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes at most one entry, matching the one-per-type rule kept by AddMessageBall. For Invite
    /// it also drops every pending invite. It then refreshes the message-center dialog if one
    /// exists.
    /// </summary>
    public void ClearPropertyByType( MessageType type )
    {

        if (type == MessageType.Invite)
            InvitePropertyList.Clear();
        for ( int i = 0; i < PropertyList.Count; ++i )
        {
            if ( PropertyList[i].Type == type )
            {
                PropertyList.RemoveAt( i );
                break;
            }
        }

        DlgMessageCenter dialog = UEGlobal.GetUIMan().GetDialog<DlgMessageCenter>();
        if ( dialog != null)
            dialog.UpdataMessage();
    }

    /// <summary>
    /// The callback runs before removal, so it still finds the entry in the lists; isAgree and obj
    /// are passed through unchanged.
    /// </summary>
    public void ClickProperty( UEMessageProperty property, bool isAgree = true )
    {
        if ( null != property.CallBack )
            property.CallBack( isAgree, property.obj );

        RemoveProperty( property );
    }

    /// <summary>
    /// A repeat is an invite with the same text whose obj is an InviteInfo with the same role ID.
    /// Entries without an InviteInfo never match.
    /// </summary>
    public bool HaveRepeatInvite(string str, System.Int64 inviterId)
    {
        bool hasRepeatedInvite = false;

        for (var i = 0; i < InvitePropertyList.Count; ++i)
        {
            if (InvitePropertyList[i].Str == str)
            {
                InviteInfo info = InvitePropertyList[i].obj as InviteInfo;

                if (info != null)
                {
                    if (inviterId == info.Roleid)
                    {
                        hasRepeatedInvite = true;
                        break;
                    }
                }
            }
        }

        return hasRepeatedInvite;

    }


    public void Tick( uint detailTime )
    {
        if ( 0 == InvitePropertyList.Count )
            return;

        int currTime =  UETimeUtil.GetTime();

        for ( int i = 0; i < InvitePropertyList.Count; ++i )
        {
            InviteInfo info = InvitePropertyList[i].obj as UEMessageCenterMan.InviteInfo;

            if (info != null)
            {
                // An invite expires once it is more than 30 UETimeUtil.GetTime units older than
                // now. Invites whose obj is not an InviteInfo never expire here.
                int deltaTime = currTime - info.time;
                if (deltaTime > 30)
                    RemoveProperty(InvitePropertyList[i]);
            }
        }

        // notify the UI
        if (InvitePropertyList.Count == 0)
        {
            // With no invites left, the invite list dialog closes and the message center refreshes
            // if shown. Otherwise the list dialog refreshes if shown.
            UEGlobal.GetUIMan().CloseDialog<DlgMessageCenterList>();
            
            DlgMessageCenter messageCenter = UEGlobal.GetUIMan().GetDialog<DlgMessageCenter>();
            if (messageCenter != null && messageCenter.IsShow())
            {
                messageCenter.UpdataMessage();
            }
        }
        else
        {
            DlgMessageCenterList messageCenterList = UEGlobal.GetUIMan().GetDialog<DlgMessageCenterList>();
            if (messageCenterList != null && messageCenterList.IsShow())
            {
                messageCenterList.UpdataInfo();
            }
        }
    }


    /// <summary>
    /// Both lists hold struct copies, so changing a field on an element read from them leaves the
    /// stored entry unchanged.
    /// </summary>
    public List<UEMessageProperty> InvitePropertyList = new List<UEMessageProperty>();
    public List<UEMessageProperty> PropertyList = new List<UEMessageProperty>();


}
