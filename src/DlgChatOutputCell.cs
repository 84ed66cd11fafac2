/*
 * Renders one chat message as a scroll cell, using either the self-side or the other-side layout.
 * Init stores the message and shows the matching root. It then fills in VIP, time and either voice
 * or text content, wires the link, voice and flower-button callbacks, and finally applies a
 * background chosen by the sender's rank. Name and text composition are virtual steps, so a
 * subclass can replace how the bubble reads without touching the layout switching. All click
 * handlers read mMsg, so they act on the message most recently passed to Init.
 */
using UnityEngine;

public class DlgChatOutputCell : DlgFitContentScrollCell {
	public DlgBgLabel BgLabelSelf;
	public DlgVoiceItem VoiceItemSelf;
	public UILabel NameSelf;
	public DlgContainer RootSelf;
	
	public DlgBgLabel BgLabelOther;
	public DlgVoiceItem VoiceItemOther;
	public UILabel NameOther;
	public GameObject WorldMarkObj;
	public DlgContainer RootOther;
        
	public LinkLabelClick LinkClickSelf;
	public LinkLabelClick LinkClickOther;
        
	public DlgButton SendFlowerBtn;
     
    public ChatBackground SelfBgSetting;
    public ChatBackground OtherBgSetting;

    public UILabel SelfVipLabel;
    public UISprite SelfVipIcon;

    public UILabel OtherVipLabel;
    public UISprite OtherVipIcon;

    /// <summary>
    /// Indexed by VIP level minus one. Level 1 uses element 0; level 0, or a level past the end of
    /// the array, hides the icon.
    /// </summary>
    public string[] VipIconNames;

    public UILabel SelfTimeLabel;
    public UILabel OtherTimeLabel;

    /// <summary>
    /// Also compared by reference at the top of Init to decide whether the cell needs rebuilding.
    /// </summary>
    protected ChatMsg mMsg;
    /// <summary>
    /// Cached display name of the message's channel. It is the fallback text whenever a sender or
    /// caste name is empty.
    /// </summary>
    protected string mChannelName;

    [System.Serializable]
    public class ChannelColor {
        public UENetDef.ChatChannel channel;
        public string color;
    }

    /// <summary>
    /// Background settings for one side. BgSprite is recoloured from a BgInfos entry picked by the
    /// sender's rank index, or from BgInfoNormal when no usable entry exists.
    /// </summary>
    [System.Serializable]
    public class ChatBackground {

        public UISprite BgSprite;
        public BgInfo BgInfoNormal;
        public BgInfo[] BgInfos;

        [System.Serializable]
        public class BgInfo {
            public string BgName;
            public Color BgColor;
        }
    }
   

	public virtual void Init(ChatMsg msg) {
		// Passing the same non-null message again skips everything, including callback wiring and
		// the background, so a reused cell keeps its current state.
		if(mMsg != null && mMsg == msg) {
			return;
		}

        mMsg = msg;
		if(mMsg != null) {
            mChannelName = UEChatMan.GetChannelName(msg.channel);

			RootSelf.Show(msg.isFromSelf);
			RootOther.Show(!msg.isFromSelf);

			if(msg.isFromSelf) {
                SetVip(SelfVipLabel, SelfVipIcon);
                SetTimeLabel(SelfTimeLabel);
				// Voice messages hide the text bubble and show the voice widget; text messages do
				// the reverse. A subclass may re-show the bubble afterwards.
				if(mMsg.voiceItem != null) {
					BgLabelSelf.Hide();
					if(VoiceItemSelf != null) {VoiceItemSelf.Show();}
					SetVoiceItem();

				} else {
					BgLabelSelf.Show();
					if(VoiceItemSelf != null) {VoiceItemSelf.Hide();}
					SetAnimDeltaTime(BgLabelSelf);
				}
                SetSelfContent();
			} else {   
                SetVip(OtherVipLabel, OtherVipIcon);
                SetTimeLabel(OtherTimeLabel);
				if(mMsg.voiceItem != null) {
					BgLabelOther.Hide();
					if(VoiceItemOther != null) {VoiceItemOther.Show();}
					SetVoiceItem();
				} else {
					BgLabelOther.Show();
					if(VoiceItemOther != null) {VoiceItemOther.Hide();}
					SetAnimDeltaTime(BgLabelOther);
				}
                SetOtherContent();
			}
		}

		// Wiring happens on every Init that gets a different message, even a null one. In that
		// case the content above is left as it was.
		LinkClickSelf.Init(OnClickLink);
		LinkClickOther.Init(OnClickLink);

		if(VoiceItemSelf != null) {
			VoiceItemSelf.SetOnClickCallback(OnClickVoiceItem);
		}

		if(VoiceItemOther != null) {
			VoiceItemOther.SetOnClickCallback(OnClickVoiceItem);
		}

		if(SendFlowerBtn != null) {
			SendFlowerBtn.SetOnClickCallback(SendFlowerBtnOnClick);
		}
        SetChatBg();
    }

