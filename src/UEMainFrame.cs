/*
 * A singleton that moves the client through its states (logo, update, init, login, game and
 * reconnect) on the frame callbacks that UERoot forwards to it. Callers only request a state
 * through SetClientState. At the start of the next Update, UpdateClientState runs that state's
 * entry work once and copies it into ClientState. While a state holds, Update ticks the updater or
 * the game with the milliseconds since the previous frame. The class also handles pause and resume
 * (frame rate, notifications, ping, reconnect), resolution and screen scale, idle dimming when a
 * channel SDK is used, and shutdown.
 */
using UnityEngine;
using BelraVex;
using Update;

public class UEMainFrame {
    public UEGame Game {
        get;
        set;
    }
    
    public EasyTouch EsyTouch {
        get;
        set;
    }

    /// <summary>
    /// The requested state. It differs from ClientState only until UpdateClientState applies it. It
    /// starts at LOGO, the enum's first value.
    /// </summary>
    private CLIENT_STATE mNewClientState;
	
	/// <summary>
	/// Set by CreateInstance and cleared in OnDestroy. While it is null, Get logs an error and
	/// returns null.
	/// </summary>
	private static UEMainFrame mFramework;
    /// <summary>
    /// Real time of the previous Update in milliseconds. It stays zero until the first Update,
    /// which therefore reports a delta of 0.
    /// </summary>
    private long mRunMilliSecond;
    /// <summary>
    /// When true, Awake skips SetUpResolution, and the LOGO state shows the notice dialog instead
    /// of requesting UPDATE.
    /// </summary>
    private bool mShowedHealthyGameNotice;
    /// <summary>
    /// The notice dialog, created at most once in the LOGO branch of Update.
    /// </summary>
    private DlgHealthyGameNotice healthynotice;
	
    public bool isLockFrame = true;

    public CLIENT_STATE ClientState {
        get;
        private set;
    }

	public bool mVideoFinished = true;
    /// <summary>
    /// Scene names indexed by CLIENT_STATE and filled in Awake. RECONNECT gets no entry, so its
    /// slot stays null.
    /// </summary>
    private string[] mLstSceneName = new string[(int)CLIENT_STATE.COUNT];

	/// <summary>
	/// Screen height divided by 768, set by CalcScreenScale. It is 1 until that runs, and also when
	/// the height is not positive.
	/// </summary>
	private float mScreenScale = 1.0f;
	public float ScreenScale { get { return mScreenScale; } }

    /// <summary>
    /// The ratio SetUpResolution applied to the native height. It stays 1 when no downscale
    /// happened.
    /// </summary>
    public float ResolutionScale
    {
        get;
        set;
    }
	
	/// <summary>
	/// COUNT is not a real state; it only sizes mLstSceneName.
	/// </summary>
	public enum CLIENT_STATE {
        LOGO,
        UPDATE,
        GAMEINIT,
		GAMELOGIN,
        GAMEGAME,
        RECONNECT,
        COUNT
    }
	
	/// <summary>
	/// LogoutGame stores this type, and UpdateClientState reads it when login is entered and resets
	/// it to NONE once it has been used.
	/// </summary>
	public enum LOGOUT_TYPE
    {
        NONE,
        EXIT,          //退出游戏
        BACKLOGIN,     //退回登陆界面
        RESELROLE,     //重新选择角色
        RECONNECT,     //重连
        DATAMIGRATE,   //数据迁移
    }

	public LOGOUT_TYPE LogoutType 
    { 
       get;
       set;
    }
	
    /// <summary>
    /// Holds the instance id and position from StartGame until the GAMEGAME entry block passes them
    /// to the game.
    /// </summary>
    private GameStart mStartInfo = new GameStart();
	/// <summary>
	/// Begun when the app pauses during GAMEGAME, and released by ReturnToFrontDesk on resume.
	/// </summary>
	private UEPauseInfo mPauseInfo = new UEPauseInfo();
	
	//屏幕是否处于正常亮度
	private bool isScreenBright = true;
	/// <summary>
	/// Real time of the last touch, which is the base for idle dimming in Update.
	/// </summary>
	private float lastTouchTime = 0;
    /// <summary>
    /// Seconds without any touch before the screen is dimmed.
    /// </summary>
    private float lastTouchCheckTime = 180.0f;
    
