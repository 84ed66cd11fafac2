/*
 * Chat input bar for a chat panel. Text, up to three emotion items and at most one link item (an
 * inventory item or coordinates) are composed in the Input field through a UEEditInput wrapper,
 * and the send button passes them to the global chat manager. Tick polls the chat manager's send
 * cooldown and swaps between a disabled countdown button and either the voice or the send button,
 * depending on whether the field is empty. Voice messages are recorded through YunvaMan._instance
 * while the voice button is held, with isRecording guarding against overlapping recordings. The
 * typed text is saved to a static field on close and restored by the next OnInit, and OnInit must
 * run before the Add and Focus methods because they use the wrapper it creates.
 */
using UnityEngine;

public partial class DlgChatInput : DlgChild
{
    /// <summary>
    /// Cap on emotion items per message; once reached, AddEmotionInfo shows a notice and adds
    /// nothing.
    /// </summary>
    public const int MAX_EMOTION_COUNT = 3;

    public UIInput Input;
    public DlgButton SendBtn;
    public DlgButton ItemBtn;
    public DlgButton EmotionBtn;
    public DlgButton VoiceBtn;
    public DlgButton PosBtn;
    public DlgButton LeftTimeBtn;
    public UILabel LeftTimeLabel;

    /// <summary>
    /// Null when the parent panel is not a DlgChatNormal.
    /// </summary>
    DlgChatNormal mDlgChat;
    /// <summary>
    /// Tracks the items embedded in Input. It is created in OnInit, and the Add methods, FocusInput
    /// and SendBtnOnClick use it without a null check, so they need OnInit to have run first.
    /// </summary>
    UEEditInput mEditInput;
    /// <summary>
    /// Starts at -1 so that the first Tick writes the label, unless the cooldown itself reads -1.
    /// </summary>
    int mLastSendLeftTime = -1;
    /// <summary>
    /// Static, so it is shared by every instance. OnClose writes it and OnInit reads it, which
    /// carries unsent text over to the next opened input bar.
    /// </summary>
    static string msLastInputContent;

    /// <summary>
    /// True from a successful StartAudioRecord until the press-up handler or StopRecording ends the
    /// recording.
    /// </summary>
    public bool isRecording { get; private set; }

	public override void OnInit()
	{
        base.OnInit();

        mDlgChat = ParentPanel as DlgChatNormal;
        SendBtn.SetOnClickCallback(SendBtnOnClick);
        ItemBtn.SetOnClickCallback(ItemBtnOnClick);
        EmotionBtn.SetOnClickCallback(EmotionBtnOnClick);
        // Press down and press up are used instead of click, so a recording lasts exactly as long
        // as the button is held.
        VoiceBtn.SetOnPressDownCallback(OnPressDownVoiceBtn);
        VoiceBtn.SetOnPressUpCallback(OnPressUpVoiceBtn);

        // PosBtn and LeftTimeBtn are optional here, while the other four buttons are used without
        // a null check.
        if (PosBtn != null)
        {
            PosBtn.SetOnClickCallback(PosBtnOnClick);
        }

        if (LeftTimeBtn != null)
        {
            LeftTimeBtn.SetOnClickCallback(LeftSecondBtnOnClick);
        }

		isRecording = false;

		// The wrapper is created only once, so a repeated OnInit keeps the same wrapper and its
		// items.
		if (mEditInput == null)
        {
			mEditInput = new UEEditInput(Input);
		}

        // Restores the draft saved by the last OnClose. UpdateLabel redraws the visible label
        // after value is set directly.
        if (!string.IsNullOrEmpty(msLastInputContent))
        {
            Input.value = msLastInputContent;
            Input.UpdateLabel();
        }
    }

    void PosBtnOnClick()
    {
		// Without a chat manager the click does nothing.
		if (UEGlobal.GetChatMan() != null)
        {
			UEGlobal.GetChatMan().AddPlayerCoord();
		}
    }

