using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chat of the host. The message cache is static, so messages that arrive before the host user
/// exists are kept: one list per user channel (COMPLEX gets every public message, LEAGUE, TEAM
/// and SYSTEM their own), the messages of the mini chat, and one list per friend for private
/// chats. The instance follows the open chat windows, sends public and private messages and holds
/// the chat cool-down and the new-message marks of friends.
/// </summary>
public class UEChatMan
{
    /// <summary>
    /// At most this many messages are kept per user channel and per friend, the oldest going
    /// first, unless the system setting gives the channel its own count (ChatMsgMaxNums, by
    /// USER_CHANNEL_TYPE).
    /// </summary>
    public const int MAX_CHANNEL_MSG_COUNT = 100;

    /// <summary>
    /// The mini chat keeps this many; DlgChatOutputMini shows the last few of them.
    /// </summary>
    public const int MAX_MINI_MSG_COUNT = 10;

    /// <summary>
    /// Seconds a world message blocks the next public message.
    /// </summary>
    public const int WORLD_CHAT_CD_TIME = 10;

    /// <summary>
    /// Speech recognition of recorded voice instead of sending the clip.
    /// </summary>
    public static bool isVoiceInputText = false;

    static Dictionary<USER_CHANNEL_TYPE, List<ChatMsg>> msChannelMsgs = new Dictionary<USER_CHANNEL_TYPE, List<ChatMsg>>();
    static List<ChatMsg> msMiniMsgs = new List<ChatMsg>();
    static Dictionary<long, List<ChatMsg>> msFriendMsgs = new Dictionary<long, List<ChatMsg>>();

    /// <summary>
    /// Role ids of last week's flower ranking, best first.
    /// </summary>
    static List<long> msTopRankRoles = new List<long>();

    static Dictionary<UENetDef.ChatChannel, string> msChannelColors = new Dictionary<UENetDef.ChatChannel, string>()
    {
        { UENetDef.ChatChannel.WORLD, "[ffd800]" },
        { UENetDef.ChatChannel.TEAM, "[53c7ff]" },
        { UENetDef.ChatChannel.BATTLE, "[ff7a3d]" },
        { UENetDef.ChatChannel.LEAGUE, "[4cff6d]" },
        { UENetDef.ChatChannel.FIGHT, "[c8c8c8]" },
        { UENetDef.ChatChannel.BROADCAST, "[ff4040]" },
        { UENetDef.ChatChannel.SYSTEM, "[ff4040]" },
        { UENetDef.ChatChannel.LOCAL, "[ffffff]" },
        { UENetDef.ChatChannel.CHAOS_WAR, "[ff7a3d]" },
        { UENetDef.ChatChannel.WHISPER, "[ff8ae0]" },
        { UENetDef.ChatChannel.TRADE, "[ffffff]" },
        { UENetDef.ChatChannel.VIP_WORLD, "[ffb400]" },
        { UENetDef.ChatChannel.VIP, "[ffb400]" },
        { UENetDef.ChatChannel.FRIEND, "[ff8ae0]" },
        { UENetDef.ChatChannel.TEMP_FRIEND, "[ff8ae0]" },
    };

    /// <summary>
    /// Milliseconds left of the chat cool-down.
    /// </summary>
    uint mChatCDLeft = 0;

    USER_CHANNEL_TYPE mLastUserChannel = USER_CHANNEL_TYPE.COMPLEX;
    USER_CHANNEL_TYPE mChannelBeforeTeam = USER_CHANNEL_TYPE.COMPLEX;

    /// <summary>
    /// The channel the open chat window showed at the last tick, so a change refills its output.
    /// </summary>
    USER_CHANNEL_TYPE mShownUserChannel = USER_CHANNEL_TYPE.NONE;
    DlgChatOutputMini mShownMini = null;

    /// <summary>
    /// Friends whose unread messages wait on the server.
    /// </summary>
    HashSet<long> mSavedFriendNewMsgs = new HashSet<long>();

    /// <summary>
    /// Latest unread message of friends and temporary friends, as received while not chatting
    /// with them.
    /// </summary>
    Dictionary<long, string> mCachedNewMsgs = new Dictionary<long, string>();

    public UEChatMan()
    {
    }