    public UEMainFrame()
	{
        ResolutionScale = 1.0f;
    }

    public static int OldIosScreenHeight = 0;
    /// <summary>
    /// Lowers the full-screen resolution to 1080 or 720 while keeping the aspect ratio, and records
    /// the ratio in ResolutionScale. Example: a native 2560x1440 becomes 1920x1080 with a scale of
    /// 0.75. A native height of 720 or less changes nothing. It calls Get, so CreateInstance must
    /// have run first.
    /// </summary>
    public static void SetUpResolution()
    {
        int[] resolutions = { 1080, 720 };
        int screenHeight = Screen.currentResolution.height;

        int newScreenHeight = 0;
        // The first entry below the native height wins: a height of 1440 maps to 1080, and 900
        // maps to 720.
        for (int ii = 0; ii < resolutions.Length; ii++)
        {
            if (screenHeight > resolutions[ii])
            {
                newScreenHeight = resolutions[ii];
                break;
            }
        }
        if (newScreenHeight == 0)
        {
            return;
        }
        float scale = (float)newScreenHeight / screenHeight;
        // The width is scaled in float by the same ratio and then rounded, so the aspect ratio is
        // kept.
        int newScreenWidth = Mathf.RoundToInt((float)Screen.currentResolution.width * newScreenHeight / screenHeight);
        UnityEngine.Screen.SetResolution(newScreenWidth, newScreenHeight, true);
        UEMainFrame.Get().ResolutionScale = scale;

        return;
    }
    
    /// <summary>
    /// Returns null, after logging, before CreateInstance and after OnDestroy; UERoot checks for
    /// this.
    /// </summary>
    public static UEMainFrame Get()
    {
        if (mFramework == null) {
         UELogMan.LogError("mainframe is null!", LoggerFile.LF_DEFAULT);
        }
        return mFramework;
    }

	/// <summary>
	/// Creates the instance only if none exists, so a second call keeps the first instance.
	/// </summary>
	public static void CreateInstance()
	{
		if (mFramework == null) {
			mFramework = new UEMainFrame();
		}
	}
	
	/// <summary>
	/// Saves where to start; the game is actually started by the GAMEGAME entry block on the next
	/// Update.
	/// </summary>
	public void StartGame(int instid, Vector3 initpos)
    {
        mStartInfo.InstID = instid;
        mStartInfo.InitPos = initpos;
        SetClientState(CLIENT_STATE.GAMEGAME);
    }
	
	public void StartInit()
	{
		SetClientState(CLIENT_STATE.GAMEINIT);
	}
	
	/// <summary>
	/// Calls UELogin.OnEndLoginState before requesting GAMELOGIN.
	/// </summary>
	public void StartLogin()
	{
        UELogin.Get().OnEndLoginState();
		SetClientState(CLIENT_STATE.GAMELOGIN);
	}

    /// <summary>
    /// Stores the type for UpdateClientState and requests the matching state. EXIT resets the SDK
    /// and goes back to UPDATE. BACKLOGIN and RESELROLE go through StartLogin. RECONNECT requests
    /// RECONNECT. DATAMIGRATE requests GAMELOGIN directly, without StartLogin. NONE only stores the
    /// type. Three of the branches write Game.LoadType, so Game must be non-null for them.
    /// </summary>
    public void LogoutGame(LOGOUT_TYPE type)
    {
        LogoutType = type;
        if (type == LOGOUT_TYPE.EXIT)
        {
            SDKMan.GetInstance().Reset();
            SetClientState(CLIENT_STATE.UPDATE);
        }
        else if (type == LOGOUT_TYPE.BACKLOGIN)
        {
            StartLogin();
            Game.LoadType = UEGame.LOADING_TYPE.BACK_TO_LOGIN;
        }
        else if (type == LOGOUT_TYPE.RESELROLE)
        {
            StartLogin();
            Game.LoadType = UEGame.LOADING_TYPE.BACK_SEL_ROLE;
        }
        else if (type == LOGOUT_TYPE.RECONNECT)
        {
            SetClientState(CLIENT_STATE.RECONNECT);
        }
        else if (type == LOGOUT_TYPE.DATAMIGRATE)
        {
            SetClientState(CLIENT_STATE.GAMELOGIN);
            Game.LoadType = UEGame.LOADING_TYPE.DATAMIGRATE;
        }
    }

  
    /// <summary>
    /// Called once the resource manager has initialised in GAMEINIT. It passes the memory-based
    /// level to both the engine root and the effect cache.
    /// </summary>
    private void SetResourceLoadingLevel()
    {
        RESOURCE_LOADING_LEVEL level = GetResourceLoadLevel();

        BelraVexRoot.SetResourceLoadingLevel(level);

        SetEffectManCacheLevel(level);
    }