    /// <summary>
    /// The countdown button tells how long the send cooldown still lasts.
    /// </summary>
    void LeftSecondBtnOnClick()
    {
        var chatMan = UEGlobal.GetChatMan();
        // The notice appears only while cooldown remains, and the remaining time is formatted into
        // the CHAT_TOO_EARLY string.
        if (chatMan != null && chatMan.GetSendLeftTime() > 0)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("CHAT_TOO_EARLY"), chatMan.GetSendLeftTime()), DlgTipMan.MessageType.ERROR);
        }
    }

    protected override void Tick()
    {
        base.Tick();

        var chatMan = UEGlobal.GetChatMan();
        if (chatMan != null)
        {
            var leftTime = chatMan.GetSendLeftTime();

            // The label is rewritten only when the value changes. For example, readings of 5, 5, 4
            // write it twice.
            if (LeftTimeLabel != null && mLastSendLeftTime != leftTime)
            {
                mLastSendLeftTime = leftTime;
                LeftTimeLabel.text = UIUtility.TimeToString2(leftTime);
            }

            // While the cooldown is positive, the disabled countdown button takes the place of
            // both the voice and send buttons.
            if (leftTime > 0)
            {
                if (LeftTimeBtn != null)
                {
                    LeftTimeBtn.Show(true);
                    LeftTimeBtn.SetEnable(false);
                }

                if (VoiceBtn != null)
                {
                    VoiceBtn.Show(false);
                }

                if (SendBtn != null)
                {
                    SendBtn.Show(false);
                }
            }
            else
            {
                if (LeftTimeBtn != null)
                {
                    LeftTimeBtn.Show(false);
                }

                // After the cooldown, an empty field shows the voice button and a non-empty field
                // shows the send button, never both.
                if (mEditInput != null)
                {
                    if (VoiceBtn != null)
                    {
                        VoiceBtn.Show(mEditInput.IsEmpty());
                    }

                    if (SendBtn != null)
                    {
                        SendBtn.Show(!mEditInput.IsEmpty());
                    }
                }
            }
        }

    }

    /// <summary>
    /// The emotionCount out value is set to the current count before any check, so callers receive
    /// it even on failure. With 2 emotions already present, a new one is added and the method
    /// returns true with 3; with 3 present, it shows a notice and returns false with 3.
    /// </summary>
    public bool AddEmotionInfo(string emotion, out int emotionCount)
    {
		emotionCount = mEditInput.GetItemCount(UEEditItemType.Emotion);
		if (string.IsNullOrEmpty(emotion))
        {
			return false;
		}

        if (emotionCount < MAX_EMOTION_COUNT)
        {
			UEEmotionItem emotionItem = new UEEmotionItem();
			emotionItem.Name = emotion;
			mEditInput.AddItem(emotionItem);

			emotionCount++;
			return true;
		}
        else
        {
			UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_THREE_EMOTION_ONLY"), DlgTipMan.MessageType.ERROR, false);
			return false;
		}
    }

    /// <summary>
    /// A null item is ignored. Inventory items and coordinates share the limit of one link item,
    /// because both check GetAllLinkItemCount.
    /// </summary>
    public void AddIvtrItemInfo(UEIvtrItem item, int slot, IVTR_TYPE ivtrType)
    {
		if (item == null)
        {
			return;
		}

		if (mEditInput.GetAllLinkItemCount() < 1)
        {
            string itemName;
            string color;
            // The chat manager derives the display name and color from the item.
            UEChatMan.TransformItemColorName(item, out itemName, out color);
            var itemInfo = new UELinkIvtrItem();
			itemInfo.Name = itemName;
			itemInfo.Color = color;
			// The inventory type and slot are stored on the link so the sent text can identify the
			// item, and CreateContent is called before the item is inserted.
			itemInfo.SetItemInfo(ivtrType, slot);
			itemInfo.CreateContent();

			AddLinkItem(itemInfo);
		}
        else
        {
			UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_ONE_ITEM_ONLY"), DlgTipMan.MessageType.ERROR, false);
		}
    }

    /// <summary>
    /// Builds a coordinate link through UELinkCoordBase, with line defaulting to -1, under the same
    /// single-link limit as inventory items.
    /// </summary>
    public void AddInstanceCoord(Vector3 moveDest, int instantId, int line = -1)
    {
        if (mEditInput.GetAllLinkItemCount() < 1)
        {
            var item = UELinkCoordBase.CreateLinkItem(UEEditItemType.InputCoord, moveDest, instantId, line);
            AddLinkItem(item);
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_ONE_ITEM_ONLY"), DlgTipMan.MessageType.ERROR, false);
        }
    }

    /// <summary>
    /// Null is ignored. After inserting the item, the field gets focus so typing can continue.
    /// </summary>
    public void AddLinkItem(UEEditItemBase item)
    {
		if (item == null)
        {
			return;
		}

        mEditInput.AddItem(item);
        FocusInput(true);
    }

    public void FocusInput(bool isFocus)
    {
        mEditInput.SetFocus(isFocus);
    }

    /// <summary>
    /// Checks run in this order: a chat manager exists (otherwise this bar hides), the emotion
    /// dialog is closed, league or team membership for those channels, non-empty text, the length
    /// limit, and whether the speak channel is allowed. Only then does it send a private or a
    /// channel message.
    /// </summary>
    private void SendBtnOnClick()
    {
		var chatMan = UEGlobal.GetChatMan();
        if (chatMan == null)
        {
            Show(false);
            return;
        }

        UEGlobal.GetUIMan().CloseDialog<DlgChatEmotion>();
        if (chatMan.GetCurUserChannel() == USER_CHANNEL_TYPE.LEAGUE)
        {
            if (UEGlobal.GetHostLeague() == null)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_NOT_IN_LEAGUE"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
        else if (chatMan.GetCurUserChannel() == USER_CHANNEL_TYPE.TEAM)
        {
            // The team check applies only when a host player exists; with no host player, sending
            // goes ahead.
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Team == null)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_NOT_IN_TEAM"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }

        var text = string.Empty;
        // GetLinkText returns the serialized message and fills text with its plain form. Emptiness
        // is checked on the serialized form and length on the plain form.
        var parsedText = mEditInput.GetLinkText(ref text);

        if (string.IsNullOrEmpty(parsedText))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_MSG_EMPTY"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        // The per-channel length limit applies only when the client special config is present.
        if (UEGlobal.GetClientSpecialConf() != null)
        {
            var maxCharCount = UEChatMan.GetChatMaxCharCount(chatMan.GetCurUserChannel());
            if (text.Length > maxCharCount)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("CHAT_MSG_TOO_LONG"), maxCharCount) , DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }

        int ivtrType = -1;
        int ivtrSlot = -1;
        // When an inventory item is embedded, the serialized text is parsed back to recover its
        // type and slot. If that parse does not yield a UELinkIvtrItem, both stay at -1, meaning
        // no item.
        if (mEditInput.GetItemCount(UEEditItemType.IvtrItem) > 0)
        {
            string linkStr = parsedText;
            UELinkIvtrItem item = UEEditItemBase.Unserialize(linkStr) as UELinkIvtrItem;
            if (item != null)
            {
                ivtrType = (int)item.type;
                ivtrSlot = item.slot;
            }
            else
            {
                ivtrType = -1;
            }
        }

        // Nothing is sent when the parent is not a DlgChatNormal.
        var chatDlg = ParentPanel as DlgChatNormal;
        if (chatDlg != null)
        {
            // This checks the speak channel, which is separate from the user channel checked
            // above.
            var channel = UEGlobal.GetChatMan().GetCurSpeakChannel();
            if (chatMan.CheckChatChannel(channel) == false)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_CHANNEL_ERRO"), DlgTipMan.MessageType.ERROR, false);
                return;
            }

            if (chatDlg.IsFriendChat)
            {
                if (UEGlobal.GetFriendMan() != null)
                {
                    UEGlobal.GetFriendMan().AddRecentlyChatFriend(chatDlg.Friend.id);
                }

                // In a friend chat the friend is marked as recent, the private message is sent,
                // and a local outgoing copy is added. That copy carries a clone of the pack item
                // at the link's type and slot, if one exists, and the friend's chat content is
                // then rebuilt.
                UEGlobal.GetChatMan().SendPrivateMsg(parsedText, chatDlg.Friend.id, ivtrType, ivtrSlot);
                UEIvtrItem itemClone = null; 
                   UEIvtrItem packItem = UEGlobal.GetPackItem((IVTR_TYPE)ivtrType, ivtrSlot);
                if (packItem != null)
                {
                    itemClone = packItem.Clone();
                }
                var friendChatMsg = UEGlobal.AddFriendChatMessage(parsedText, MsgOrientation.OUT, chatDlg.Friend.id, false, 0, itemClone,-1,0);
                UEGlobal.GetChatMan().RebuildFriendChatContent(chatDlg.Friend.id);

                // Only the private-message branch clears the input here; the channel branch leaves
                // the field as it is.
                ClearInput();
            }
            else
            {
                // If CanSendWorldMsg(true) fails, the method returns without a notice of its own.
                if(!chatMan.CanSendWorldMsg(true))
                {
                    return;
                }
                UEGlobal.GetChatMan().SendMsg(parsedText, channel, ivtrType, ivtrSlot);
            }
        }

    }

    public void ClearInput()
    {
        if (mEditInput != null)
        {
            mEditInput.Clear();
        }
    }

	private void ItemBtnOnClick()
    {
		UEGlobal.GetUIMan().CloseDialog<DlgChatEmotion>();

        // Linking items is refused with the ARENA_FORBID notice when IsServerCentral returns true.
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

		var dialog = UEGlobal.GetUIMan().OpenDialog<DlgInventory>(false);
		if (dialog != null)
        {
			// Marks the opened inventory so that its selection comes back to the chat.
			dialog.SelectFrom = DlgInventory.SelectItemFrom.Chatting;
        }
    }

	private void EmotionBtnOnClick()
    {
        // Acts as a toggle: closes the emotion dialog if it is shown, otherwise opens it.
        var emotionDlg = UEGlobal.GetUIMan().GetDialog<DlgChatEmotion>();
        if (emotionDlg != null && emotionDlg.IsShow())
        {
            emotionDlg.Close();
        }
        else
        {
            emotionDlg = UEGlobal.GetUIMan().OpenDialog<DlgChatEmotion>(false);
        }
    }

    /// <summary>
    /// Applies the same channel checks as sending, then starts a recording only if none is running.
    /// RecrodOverCallBack is registered as the completion handler.
    /// </summary>
    private void OnPressDownVoiceBtn()
    {
        var chatMan = UEGlobal.GetChatMan();
        if (chatMan == null)
        {
            return;
        }

        USER_CHANNEL_TYPE userChannel = chatMan.GetCurUserChannel();
        if (userChannel == USER_CHANNEL_TYPE.LEAGUE)
        {
            if (UEGlobal.GetHostLeague() == null)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_NOT_IN_LEAGUE"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
        else if (userChannel == USER_CHANNEL_TYPE.TEAM)
        {
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Team == null)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_NOT_IN_TEAM"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }

        //发送信息前先检查是否允许说话
        var channel = UEGlobal.GetChatMan().GetCurSpeakChannel();
        if (chatMan.CheckChatChannel(channel) == false)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_CHANNEL_ERRO"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        if(!chatMan.CanSendWorldMsg(true))
        {
            return;
        }

		if (!isRecording)
        {
			if (YunvaMan._instance.StartAudioRecord(RecrodOverCallBack))
            {
				isRecording = true;
			}
            else
            {
				UEGlobal.ShowNotify(UEGlobal.GetString("VOICE_RECORD_ERROR"), DlgTipMan.MessageType.ERROR, false);
			}
		}
        else
        {
			UEGlobal.ShowNotify(UEGlobal.GetString("VOICE_CANT_DO"), DlgTipMan.MessageType.ERROR, false);
		}
    }

    /// <summary>
    /// isOnBtn tells whether the press ended over the button. Only then is the recording stopped
    /// with the completion callback; otherwise it is stopped with null. A stop with null is also
    /// issued when no recording was flagged.
    /// </summary>
    void OnPressUpVoiceBtn(bool isOnBtn)
    {
        if (isRecording)
        {
            if (isOnBtn)
            {
                YunvaMan._instance.StopAudioRecord(RecrodOverCallBack);
            }
            else
            {
                YunvaMan._instance.StopAudioRecord(null);
            }

            isRecording = false;
        }
		else
        {
            YunvaMan._instance.StopAudioRecord(null);
        }
    }

	/// <summary>
	/// Stops the recording without a completion callback and is used by OnDisable, so hiding the
	/// bar ends any recording.
	/// </summary>
	public void StopRecording()
    {
		if (isRecording)
        {
			YunvaMan._instance.StopAudioRecord(null);
			isRecording = false;
		}
	}

	/// <summary>
	/// Forwards the result to the static YunvaMan.RecordOverCallBack, with false as the fourth
	/// argument.
	/// </summary>
	private void RecrodOverCallBack(bool isSuccess, uint duration, string filePath)
    {
		YunvaMan.RecordOverCallBack(isSuccess, duration, filePath, false);
	}

    protected override void OnDisable()
    {
        base.OnDisable();
        StopRecording();
    }

    public override void OnClose()
    {
        base.OnClose();

        // Saves the current text for the next instance's OnInit.
        if (Input != null)
        {
            msLastInputContent = Input.value;
        }
    }
}
