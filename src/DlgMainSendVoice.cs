/*
 * Voice-message button for chat. A click steps the selected channel to the next one the chat
 * manager allows. A long press starts recording after cooldown and membership checks, and
 * releasing the press stops it. The selected channel lives in mCurChat, and InitChanelUI picks the
 * first allowed channel. RefreshChannel shows the matching icon and, except during initialisation,
 * a notice naming the channel. _isRecording blocks a second recording until the press ends or
 * StopRecording runs.
 */
using UnityEngine;

public class DlgMainSendVoice : DlgChild 
{
    public GameObject _world;
    public GameObject _league;
    public GameObject _team;
    public GameObject Battle;
    public GameObject ChaosWar; 

    public DlgButton _button;

    /// <summary>
    /// INVALID when no channel in the cycle is allowed; that value makes LongPressCallBack refuse
    /// to record.
    /// </summary>
    private UENetDef.ChatChannel mCurChat;


    private bool _isRecording;
    private bool _isFirst;
	/// <summary>
	/// Fixed order used both for the initial choice and for stepping on each click.
	/// </summary>
	private UENetDef.ChatChannel[] _curChannel = new UENetDef.ChatChannel[] { UENetDef.ChatChannel.WORLD, UENetDef.ChatChannel.TEAM, UENetDef.ChatChannel.LEAGUE, UENetDef.ChatChannel.BATTLE, UENetDef.ChatChannel.CHAOS_WAR };

    public UENetDef.ChatChannel GetCurChannel()
    {
        return mCurChat;
    }

    

    public override void OnInit()
    {
        base.OnInit();        

        if (_button != null)
        {
            _button.SetOnClickCallback(ClickCallBack);
            _button.SetOnLongPressCallback(LongPressCallBack);
            _button.SetOnPressUpCallback(PressUpCallBack);
        }

        InitChanelUI();
        
    }

    public void InitChanelUI()
    {
        // _isFirst is true only while this method runs, so the initial channel shows its icon but
        // no notice. With no chat manager, the channel and icons are left as they were.
        _isFirst = true;
        UEChatMan man = UEGlobal.GetChatMan();
        if (man != null)
        {
            mCurChat = UENetDef.ChatChannel.INVALID;
			if(_curChannel != null && _curChannel.Length > 0)
            {
                for (int i = 0; i < _curChannel.Length; i++)
                {
                    if (man.CheckChatChannel(_curChannel[i]) == true)
                    {
                        mCurChat = _curChannel[i];
                        break;
                    }
                }
            }
       
            RefreshChannel();
        }
        _isFirst = false;
    }

    public bool IsRecording()
    {
        return _isRecording;
    }