    private void SetTimeLabel(UILabel timeLabel) {
        if(timeLabel != null) {
            // The stored time is cast to int and converted through the server clock. The localized
            // format receives hour, minute and second as arguments 0, 1 and 2.
            System.DateTime t = UEGlobal.GetGame().GetServDateTime((int)mMsg.time);
            timeLabel.text = string.Format(UEGlobal.GetString("CHAT_MSG_TIME"), t.Hour, t.Minute, t.Second); 
        }
    }

    private void SetVip(UILabel VipLabel, UISprite VipIcon) {
        if(VipLabel != null) {
            // Level 0 or below leaves the label empty rather than showing "0".
            if(mMsg.vip > 0) {
                VipLabel.text = mMsg.vip.ToString();
            } else {
                VipLabel.text = string.Empty;
            }
        }

        if(VipIcon != null) {
            // Example: vip 3 with five icon names gives idx 2, so VipIconNames[2] is shown. vip 0
            // gives -1, which hides the icon.
            int idx = mMsg.vip - 1; 
            if(idx >= 0 && idx < VipIconNames.Length) {
                VipIcon.gameObject.SetActive(true);
                VipIcon.spriteName = VipIconNames[idx]; 
            } else {
                VipIcon.gameObject.SetActive(false);
            }
        }
    }