    /// <summary>
    /// Set when the server reports unread friend messages.
    /// </summary>
    public bool HaveNewMsg
    {
        get;
        set;
    }

    /// <summary>
    /// Role the host wants to chat with privately once the chat is open.
    /// </summary>
    public long WaitToPrivateChatRoleID
    {
        get;
        set;
    }

    public bool Init()
    {
        mChatCDLeft = 0;
        mLastUserChannel = USER_CHANNEL_TYPE.COMPLEX;
        mChannelBeforeTeam = USER_CHANNEL_TYPE.COMPLEX;
        mShownUserChannel = USER_CHANNEL_TYPE.NONE;
        mShownMini = null;
        return true;
    }

    /// <summary>
    /// Counts the cool-down down and keeps the chat windows filled: a channel window that opened
    /// or changed its channel gets that channel's messages, a new mini chat the mini messages.
    /// </summary>
    public void Tick(uint delTime)
    {
        mChatCDLeft = mChatCDLeft > delTime ? mChatCDLeft - delTime : 0;

        UIManager uiMan = UEGlobal.GetUIMan();
        if (uiMan == null)
        {
            return;
        }

        USER_CHANNEL_TYPE shown = GetCurUserChannel();
        if (shown != mShownUserChannel)
        {
            mShownUserChannel = shown;
            if (shown != USER_CHANNEL_TYPE.NONE && shown != USER_CHANNEL_TYPE.FRIEND)
            {
                mLastUserChannel = shown;
                DlgChatOutput output = uiMan.GetDialog<DlgChatOutput>();
                if (output != null)
                {
                    output.UpdateMsgs(new List<ChatMsg>(GetChannelMsgs(shown)));
                }
            }
        }

        DlgChatOutputMini mini = uiMan.GetDialog<DlgChatOutputMini>();
        if (mini != mShownMini)
        {
            mShownMini = mini;
            if (mini != null)
            {
                mini.UpdateMsgs(new List<ChatMsg>(msMiniMsgs));
            }
        }
    }

    /// <summary>
    /// Drops the whole message cache, ready for another role.
    /// </summary>
    public void Release()
    {
        msChannelMsgs.Clear();
        msMiniMsgs.Clear();
        msFriendMsgs.Clear();
        msTopRankRoles.Clear();
        mSavedFriendNewMsgs.Clear();
        mCachedNewMsgs.Clear();
        mShownMini = null;
    }

    #region channels

    /// <summary>
    /// Channel of the open chat window (FRIEND in a private chat), NONE while none is open.
    /// </summary>
    public USER_CHANNEL_TYPE GetCurUserChannel()
    {
        UIManager uiMan = UEGlobal.GetUIMan();
        DlgChatNormal chatNormal = uiMan != null ? uiMan.GetDialog<DlgChatNormal>() : null;
        if (chatNormal == null || !chatNormal.IsShow())
        {
            return USER_CHANNEL_TYPE.NONE;
        }
        return chatNormal.IsFriendChat ? USER_CHANNEL_TYPE.FRIEND : chatNormal.UserChannel;
    }

    /// <summary>
    /// Channel a message typed in the open chat window goes to. The complex tab speaks to the
    /// world, or to the battle or chaos war inside those dungeons; the system tab to SYSTEM, which
    /// no player may use.
    /// </summary>
    public UENetDef.ChatChannel GetCurSpeakChannel()
    {
        switch (GetCurUserChannel())
        {
            case USER_CHANNEL_TYPE.COMPLEX:
                {
                    UEDungeon dungeon = UEGlobal.GetDungeon();
                    if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
                    {
                        return UENetDef.ChatChannel.BATTLE;
                    }
                    if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
                    {
                        return UENetDef.ChatChannel.CHAOS_WAR;
                    }
                    return UENetDef.ChatChannel.WORLD;
                }
            case USER_CHANNEL_TYPE.LEAGUE:
                return UENetDef.ChatChannel.LEAGUE;
            case USER_CHANNEL_TYPE.TEAM:
                return UENetDef.ChatChannel.TEAM;
            case USER_CHANNEL_TYPE.SYSTEM:
                return UENetDef.ChatChannel.SYSTEM;
            case USER_CHANNEL_TYPE.FRIEND:
                return UENetDef.ChatChannel.FRIEND;
            default:
                return UENetDef.ChatChannel.INVALID;
        }
    }