    public void LongPressCallBack()
    {
        if (_isRecording)
            return;
        UEChatMan man = UEGlobal.GetChatMan();
        if (man == null)
            return;
        if (mCurChat == UENetDef.ChatChannel.INVALID)
            return;

        // This check runs for every channel, not only the world channel.
        if (UEGlobal.GetChatMan().CanSendWorldMsg(true) == false)
        {
            return;
        }

        // On the world channel, any remaining send cooldown is reported, with its value, and
        // recording does not start.
        if (GetCurChannel() == UENetDef.ChatChannel.WORLD && man.GetSendLeftTime() > 0)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("CHAT_TOO_EARLY"), man.GetSendLeftTime()), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (GetCurChannel() == UENetDef.ChatChannel.LEAGUE)
        {
            if (UEGlobal.GetHostLeague() == null)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_NOT_IN_LEAGUE"), DlgTipMan.MessageType.ERROR);
                return;
            }
        }
        else if (GetCurChannel() == UENetDef.ChatChannel.TEAM)
        {
            // The team check applies only when a host player exists.
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Team == null)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_NOT_IN_TEAM"), DlgTipMan.MessageType.ERROR);
                return;
            }
        }

        // _isRecording is set only if the recorder reports a successful start; a failed start
        // shows an error notice and leaves it false.
        if (YunvaMan._instance.StartAudioRecord(RecrodOverCallBack))
        {
            _isRecording = true;
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("VOICE_RECORD_ERROR"), DlgTipMan.MessageType.ERROR);
        }
    }

    public void PressUpCallBack(bool isOnBtn)
    {
        if(_isRecording)
        {
            // The completion callback is passed only when the press ends over the button; a
            // release elsewhere stops with no callback. Either way _isRecording is cleared.
            if(isOnBtn)
            {
                YunvaMan._instance.StopAudioRecord(RecrodOverCallBack);
            }
            else
            {
                YunvaMan._instance.StopAudioRecord(null);
            }
            _isRecording = false;
        }
    }

    public void StopRecording()
    {
        if (_isRecording)
        {
            YunvaMan._instance.StopAudioRecord(null);
            _isRecording = false;
        }
    }

    private void RecrodOverCallBack(bool isSuccess, uint duration, string filePath)
    {
        YunvaMan.RecordOverCallBack(isSuccess, duration, filePath, true);
    }

    private void ClickCallBack()
    {
        UEChatMan man = UEGlobal.GetChatMan();

        if (_curChannel != null && _curChannel.Length > 0)
        {
            // Worked example: the order is [WORLD, TEAM, LEAGUE, BATTLE, CHAOS_WAR], the current
            // channel is LEAGUE, and only WORLD and LEAGUE are allowed. This loop records curIndex
            // 2, then tests BATTLE and CHAOS_WAR and rejects both. The wrap-around loop then tests
            // indexes 0 and 1 and selects WORLD. The current entry itself is never tested, because
            // that requires i greater than curIndex.
            int curIndex = -1;
            bool isFind = false;
            //search the channels after the current one
            for (int i = 0; i < _curChannel.Length; i++)
            {
                if (_curChannel[i] == mCurChat)
                {
                    curIndex = i;
                }
                if (curIndex != -1 && i > curIndex && man.CheckChatChannel(_curChannel[i]))
                {
                    mCurChat = _curChannel[i];
                    isFind = true;
                    break;
                }
            }


            //searh first 
            if (!isFind)
            {
                // If the current channel is not in the list, for example INVALID, the whole list
                // is searched from the start. If no channel is allowed, mCurChat stays unchanged.
                if (curIndex == -1)
                    curIndex = _curChannel.Length;
                for (int i = 0; i < curIndex; i++)
                {
                    if (man.CheckChatChannel(_curChannel[i]) == true)
                    {
                        mCurChat = _curChannel[i];
                        isFind = true;
                        break;
                    }
                }
            }




        }
		// Runs even when the channel did not change, so the notice for the current channel appears
		// again.
		RefreshChannel();
        

    }



    private void RefreshChannel()
    {
        if (_world != null)
            _world.SetActive(mCurChat == UENetDef.ChatChannel.WORLD);
        if (_league != null)
            _league.SetActive(mCurChat == UENetDef.ChatChannel.LEAGUE);
        if (_team != null)
            _team.SetActive(mCurChat == UENetDef.ChatChannel.TEAM);
        if (Battle != null)
            Battle.SetActive(mCurChat == UENetDef.ChatChannel.BATTLE);
        if (ChaosWar != null)
            ChaosWar.SetActive(mCurChat == UENetDef.ChatChannel.CHAOS_WAR);
        if (_isFirst == false)
        {
            // Only WORLD, LEAGUE and TEAM have a notice; BATTLE and CHAOS_WAR switch silently.
            switch (mCurChat)
            {
                case UENetDef.ChatChannel.WORLD:
                    UEGlobal.ShowNotify(UEGlobal.GetString("SEND_VOICE_CHANNEL_WORLD"), DlgTipMan.MessageType.ERROR);
                    break;
                case UENetDef.ChatChannel.LEAGUE:
                    UEGlobal.ShowNotify(UEGlobal.GetString("SEND_VOICE_CHANNEL_LEAGUE"), DlgTipMan.MessageType.ERROR);
                    break;
                case UENetDef.ChatChannel.TEAM:
                    UEGlobal.ShowNotify(UEGlobal.GetString("SEND_VOICE_CHANNEL_TEAM"), DlgTipMan.MessageType.ERROR);
                    break;
            }
        }
    }

    public void SwitchToTeam()
    {
        // Selects the team channel without asking the chat manager whether it is allowed. After
        // initialisation this also shows the team notice.
        mCurChat = UENetDef.ChatChannel.TEAM;
        RefreshChannel();
    }
}
