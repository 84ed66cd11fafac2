/*
 * Wraps a voice IM SDK singleton to record, upload, download, play and transcribe voice messages.
 * Init must succeed before CPLogin can run. Most public entry points that find either step missing
 * start it and return false, or simply return, so the caller has to try again. Play, download and
 * upload requests wait in three lists, and each Tick handles only the head of each list: it starts
 * work, times it out or drops the item, based on the VoiceItem's state and counters. Recording
 * mutes game sound and writes an .amr file under the persistent data path. The recording is
 * stopped by the caller, or by Tick when it nears MAX_RECORD_TIME. Recorded and downloaded file
 * paths are tracked so CleanUp can delete them.
 */
using System;
using System.Collections.Generic;
using BelraVex;
using UnityEngine;
using YunvaIM;

public class YunvaMan
{
    /// <summary>
    /// In seconds. Tick stops a recording once 59 seconds have passed, and RecordOverCallBack
    /// clamps the reported length to 60.
    /// </summary>
    public const int MAX_RECORD_TIME = 60;
    public class ResultData
    {
        public string filePath;
        public string url;
        public bool isSuccess;
    }

    /// <summary>
    /// Shared instance created when the type loads; the static callbacks use it for their init and
    /// login checks.
    /// </summary>
    public static YunvaMan _instance = new YunvaMan();

    /// <summary>
    /// Path of every recording started. CleanUp deletes the files but does not clear this list, so
    /// later cleanups check the same paths again.
    /// </summary>
    List<string> cleanList = new List<string>();

    const int APPID = 0;

    bool isInitOver = false;
    bool isLoginSuccess = false;
    /// <summary>
    /// Set while a login request is pending, so a second CPLogin cannot overlap it; the login
    /// callback clears it.
    /// </summary>
    bool isLogining = false;
    /// <summary>
    /// Allows one automatic retry after a failed login.
    /// </summary>
    bool isLoginRetried = false;

    /// <summary>
    /// Last known network state: set to connected on a successful login, then updated by
    /// notifications. IsValid requires it to be connected.
    /// </summary>
    YvNet netState;
    List<VoiceItem> playQueue = new List<VoiceItem>();
    List<VoiceItem> downloadQueue = new List<VoiceItem>();
    List<VoiceItem> uploadQueue = new List<VoiceItem>();
    /// <summary>
    /// Successful downloads keyed by local file path, so CleanUp can delete those files.
    /// </summary>
    Dictionary<string, ResultData> downloadResultData = new Dictionary<string, ResultData>();

    bool isRecording;         // 是否在录音

    /// <summary>
    /// realtimeSinceStartup when recording began; StopAudioRecord resets it to 0.
    /// </summary>
    public float startRecrodTime = 0;
    Action<bool, uint, string> stopRecordCallBack;

    static Action<ImSpeechStopResp> recordCallBack;     // 语音转文字回调

    /// <summary>
    /// Login identifier stored by CPLogin, so Init and the retry paths can log in again with it.
    /// </summary>
    string tt = string.Empty;
    public string getTT()
    {
        return tt;
    }

    /// <summary>
    /// 登出、退出游戏、再次进入游戏 清除缓存数据
    /// </summary>
    public void CleanUp()
    {
        for (int i = 0; i < cleanList.Count; i++)
        {
            string filePath = cleanList[i];
            if (string.IsNullOrEmpty(filePath))
            {
                continue;
            }
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }
        }

