/*
 * Tracks one voice attachment of a chat line through upload, download and playback, with 30 second
 * periods on the upload and download counters. UploadCallBack and DownloadCallBack take a result
 * with a success flag, URL and file path and set state to NORMAL or the matching failure.
 */
using UELogMan = BelraVex.UELogMan;

public class VoiceItem
{
	public enum VoiceState
	{
		NONE,
		NORMAL,
		PRE_UPLOADING,
		UPLOADING,
		UPLOAD_FAIL,
		DOWNLOADING,
		DOWNLOAD_FAIL,
		PLAYING,
		NEW_MSG,
		LAST_FRIEND_CHAT
	}

	public string filePath;

	public string url;

	public uint duration;

	public UECounter playCnt = new UECounter();

	public VoiceItem.VoiceState state;

	private ChatMsg owner;

	public UECounter downloadCnt = new UECounter();

	public UECounter uploadCnt = new UECounter();

	public VoiceItem(ChatMsg parent)
	{
		this.owner = parent;
		this.downloadCnt.period = 30000u;
		this.uploadCnt.period = 30000u;
	}

	public void UploadCallBack(YunvaMan.ResultData data)
	{
		if (data.isSuccess)
		{
			this.url = data.url;
			this.state = VoiceItem.VoiceState.NORMAL;
			if (this.owner != null)
			{
				// On success the URL and duration go into a voice link item whose text is sent as
				// a chat message: privately to the owner's playerID when the chat manager treats
				// the owner as a friend message, otherwise on the owner's channel.
				UELinkVoice voiceLink = UEEditItemBase.CreateItem(UEEditItemType.Voice) as UELinkVoice;
				if (voiceLink != null)
				{
					UELogMan.LogMsg("yunva upload callback, url = " + this.url, BelraVex.LoggerFile.LF_DEFAULT);
					voiceLink.filePath = this.url;
					voiceLink.duration = this.duration;
					voiceLink.CreateContent();
					string linkText = voiceLink.GetText();
					UEChatMan chatMan = UEGlobal.GetChatMan();
					if (chatMan != null)
					{
						if (chatMan.IsFriendMsg(this.owner.playerID, this.owner))
						{
							chatMan.SendPrivateMsg(linkText, this.owner.playerID, -1, -1);
						}
						else
						{
							chatMan.SendMsg(linkText, this.owner.channel, -1, -1);
						}
					}
				}
			}
		}
		else
		{
			this.state = VoiceItem.VoiceState.UPLOAD_FAIL;
		}
	}

	public void DownloadCallBack(YunvaMan.ResultData data)
	{
		UELogMan.LogError(string.Concat(new object[]
		{
			"down load call back , issuccess ",
			data.isSuccess,
			" url ",
			data.url,
			" file path ",
			data.filePath
		}), BelraVex.LoggerFile.LF_DEFAULT);
		if (data.isSuccess)
		{
			this.state = VoiceItem.VoiceState.NORMAL;
			this.filePath = data.filePath;
			// Only a successful download stores the local path and queues the item for playback.
			YunvaMan._instance.AddPlayQueue(this);
		}
		else
		{
			this.state = VoiceItem.VoiceState.DOWNLOAD_FAIL;
		}
	}
}