    /// <summary>
    /// Only levels at SLOW or later in enum order lower the effect cache limit to 80; faster levels
    /// leave the limit unchanged.
    /// </summary>
    private void SetEffectManCacheLevel(RESOURCE_LOADING_LEVEL level)
    {
        if (level >= RESOURCE_LOADING_LEVEL.SLOW)
        {
            BelraVexRoot.EffectMan.MaxCachCount = 80;
        }
    }

    /// <summary>
    /// Returns FASTEST with at least 1500 MB of system memory and SLOW otherwise; for example, a
    /// device with 1024 MB gets SLOW.
    /// </summary>
    public static RESOURCE_LOADING_LEVEL GetResourceLoadLevel()
    {
        RESOURCE_LOADING_LEVEL level = RESOURCE_LOADING_LEVEL.FASTEST;

        if (SystemInfo.systemMemorySize >= 1500)
        {
            level = RESOURCE_LOADING_LEVEL.FASTEST;
        }
        else
        {
            level = RESOURCE_LOADING_LEVEL.SLOW;
        }
        return level;
    }

	/// <summary>
	/// Measures the screen against a 768-pixel height: 1080 gives 1.40625 and 720 gives 0.9375.
	/// </summary>
	public void CalcScreenScale()
	{
		int height = Screen.height;
		if (height <= 0){
			mScreenScale = 1.00f;
			return;
		}
		
		mScreenScale = height / 768f;
	}

	/// <summary>
	/// Only records the request. The comparison is against the pending state, so repeating it is
	/// ignored, and a later request made before the next Update replaces an earlier one.
	/// </summary>
	public void SetClientState(CLIENT_STATE state)
	{
		if(mNewClientState == state){
			return;
		}
		mNewClientState = state;
		
	}
	
	//! init
    public void Awake()
    {
        // Runs from UERoot.Awake right after CreateInstance, before Start and before the first
        // Update.
        if (!mShowedHealthyGameNotice)
        {
            SetUpResolution();
        }
        SDKMan.CreateInstance();
		mLstSceneName[(int)CLIENT_STATE.LOGO] = "Main";
        mLstSceneName[(int)CLIENT_STATE.UPDATE] = "Update";
        mLstSceneName[(int)CLIENT_STATE.GAMEINIT] = "Init";
        mLstSceneName[(int)CLIENT_STATE.GAMELOGIN] = "Login";
        mLstSceneName[(int)CLIENT_STATE.GAMEGAME] = "Game";
        // Both values start at LOGO, so the first UpdateClientState finds nothing pending and
        // Update runs the LOGO branch.
        mNewClientState = CLIENT_STATE.LOGO;
        ClientState = mNewClientState;
        UEPlatform.Platform.LoadDebugInfo();
        // Loads from both resources and bundles unless the platform reports a valid load type of
        // its own.
        RES_LOAD_TYPE led = RES_LOAD_TYPE.RESLOAD_FROM_RESOURCES_AND_BUNDLE;
        if (RES_LOAD_TYPE.RESLOAD_INVALID != UEPlatform.Platform.CurResLoadType)
        {
            led = UEPlatform.Platform.CurResLoadType;
        }

		BelraVexRoot.InitRoot(led, false);

        // UI初始化
        InitUIMananger();

        CreateEasyTouchOjbects();

        CalcScreenScale();

        YunvaMan._instance.Init();

        // Starts at 30 fps. OnApplicationPause later switches between 30 and 5.
        SetTargetFrameRate(false);

        Application.backgroundLoadingPriority = ThreadPriority.Low;

        // Keeps the device from sleeping. Only with a channel SDK does Update dim the screen after
        // idle time.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;


        // Clears notifications left from an earlier pause; OnApplicationPause registers them again
        // each time the app pauses.
        UELocalNotify.Get().ClearAllNotifies();
	}

