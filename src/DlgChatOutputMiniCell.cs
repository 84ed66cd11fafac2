/*
 * Mini variant of the chat cell: a single bubble holding channel tag, sender name and text. For
 * voice messages the bubble stays visible beside the voice widget. When DelayDisapper is set, new
 * messages fade out after a delay and their isNewMsg flag is cleared when the fade ends. The name
 * and link hooks are overridden so that clicks lead into the full chat.
 */
using UnityEngine;

public class DlgChatOutputMiniCell : DlgChatOutputCell {
    /// <summary>
    /// When true, messages flagged new start the alpha change using StayTime as its delay and
    /// AlphaChangeTime as its duration.
    /// </summary>
    public bool DelayDisapper = false;
    public float AlphaChangeTime = 1.0f;
    public float StayTime = 20;
	public override void Init(ChatMsg msg) {
		// The base returns early for a repeated message, but the lines below still run each time.
		base.Init (msg);

		if(mMsg != null) {
			// The base hid the bubble for voice messages; it is shown again so the channel and
			// name prefix appear beside the voice widget.
			if(msg.isFromSelf) {
                if(mMsg.voiceItem != null) {
					BgLabelSelf.Show();
				}
			} else {
				if(mMsg.voiceItem != null) {
					BgLabelOther.Show();
				}
			}
		}

        // Because OnChangeStoped clears isNewMsg, calling Init again after the fade does not
        // restart it.
        if(DelayDisapper && msg.isNewMsg) {
            StartToChange();
        }
	}

    public void StartToChange() {
        // Reuses an existing UIChangeAlpha and resets it, so repeated calls restart the change
        // instead of stacking components.
        UIChangeAlpha change = UEMonoTools.GetOrAddComponent<UIChangeAlpha>(gameObject);
        change.Reset();
        change.target = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "Common");
        change.target = transform;
        change.totalTime = AlphaChangeTime;
        change.delay = StayTime;
        change.changeDirection = UIChangeBase.ChangeDirection.Reverse;
        change.eventReceiver = gameObject;
        // The finish callback is given as a method name string, so renaming OnChangeStoped breaks
        // it without a compile error.
        change.callWhenFinished = "OnChangeStoped";
        change.StartToChange();
    }

    private void OnChangeStoped() {
        if(mMsg != null) {
            mMsg.isNewMsg = false;
        }
    }

    /// <summary>
    /// Returns null when there is no host player, and the bubble then drops its colon.
    /// </summary>
    protected override string GetSelfName() {
        if(UEGlobal.GetHostPlayer() != null) {
            return UEGlobal.GetHostPlayer().Name;
        }
        return null;
    }

    protected override void OnClickNoLinkArea() {
        if(UEGlobal.GetChatMan() != null) {
            UEGlobal.GetChatMan().OpenLastSelectChannel();
        }
    }

    protected override void SetSelfContent() {
        if(mMsg == null) {
            return;
        }

        if(BgLabelSelf != null) {
            if(mMsg.voiceItem != null) {
                // The result is the coloured channel name, then the self name, then ":" when a
                // name exists, then the coloured text; voice messages omit the text. Example:
                // channel "World", name "Ann", text "hi" gives coloured "World" + "Ann:" +
                // coloured "hi".
                BgLabelSelf.SetText(UEChatMan.GetChannelMsgWithColor(mMsg.channel, mChannelName) + GetSelfName()
                    + (string.IsNullOrEmpty(GetSelfName()) ? string.Empty : ":")); 
            } else {
                BgLabelSelf.SetText(UEChatMan.GetChannelMsgWithColor(mMsg.channel, mChannelName) + GetSelfName()
                    + (string.IsNullOrEmpty(GetSelfName()) ? string.Empty : ":") + UEChatMan.GetChannelMsgWithColor(mMsg.channel, mMsg.msg));
            }
        }
    }
    
    protected override void SetOtherContent() {
        if(mMsg == null) {
            return;
        }
        if(BgLabelOther != null) {
            if(mMsg.voiceItem != null) {
                // The name is a clickable link, and the colon follows the same empty-name rule
                // that makes GetLinkPlayerName return empty.
                BgLabelOther.SetText(UEChatMan.GetChannelMsgWithColor(mMsg.channel, mChannelName) + GetLinkPlayerName()
                    + (string.IsNullOrEmpty(mMsg.playerName) ? string.Empty : ":"));
            } else {
                BgLabelOther.SetText(UEChatMan.GetChannelMsgWithColor(mMsg.channel, mChannelName) + GetLinkPlayerName() 
                    + (string.IsNullOrEmpty(mMsg.playerName) ? string.Empty : ":") + UEChatMan.GetChannelMsgWithColor(mMsg.channel, mMsg.msg));
            }
        }
    }
    /// <summary>
    /// Builds a player-name link item and returns its markup. Clicking it comes back through
    /// OnClickLink as a PlayerName link.
    /// </summary>
    private string GetLinkPlayerName() {
        if(mMsg == null || string.IsNullOrEmpty(mMsg.playerName)) {
            return string.Empty;
        }        
        UELinkPlayerName linkName = UEEditItemBase.CreateItem(UEEditItemType.PlayerName) as UELinkPlayerName;
        linkName.SetPlayerInfo(mMsg.playerID, mMsg.channel, mMsg.playerName);
        linkName.CreateContent();
        return linkName.GetText();
    }

    /// <summary>
    /// Opens the full chat on the user channel mapped from the message's channel, then selects the
    /// sender in the normal chat dialog.
    /// </summary>
    protected override void OnClickPlayerNameLink() {
        DlgChatMain chatMain = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
        if(chatMain != null) {
            chatMain.SelectUserChannel(UEChatMan.GetUserChannel(mMsg.channel));
        }
        DlgChatNormal chatNormalDialog = UEGlobal.GetUIMan().GetDialog<DlgChatNormal>();
        if(chatNormalDialog != null && mMsg != null) {
            chatNormalDialog.SelectPlayer(mMsg.playerID);
        }
    }
}