    /// <summary>
    /// Whether the host may speak in the channel now: the team and league channels need a team or
    /// a league, the battle and chaos war channels those dungeons; channels only the server
    /// writes to are never open.
    /// </summary>
    public bool CheckChatChannel(UENetDef.ChatChannel channel)
    {
        switch (channel)
        {
            case UENetDef.ChatChannel.WORLD:
            case UENetDef.ChatChannel.LOCAL:
            case UENetDef.ChatChannel.TRADE:
            case UENetDef.ChatChannel.VIP_WORLD:
            case UENetDef.ChatChannel.VIP:
            case UENetDef.ChatChannel.WHISPER:
            case UENetDef.ChatChannel.FRIEND:
            case UENetDef.ChatChannel.TEMP_FRIEND:
                return true;
            case UENetDef.ChatChannel.TEAM:
                return UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Team != null;
            case UENetDef.ChatChannel.LEAGUE:
                return UEGlobal.GetHostLeague() != null;
            case UENetDef.ChatChannel.BATTLE:
                return UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE;
            case UENetDef.ChatChannel.CHAOS_WAR:
                return UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR;
            default:
                return false;
        }
    }

    /// <summary>
    /// Opens the chat on the channel shown last (the complex channel at first).
    /// </summary>
    public void OpenLastSelectChannel()
    {
        UIManager uiMan = UEGlobal.GetUIMan();
        DlgChatMain chatMain = uiMan != null ? uiMan.OpenDialog<DlgChatMain>(false) : null;
        if (chatMain != null)
        {
            chatMain.SelectUserChannel(mLastUserChannel);
        }
    }

    /// <summary>
    /// A new team makes the team channel the current one, in the chat and on the voice button.
    /// </summary>
    public void SetTeamChannel()
    {
        if (mLastUserChannel != USER_CHANNEL_TYPE.TEAM)
        {
            mChannelBeforeTeam = mLastUserChannel;
        }
        mLastUserChannel = USER_CHANNEL_TYPE.TEAM;

        UIManager uiMan = UEGlobal.GetUIMan();
        if (uiMan == null)
        {
            return;
        }

        DlgChatMain chatMain = uiMan.GetDialog<DlgChatMain>();
        if (chatMain != null && chatMain.IsShow() && GetCurUserChannel() != USER_CHANNEL_TYPE.FRIEND)
        {
            chatMain.SelectUserChannel(USER_CHANNEL_TYPE.TEAM);
        }

        DlgMainSendVoice sendVoice = uiMan.GetDialog<DlgMainSendVoice>();
        if (sendVoice != null)
        {
            sendVoice.SwitchToTeam();
        }
    }

    /// <summary>
    /// When the team is gone, the channel used before it comes back.
    /// </summary>
    public void RevertLastChannel()
    {
        if (mLastUserChannel == USER_CHANNEL_TYPE.TEAM)
        {
            mLastUserChannel = mChannelBeforeTeam;
        }

        UIManager uiMan = UEGlobal.GetUIMan();
        if (uiMan == null)
        {
            return;
        }

        DlgChatMain chatMain = uiMan.GetDialog<DlgChatMain>();
        if (chatMain != null && chatMain.IsShow() && GetCurUserChannel() == USER_CHANNEL_TYPE.TEAM)
        {
            chatMain.SelectUserChannel(mLastUserChannel);
        }

        DlgMainSendVoice sendVoice = uiMan.GetDialog<DlgMainSendVoice>();
        if (sendVoice != null)
        {
            sendVoice.InitChanelUI();
        }
    }

    /// <summary>
    /// Tab of the chat that shows messages of the channel.
    /// </summary>
    public static USER_CHANNEL_TYPE GetUserChannel(UENetDef.ChatChannel channel)
    {
        switch (channel)
        {
            case UENetDef.ChatChannel.LEAGUE:
                return USER_CHANNEL_TYPE.LEAGUE;
            case UENetDef.ChatChannel.TEAM:
                return USER_CHANNEL_TYPE.TEAM;
            case UENetDef.ChatChannel.SYSTEM:
            case UENetDef.ChatChannel.BROADCAST:
                return USER_CHANNEL_TYPE.SYSTEM;
            case UENetDef.ChatChannel.FRIEND:
            case UENetDef.ChatChannel.TEMP_FRIEND:
            case UENetDef.ChatChannel.WHISPER:
                return USER_CHANNEL_TYPE.FRIEND;
            default:
                return USER_CHANNEL_TYPE.COMPLEX;
        }
    }