	public void Start()
    {
		SDKMan.GetInstance().SDKPlayVideo();
    }
	
	/// <summary>
	/// Shuts down in order: stops a running update, releases the game, clears the singleton,
	/// destroys the engine root, restores brightness, then quits through the voice SDK and the
	/// Android activity.
	/// </summary>
	public void OnDestroy()
    {
		if(UEUpdate.Get().UpdateStarted){
			UEUpdate.Get().EndUpdate();
		}
		
		if (Game != null) {
			Game.Release();
			Game = null;
		}
		
		// From here on Get logs and returns null, so any later UERoot callbacks skip the frame.
		mFramework = null;
		
		UELogMan.LogMsg("destroy main frame!", LoggerFile.LF_DEFAULT);
		
		if(BelraVexRoot.Root != null){
			BelraVexRoot.Root.OnDestory();
		}
        ResetScreenBrightness();

        AndroidQuit();
	}
    /// <summary>
    /// Each voice-chat singleton that exists runs its quit handler. Then the static QuitUnity
    /// method is called through the current activity object taken from UnityPlayer.
    /// </summary>
    private void AndroidQuit()
    {
        if (YunvaIM.MonoSingleton<YunvaIM.YunVaImInterface>.instance != null)
        {
            YunvaIM.MonoSingleton<YunvaIM.YunVaImInterface>.instance.OnApplicationQuit();
        }
        if (YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance != null)
        {
            YunvaIM.MonoSingleton<YunvaIM.YunVaImSDK>.instance.OnApplicationQuit();
        }
        if (YunvaIM.MonoSingleton<EncodingHelper>.instance != null)
        {
            YunvaIM.MonoSingleton<EncodingHelper>.instance.OnApplicationQuit();
        }
        // Uses the Android Java bridge to reach the current activity.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.CallStatic("QuitUnity");

    }
	
	/// <summary>
	/// On pause it stops ping, registers local notifications and, in GAMEGAME only, begins the
	/// pause record. On resume it restarts ping, clears the notifications and checks the session
	/// through ReturnToFrontDesk. Voice recording stops in both cases.
	/// </summary>
	public void OnApplicationPause(bool paused)
    {
		UELogMan.LogMsg("OnApplicationPause: " + paused, LoggerFile.LF_DEFAULT);

        // Runs only on pause, only when the client config enables CloseSkinDlgOnPause, and only
        // when a DlgSkin dialog exists.
        if (paused == true && UEGlobal.GetClientSpecialConf() != null && UEGlobal.GetClientSpecialConf().CloseSkinDlgOnPause && UEGlobal.GetUIMan().GetDialog<DlgSkin>() != null)
        {
             UEGlobal.GetUIMan().CloseDialog<DlgSkinMain>();
        }
        if (UEGlobal.IsUseChannelSDK())
        {
            // Resets to 30 fps and full brightness on both pause and resume. The
            // SetTargetFrameRate call at the end then sets the final rate, which is 5 when paused.
            ResetScreenBrightness();
        }
        
        UEGlobal.StopRecordVoice();

        this.AppPaused = paused;
        if (AppPaused)
        {
            if (this.Game != null && this.Game.LocalInfo != null)
            {
                this.Game.LocalInfo.SetCalocPingState(false);
            }

            UELocalNotify.Get().RegistLocalNotifies();

            // The pause record begins only in GAMEGAME, which matches the GAMEGAME check in
            // ReturnToFrontDesk when it is released.
            if (this.ClientState == CLIENT_STATE.GAMEGAME)
            {
                mPauseInfo.BeginPause();
            }
        }
        else
        {
            if (this.Game != null && this.Game.LocalInfo != null)
            {
                this.Game.LocalInfo.SetCalocPingState(true);
            }

            UELocalNotify.Get().ClearAllNotifies();
            ReturnToFrontDesk();
        }

        // 5 fps while paused, 30 otherwise.
        this.SetTargetFrameRate(this.AppPaused);
    }