        // Deletes only files from successful downloads, then forgets all download results.
        foreach (var data in downloadResultData)
        {
            var voiceData = data.Value;
            if (voiceData.isSuccess && !string.IsNullOrEmpty(voiceData.filePath))
            {
                if (System.IO.File.Exists(voiceData.filePath))
                    System.IO.File.Delete(voiceData.filePath);
            }
        }
        downloadResultData.Clear();
    }

    /// <summary>
    /// 向sdk发起初始操作
    /// </summary>
    public bool Init()
    {
        // When voice is disabled on the platform, the SDK is never touched. A result of 0 from the
        // SDK means success. An exception from the SDK is caught and leaves isInitOver false.
        if(!UEPlatform.Platform.EnableVoice)
        {
            return false;
        }
        try
        {
            int result = YunVaImSDK.instance.YunVa_Init(0, APPID, BelraVexRoot.PersistentDataPath, false, false);
            if (result == 0)
            {
                isInitOver = true;
                UELogMan.LogWarning("yunva init success!");
                // 中文  简体
                YunVaImSDK.instance.SpeechSetLanguage(Yvimspeech_language.im_speech_zn, yvimspeech_outlanguage.im_speechout_simplified);
                // If an earlier CPLogin stored an identifier, login starts again right away.
                if (!string.IsNullOrEmpty(tt))
                {
                    CPLogin(tt);
                }
            }
            else
            {
                UELogMan.LogWarning("yunva init failure!");
            }
            return result == 0;
        }
        catch (Exception)
        {
            UELogMan.LogError("YUNVA SDK ERROR!");
            isInitOver = false;
            return false;
        }
    }

    /// <summary>
    /// 语音SDK用户登录
    /// </summary>
    /// <param name="tt"></param>
    /// <returns></returns>
    public bool CPLogin(string tt)
    {
        // Refused before init, while a login is pending, after a successful login, or with an
        // empty identifier. The identifier is stored only once these checks pass.
        if (!isInitOver || isLogining || isLoginSuccess || string.IsNullOrEmpty(tt))
            return false;

        this.tt = tt;
        // Doubled braces are escapes that produce literal braces through string.Format. The
        // identifier fills both the nickname and the uid; the other fields are fixed.
        string json = "{{\"nickname\":\"{0}\",\"uid\":\"{1}\",\"iconUrl\":\"{2}\",\"level\":{3},\"vip\":{4},\"ext\":\"{5}\"}}";
        string str = string.Format(json, this.tt, this.tt, "touxiang1", 10, 3, "10000");
        // 频道
        string[] channels = new string[] { "0x001", "0x002" };
        YunVaImSDK.instance.YunVaOnLogin(str, "100", channels, 1, CPLoginCallBack);

        isLogining = true;
        return true;
    }

    private void CPLoginCallBack(ImThirdLoginResp response)
    {
        // Cleared first, so the retry below can get past CPLogin's pending-login check.
        isLogining = false;
        if (response.result == 0)
        {
            isLoginSuccess = true;
            isLoginRetried = false;
            UELogMan.LogWarning("CP login success,tt = " + this.tt);
            netState = YvNet.YvNetConnect;
            // 监听网络变化
            EventListenerManager.AddListener(ProtocolEnum.IM_NET_STATE_NOTIFY, OnNetStateNotify);
        }
        else
        {
            UELogMan.LogWarning("cp login failed " + response.msg + " tt = " + this.tt);
            // 登录失败
            if (!isLoginRetried)
            {
                isLoginRetried = true;
                CPLogin(this.tt);   // 重试登录
            }
            else
            {
                isLoginRetried = false;
            }
        }
    }

    /// <summary>
    /// 监听网络状态变化
    /// </summary>
    /// <param name="data"></param>
    private void OnNetStateNotify(System.Object data)
    {
        if (data != null)
        {
            ImNetStateNotify netState = data as ImNetStateNotify;
            if (netState != null)
            {
                this.netState = netState.netState;
            }
        }
    }

    /// <summary>
    /// Requires a finished init, a successful login and a connected network.
    /// </summary>
    private bool IsValid()
    {
        if (!isInitOver || !isLoginSuccess || netState != YvNet.YvNetConnect)
        {
            return false;
        }
        return true;
    }


    private void HandleGameSound(bool turnOn)
    {
        // UnityMute(true) silences game audio, so HandleGameSound(false) mutes it and
        // HandleGameSound(true) restores it.
        BelraVexRoot.SoundMan.UnityMute(!turnOn);
        UELogMan.LogWarning("HandleGameSound: " + turnOn);
    }


    /// <summary>
    /// 开始录音
    /// </summary>
    public bool StartAudioRecord(Action<bool, uint, string> callBack)
    {
        // Missing init or login starts that step and returns false without recording; the caller
        // must call again. A second start while already recording is refused.
        if (!isInitOver)
        {
            Init();
            return false;
        }
        if (!isLoginSuccess)
        {
            CPLogin(tt);
            return false;
        }
        if (!IsValid() || isRecording)
        {
            return false;
        }

        stopRecordCallBack = callBack;
        startRecrodTime = Time.realtimeSinceStartup;
        // 语音SDK会停止播放语音，这里调用一下对应的停止接口
        StopPlayVoice();
        // 静音游戏声音
        HandleGameSound(false);

        isRecording = true;
        // The file name is DateTime.Now.ToFileTime(), a count of 100-nanosecond ticks, so each
        // start gets a new name. The path is listed before the request, so CleanUp removes it even
        // if recording fails.
        string path = string.Format("{0}/{1}.amr", BelraVexRoot.PersistentDataPath, DateTime.Now.ToFileTime());
        cleanList.Add(path);
        YunVaImSDK.instance.RecordStartRequest(path, 0, string.Empty);

        DlgVoiceRecording rec = UEGlobal.GetUIMan().OpenDialog<DlgVoiceRecording>();
        return true;
    }

    /// <summary>
    /// 结束录音
    /// </summary>
    /// <returns></returns>
    public bool StopAudioRecord(Action<bool, uint, string> callBack)
    {
        if (!isInitOver)
        {
            Init();
            return false;
        }
        if (!isLoginSuccess)
        {
            CPLogin(tt);
            return false;
        }
        // Once init and login are done, the timer and the recording dialog are reset even when no
        // recording is active.
        startRecrodTime = 0;
        DlgVoiceRecording dlg = UEGlobal.GetUIMan().GetDialog<DlgVoiceRecording>();
        if (dlg != null)
            dlg.Close();

        if (!isInitOver || !isLoginSuccess || !isRecording)
        {
            return false;
        }

        // Game sound is restored before the stop request. The callback reports success when the
        // result is 0, along with the SDK's duration and file path.
        HandleGameSound(true);

        isRecording = false;
        YunVaImSDK.instance.RecordStopRequest((reData) =>
        {
            if (callBack != null)
            {
                uint duration = reData.time;
                string filePath = reData.strfilepath;
                callBack(reData.result == 0, duration, filePath);
            }
        });
        return true;
    }

    /// <summary>
    /// 播放语音文件
    /// </summary>
    private bool PlayAudioRecord(string filePath, Action<string, bool> callBack)
    {
        if (!IsValid() || string.IsNullOrEmpty(filePath))
        {
            return false;
        }
        // The callback receives the played path and whether the result was 0.
        YunVaImSDK.instance.RecordStartPlayRequest(filePath, string.Empty, string.Empty, (reData) =>
        {
            if (callBack != null)
            {
                callBack(filePath, reData.result == 0);
            }
        });
        return true;
    }

    /// <summary>
    /// 停止播放语音
    /// </summary>
    private void StopPlayAudioRecord()
    {
        // Game sound is unmuted even when nothing was playing.
        HandleGameSound(true);
        YunVaImSDK.instance.RecordStopPlayRequest();
    }

    /// <summary>
    /// 上传语音
    /// </summary>
    private bool UploadAudioRecord(VoiceItem voiceItem)
    {
        if (!IsValid() || voiceItem == null || string.IsNullOrEmpty(voiceItem.filePath))
        {
            return false;
        }
        UploadFileRequest(voiceItem);
        return true;
    }

    void UploadFileRequest(VoiceItem voiceItem)
    {
        // The callback builds a ResultData from the item's path and the returned URL, notifies the
        // item, then removes it from uploadQueue. If Tick has already timed the item out, Remove
        // finds nothing and does nothing.
        YunVaImSDK.instance.UploadFileRequest(voiceItem.filePath, string.Empty, (reData) =>
        {
            if (voiceItem == null)
            {
                return;
            }
            ResultData data = new ResultData();
            data.filePath = voiceItem.filePath;
            data.url = reData.fileurl;
            data.isSuccess = (reData.result == 0);
            // 通知外部上传成功
            voiceItem.UploadCallBack(data);
            if (uploadQueue.Count > 0)
                uploadQueue.Remove(voiceItem);
        });
    }

    /// <summary>
    /// 下载语音
    /// </summary>
    private bool DownloadAudioRecord(VoiceItem voiceItem)
    {
        if (!IsValid() || voiceItem == null || string.IsNullOrEmpty(voiceItem.url))
        {
            return false;
        }
        // Saves the file to a new time-based .amr path. Only successful results are stored, keyed
        // by the returned file name, and the first entry for a name is kept.
        YunVaImSDK.instance.DownLoadFileRequest(voiceItem.url, string.Format("{0}/{1}.amr", BelraVexRoot.PersistentDataPath, DateTime.Now.ToFileTime()), string.Empty,
            (reData) =>
            {
                if (voiceItem == null)
                {
                    return;
                }
                ResultData data = new ResultData();
                data.filePath = reData.filename;
                data.url = voiceItem.url;
                data.isSuccess = reData.result == 0;
                if (data.isSuccess && !downloadResultData.ContainsKey(data.filePath))
                {
                    downloadResultData.Add(data.filePath, data);
                }
                // 通知外部下载成功
                voiceItem.DownloadCallBack(data);
                if (downloadQueue.Count > 0)
                    downloadQueue.Remove(voiceItem);
            });
        return true;
    }

    public void DownloadVoice(VoiceItem voiceItem)
    {
        if (!isInitOver)
        {
            Init();
            return;
        }
        if (!isLoginSuccess)
        {
            CPLogin(tt);
            return;
        }
        // Duplicates are ignored. A null item can be queued here; Tick drops it from the head.
        if (downloadQueue.Contains(voiceItem))
        {
            return;
        }
        downloadQueue.Add(voiceItem);
    }

    public void UploadVoice(VoiceItem voiceItem)
    {
        if (!isInitOver)
        {
            Init();
            return;
        }
        if (!isLoginSuccess)
        {
            CPLogin(tt);
            return;
        }
        if (uploadQueue.Contains(voiceItem) || voiceItem == null)
        {
            return;
        }
        uploadQueue.Add(voiceItem);
    }


    public void AddPlayQueue(VoiceItem voiceItem)
    {
        // No init or login checks here, unlike PlayVoice; Tick's playback attempt fails through
        // IsValid instead.
        if (playQueue.Contains(voiceItem))
        {
            return;
        }
        playQueue.Add(voiceItem);
    }

    /// <summary>
    /// 语音时钟
    /// </summary>
    public void Tick(uint delTime)
    {
        // Stops once MAX_RECORD_TIME - 1, that is 59 seconds, has passed since the start, and
        // passes the callback stored by StartAudioRecord.
        if(isRecording && Time.realtimeSinceStartup - startRecrodTime >= MAX_RECORD_TIME - 1)
        {
            StopAudioRecord(stopRecordCallBack);
        }

        // States other than NORMAL and PLAYING drop the item. For NORMAL, a successful start mutes
        // game sound, marks the item PLAYING and arms playCnt; a failed start drops it.
        if (playQueue.Count > 0)
        {
            VoiceItem voiceItem = playQueue[0];
            if (voiceItem == null || (voiceItem.state != VoiceItem.VoiceState.NORMAL && voiceItem.state != VoiceItem.VoiceState.PLAYING))
            {
                // 错误状态下 直接移除这个元素
                playQueue.RemoveAt(0);
            }
            else if (voiceItem.state == VoiceItem.VoiceState.NORMAL)
            {
                if (InnerPlayVoice(voiceItem))
                {
                    HandleGameSound(false);
                    voiceItem.state = VoiceItem.VoiceState.PLAYING;
                    // The counter period is duration * 1000, so a duration of 5 gives 5000 units
                    // of delTime.
                    voiceItem.playCnt.period = voiceItem.duration * 1000;
                    voiceItem.playCnt.Reset(false);
                }
                else
                {
                    voiceItem.state = VoiceItem.VoiceState.NORMAL;
                    playQueue.RemoveAt(0);
                }
            }
            else if (voiceItem.state == VoiceItem.VoiceState.PLAYING)
            {
                // When the counter runs out, playback stops and game sound returns. The item goes
                // back to NORMAL so it can be played again, then leaves the queue.
                if (voiceItem.playCnt.IncCounter(delTime))
                {
                    StopPlayAudioRecord();
                    playQueue[0].state = VoiceItem.VoiceState.NORMAL;
                    playQueue.RemoveAt(0);
                }
            }
        }

        // Items outside the four download states are dropped. NEW_MSG, DOWNLOAD_FAIL and
        // LAST_FRIEND_CHAT start a download. The item then stays at the head as DOWNLOADING, so
        // items behind it wait, until the callback removes it or downloadCnt runs out and marks it
        // DOWNLOAD_FAIL.
        if (downloadQueue.Count > 0)
        {
            var voice = downloadQueue[0];
            if (voice == null
                || (voice.state != VoiceItem.VoiceState.DOWNLOAD_FAIL
                && voice.state != VoiceItem.VoiceState.DOWNLOADING
                && voice.state != VoiceItem.VoiceState.NEW_MSG
                && voice.state != VoiceItem.VoiceState.LAST_FRIEND_CHAT))
            {
                downloadQueue.RemoveAt(0);
            }
            else
            {
                if (voice.state == VoiceItem.VoiceState.NEW_MSG || voice.state == VoiceItem.VoiceState.DOWNLOAD_FAIL || voice.state == VoiceItem.VoiceState.LAST_FRIEND_CHAT)
                {
                    if (DownloadAudioRecord(voice))
                    {
                        voice.state = VoiceItem.VoiceState.DOWNLOADING;
                        voice.downloadCnt.Reset(false);
                    }
                    else
                    {
                        voice.state = VoiceItem.VoiceState.DOWNLOAD_FAIL;
                        downloadQueue.RemoveAt(0);
                    }
                }
                else if (voice.state == VoiceItem.VoiceState.DOWNLOADING)
                {
                    if (voice.downloadCnt.IncCounter(delTime))
                    {
                        voice.state = VoiceItem.VoiceState.DOWNLOAD_FAIL;
                        downloadQueue.RemoveAt(0);
                    }
                }
            }
        }

        // Same scheme for uploads. PRE_UPLOADING or UPLOAD_FAIL starts an upload, and UPLOADING
        // waits on uploadCnt. A failed start or a timeout marks the item UPLOAD_FAIL and drops it.
        if (uploadQueue.Count > 0)
        {
            var voice = uploadQueue[0];
            if (voice == null
                || (voice.state != VoiceItem.VoiceState.UPLOAD_FAIL
                && voice.state != VoiceItem.VoiceState.PRE_UPLOADING
                && voice.state != VoiceItem.VoiceState.UPLOADING))
            {
                uploadQueue.RemoveAt(0);
            }
            else
            {
                if (voice.state == VoiceItem.VoiceState.PRE_UPLOADING || voice.state == VoiceItem.VoiceState.UPLOAD_FAIL)
                {
                    if (UploadAudioRecord(voice))
                    {
                        voice.state = VoiceItem.VoiceState.UPLOADING;
                        voice.uploadCnt.Reset(false);
                    }
                    else
                    {
                        voice.state = VoiceItem.VoiceState.UPLOAD_FAIL;
                        uploadQueue.RemoveAt(0);
                    }
                }
                else if (voice.state == VoiceItem.VoiceState.UPLOADING)
                {
                    if (voice.uploadCnt.IncCounter(delTime))
                    {
                        voice.state = VoiceItem.VoiceState.UPLOAD_FAIL;
                        uploadQueue.RemoveAt(0);
                    }
                }
            }
        }
    }

    private bool InnerPlayVoice(VoiceItem voiceItem)
    {
        if (voiceItem == null)
            return false;
        if (!PlayAudioRecord(voiceItem.filePath, PlayCallBack))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 停止播放语音
    /// </summary>
    public void StopPlayVoice()
    {
        if (!isInitOver)
        {
            Init();
            return ;
        }
        if (!isLoginSuccess)
        {
            CPLogin(tt);
            return ;
        }
        // Only the head item is reset to NORMAL before the queue is cleared; the other items keep
        // their current state.
        if (playQueue.Count > 0)
        {
            playQueue[0].state = VoiceItem.VoiceState.NORMAL;
            playQueue.Clear();
        }
        // Called even with an empty queue, so game sound is always unmuted here.
        StopPlayAudioRecord();
    }

    /// <summary>
    /// 播放语音
    /// </summary>
    /// <param name="voiceItem"></param>
    /// <returns></returns>
    public bool PlayVoice(VoiceItem voiceItem)
    {
        if (!isInitOver)
        {
            Init();
            return false;
        }
        if (!isLoginSuccess)
        {
            CPLogin(tt);
            return false;
        }
        // Only an item in the NORMAL state can be played. Current playback is stopped and the
        // queue cleared, so this item plays alone on the next Tick.
        if (voiceItem == null || voiceItem.state != VoiceItem.VoiceState.NORMAL)
        {
            return false;
        }
        StopPlayVoice();
        AddPlayQueue(voiceItem);
        return true;
    }

    /// <summary>
    /// 录音播放结束回调
    /// </summary>
    /// <param name="filePath"></param>
    private void PlayCallBack(string filePath, bool isSuccess)
    {
    }

    /// <summary>
    /// Static handler for a finished recording. When _instance is missing init or login, it starts
    /// that step and drops this recording; with a null _instance the checks are skipped.
    /// </summary>
    public static void RecordOverCallBack(bool isSuccess, uint duration, string filePath, bool isQuickVoice)
    {
        if (_instance != null)
        {
            if (!_instance.isInitOver)
            {
                _instance.Init();
                return;
            }
            if (!_instance.isLoginSuccess)
            {
                _instance.CPLogin(_instance.getTT());
                return;
            }
        }
        if (isSuccess)
        {
            // Duration arrives in milliseconds. Under 1000 it is rejected as too short; otherwise
            // it is rounded up to whole seconds and clamped, so 2300 becomes 3 and 75000 becomes
            // 60.
            if (duration < 1000)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("VOICE_RECORD_TIME_TOO_SHORT"), DlgTipMan.MessageType.ERROR);
                return;
            }
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("VOICE_RECORD_SUCCESS"), DlgTipMan.MessageType.ERROR);
            }
            duration = (uint)Mathf.CeilToInt((float)duration / 1000);
            if (duration > MAX_RECORD_TIME)
                duration = MAX_RECORD_TIME;
            // Quick voice, or voice-to-text being off, sends the recording as a voice link;
            // otherwise it is transcribed into the input field.
            if (isQuickVoice || !UEChatMan.isVoiceInputText)
            {
                UELinkVoice voice = UEEditItemBase.CreateItem(UEEditItemType.Voice) as UELinkVoice;
                if (voice != null)
                {
                    voice.filePath = filePath;
                    voice.duration = duration;
                    voice.CreateContent();
                    string userName = voice.GetText();
                    UEChatMan chatMan = UEGlobal.GetChatMan();
                    DlgChatNormal dlg = UEGlobal.GetUIMan().GetDialog<DlgChatNormal>();
                    // With the friend chat dialog open, the link goes to that friend. Otherwise
                    // the channel comes from the chat main dialog's current speak channel or from
                    // the send-voice dialog, and stays INVALID if neither is open.
                    if (dlg != null && dlg.IsFriendChat)
                    {
                        UEChatMan.AddFriendChatMessage(userName, MsgOrientation.OUT, dlg.Friend.id);
                        if (chatMan != null)
                        {
                            chatMan.RebuildFriendChatContent(dlg.Friend.id);
                        }
                    }
                    else
                    {
                        UENetDef.ChatChannel channel = UENetDef.ChatChannel.INVALID;
                        DlgChatMain main = UEGlobal.GetUIMan().GetDialog<DlgChatMain>();
                        if (main != null && chatMan != null)
                        {
                            channel = chatMan.GetCurSpeakChannel();
                        }
                        else
                        {
                            DlgMainSendVoice voiceDlg = UEGlobal.GetUIMan().GetDialog<DlgMainSendVoice>();
                            if (voiceDlg != null)
                            {
                                channel = voiceDlg.GetCurChannel();
                            }
                        }
                        // 发送内容
                        UEChatMan.AddChatMessage(userName, channel, UEGlobal.GetHostPlayerID(), null, (int)UEMaskTypeWord.CHECK_TYPE_ANON, 0, null, -1, 0, true);
                    }
                }
            }
            else if (UEChatMan.isVoiceInputText)
            {
                VoiceInputText(filePath);
            }
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("VOICE_RECORD_ERROR"), DlgTipMan.MessageType.ERROR);
        }
    }

    /// <summary>
    /// Has the same init and login gate as RecordOverCallBack. On result 0 the transcribed text
    /// replaces the chat input's value, but only if that dialog and its input exist.
    /// </summary>
    public static void VoiceInputText(string filePath)
    {
        if (_instance != null)
        {
            if (!_instance.isInitOver)
            {
                _instance.Init();
                return;
            }
            if (!_instance.isLoginSuccess)
            {
                _instance.CPLogin(_instance.getTT());
                return;
            }
        }
        YunVaImSDK.instance.SpeechStartRequest(filePath, string.Empty, (data) =>
        {
            if (data != null)
            {
                if (data.result == 0)
                {
                    DlgChatInput chatInput = UEGlobal.GetUIMan().GetDialog<DlgChatInput>();
                    if (chatInput != null && chatInput.Input != null)
                    {
                        chatInput.Input.value = data.text;
                    }
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString(string.Empty), DlgTipMan.MessageType.ERROR);
                }
            }
        });

    }
}