    /// <summary>
    /// Longest message of the tab (ClientSpecialConf); the complex tab uses the cross-server limit
    /// on the central server. 0 without the config.
    /// </summary>
    public static int GetChatMaxCharCount(USER_CHANNEL_TYPE userChannel)
    {
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        if (conf == null)
        {
            return 0;
        }

        switch (userChannel)
        {
            case USER_CHANNEL_TYPE.COMPLEX:
                return UEGlobal.IsServerCentral() ? conf.ChatMaxCharCountCross : conf.ChatMaxCharCountWorld;
            case USER_CHANNEL_TYPE.LEAGUE:
                return conf.ChatMaxCharCountLeague;
            case USER_CHANNEL_TYPE.TEAM:
                return conf.ChatMaxCharCountTeam;
            case USER_CHANNEL_TYPE.SYSTEM:
                return conf.ChatMaxCharCountSystem;
            case USER_CHANNEL_TYPE.FRIEND:
                return conf.ChatMaxCharCountFriend;
            default:
                return conf.ChatMaxCharCountWorld;
        }
    }

    /// <summary>
    /// Name of the channel from the global text (CHAT_CHANNEL_WORLD and so on).
    /// </summary>
    public static string GetChannelName(UENetDef.ChatChannel channel)
    {
        return UEGlobal.GetString("CHAT_CHANNEL_" + channel.ToString());
    }

    /// <summary>
    /// The text in the colour of the channel; empty text stays empty.
    /// </summary>
    public static string GetChannelMsgWithColor(UENetDef.ChatChannel channel, string msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return msg;
        }