    public bool AppFocused
    {
        get;
        private set;
    }

    public bool AppPaused
    {
        get;
        private set;
    }

    public void OnApplicationFocus(bool focus)
    {
        this.AppFocused = focus;
    }
	
	/// <summary>
	/// Runs first in every Update. With nothing pending it does the ongoing work of the current
	/// state and returns. Otherwise it runs the entry block of the requested state and then sets
	/// ClientState to it, so each request's entry block runs once.
	/// </summary>
	void UpdateClientState()
	{
        if (ClientState == mNewClientState)
        {
            //! 角色切换逻辑
            if (ClientState == CLIENT_STATE.GAMELOGIN)
            {
                // Reached when BACKLOGIN is requested while already in GAMELOGIN. SetClientState
                // ignores the repeated request, so login restarts here, with false as the second
                // DoStartLogin argument where the entry path passes true. Resetting the type to
                // NONE makes this run once.
                if (LogoutType == LOGOUT_TYPE.BACKLOGIN && Game != null)
                {
                    LogoutType = LOGOUT_TYPE.NONE;
                    Game.DoStartLogin(0, false);
                    UELogin.Get().SetLoginState(UELogin.LoginState.LOGIN);
                }
            }
            else if (ClientState == CLIENT_STATE.GAMEINIT)
            {
                // Checked every frame until game data is ready. StartLogin then requests
                // GAMELOGIN, which the next call applies, and this branch stops.
                if (BelraVexRoot.ResMgr.IsGameDataInit())
                {
                    if (UEPlatform.Platform.ShowLoadDebugLog)
                    {
                        UELogMan.LogMsg("end Init Resource man: " + Time.realtimeSinceStartup, LoggerFile.LF_DEFAULT);
                    }
                    StartLogin();
                }
            }
            return;
        }

		// Drops any game, resets the engine and the logout type, switches the UI to the update
		// stage, and starts the updater unless it is already running.
		if (mNewClientState == CLIENT_STATE.UPDATE) {
			if (Game != null)
            {
				Game.Release();
				Game = null;
				UELogMan.LogError("Game is null!", LoggerFile.LF_DEFAULT);
			}
			// reset engine
			BelraVexRoot.Reset();
            LogoutType = LOGOUT_TYPE.NONE;
            UEGlobal.GetUIMan().ChangeStage(UIStage.UIStageType.Update);
            // The updater is only started when it is not already running; a failed start is only
            // logged.
            if(!UEUpdate.Get().UpdateStarted && !UEUpdate.Get().StartUpdate()){
				UELogMan.LogError("Update Start Error!", LoggerFile.LF_DEFAULT);
			}
		
		}
		else if (mNewClientState == CLIENT_STATE.GAMEINIT)
        {
            if (UEPlatform.Platform.ShowLoadDebugLog)
            {
                UELogMan.LogMsg("begin Init Resource man time: " + Time.realtimeSinceStartup, LoggerFile.LF_DEFAULT);
			}

            // On failure, OnInitDLCError requests UPDATE through LogoutGame(EXIT) and also sets
            // ClientState directly. The next call therefore finds nothing pending, the UPDATE
            // entry block is not run, and Update only ticks the updater while it shows the error.
            if (!BelraVexRoot.ResMgr.InitResourceMan()) {
                OnInitDLCError();
                return;
            } else {
                SetResourceLoadingLevel();
            }
		}
		else if (mNewClientState == CLIENT_STATE.GAMELOGIN)
        {
			// The game is created on the first login only; later logins reuse it.
			if (Game == null) {
				Game = new UEGame();
				// A failed Init follows the same path as OnInitDLCError: ClientState becomes
				// UPDATE at once, so the UPDATE entry block is skipped.
				if(!Game.Init())
                {
					UELogMan.LogError("GameInitError", LoggerFile.LF_DEFAULT);
                    LogoutGame(LOGOUT_TYPE.EXIT);
                    ClientState = mNewClientState;
                    UEUpdate.Get().ShowInitGameErr();

					return;
				}
			}
			
			if (Game != null) {	
                // NONE means a first login. Otherwise the logout type chooses the load type, the
                // game logs out, and the type is reset to NONE so the in-state BACKLOGIN branch
                // does not repeat the logout.
                if (LogoutType == LOGOUT_TYPE.NONE)
                {
					Game.LoadType = UEGame.LOADING_TYPE.FIRST_LOGIN;
				}
                else
                {
                    if (LogoutType == LOGOUT_TYPE.RESELROLE)
                    {
                        Game.LoadType = UEGame.LOADING_TYPE.BACK_SEL_ROLE;
                    }
                    else if (LogoutType == LOGOUT_TYPE.BACKLOGIN) {
						Game.LoadType = UEGame.LOADING_TYPE.BACK_TO_LOGIN;
					}
                    else if (LogoutType == LOGOUT_TYPE.DATAMIGRATE)
                    {
                        Game.LoadType = UEGame.LOADING_TYPE.DATAMIGRATE;
                    }

                 	Game.DoLogoutGame(LogoutType);
					LogoutType = LOGOUT_TYPE.NONE;
				}
                UELogin.Get().Init();
				Game.DoStartLogin(0, true);		
			}
		}
		else if (mNewClientState == CLIENT_STATE.GAMEGAME)
        {
			// Starts with the id and position saved by StartGame. Without a game nothing starts,
			// but the state is still applied below.
			if (Game != null) {
                UEGlobal.GetUIMan().CloseDialog<DlgSelectRole>();
				Game.LoadType = UEGame.LOADING_TYPE.START_GAME;			
				Game.DoStartGame(mStartInfo.InstID, mStartInfo.InitPos);
			}
		}
		else if (mNewClientState == CLIENT_STATE.RECONNECT)
        {
			// Logs out with the stored type. LogoutType is not reset here.
			if (Game != null) {
				Game.DoLogoutGame(LogoutType);
			}
		}
		else
        {
			// Requests for LOGO or COUNT end up here; the state is still applied below.
			UELogMan.LogError("error condition!", LoggerFile.LF_DEFAULT);
		}

		// Set even when the entry block did nothing, so a request is applied only once.
		ClientState = mNewClientState;		
	}
	
