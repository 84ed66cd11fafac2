/// <summary>
/// A chat line record: timestamp, channel, sender, text, an optional linked item with pack and
/// slot, an optional voice attachment with its UI cell, and flag, caste and vip values. The copy
/// constructor lets a line be duplicated and shown as new.
/// </summary>
public class ChatMsgFlag
{
	public const byte NOT_SHOW_IN_CHAT_MINI = 1;
}

public class ChatMsg
{
	public long time;

	public UENetDef.ChatChannel channel = UENetDef.ChatChannel.LOCAL;

	public long playerID;

	public string playerName = string.Empty;

	public string msg = string.Empty;

	public UEIvtrItem item = null;

	public int msgIndex = 0;

	public int pack = 0;

	public int slot = 0;

	public bool isFromSelf = false;

	public bool isNewMsg = true;

	public DlgVoiceItem uiCell = null;

	public VoiceItem voiceItem = null;

	public byte flag = 0;

	public LEAGUE_CASTES caste = LEAGUE_CASTES.CASTE_RESERVE;

	public int vip = 0;

	public ChatMsg()
	{
	}

	/// <summary>
	/// Copy keeps content, sender ID, name and self flag but marks it new.
	/// </summary>
	public ChatMsg(ChatMsg orig)
	{
		this.time = orig.time;
		this.channel = orig.channel;
		this.playerID = orig.playerID;
		this.playerName = orig.playerName;
		this.isFromSelf = orig.isFromSelf;
		this.msg = orig.msg;
		this.item = orig.item;
		this.msgIndex = orig.msgIndex;
		this.pack = orig.pack;
		this.slot = orig.slot;
		this.isNewMsg = true;
		this.uiCell = orig.uiCell;
		this.voiceItem = orig.voiceItem;
		this.flag = orig.flag;
		this.caste = orig.caste;
		this.vip = orig.vip;
	}

	public bool CanShowInChatMini()
	{
		// Flag is compared for exact equality with NOT_SHOW_IN_CHAT_MINI, so a flag of 2 still
		// shows; fight-channel lines never show.
		return this.channel != UENetDef.ChatChannel.FIGHT && this.flag != 1;
	}

	public bool IsPlayerMsg()
	{
		return UENetDef.IsPlayerID(this.playerID);
	}

	public bool IsFriendChat()
	{
		// False whenever the friend manager is null; otherwise the sender must be a player listed
		// as a friend or a temporary friend.
		return this.IsPlayerMsg() && ((UEGlobal.GetFriendMan() != null && UEGlobal.GetFriendMan().GetFriendByID(this.playerID) != null) || (UEGlobal.GetFriendMan() != null && UEGlobal.GetFriendMan().GetTempFriendByID(this.playerID) != null));
	}

	public long GetSenderID()
	{
		// Self-sent lines report the host player's ID regardless of the stored playerID.
		if (this.isFromSelf)
		{
			return UEGlobal.GetHostPlayerID();
		}
		return this.playerID;
	}
}
