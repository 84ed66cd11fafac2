/*
 * Owns the client-wide game objects (session, run state, config, data and string tables, music,
 * version check) and drives their startup, per-frame ticking, loading transitions, server-time
 * tracking and shutdown. Init loads data tables, localized string files and word lists in sequence
 * and stops at the first required load that fails. Tick clamps the frame delta for most
 * subsystems, while the session and the counters get the raw delta. OnLoadingFinished branches on
 * LoadType, which the caller sets before a load, and then resets it to NORMAL. SetServerTime must
 * run before the server-time getters give meaningful values.
 */
using UnityEngine;
using BelraVex;
using LANRAREL;
using System.Timers;
using System.Collections.Generic;
using System;

public class UEGame
{
	public const uint gameVersion = 7;

	/// <summary>
	/// Set by whoever starts a load and read by OnLoadingFinished to pick the follow-up; ERROR and
	/// NORMAL fall to its default branch.
	/// </summary>
	public enum LOADING_TYPE
	{
		ERROR = -1,

		NORMAL = 0,
		FIRST_LOGIN = 1,	// 第一次登录, 从options开始
		BACK_SEL_ROLE = 2,	// 游戏中退出到选择角色界面
		BACK_TO_LOGIN = 3,	// 游戏中退出到登录界面
		HOST_GOTO = 4,		// 服务切换到另外的房间
		START_GAME = 5,		// 开始游戏
		CHANGE_LINE = 6,	// 切换线路
		DATAMIGRATE = 7,	// 帐号合并
	}

    /// <summary>
    /// Init resets both OnlineType and PlayerOnlineType to NORMAL_LOCAL.
    /// </summary>
    public enum ONLINE_TYPE
    {
        NORMAL_LOCAL,
        /// <summary>
        /// cs 转centralCs;
        /// </summary>
        CS_TO_CENTRALCS,
        /// <summary>
        /// centralCs转cs;
        /// </summary>
        CENTRALCS_TO_CS,
        /// <summary>
        /// 直接连接centralcs 新号
        /// </summary>
        DIRECT_TO_CENTRAILCS,
    }

    /// <summary>
    /// Amount of real tick time that must accumulate between two memory cleanups triggered by
    /// low-memory warnings.
    /// </summary>
    const uint MAX_COUNTER_TIME = 10000;

	/// <summary>
	/// Creates every manager up front so the properties are non-null before Init runs; Init still
	/// replaces DataMan with a fresh instance.
	/// </summary>
	public UEGame()
	{
		GameSession = new UESession();
		DataMan = new DataMan();
		GameRun = new UEGameRun();
		Config = new UEConfig();
		SkillDataMan = new SkillsMan();
		TaskMan = new UETaskMan();
		UIDataMan = new UIDataMan();
		GlobalStrMap = new StringsMap();
		NetErrorMsgMap = new StringsMap();
		GSErrorMsgMap = new StringsMap();
        LuaTableMap = new StringsMap();
        ActionNames = new UEActionNames();
        LstBadNames = new List<string>();
        LstBadWords = new List<string>();
        MusicMan = new UEMusic();
        reconnectInfo = new ReconnectInfo();
        LocalInfo = new UELocalInfo();
        VersionCheck = new UECheckVersion();

        // Field initializers run before the constructor body, so both counters already exist here;
        // resetting starts them at zero.
        mCleaningUpCounter.period = MAX_COUNTER_TIME;
        mCleaningUpCounter.Reset();

        mCntTimeCheck.period = 1000;
        mCntTimeCheck.Reset();
	}

    /// <summary>
    /// Accumulates real tick time in Tick and is reset only when OnReceiveLowMemoryWarning performs
    /// a cleanup.
    /// </summary>
    UECounter mCleaningUpCounter = new UECounter();
    /// <summary>
    /// Fills every 1000 units of real tick time and drives the periodic time-check command.
    /// </summary>
    UECounter mCntTimeCheck = new UECounter();
    public class ReconnectInfo
    {
        public long roleId;
        public byte flag;
        public int platform_type;
        public LANRAREL.Common.Octets random;
        public int dst_cluster_id;
        public UEServerInfo changeServerInfo;
    }

	/// <summary>
	/// TickTime is the delta clamped to at most 200 that Tick hands to most subsystems;
	/// RealTickTime is the unclamped delta.
	/// </summary>
	public uint TickTime {get; set;}
    public uint RealTickTime { get; set; }
	public UEGame.LOADING_TYPE LoadType {get;set;}