	//! update per frame
	public void Update()
    {
		// Applying the pending state first means the ticks below already see the new ClientState
		// in this same frame.
		UpdateClientState();
		
        // Rounds to whole milliseconds: 1.0004 s gives 1000 and 1.0336 s gives 1034, a delta of
        // 34. The first frame gives 0 because no earlier time is stored yet.
        long time = (long)(Time.realtimeSinceStartup * 1000 + 0.5f);
        uint diffTime = mRunMilliSecond > 0 ? (uint)(time - mRunMilliSecond) : 0;
		mRunMilliSecond = time;
		if(BelraVexRoot.Root != null){
			BelraVexRoot.Root.Update();
		}
		
		// Without the notice flag, the SDK is initialised and UPDATE is requested, so LOGO lasts
		// one frame. With the flag, the dialog is created once and this method requests no other
		// state.
		if (CLIENT_STATE.LOGO == ClientState)
        {
            if (mShowedHealthyGameNotice)
            {
                if (this.healthynotice == null)
                {
                    this.healthynotice = DlgPanel.CreateFromResource<DlgHealthyGameNotice>("Update/DlgHealthyGameNotice");
                    this.healthynotice.Show();
                    SDKMan.GetInstance().InitSDK();
                    SDKMan.GetInstance().DataBreakPoint("Game_Start_Game", string.Empty);
                    SDKMan.GetInstance().LineSequentialEvent("SPLASH", "INFLOW_SEQUENTIAL");
                }
                mVideoFinished = false;
            }
            else
            {
                SDKMan.GetInstance().InitSDK();
                SDKMan.GetInstance().DataBreakPoint("Game_Start_Game", string.Empty);
                SetClientState(CLIENT_STATE.UPDATE);
            }
		}
        else if (ClientState == CLIENT_STATE.UPDATE)
        {
            UEUpdate.Get().Tick(diffTime);
        }
        else
        {
			if (CLIENT_STATE.GAMEINIT == ClientState)
            {
				UEUpdate.Get().Tick(diffTime);
			}

			if(Game != null)
            {
                Game.Tick(diffTime);
			}
		}

        UEGlobal.GetUIMan().Tick();
        // Back key: a channel SDK with its own exit takes it first. Otherwise a visible
        // DlgHintCover swallows it, and if there is none, DlgQuitGame opens.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            UELogMan.LogError("input escape in mainframe!", LoggerFile.LF_DEFAULT);
            if (UEGlobal.IsUseChannelSDK())
            {
                if (SDKMan.GetInstance().HasSDKExit())
                {
                    SDKMan.GetInstance().ExitGame();
                    return;
                }
            }

            DlgHintCover cover = UEGlobal.GetUIMan().GetDialog<DlgHintCover>();
            if (cover != null && cover.IsShow())
            {
                return;
            }
            UEGlobal.GetUIMan().OpenDialog<DlgQuitGame>(false);
        }

