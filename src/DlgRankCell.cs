/*
 * Shared rank-list row that the ranking cells here extend. Init clears the row through ResetUI,
 * fills rank, name, profession icon, level, VIP text and rank sprites from a TopItem, and wires
 * the observe, add-friend and chat buttons to the row's roleId and roleName. Folding is on for
 * ordinary player rows and off for NPC entries and the host's own row.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgRankCell : DlgFoldingScrollCell
{
    public UILabel _rank;
    public UILabel _name;
    public UISprite _profSp;
    public UILabel _lv;
    public UILabel _vipLv;
    public GameObject Back1;
    public GameObject Back2;
    public UISprite RankBack1;
    public UISprite RankBack2;
    /// <summary>
    /// roleId and roleName hold the current row's target for the button handlers; roleName is
    /// emptied each time Init runs.
    /// </summary>
    public long roleId;
    public string roleName;
    public DlgButton observeButton;
    public DlgButton addFriendButton;
    public DlgButton chatButton;

    public virtual void Init(TopItem data, int rank)
    {
        // Clearing first means a null entry leaves a blank row with a hidden profession icon
        // rather than whatever the labels held before.
        ResetUI();

        if (data == null)
            return;

        _enableFolding = true;

        if (_rank != null)
        {
            _rank.text = rank.ToString();
        }

        roleId = data.roleid;
        // NPC entries take their name from the MONSTER_CONFIG data. If that lookup fails, the name
        // stays empty, and such rows never fold.
        if (UENetDef.IsNPCID(data.roleid))
        {
            DATA_TYPE dataType;
            MONSTER_CONFIG t_data = UEGlobal.GetDataMan().GetData((uint)data.roleid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as MONSTER_CONFIG;
            if (t_data != null)
            {
                roleName = t_data.name;
            }
            _enableFolding = false;
        }
        else
        {
            roleName = UEDataUtil.UnmarshalString(data.name);
        }

        if (_name != null)
        {
            _name.text = roleName;
        }
        if (_profSp != null)
        {
            _profSp.spriteName = UEPlayerUtil.GetProfIconNew(data.prof, data.gender);
            // Alpha is restored here because ResetUI hid the icon with alpha 0.
            _profSp.alpha = 1.0f;
        }

        if (_lv != null)
        {
            // Several ranking cells overwrite this label with show1 or a ladder level after
            // base.Init returns.
            _lv.text = data.value.ToString();
        }

        if (_vipLv != null)
        {
            _vipLv.text = string.Format(UEGlobal.GetString("ARENA_OFFLINE_RANK_LIST_VIP"), data.vip_level.ToString());
        }

        if (RankBack1 != null)
        {
            RankBack1.spriteName = UEPlayerUtil.GetRankSprite(rank);
        }

        if (RankBack2 != null)
        {
            RankBack2.spriteName = UEPlayerUtil.GetRankSprite(rank);
        }

        if(observeButton != null)
        {
            observeButton.SetOnClickCallback(ObserveButtonOnclick);
        }
        if(addFriendButton != null)
        {
            addFriendButton.SetOnClickCallback(AddFriendButtonOnclick);
        }
        if(chatButton != null)
        {
            chatButton.SetOnClickCallback(PrivateChatBtnOnClick);
        }

        // The host's own row is drawn green and cannot fold; every other row is reset to white.
        if(_name != null)
        {
            if(roleId == UEGlobal.GetHostPlayerID())
            {
                _enableFolding = false;
                _name.color = Color.green;
            }
            else
            {
                _name.color = Color.white;
            }
        }

        bool isFriend = false;
        // Friendship decides which button shows: non-friends get add-friend and friends get chat.
        // A roleId of 0 or below is never treated as a friend.
        if (roleId > 0 && UEGlobal.GetFriendMan() != null && UEGlobal.GetFriendMan().GetFriendByID(roleId) != null)
        {
            isFriend = true;
        }

        if(addFriendButton != null)
        {
            addFriendButton.Show(!isFriend);
        }

        if(chatButton != null)
        {
            chatButton.Show(isFriend);
        }
    }

    protected virtual void ResetUI()
    {
        roleName = string.Empty;
        if (_rank != null)
        {
            _rank.text = string.Empty;
        }
        if (_profSp != null)
        {
            _profSp.alpha = 0;
        }
        if (_name != null)
        {
            _name.text = string.Empty;
        }
        if (_lv != null)
        {
            _lv.text = string.Empty;
        }
        if (_vipLv != null)
        {
            _vipLv.text = string.Empty;
        }
    }

    /// <summary>
    /// Stores the target in the observe manager before requesting that role's equipment details.
    /// </summary>
    protected void ObserveButtonOnclick()
    {
        UEObserveMan.Get().Name = roleName;
        UEObserveMan.Get().ObservePlayerId = roleId;
        UEC2SCmd.CmdPlayerEquipDetail(roleId);
    }

    protected void AddFriendButtonOnclick()
    {
        UEC2SDlv.AddFriend(roleId);
    }

    /// <summary>
    /// For a non-friend, sends a friend request and records the role in WaitToPrivateChatRoleID
    /// instead of opening chat. Nothing happens for a roleId of 0 or below.
    /// </summary>
    void PrivateChatBtnOnClick()
    {
        if (roleId > 0)
        {
            if (UEGlobal.GetFriendMan() != null && UEGlobal.GetFriendMan().GetFriendByID(roleId) != null)
            {
                //打开和这个好友的聊天
                DlgChatMain.ChatWithFriend(roleId);
            }
            else
            {
                UEC2SDlv.AddFriend(roleId);
                if (UEGlobal.GetChatMan() != null)
                {
                    UEGlobal.GetChatMan().WaitToPrivateChatRoleID = roleId;
                }
            }
        }
    }
}