	public UEGame.ONLINE_TYPE OnlineType {get;set;}
    public UEGame.ONLINE_TYPE PlayerOnlineType { get; set; }

	public UESession GameSession
	{
		get;
		private set;
	}
	public UEGameRun GameRun
	{
		get;
		private set;
	}

	public UEConfig Config
	{
		get;
		private set;
	}

	public DataMan DataMan
	{
		get;
		private set;
	}

	public UIDataMan UIDataMan
	{
		get;
		private set;
	}

	public SkillsMan SkillDataMan
	{
		get;
		private set;
	}

	public UETaskMan TaskMan
	{
		get;
		private set;
	}

	public StringsMap GlobalStrMap
	{
		get;
		private set;
	}

	public StringsMap NetErrorMsgMap
	{
		get;
		private set;
	}

	public StringsMap GSErrorMsgMap
	{
		get;
		private set;
	}

    public StringsMap LuaTableMap
    {
        get;
        private set;
    }

    public UEActionNames ActionNames
    {
        get;
        private set;
    }
    public List<string> LstBadNames
    {
        get;
        private set;
    }
    public List<string> LstBadWords
    {
        get;
        private set;
    }
    public UEMusic MusicMan
    {
        get;
        private set;
    }
    /// <summary>
    /// Unlike most properties here, this one has a public setter, so callers can replace the whole
    /// instance.
    /// </summary>
    public ReconnectInfo reconnectInfo
    {
        get;
        set;
    }

    public UELocalInfo LocalInfo
    {
        get;
        private set;
    }

    public UECheckVersion VersionCheck
    {
        get;
        private set;
    }

    public bool InLoadingUI
    {
        get;
        set;
    }