        // Idle dimming, only with a channel SDK. Any touch restores brightness and 30 fps and
        // restarts the timer. After more than 180 s without a touch, and only once the SDK login
        // has succeeded, the screen is dimmed and the rate drops to 15. Example: a last touch at
        // 100 s dims the screen on the first frame after 280 s. isScreenBright keeps each switch
        // to a single call.
        if (UEGlobal.IsUseChannelSDK())
        {
            if (Input.touches != null && Input.touches.Length > 0)
            {
                if (isScreenBright == false)
                {
                    isScreenBright = true;
                    UEPlatform.UEPlatformUtil.Get().RecoverBrightness();
                    Application.targetFrameRate = 30;
                }
                lastTouchTime = Time.realtimeSinceStartup;
            }
            if (Time.realtimeSinceStartup - lastTouchTime > lastTouchCheckTime && SDKMan.GetInstance().isLoginSuccess && isScreenBright == true)
            {
                UEPlatform.UEPlatformUtil.Get().SetLowBrightness();
                Application.targetFrameRate = 15;
                isScreenBright = false;
            }
        }
    }

    /// <summary>
    /// Forces the bright state and 30 fps, and restarts the idle timer from now.
    /// </summary>
    public void ResetScreenBrightness()
    {
        isScreenBright = true;
        UEPlatform.UEPlatformUtil.Get().RecoverBrightness();
        Application.targetFrameRate = 30;
        lastTouchTime = Time.realtimeSinceStartup;
    }
	
	public void LateUpdate()
    {
		if (BelraVexRoot.Root != null) {
			BelraVexRoot.Root.LateUpdate();
		}
	}
	
	/// <summary>
	/// Like OnInitDLCError but shows the game-init error instead. ClientState is set to UPDATE at
	/// once, so the UPDATE entry block in UpdateClientState is skipped.
	/// </summary>
	public void OnDLCPretreatmentError() {
		LogoutGame(LOGOUT_TYPE.EXIT);
        ClientState = mNewClientState;
        UEUpdate.Get().ShowInitGameErr();
	}
	
	public void OnInitDLCError() {
		UELogMan.LogError("InitResourceMan error: load bundlemap error! " + BelraVexFileUtil.BUNDLE_DIRECTORY, LoggerFile.LF_DEFAULT);
        LogoutGame(LOGOUT_TYPE.EXIT);
        ClientState = mNewClientState;
        UEUpdate.Get().ShowInitResErr();
	}

	/// <summary>
	/// Loads the touch prefab, keeps its instance across scene loads, and points it at the UI layer
	/// mask and UI cameras from DlgRoot. If the prefab is missing, EsyTouch stays null.
	/// </summary>
	private void CreateEasyTouchOjbects()
    {
		GameObject prefab = Resources.Load(BelraVexFileUtil.GetPathByName("EasyTouchRes&EasyTouch", false)) as GameObject;
		if(null == prefab)
        {
			UELogMan.LogError("load easy touch res error: EasyTouchRes&EasyTouch", LoggerFile.LF_DEFAULT);
			return;
		}
		
		GameObject easyTouchObj = UEMonoTools.Instantiate(prefab) as GameObject;
        GameObject.DontDestroyOnLoad(easyTouchObj);
        EsyTouch = easyTouchObj.GetComponent<EasyTouch>();
        if(EsyTouch != null)
        {
            EsyTouch.enabledNGuiMode = true;
            EsyTouch.nGUILayers = DlgRoot.Instance.GetUILayerMask();
            EsyTouch.nGUICameras.AddRange(DlgRoot.Instance.GetUICameras());
        }
    }

    // 初始化所有配置内容
    private void InitUIMananger()
    {
        UIStage.InitUIStage();
        UIConfig.Register();
    }

    public void ResetEasyTouch()
    {
        EasyTouch.SetEnabled(false);
        EasyTouch.SetEnabled(true);
    }

    /// <summary>
    /// The condition groups as (host in a TASK or LEAGUE dungeon) or (the game run shows no loading
    /// dialog). Either case shows the whole main UI. Otherwise the main UI is hidden and the
    /// scene-open dialog is played, or replayed if it already exists. Game must be non-null
    /// whenever the first part is false.
    /// </summary>
    public void CreateMainUI()
    {
        if (UEGlobal.GetDungeon() == null) {
            return;
        }

        //任务副本/联盟争霸 展示所有主界面
        if (UEPlayerUtil.IsHostInInstance()
           && (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.TASK || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.LEAGUE) || !Game.GameRun.ShowLoadingDlg)
        {
            UIUtility.ShowOrHideMainUI(true);
            return;
        }
        //其他副本不显示所有主界面
        UIUtility.ShowOrHideMainUI(false);

        // 显示副本开场动
        DlgSceneOpen dlg = UEGlobal.GetUIMan().GetDialog<DlgSceneOpen>();
        if (dlg != null)
        {
            dlg.Replay();
        }
        else
        {
            UEGlobal.GetUIMan().OpenDialog<DlgSceneOpen>(false);
        }
    }

    /// <summary>
    /// True for GAMEGAME and RECONNECT. It relies on Get returning the instance.
    /// </summary>
    public static bool IsGameState()
    {
        return Get().ClientState == CLIENT_STATE.GAMEGAME || Get().ClientState == CLIENT_STATE.RECONNECT;
    }

    //! when level loaded
	public void OnLevelWasLoaded()
    {
        UELogMan.LogWarning("levelLoaded", LoggerFile.LF_DEFAULT);
		if (BelraVexRoot.Root != null) {
			BelraVexRoot.Root.OnLevelWasLoaded();
		}

	}

    public class GameStart
    {
        public int InstID;
        public Vector3 InitPos;
    }

    /// <summary>
    /// Sets 30 fps when running and 5 when paused.
    /// </summary>
    private void SetTargetFrameRate(bool pause = false)
    {
        if (!pause)
        {
            Application.targetFrameRate = 30;
        }
        else
        {
            Application.targetFrameRate = 5;
        }
    }

    /// <summary>
    /// Acts only in GAMEGAME. If the session is disconnected, it sets
    /// VersionCheck.ReturnToFrontDesk on the game. It then releases the pause record and asks any
    /// session to reconnect.
    /// </summary>
    private void ReturnToFrontDesk()
    {
        if (ClientState == CLIENT_STATE.GAMEGAME)
        {
            UESession session = UEGlobal.GetSession();
            if (session != null && session.IsDisconnect())
            {
                UEGame game = UEGlobal.GetGame();
                if (game != null && game.VersionCheck != null)
                {
                    game.VersionCheck.ReturnToFrontDesk = true;
                    UELogMan.LogMsg("ReturnToFrontDesk: VersionCheck.ReturnToFrontDesk: true", LoggerFile.LF_DEFAULT);
                }
            }

            mPauseInfo.Release();
            if (session != null)
            {
                session.DoReconnectWhenBackToGame();
            }
        }
    }

}