	private void SendFlowerBtnOnClick() {
        // The central server refuses flower-giving with an error notice before any check on the
        // message.
        if(UEGlobal.IsServerCentral()) {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        // Only another sender whose ID passes IsPlayerID opens the flower dialog, which is preset
        // with that sender's ID and name.
        if(mMsg != null && !mMsg.isFromSelf 
            && UENetDef.IsPlayerID(mMsg.playerID)) {
            DlgFlowerGive flower = UEGlobal.GetUIMan().OpenDialog<DlgFlowerGive>(false);
            flower.SetTarget(mMsg.playerID, mMsg.playerName);
        }
	}

    /// <summary>
    /// On selection, passes the sender to the chat dialog's friend-operation panel. It returns
    /// early for the player's own messages, when no user channel is selected, or on the central
    /// server.
    /// </summary>
    public override void OnSelected(bool isSelected) {
        base.OnSelected(isSelected);
        if(isSelected) {
            if(mMsg.isFromSelf) {
                return;
            }

            if(UEGlobal.GetChatMan() != null && UEGlobal.GetChatMan().GetCurUserChannel() == USER_CHANNEL_TYPE.NONE) {
                return;
            }

            if(UEGlobal.IsServerCentral()) {
                return;
            }

            // None is sent when the sender fails IsPlayerID or has no name; otherwise Normal.
            DlgFriendOperation.OperType type = DlgFriendOperation.OperType.None;
            if(UENetDef.IsPlayerID(mMsg.playerID) && !string.IsNullOrEmpty(mMsg.playerName)) {
                type = DlgFriendOperation.OperType.Normal;
            }

            DlgChatNormal chatNormalDialog = UEGlobal.GetUIMan().GetDialog<DlgChatNormal>();
            if(chatNormalDialog != null && mMsg != null) {
                chatNormalDialog.SetFriendOperation(type, mMsg.playerID, mMsg.playerName);
            }
        }
    }

    /// <summary>
    /// Binds the message's voice item to the widget on whichever side the message belongs to.
    /// Missing widgets are skipped.
    /// </summary>
    public void SetVoiceItem() {
        if(mMsg == null) {
            return;
        }

        if(mMsg.isFromSelf) {
            if(VoiceItemSelf != null) {
                VoiceItemSelf.Init(mMsg.voiceItem);
            }
        } else {
            if(VoiceItemOther != null) {
                VoiceItemOther.Init(mMsg.voiceItem);
            }
        }
    }

    protected virtual void SetSelfContent() {
        // Both widgets must exist before anything is set. Self text is passed through unchanged,
        // while other-side text is channel-coloured.
        if(NameSelf != null && BgLabelSelf != null) {
            BgLabelSelf.SetText(mMsg.msg);
            NameSelf.text = GetSelfName();
        }
    }

    protected virtual void SetOtherContent() {
        if(mMsg == null) {
            return;
        }
        if(SendFlowerBtn != null) {
            // The button shows only for another sender whose ID passes IsPlayerID, the same rule
            // that SendFlowerBtnOnClick applies.
            if(!mMsg.isFromSelf && UENetDef.IsPlayerID(mMsg.playerID)) {
                SendFlowerBtn.Show(true);
            } else {
                SendFlowerBtn.Show(false);
            }
        }

        if(NameOther != null && BgLabelOther != null) {
            BgLabelOther.SetText(UEChatMan.GetChannelMsgWithColor(mMsg.channel, mMsg.msg));

            // In friend chat the name is the sender's name, falling back to the channel name, and
            // the world mark stays hidden.
            if(IsFriendChat()) {
                NameOther.text = string.IsNullOrEmpty(mMsg.playerName) ? mChannelName : mMsg.playerName;
                ShowOtherIcon(false);
            } else {
                // Otherwise the name is the channel-coloured caste label (or the channel name when
                // there is none) followed by the uncoloured player name.
                string casteStr = GetPlayerCasteName();
                if(string.IsNullOrEmpty(casteStr)) {
                    casteStr = mChannelName;
                }
                NameOther.text = UEChatMan.GetChannelMsgWithColor(mMsg.channel, casteStr) 
                    + (string.IsNullOrEmpty(mMsg.playerName) ? string.Empty : mMsg.playerName);

                // In the complex channel, a sender whose ID fails IsPlayerID shows the world mark
                // in place of the name label.
                if(UEGlobal.GetChatMan() != null && UEGlobal.GetChatMan().GetCurUserChannel() == USER_CHANNEL_TYPE.COMPLEX 
                    && !UENetDef.IsPlayerID(mMsg.playerID)) {
                    ShowOtherIcon(true);
                } else {
                    ShowOtherIcon(false);
                }
            }
        }
    }

    /// <summary>
    /// Toggles the mark and the name label in opposite directions, so at most one of the two is
    /// visible.
    /// </summary>
    private void ShowOtherIcon(bool isShow) {
        if(WorldMarkObj != null) {
            WorldMarkObj.gameObject.SetActive(isShow);
        }
        if(NameOther != null) {
            NameOther.gameObject.SetActive(!isShow);
        }
    }

    /// <summary>
    /// Returns a formatted caste label only in the league channel, for player senders, when the
    /// host league detail is loaded. Otherwise it returns null, and the caller falls back to the
    /// channel name.
    /// </summary>
    protected string GetPlayerCasteName() {
        if(UEGlobal.GetChatMan().GetCurUserChannel() == USER_CHANNEL_TYPE.LEAGUE) {
            if(UENetDef.IsPlayerID(mMsg.playerID)) {
                if(UEGlobal.GetHostLeague() != null && UEGlobal.GetHostLeague().GetDetail() != null) {
                    return string.Format(UEGlobal.GetString("CHAT_CASTE"), UEGlobal.GetHostLeague().GetDetail().GetCasteName(mMsg.caste));
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Counts as friend chat only while the normal chat dialog exists and reports IsFriendChat.
    /// </summary>
    protected bool IsFriendChat() {
        DlgChatNormal chatDialog = UEGlobal.GetUIMan().GetDialog<DlgChatNormal>();
        return chatDialog != null && chatDialog.IsFriendChat;
    }

    protected virtual string GetSelfName() {
        return UEGlobal.GetString("CHAT_SELF");
    }

    /// <summary>
    /// Advances the voice item's state. States without playable audio (download failed, new, last
    /// friend chat) start a download, NORMAL plays, PLAYING stops and resets to NORMAL here, and
    /// UPLOAD_FAIL retries the upload.
    /// </summary>
    protected void OnClickVoiceItem() {
        BelraVex.UELogMan.LogError("click audio cell!  " + (mMsg != null) + (mMsg.voiceItem != null),BelraVex.LoggerFile.LF_DEFAULT);
		if(mMsg != null && mMsg.voiceItem != null) {
			switch(mMsg.voiceItem.state) {
			case VoiceItem.VoiceState.DOWNLOAD_FAIL:
			case VoiceItem.VoiceState.NEW_MSG:
            case VoiceItem.VoiceState.LAST_FRIEND_CHAT:
				YunvaMan._instance.DownloadVoice(mMsg.voiceItem);
				break;
			case VoiceItem.VoiceState.NORMAL:
				YunvaMan._instance.PlayVoice(mMsg.voiceItem);
				break;
			case VoiceItem.VoiceState.PLAYING:
				YunvaMan._instance.StopPlayVoice();
				mMsg.voiceItem.state = VoiceItem.VoiceState.NORMAL;
				break;
			case VoiceItem.VoiceState.UPLOAD_FAIL:
				YunvaMan._instance.UploadVoice(mMsg.voiceItem);
				break;
			default:
				break;
			}
            BelraVex.UELogMan.LogError("click audio cell! state = " + mMsg.voiceItem.state,BelraVex.LoggerFile.LF_DEFAULT);
		}
	}
    
	/// <summary>
	/// An empty URL means the click missed every link. Any other URL is unserialized; one that
	/// fails to parse is ignored.
	/// </summary>
	protected void OnClickLink(string url) {
        if(string.IsNullOrEmpty(url)) {
            OnClickNoLinkArea();
        } else {
            UEEditItemBase editItem = UEEditItemBase.Unserialize(url, true);
            if(editItem != null) {
                if(editItem.EditType == UEEditItemType.IvtrItem) {
                    // The hover shows the item attached to the message (mMsg.item), not anything
                    // decoded from the URL.
                    UIUtility.ShowIvtrItemHover(mMsg.item, DlgEquipHover.From.Other);
                } else if(editItem.EditType == UEEditItemType.PlayerName) {
                    OnClickPlayerNameLink();
                } else {
                    // Link types with no case of their own run their own DoLink.
                    editItem.DoLink();
                }
            }
        }
	}

    /// <summary>
    /// Empty hooks here; DlgChatOutputMiniCell overrides both.
    /// </summary>
    protected virtual void OnClickNoLinkArea() {

    }

    protected virtual void OnClickPlayerNameLink() {
    	
    }

	/// <summary>
	/// Only rich labels carry the sprite animation timing. Other label types are left unchanged.
	/// </summary>
	protected void SetAnimDeltaTime(DlgBgLabel bgLabel) {
        DlgBgRichLabel label = bgLabel as DlgBgRichLabel;
		if(label != null) {
            label.SpriteAnimDeltaTime = 0.2f;
		}
	}

	protected string EndColor() {
		// NGUI closing tag that ends the most recently opened colour block.
		return "[-]";
	}

    protected override void OnDefaultTweenFinish() {
        base.OnDefaultTweenFinish();

        // Once the base tween ends, each existing bubble is hidden and then shown, leaving both
        // visible. This includes a bubble Init hid for a voice message.
        if(BgLabelOther != null) {
            BgLabelOther.Hide();
            BgLabelOther.Show();
        }
        if(BgLabelSelf != null) {
            BgLabelSelf.Hide();
            BgLabelSelf.Show();
        }
    }

    /// <summary>
    /// Uses the sender's rank as an index into BgInfos when it is in range and that entry has a
    /// name; otherwise it uses BgInfoNormal when that has a name. With neither, the sprite keeps
    /// its previous look. Example: rank 1 with three entries uses BgInfos[1]; rank -1 falls back.
    /// </summary>
    private void SetChatBg() {
        if(mMsg != null) {
            ChatBackground bgSetting = mMsg.isFromSelf ? SelfBgSetting : OtherBgSetting;
            int playerRank = UEChatMan.GetRankIndex(mMsg.GetSenderID());
        
            if(bgSetting != null && bgSetting.BgSprite != null) {
                if(bgSetting.BgInfos != null && playerRank >= 0 && playerRank < bgSetting.BgInfos.Length 
                        && !string.IsNullOrEmpty(bgSetting.BgInfos[playerRank].BgName)) {
                    bgSetting.BgSprite.spriteName = bgSetting.BgInfos[playerRank].BgName;
                    bgSetting.BgSprite.color = bgSetting.BgInfos[playerRank].BgColor;
                } else if(!string.IsNullOrEmpty(bgSetting.BgInfoNormal.BgName)) {
                    bgSetting.BgSprite.spriteName = bgSetting.BgInfoNormal.BgName;
                    bgSetting.BgSprite.color = bgSetting.BgInfoNormal.BgColor;
                }
            }
        }
    }
}