    /// <summary>
    /// TimeError is server time minus local time at the last sync; TimeZonebias is multiplied by 60
    /// before the local-time getters subtract it.
    /// </summary>
    public int TimeError { get; set; }
    public int TimeZonebias { get; set; }
    /// <summary>
    /// mSyncTimeStamp holds the local millisecond clock at the last SetServerTime and mSevTimeStamp
    /// the server time received then; GetCurServStampTime extrapolates from the two.
    /// </summary>
    int mSyncTimeStamp = 0;
    int mSevTimeStamp = 0;
    int mSevOpenStamp = 0;
    public bool SyncedServerTime { get; set; }
	/// <summary>
	/// Returns false at the first required load that fails and leaves the later steps undone. The
	/// bad-name and bad-word lists are optional and stay empty if their asset is missing.
	/// </summary>
	public bool Init()
	{
        OnlineType = ONLINE_TYPE.NORMAL_LOCAL;
        UELogMan.LogMsg("uegame init onlieType=" + OnlineType);
        PlayerOnlineType = ONLINE_TYPE.NORMAL_LOCAL;
        // t0 is restarted after each logged step, so each message reports only that step's cost.
        float t0 = Time.realtimeSinceStartup;
		// Replaces the DataMan created in the constructor.
		DataMan = new DataMan ();
		if (!DataMan.LoadData ("Data")) 
		{
			UELogMan.LogError ("Data load error!");
			return false;
		}
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("Init Data man cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }

		if (!UIDataMan.Init ("Config&UIData", "Config&Language&", "uidata_text")) 
		{
			UELogMan.LogError ("UI init error!");
			return false;
		}
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("Init UI data man cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }

		if (!GameRun.Init ()) 
		{
			UELogMan.LogError ("GameRun init error!");
			return false;
		}

		if (!SkillDataMan.LoadData ("Data&skills")) 
		{
			UELogMan.LogError ("SkillData init error!");
			return false;
		}
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("Init SkillDataMan cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }

		if (!TaskMan.LoadData ("Data")) 
		{
			UELogMan.LogError ("taskData init error!");
			return false;
		}
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("Init TaskMan cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }

		// String tables are read from the localized path, so the active language selects the file.
		string strPath = UELanguage.Get ().GetLocalizeFilePath ("Config&Language&global_text");
		if (!GlobalStrMap.LoadData (strPath)) 
		{
			UELogMan.LogError ("file load error! path=" + strPath);
			return false;
		}
		strPath = UELanguage.Get ().GetLocalizeFilePath ("Config&Language&lua_table_text");
		if (!LuaTableMap.LoadData (strPath)) 
		{
			UELogMan.LogError ("file load error! path=" + strPath);
			return false;
		}
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("Init GlobalStrMap cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }

		strPath = UELanguage.Get ().GetLocalizeFilePath ("Config&Language&net_error");
		if (!NetErrorMsgMap.LoadData (strPath)) 
		{
			UELogMan.LogError ("file load error! path=" + strPath);
			return false;
		}
		strPath = UELanguage.Get().GetLocalizeFilePath("Config&Language&gs_error");
		if (!GSErrorMsgMap.LoadData(strPath))
		{
			UELogMan.LogError("file load error! path=" + strPath);
			return false;
		}
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("Init net error cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }
        string tempStr = null;
        // Each non-empty line of the UTF-8 asset becomes one entry and blank lines are skipped, so
        // lines "a", "", "b" yield two names.
        LstBadNames.Clear();
        strPath = UELanguage.Get().GetLocalizeFilePath("Config&Language&bad_names");
        TextAsset oAsset = BelraVexRoot.ResMgr.GetAsset(strPath) as TextAsset;
        if (oAsset != null)
        {
            UETextFile oFile = new UETextFile(System.Text.Encoding.UTF8);
            if (oFile.OpenRead(oAsset.bytes))
            {
                tempStr = oFile.Reader.ReadLine();
                while (tempStr != null)
                {
                    if (!string.IsNullOrEmpty(tempStr))
                        LstBadNames.Add(tempStr);
                    tempStr = oFile.Reader.ReadLine();
                }
            }
            oFile.Close();
            oFile = null;
        }
        oAsset = null;
        // The asset is released by path whether or not it loaded.
        BelraVexRoot.ResMgr.ReleaseAsset(strPath, true);

        // Loaded line by line in the same way as the bad names, into LstBadWords.
        LstBadWords.Clear();
        strPath = UELanguage.Get().GetLocalizeFilePath("Config&Language&bad_words");
        oAsset = BelraVexRoot.ResMgr.GetAsset(strPath) as TextAsset;
        if (oAsset != null)
        {
            UETextFile oFile = new UETextFile(System.Text.Encoding.UTF8);
            if (oFile.OpenRead(oAsset.bytes))
            {
                tempStr = oFile.Reader.ReadLine();
                while (tempStr != null)
                {
                    if (!string.IsNullOrEmpty(tempStr))
                        LstBadWords.Add(tempStr);
                    tempStr = oFile.Reader.ReadLine();
                }
            }
            oFile.Close();
            oFile = null;
        }
        oAsset = null;
        BelraVexRoot.ResMgr.ReleaseAsset(strPath, true);
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("load badword data man cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }

        if (!UEXmlConfigMan.GetInstance().LoadAll())
        {
            return false;
        }
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("InitXmlConfig cost time cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }

        // The UI manager, action maps, skill expressions and unlock data are set up after the XML
        // configs load; their results are not checked, so none of them can make Init fail.
        UEGlobal.GetUIMan().Init();

        ActionNames.LoadActionIDMaps();

        SkillExpressionMan.InitData();
        UIUnlockMan.GetInstance().InitData();
        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("Init skillexpress cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }

		// Config.Init runs late in the sequence, after the data, UI and string tables are in
		// place.
		if (!Config.Init ()) 
		{
			return false;
		}

        if (UEPlatform.Platform.ShowLoadDebugLog)
        {
            UELogMan.LogMsg("Init configs cost time: " + (Time.realtimeSinceStartup - t0));
            t0 = Time.realtimeSinceStartup;
        }

        // Preloads the loading texture, then forces a GC and unloads unused assets to drop what
        // the loading steps left behind.
        DlgLoading.PreloadLoadTexture();

        GC.Collect();
        Resources.UnloadUnusedAssets();

		return true;
	}

	/// <summary>
	/// Saves game configs before the session is closed and GameRun is released. Released objects
	/// are set to null, so the null checks here and in the Do methods skip them afterwards.
	/// </summary>
	public void Release()
	{
        if (VersionCheck != null)
        {
            VersionCheck.Release();
            VersionCheck = null;
        }
		Config.SaveGameConfigs (true);

        if (GameSession != null)
        {
            GameSession.Close();
            GameSession = null;
        }

        if (GameRun != null)
        {
            GameRun.Release();
            GameRun = null;
        }


        UIManager.ReleaseInstance();
        UEHeadDlgManPool.GetInstance().Release();
        UEBubbleDecalMan.GetInstance().Release();
        // The update audio is destroyed only when the district config asks for it.
        if (UEDistrictConf.StopUpdateAudio())
            BelraVex.UEUpdateAudio.Get().Destroy();
	}



	/// <summary>
	/// Ends the login state, jumps to the instance and switches the UI stage to Game, in that
	/// order; does nothing once GameRun has been released.
	/// </summary>
	public void DoStartGame(int instid, Vector3 initpos)
	{
		if (GameRun == null)
			return;
        SDKMan.GetInstance().LineSequentialEvent("TUTORIAL_E", "INFLOW_SEQUENTIAL");
		GameRun.OnEndLoginState ();
		GameRun.JumpToInstance (instid);
		UEGlobal.GetUIMan ().ChangeStage (UIStage.UIStageType.Game);
	}

	public void DoStartLogin(int instid, bool statechanged)
	{
		if (GameRun == null)
			return;

		// statechanged decides whether the game state is ended before jumping to the instance.
		if (statechanged)
			GameRun.OnEndGameState (UEMainFrame.LOGOUT_TYPE.NONE);
		GameRun.JumpToInstance (instid);
	}

	public void DoLogoutGame(UEMainFrame.LOGOUT_TYPE type)
	{
		if (GameRun == null)
			return;
		
		// RECONNECT only ends the game state. BACKLOGIN also clears the role, returns to the LOGIN
		// state and calls ReLogin(false). Any other type sets login state 5 and calls
		// ReLogin(true).
		GameRun.OnEndGameState (type);
		if (type == UEMainFrame.LOGOUT_TYPE.RECONNECT) {
		}
        else if (type == UEMainFrame.LOGOUT_TYPE.BACKLOGIN)
        {
            UELogin.Get().ClearRoleInfo();
            UELogin.Get().SetLoginState(UELogin.LoginState.LOGIN);
            UEC2SDlv.ReLogin(false);
        }
		else
		{
			UELogin.Get().ClearRoleInfo ();
			UELogin.Get().SetLoginState (5);
			UEC2SDlv.ReLogin (true);
		}
            
	}

	/// <summary>
	/// A long stall is clamped, so a delta of 1500 is passed as 200 to frame-driven systems. Local
	/// info, login, message boxes, tips, the session and the counters still get the raw delta.
	/// </summary>
	public void Tick(uint deltime)
	{
        RealTickTime = deltime;
		TickTime = RealTickTime;
		if (TickTime > 200)
			TickTime = 200;
        if (LocalInfo != null)
        {
            LocalInfo.Update(deltime);
        }
		// Incoming protocols are not processed once the logout type is EXIT.
		if (UEMainFrame.Get ().LogoutType != UEMainFrame.LOGOUT_TYPE.EXIT)            
			GameSession.ProcessProtocols ();

		if (UEMainFrame.Get ().ClientState == UEMainFrame.CLIENT_STATE.GAMELOGIN) 
			UELogin.Get ().Tick (deltime);

        UEHeadDlgManPool.GetInstance().Tick(TickTime);
		UEMsgBoxMan.Instance.Tick (deltime);
        UETipMan.Instance.Tick(deltime);

		GameRun.Tick (TickTime);
		Config.Tick (TickTime);

		GameSession.Tick (RealTickTime);
		MusicMan.Tick(TickTime);
        UETitleMan.Get().Tick(TickTime);
        UEUploadLog.Get().Tick(TickTime);
        YunvaMan._instance.Tick(TickTime);
        VersionCheck.Tick();
        // The cleanup counter only accumulates here; OnReceiveLowMemoryWarning checks it and
        // resets it.
        if (mCleaningUpCounter != null)
            mCleaningUpCounter.IncCounter(RealTickTime);

        // While the FUNC_TIME_CHECK bit is set in the function mask, each fill of the counter
        // sends a time-check command, but only if the current world has a non-zero instance ID.
        if(UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_TIME_CHECK))
        {
            if (mCntTimeCheck != null)
            {
                if (mCntTimeCheck.IncCounter(RealTickTime))
                {
                    mCntTimeCheck.Reset();
                    if (UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().InstanceID != 0)
                    {
                        UEC2SCmd.CmdTimeCheck();
                    }
                }
            }
        }
	}

	/// <summary>
	/// Always returns true and always resets LoadType to NORMAL, so a second call without a new
	/// load matches no case.
	/// </summary>
	public bool OnLoadingFinished()
	{
		UEWorld world = UEGlobal.GetCurWorld();
		switch (LoadType) 
		{
		// FIRST_LOGIN ends the update step and sets the login camera without the second argument
		// that the other login branches pass.
		case LOADING_TYPE.FIRST_LOGIN:
			{
				DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
				if (dlgLoading != null && dlgLoading.IsShow())
					dlgLoading.DelayClose(1);

				Update.UEUpdate.Get().EndUpdate();
				
				GameRun.CamCtrlMan.SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.LOGIN);
				UELogin.Get().SetLoginState(1);//选择角色状态
			}
			break;
		// BACK_SEL_ROLE and BACK_TO_LOGIN both close a visible loading dialog and reset the login
		// camera; they differ only in the ReLogin argument, true here and false below.
		case LOADING_TYPE.BACK_SEL_ROLE:
			{
				DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
				if (dlgLoading != null)
				{
					if( dlgLoading.IsShow())
						dlgLoading.DelayClose(1);
				}

				GameRun.CamCtrlMan.SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.LOGIN, true);

				UEC2SDlv.ReLogin(true);
			}
			break;
		case LOADING_TYPE.BACK_TO_LOGIN:
			{
				DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();

				if(dlgLoading != null)
				{
					if(dlgLoading.IsShow())
						dlgLoading.DelayClose(1);
				}

				GameRun.CamCtrlMan.SetCurCamCtrl (UECameraCtrl.CTRL_TYPE.LOGIN, true);
                UEC2SDlv.ReLogin(false);
			}
			break;
		// DATAMIGRATE returns to the LOGIN state. It then runs the third-party account binding,
		// hiding the after-login node around the call, or shows a message box when binding is not
		// allowed.
		case LOADING_TYPE.DATAMIGRATE:
			{
				DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();

				if(dlgLoading != null)
				{
					if(dlgLoading.IsShow())
						dlgLoading.DelayClose(1);
				}


				GameRun.CamCtrlMan.SetCurCamCtrl (UECameraCtrl.CTRL_TYPE.LOGIN, true);
				UELogin.Get().SetLoginState(UELogin.LoginState.LOGIN);
                if (UEDistrictConf.CanBindThirdPartyAccount())
                {
                    DlgLogin dlgLogin = UEGlobal.GetUIMan().GetDialog<DlgLogin>();
                    if (dlgLogin != null)
                        dlgLogin.ShowAfterLoginNode(false);
                    SDKMan.GetInstance().BindLineAccount();
                    if (dlgLogin != null)
                        dlgLogin.ShowAfterLoginNode(true);
                }
                else
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("CANNOT_BIND_LINE_CHECKFAIL"), string.Empty);
                }
			}
			break;
		// START_GAME finishes GameRun loading, switches to the game camera and runs CheckUpdate
		// only when VersionCheck.ReturnToFrontDesk is set. The StartGame call follows even if
		// GameRun is null.
		case LOADING_TYPE.START_GAME:
			{
				if (GameRun != null) 
				{
					GameRun.OnLoadingFinished();

					GameRun.CamCtrlMan.SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.GAME);
                    
                    var game = UEGlobal.GetGame();
                    if (VersionCheck.ReturnToFrontDesk)
                    {
                        CheckUpdate();
                    }
                    else
                    {
                        UELogMan.LogMsg("uegame  START_GAME: VersionCheck.ReturnToFrontDesk: " + VersionCheck.ReturnToFrontDesk, BelraVex.LoggerFile.LF_DEFAULT);
                    }
                }
                if (UEDistrictConf.StopUpdateAudio())
				    BelraVex.UEUpdateAudio.Get().Destroy();
				UEC2SDlv.StartGame();
				UELogMan.LogMsg("Start game 2 ...", BelraVex.LoggerFile.LF_DEFAULT);
			}
			break;
		// CHANGE_LINE repeats the START_GAME flow without the update check or audio teardown;
		// HOST_GOTO only finishes loading and sets the game camera.
		case LOADING_TYPE.CHANGE_LINE:
			{
				if (GameRun != null) 
				{
					GameRun.OnLoadingFinished();
					GameRun.CamCtrlMan.SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.GAME);
				}

                UEC2SDlv.StartGame();
                UELogMan.LogMsg("Start game 2 ...", BelraVex.LoggerFile.LF_DEFAULT);
            }
			break;
		case LOADING_TYPE.HOST_GOTO:
			{
				if (GameRun != null) 
				{
					GameRun.OnLoadingFinished();
					GameRun.CamCtrlMan.SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.GAME);
				}
			}
			break;
		default:
			break;
		}
		LoadType = LOADING_TYPE.NORMAL;

        
		return true;	
	}

	public void SetServerTime(int sevTime, int zoneBias,int shutdownTime, int severOpenTimeStamp)
	{
		// Records the local millisecond clock together with the server time, so later getters can
		// derive server time from local elapsed time.
		mSyncTimeStamp = (int)UETimeUtil.GetMilliSecond ();
		mSevTimeStamp = sevTime;
        // With a server time of 1000 and a local time of 990, TimeError becomes 10, which
        // GetServGMTTime adds back to the local time.
        TimeError = sevTime - UETimeUtil.GetTime();
		TimeZonebias = zoneBias;
		mSevOpenStamp = severOpenTimeStamp;
        SyncedServerTime = true;
	}

	public int GetServGMTTime()
	{
		return UETimeUtil.GetTime () + TimeError;
	}

    public int GetServOpenStampTime()
    {
        return mSevOpenStamp;
    }

	/// <summary>
	/// Subtracts TimeZonebias*60 from the server GMT time, so a bias of -480 adds 28800 before
	/// MakeTime.
	/// </summary>
	public System.DateTime GetServLocalTime()
	{
		int sevtime = GetServGMTTime ();
		sevtime -= TimeZonebias*60; 
        return UETimeUtil.MakeTime(sevtime);
	}

    public System.DateTime GetServDateTime(int time)
    {
        time -= TimeZonebias * 60;
        return UETimeUtil.MakeTime(time);
    }

	/// <summary>
	/// Returns 0 before any sync. Otherwise it adds the whole seconds elapsed since the sync, so
	/// 2500 ms later adds 2 to the stored server time.
	/// </summary>
	public int GetCurServStampTime()
	{
		if (!SyncedServerTime)
			return 0;
		int curlocstap = (int)UETimeUtil.GetMilliSecond ();
		int deltapstap = (curlocstap - mSyncTimeStamp)/1000;
		return mSevTimeStamp + deltapstap;
	}

    /// <summary>
    /// Starts the version check with OnCheckUpdate as its callback.
    /// </summary>
    public void CheckUpdate(System.Action<bool> action = null)
    {
        UELogMan.LogMsg("beign CheckUpdate:!", BelraVex.LoggerFile.LF_DEFAULT);

        VersionCheck.Start(OnCheckUpdate);
    }

    /// <summary>
    /// Shows nothing when no update is needed. A mandatory update gets an OK-only box and an
    /// optional one a yes/no box; both route to CallbackUpdate.
    /// </summary>
    void OnCheckUpdate(bool needupdate, bool mandatoryupdate)
    {
        if (!needupdate)
            return;
        if (mandatoryupdate)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("CHECK_FORCE_UPDATE_TEXT"), UEGlobal.GetString("CHECK_UPDATE_TITLE"), CallbackUpdate);
        }
        else
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("CHECK_UPDATE_TEXT"), UEGlobal.GetString("CHECK_UPDATE_TITLE"), CallbackUpdate);
        }
    }
    /// <summary>
    /// Only the OK button forces a client logout; any other button leaves the session running.
    /// </summary>
    void CallbackUpdate(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEGlobal.LogOut(UENetDef.LOGOUT_TYPE.LOGOUT_CLIENT_FORCE);
        }
    }

    /// <summary>
    /// Keeps the memory warning dialog to one opening per UEGame instance.
    /// </summary>
    bool haveShownLowMemoryNotice = false;
    public void OnReceiveLowMemoryWarning()
    {
        BelraVex.UELogMan.LogWarning("OnReceiveLowMemoryWarning ~~~~~~", BelraVex.LoggerFile.LF_DEFAULT);
        // A cleanup runs only when the counter has filled since the last one, which limits
        // cleanups to one per MAX_COUNTER_TIME of accumulated real tick time.
        if (mCleaningUpCounter != null && mCleaningUpCounter.IsFull())
        {
            mCleaningUpCounter.Reset();

            BelraVex.BelraVexRoot.Root.CleaningUpMemory();
        }
        if (!haveShownLowMemoryNotice)
        {
            haveShownLowMemoryNotice = true;
            UEGlobal.GetUIMan().OpenDialog<DlgMemoryWarning>();
        }
    }
}