        string color;
        if (!msChannelColors.TryGetValue(channel, out color))
        {
            return msg;
        }
        return color + msg + "[-]";
    }

    #endregion

    #region sending

    /// <summary>
    /// Public chat is open to a host the world-chat limit (GeneralLimit 51) does not hold back,
    /// and only once the chat cool-down is over.
    /// </summary>
    public bool CanSendWorldMsg(bool showTip)
    {
        if (UEGlobal.IsLimited(DataDef.LIMIT_ID_WORLD_CHAT))
        {
            if (showTip)
            {
                UEGlobal.ShowNotify(UEGlobal.GetLimitedErrorTip(DataDef.LIMIT_ID_WORLD_CHAT), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        int leftTime = GetSendLeftTime();
        if (leftTime > 0)
        {
            if (showTip)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("CHAT_TOO_EARLY"), leftTime), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Seconds left of the chat cool-down, rounded up.
    /// </summary>
    public int GetSendLeftTime()
    {
        return (int)((mChatCDLeft + 999) / 1000);
    }

    /// <summary>
    /// Starts the chat cool-down: at login the configured LoginChatCdTime, otherwise the world
    /// message cool-down. It only holds hosts whose level is inside the configured cool-down range
    /// (ChatCDPlayerLevelMin to ChatCDPlayerLevelMax) when that range is set.
    /// </summary>
    public void BeginChatCD(bool isLogin)
    {
        UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
        int seconds = isLogin ? (conf != null ? conf.LoginChatCdTime : 0) : WORLD_CHAT_CD_TIME;

        if (conf != null && conf.ChatCDPlayerLevelMax > 0)
        {
            int level = UEGlobal.GetHostPlayerLevel();
            if (level < conf.ChatCDPlayerLevelMin || level > conf.ChatCDPlayerLevelMax)
            {
                return;
            }
        }

        if (seconds > 0 && (uint)seconds * 1000 > mChatCDLeft)
        {
            mChatCDLeft = (uint)seconds * 1000;
        }
    }

    /// <summary>
    /// Sends a message to a public channel, with the linked pack item (type and slot, -1 for none).
    /// A world message is refused inside the cool-down and starts it again once sent. The message
    /// shows when the server sends it back.
    /// </summary>
    public bool SendMsg(string msg, UENetDef.ChatChannel channel, int ivtrType, int ivtrSlot)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return false;
        }

        if (channel == UENetDef.ChatChannel.WORLD && !CanSendWorldMsg(true))
        {
            return false;
        }

        if (UEGlobal.GetSession() == null || UEGlobal.GetHostPlayer() == null)
        {
            return false;
        }

        UEC2SDlv.SendChatData((byte)channel, msg, ivtrType, ivtrSlot);

        if (channel == UENetDef.ChatChannel.WORLD)
        {
            BeginChatCD(false);
        }
        return true;
    }

    /// <summary>
    /// Sends a private message; the caller adds it to the friend chat itself.
    /// </summary>
    public bool SendPrivateMsg(string msg, long roleID, int ivtrType, int ivtrSlot)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return false;
        }

        if (UEGlobal.GetSession() == null || UEGlobal.GetHostPlayer() == null)
        {
            return false;
        }

        UEC2SDlv.SendPrivateChatData(roleID, msg, ivtrType, ivtrSlot);
        return true;
    }

    /// <summary>
    /// The friend functions are open to a host the friend limit (GeneralLimit 52) does not hold
    /// back.
    /// </summary>
    public bool CanOperateFriend(bool showTip)
    {
        if (UEGlobal.IsLimited(DataDef.LIMIT_ID_FRIEND))
        {
            if (showTip)
            {
                UEGlobal.ShowNotify(UEGlobal.GetLimitedErrorTip(DataDef.LIMIT_ID_FRIEND), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        return true;
    }

    #endregion

    #region input

    /// <summary>
    /// Puts the host's position into the chat input as a coordinate link, opening the chat when
    /// its input is not shown.
    /// </summary>
    public void AddPlayerCoord()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEWorld world = UEGlobal.GetCurWorld();
        if (host == null || world == null)
        {
            return;
        }

        DlgChatInput chatInput = GetChatInput(true);
        if (chatInput != null)
        {
            chatInput.AddInstanceCoord(host.GetPos(), world.InstanceID);
        }
    }

    /// <summary>
    /// Puts a pack item into the chat input as an item link, opening the chat when its input is
    /// not shown.
    /// </summary>
    public void AddIvtrItemInfo(UEIvtrItem item, int slot, IVTR_TYPE ivtrType)
    {
        DlgChatInput chatInput = GetChatInput(true);
        if (chatInput != null)
        {
            chatInput.AddIvtrItemInfo(item, slot, ivtrType);
        }
    }

    /// <summary>
    /// Puts an emotion into the open chat input; length is the number of emotions it then holds.
    /// </summary>
    public bool AddEmotionInfo(string emotion, out int length)
    {
        length = 0;
        DlgChatInput chatInput = GetChatInput(false);
        if (chatInput == null)
        {
            return false;
        }
        return chatInput.AddEmotionInfo(emotion, out length);
    }

    private DlgChatInput GetChatInput(bool openChat)
    {
        UIManager uiMan = UEGlobal.GetUIMan();
        if (uiMan == null)
        {
            return null;
        }

        DlgChatInput chatInput = uiMan.GetDialog<DlgChatInput>();
        if ((chatInput == null || !chatInput.IsShow()) && openChat)
        {
            OpenLastSelectChannel();
            chatInput = uiMan.GetDialog<DlgChatInput>();
        }
        return chatInput;
    }

    /// <summary>
    /// Link text and colour of an item: its link name in the colour of its quality.
    /// </summary>
    public static void TransformItemColorName(UEIvtrItem item, out string text, out string color)
    {
        if (item == null)
        {
            text = string.Empty;
            color = string.Empty;
            return;
        }
        text = item.GetLinkName();
        color = item.GetNameColorStr();
    }

    /// <summary>
    /// The message as plain text: every link is replaced by the name it shows.
    /// </summary>
    public static string ChangeMsgToText(string msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return msg;
        }

        string text = msg;
        int start = text.IndexOf("[url=");
        while (start >= 0)
        {
            int nameStart = text.IndexOf("][u]", start);
            int nameEnd = nameStart >= 0 ? text.IndexOf("[/u][/url]", nameStart) : -1;
            if (nameEnd < 0)
            {
                break;
            }

            string name = text.Substring(nameStart + 4, nameEnd - nameStart - 4);
            text = text.Substring(0, start) + name + text.Substring(nameEnd + 10);
            start = text.IndexOf("[url=", start + name.Length);
        }
        return text;
    }

    #endregion

    #region message cache

    /// <summary>
    /// Adds a public message to the cache and shows it in the open chat, the mini chat and the
    /// chat ticker. Messages of blacklisted players are dropped. A voice link gets its voice item:
    /// the host's own clip is uploaded, another player's waits to be downloaded.
    /// </summary>
    public static ChatMsg AddChatMessage(string msg, UENetDef.ChatChannel channel, long idPlayer, string playerName, byte flag, byte caste, UEIvtrItem item, long time, int vip, bool isNewMsg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return null;
        }

        if (UENetDef.IsPlayerID(idPlayer) && UEGlobal.IsInBlackList(idPlayer))
        {
            return null;
        }

        ChatMsg chatMsg = new ChatMsg();
        chatMsg.msg = msg;
        chatMsg.channel = channel;
        chatMsg.playerID = idPlayer;
        chatMsg.playerName = playerName != null ? playerName : string.Empty;
        chatMsg.flag = flag;
        chatMsg.caste = (LEAGUE_CASTES)caste;
        chatMsg.item = item;
        chatMsg.time = time >= 0 ? time : GetNowTime();
        chatMsg.vip = vip;
        chatMsg.isNewMsg = isNewMsg;
        chatMsg.isFromSelf = idPlayer != 0 && idPlayer == UEGlobal.GetHostPlayerID();
        SetVoiceItem(chatMsg, false);

        USER_CHANNEL_TYPE userChannel = GetUserChannel(channel);
        AddToList(GetChannelMsgs(USER_CHANNEL_TYPE.COMPLEX), chatMsg, GetMaxMsgCount(USER_CHANNEL_TYPE.COMPLEX));
        if (userChannel != USER_CHANNEL_TYPE.COMPLEX && userChannel != USER_CHANNEL_TYPE.FRIEND)
        {
            AddToList(GetChannelMsgs(userChannel), chatMsg, GetMaxMsgCount(userChannel));
        }

        UEChatMan chatMan = UEGlobal.GetChatMan();
        UIManager uiMan = UEGlobal.GetUIMan();
        if (chatMan != null && uiMan != null)
        {
            USER_CHANNEL_TYPE shown = chatMan.GetCurUserChannel();
            if (shown == USER_CHANNEL_TYPE.COMPLEX || (shown == userChannel && shown != USER_CHANNEL_TYPE.FRIEND))
            {
                DlgChatOutput output = uiMan.GetDialog<DlgChatOutput>();
                if (output != null)
                {
                    output.AppendNewMsg(chatMsg);
                }
            }
        }

        if (chatMsg.CanShowInChatMini())
        {
            AddToList(msMiniMsgs, chatMsg, MAX_MINI_MSG_COUNT);
            if (uiMan != null)
            {
                DlgChatOutputMini mini = uiMan.GetDialog<DlgChatOutputMini>();
                if (mini != null)
                {
                    mini.AppendNewMsg(chatMsg);
                }
                DlgChatTip.ShowMsg(chatMsg);
            }
        }
        return chatMsg;
    }

    /// <summary>
    /// Adds a private message to the chat with the friend (idPlayer is the friend in both
    /// directions). isLastSavedMsg marks a message of the history the server keeps.
    /// </summary>
    public static ChatMsg AddFriendChatMessage(string msg, MsgOrientation dir, long idPlayer = -1, bool isLastSavedMsg = false, byte emotion = 0, UEIvtrItem item = null, long time = -1, int vip = 0)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return null;
        }

        ChatMsg chatMsg = new ChatMsg();
        chatMsg.msg = msg;
        chatMsg.playerID = idPlayer;
        chatMsg.item = item;
        chatMsg.time = time >= 0 ? time : GetNowTime();
        chatMsg.vip = vip;
        chatMsg.isFromSelf = dir == MsgOrientation.OUT;
        chatMsg.isNewMsg = !isLastSavedMsg;
        chatMsg.channel = UENetDef.ChatChannel.TEMP_FRIEND;

        UEFriendMan friendMan = UEGlobal.GetFriendMan();
        if (friendMan != null)
        {
            UEFriendMan.ROLE_BASE friend = friendMan.GetFriendByID(idPlayer);
            if (friend != null)
            {
                chatMsg.channel = UENetDef.ChatChannel.FRIEND;
            }
            else
            {
                friend = friendMan.GetTempFriendByID(idPlayer);
            }

            if (friend != null && !chatMsg.isFromSelf)
            {
                chatMsg.playerName = friend.GetName();
            }
        }
        SetVoiceItem(chatMsg, isLastSavedMsg);

        List<ChatMsg> msgs;
        if (!msFriendMsgs.TryGetValue(idPlayer, out msgs))
        {
            msgs = new List<ChatMsg>();
            msFriendMsgs.Add(idPlayer, msgs);
        }
        AddToList(msgs, chatMsg, GetMaxMsgCount(USER_CHANNEL_TYPE.FRIEND));
        return chatMsg;
    }

    /// <summary>
    /// Shows the cached chat with the friend in the open private chat with that friend; the
    /// friend's new-message marks are cleared there.
    /// </summary>
    public void RebuildFriendChatContent(long friendID)
    {
        if (!IsChattingWithFriend(friendID))
        {
            return;
        }

        mCachedNewMsgs.Remove(friendID);
        mSavedFriendNewMsgs.Remove(friendID);

        List<ChatMsg> msgs;
        msFriendMsgs.TryGetValue(friendID, out msgs);

        DlgChatOutput output = UEGlobal.GetUIMan().GetDialog<DlgChatOutput>();
        if (output != null)
        {
            output.UpdateMsgs(msgs != null ? new List<ChatMsg>(msgs) : null);
        }
    }

    public void ClearFriendMsg(long friendID)
    {
        msFriendMsgs.Remove(friendID);
    }

    /// <summary>
    /// Asks the server for the chat history with the friend; it comes back through
    /// ClearFriendMsg, AddFriendChatMessage and RebuildFriendChatContent.
    /// </summary>
    public void RequestFriendMsg(long friendID)
    {
        UEC2SDlv.GetMessage(friendID);
    }

    /// <summary>
    /// Whether the private chat with the role is open.
    /// </summary>
    public bool IsChattingWithFriend(long roleID)
    {
        UIManager uiMan = UEGlobal.GetUIMan();
        DlgChatNormal chatNormal = uiMan != null ? uiMan.GetDialog<DlgChatNormal>() : null;
        return chatNormal != null && chatNormal.IsShow() && chatNormal.IsFriendChat && chatNormal.Friend.id == roleID;
    }

    /// <summary>
    /// Whether the message belongs to the private chat with the role.
    /// </summary>
    public bool IsFriendMsg(long roleID, ChatMsg msg)
    {
        List<ChatMsg> msgs;
        return msg != null && msFriendMsgs.TryGetValue(roleID, out msgs) && msgs.Contains(msg);
    }

    public void AddSavedFriendNewMsg(long friendID)
    {
        mSavedFriendNewMsgs.Add(friendID);
    }

    public int GetSavedFriendNewMsgNum()
    {
        return mSavedFriendNewMsgs.Count;
    }

    public void RemoveSavedFreindNewMsgs(long friendID)
    {
        mSavedFriendNewMsgs.Remove(friendID);
    }

    /// <summary>
    /// Keeps the latest unread message of a friend or temporary friend and shows it in the
    /// friend list.
    /// </summary>
    public void AddCachedNewMsg(long friendID, string msg)
    {
        mCachedNewMsgs[friendID] = msg;

        UEFriendMan friendMan = UEGlobal.GetFriendMan();
        UEFriendMan.ROLE_BASE role = friendMan != null ? friendMan.GetRoleBaseByID(friendID) : null;
        if (role != null)
        {
            role.newMsg = msg;
        }
    }

    /// <summary>
    /// Empty when the friend has no unread message.
    /// </summary>
    public string GetCachedNewMsg(long friendID)
    {
        string msg;
        return mCachedNewMsgs.TryGetValue(friendID, out msg) ? msg : string.Empty;
    }

    public void RemoveCachedFreindNewMsgs(long friendID)
    {
        mCachedNewMsgs.Remove(friendID);
    }

    /// <summary>
    /// Number of friends and temporary friends with an unread message received in game.
    /// </summary>
    public int GetTempNewMsgNum()
    {
        return mCachedNewMsgs.Count;
    }

    public void RemoveAllNewMsg(long friendID)
    {
        mCachedNewMsgs.Remove(friendID);
        mSavedFriendNewMsgs.Remove(friendID);
    }

    static List<ChatMsg> GetChannelMsgs(USER_CHANNEL_TYPE userChannel)
    {
        List<ChatMsg> msgs;
        if (!msChannelMsgs.TryGetValue(userChannel, out msgs))
        {
            msgs = new List<ChatMsg>();
            msChannelMsgs.Add(userChannel, msgs);
        }
        return msgs;
    }

    static int GetMaxMsgCount(USER_CHANNEL_TYPE userChannel)
    {
        UEConfig config = UEGlobal.GetConfig();
        int[] maxNums = config != null ? config.SysSet.ChatMsgMaxNums : null;
        int index = (int)userChannel;
        if (maxNums != null && index >= 0 && index < maxNums.Length && maxNums[index] > 0)
        {
            return maxNums[index];
        }
        return MAX_CHANNEL_MSG_COUNT;
    }

    static void AddToList(List<ChatMsg> list, ChatMsg msg, int maxCount)
    {
        list.Add(msg);
        while (list.Count > maxCount)
        {
            list.RemoveAt(0);
        }
    }

    static long GetNowTime()
    {
        UEGame game = UEGlobal.GetGame();
        return game != null ? game.GetServGMTTime() : 0;
    }

    /// <summary>
    /// A message holding a voice link gets its voice item. The host's own clip (a local file) is
    /// uploaded and sent once the upload is done; a received clip is downloaded when clicked.
    /// </summary>
    static void SetVoiceItem(ChatMsg chatMsg, bool isLastSavedMsg)
    {
        string url = UEEditItemBase.GetUrl(chatMsg.msg);
        if (string.IsNullOrEmpty(url) || UEEditItemBase.UnserializeItemType(url) != UEEditItemType.Voice)
        {
            return;
        }

        UELinkVoice voice = UEEditItemBase.Unserialize(url, true) as UELinkVoice;
        if (voice == null)
        {
            return;
        }

        VoiceItem voiceItem = new VoiceItem(chatMsg);
        voiceItem.duration = voice.duration;
        if (chatMsg.isFromSelf && !isLastSavedMsg)
        {
            voiceItem.filePath = voice.filePath;
            voiceItem.state = VoiceItem.VoiceState.PRE_UPLOADING;
            chatMsg.voiceItem = voiceItem;
            YunvaMan._instance.UploadVoice(voiceItem);
        }
        else
        {
            voiceItem.url = voice.filePath;
            voiceItem.state = isLastSavedMsg ? VoiceItem.VoiceState.LAST_FRIEND_CHAT : VoiceItem.VoiceState.NEW_MSG;
            chatMsg.voiceItem = voiceItem;
        }
    }

    #endregion

    #region flower ranking

    /// <summary>
    /// Asks for last week's flower ranking, whose best players get their own chat backgrounds.
    /// </summary>
    public static void RequestRankFlowerTopData()
    {
        UEC2SDlv.RequestRankList(UEGlobal.GetHostPlayerID(), DataDef.TOP_INTIME_PERSONAL_FLOWER_VALUE_LAST_WEEK, 0);
    }

    /// <summary>
    /// Keeps the first page of last week's flower ranking; other flower pages are for the rank
    /// dialog.
    /// </summary>
    public static void SetTopRankData(LANRAREL.GetIntimeTop_Re p)
    {
        if (p == null || p.tid != DataDef.TOP_INTIME_PERSONAL_FLOWER_VALUE_LAST_WEEK || p.pageid != 0)
        {
            return;
        }

        msTopRankRoles.Clear();
        for (int i = 0; i < p.items.Count; i++)
        {
            LANRAREL.Rpcdata.TopItem topItem = p.items[i] as LANRAREL.Rpcdata.TopItem;
            if (topItem != null)
            {
                msTopRankRoles.Add(topItem.roleid);
            }
        }
    }

    /// <summary>
    /// Place of the role in last week's flower ranking from 0, or -1.
    /// </summary>
    public static int GetRankIndex(long roleID)
    {
        return msTopRankRoles.IndexOf(roleID);
    }

    #endregion
}
