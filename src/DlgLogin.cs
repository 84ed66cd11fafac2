/*
 * Runs the login dialog: it loads the logo, restores the saved account, password and server
 * choice, and opens the game session when the login button is pressed. Without a channel SDK the
 * typed account and password are copied into the session. With one, each click first drives SDK
 * initialisation and SDK login, and a later click opens the session. Tick uses two millisecond
 * counters to retry SDK init and SDK login. Once both succeed, Tick settles any deferred server
 * choice and shows afterSDKLoginNode. OnClose releases the logo asset that OnInit requested.
 */
using System;
using UnityEngine;

public class DlgLogin : DlgPanel
{
	/// <summary>
	/// The same path is used to request the logo in OnInit and to release it in OnClose, so both
	/// calls must see the same string.
	/// </summary>
	public static string LOGIN_TEXTURE_PATH = "Interface&Atlas&Textures&Texture_BG&Login_logo_ico";
		
    private UILabel mVersionText;
    private UILabel mNoticeText;

	public UIInput _account;	// 账户
	public UIInput _password;	// 密码
	public DlgButton _loginButton;	// 登录按钮
	public DlgButton _chooseSeverButton;	// 选择大区按钮
	public UILabel _curServer;	// 当前大区
	public DlgContainer _mainLogin;	// 主窗口
	public UITexture _loginLogo;

    public GameObject ForPCNode;     //For PC 游戏组
    public GameObject ForNormalNode; // For Normal游戏组
	public GameObject ForSouthEastNode; //For SouthEad游戏组
	public DlgButton LoginGuestButton;	//游客登录
	public DlgButton LoginLineButton;	//line登录
	public DlgButton LoginGoogleButton;	//googlePlay登录
	public GameObject ForRussiaNode; // 俄罗斯游戏组
	public DlgButton LoginRussiaButton; // 俄罗斯登录Button

	public GameObject afterSDKLoginNode;	//sdk初始化成功后，需要显示的组，选择账号创建后会改变服务器地址，所以需要等sdk初始化完成后再显示

	public int CurServerIndex;	// 当前大区索引

	/// <summary>
	/// Tick feeds these counters elapsed milliseconds, and OnInit sets their periods.
	/// </summary>
	UECounter sdkInitCounter = new UECounter();
	UECounter sdkLoginCounter = new UECounter();

	public override void OnInit()
	{
		base.OnInit();
		// The logo is only requested when the texture slot is empty, so a texture already assigned
		// is kept; OnTextureLoaded fills the slot when the load finishes.
		if (null != _loginLogo && null == _loginLogo.mainTexture)
		{
			UEGlobal.GetUIAsset(LOGIN_TEXTURE_PATH,OnTextureLoaded);
		}

		_loginButton.SetOnClickCallback(OnLoginButtonClick);
		_chooseSeverButton.SetOnClickCallback(OnChooseSeverButtonClick);

		// The region-specific buttons are optional and get a callback only when present.
		if (LoginGuestButton != null)
		{
			LoginGuestButton.SetOnClickCallback(onLineGuestButttonClick);
		}

		if (LoginLineButton != null)
		{
			LoginLineButton.SetOnClickCallback(onLineButttonClick);
		}

		// Unity's bool conversion on an object is false for null or destroyed objects.
		if(LoginGoogleButton)
		{
			LoginGoogleButton.SetOnClickCallback(onGoogleButttonClick);
		}
		if (LoginRussiaButton)
		{
			LoginRussiaButton.SetOnClickCallback(OnRussiaLoginClick);
		}
			
		// This must run before OnShow, because SetLocalVersionAndLoginNotice writes into the
		// labels found here.
		InitVersionLabelAndNoticeLabel();

		// This may open the server selection dialog right away if no saved server record exists.
		LoadUserMsgFromLocal();


		// Because Tick adds frame time in milliseconds, SDK init is retried about every 3 seconds
		// and SDK login is attempted after about 1 second.
		sdkInitCounter.period = 3000;
		sdkInitCounter.Reset(false);

		sdkLoginCounter.period = 1000;
		sdkLoginCounter.Reset(false);

		// The region-specific groups start hidden.
		if (null != ForSouthEastNode)
		{
			ForSouthEastNode.SetActive(false);
		}
		if (null != ForRussiaNode)
		{
			ForRussiaNode.SetActive(false);
		}
	}


	public override void OnShow()
	{
		base.OnShow();

        SetLocalVersionAndLoginNotice();
	}

	public override void OnClose()
	{
		base.OnClose();
		if (null != _loginLogo)
		{
			// The texture reference is cleared before the asset is released.
			_loginLogo.mainTexture = null;
			UEUITools.ReleaseAsset(LOGIN_TEXTURE_PATH, OnTextureLoaded);
		}
	}

	public void ShowAfterLoginNode(bool show)
	{
		if (afterSDKLoginNode != null)
			afterSDKLoginNode.SetActive(show);
	}

	/// <summary>
	/// This is the asset-load callback; a null result leaves the logo as it was.
	/// </summary>
	void OnTextureLoaded(string str, object obj)
	{
		if (obj == null)
		{
			return;
		}
		if (null != _loginLogo)
		{
			// If the loaded object is not a Texture, the cast yields null and clears the slot.
			_loginLogo.mainTexture = obj as Texture;
		}
	}

	/// <summary>
	/// Shows the selected server's name, or an empty label when no server is selected.
	/// </summary>
	public void SetServerInfo()
	{
		UEServerInfo ServerInfo = UEGlobal.GetServerListMan().GetSelectServer();
		if(ServerInfo == null)
		{
			_curServer.text = string.Empty;
			return;
		}
			
		_curServer.text = ServerInfo.ServerName;	
	}


	// 登录按钮响应
	public void OnLoginButtonClick()
	{
		UEServerMan ServerListMan = UEGlobal.GetServerListMan();
		if (ServerListMan == null)
		{
			return;
		}

		// Clicking does nothing until a server has been chosen.
		if(ServerListMan.SelectInfo == null)
		{
			return ;
		}

		UEGame NewGame = UEGlobal.GetGame();
		if (NewGame != null)
		{
			NewGame.OnlineType = UEGame.ONLINE_TYPE.NORMAL_LOCAL;

			BelraVex.UELogMan.LogMsg("OnLoginButtonClick,set OnlineType=" + NewGame.OnlineType + " time=" + NewGame.GetServGMTTime());
		}
		
		// With a channel SDK each click moves one step: init if unfinished, otherwise SDK login if
		// not logged in. Only a click after both have succeeded reaches the session open. The
		// typed fields are not used on this path.
		if(UEGlobal.IsUseChannelSDK())
		{
			BelraVex.UELogMan.LogError("Click Button, SDK inited:" + SDKMan.GetInstance().isSDKInitOver);
			if (!SDKMan.GetInstance().isSDKInitOver)
			{
				 //sdk还没初始化不能登录
				SDKMan.GetInstance().InitSDK();
				return;
			}

			BelraVex.UELogMan.LogError("Click Button, SDK loginsucceed:" + SDKMan.GetInstance().isLoginSuccess);
			if (!SDKMan.GetInstance().IsLoginSucced())
			{
				//sdk还没登录不能登录
				//显示登录窗口
				SDKMan.GetInstance().Login();
				return;
			}
		}
		else
		{
			UESession session = UEGlobal.GetSession();
			if (session == null || _account == null || _password == null)
			{
				return ;
			}
			
			// An empty account or password shows a message box and stops the login.
			if (String.IsNullOrEmpty(_account.value) || String.IsNullOrEmpty(_password.value))
			{
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("USER_PASSWORD_EMPTY"), string.Empty, null, null, null, null, false, false, false);
				return;
			}
			
			session.AccountName = new LANRAREL.Common.Octets(_account.value);
			session.Password = new LANRAREL.Common.Octets(_password.value);
		}

		SDKMan.GetInstance().LineSequentialEvent("GAME_LOGIN_S", "INFLOW_SEQUENTIAL");
		
		// This runs on every attempt that gets this far, before the login result is known.
		SaveUserMsgToLocal();

		UEMainFrame frame = UEMainFrame.Get();
		
		// The session is opened first, then the login wait starts.
		frame.Game.GameSession.Open();

		UELogin.Get().StartLoginWait();
	}

	public void onLineGuestButttonClick()
	{
		SDKMan.GetInstance().SouthEastLogin(SOUTHEAST_LOGIN_TYPE.GUEST);
	}

	public void onLineButttonClick()
	{
		SDKMan.GetInstance().SouthEastLogin(SOUTHEAST_LOGIN_TYPE.LINE);
	}

	public void onGoogleButttonClick()
	{
		SDKMan.GetInstance().SouthEastLogin(SOUTHEAST_LOGIN_TYPE.GOOGLEPLAY);
	}

	void OnRussiaLoginClick()
	{
		// Unlike the main login button, this does not start SDK init; it only logs and returns.
		if (!SDKMan.GetInstance().isSDKInitOver)
		{
			BelraVex.UELogMan.LogError("OnRussiaLoginClick: isSDKInitOver: " + SDKMan.GetInstance().isSDKInitOver);
			return;
		}
		SDKMan.GetInstance().Login();
	}


	// 档次大区列表按钮响应
	public void OnChooseSeverButtonClick()
	{
		UEServerMan ServerListMan = UEGlobal.GetServerListMan();
		if (ServerListMan != null)
		{
			// The server list download is restarted before the selection dialog opens, and the
			// main login container stays hidden while choosing.
			ServerListMan.StartDownLoadServerLst();
		}
		
		DlgServerSelect serverListDlg =  UEGlobal.GetUIMan().OpenDialog<DlgServerSelect>();
		if (null == serverListDlg)
		{
			return ;
		}
		serverListDlg.Show();
		serverListDlg.SetInfo();

		if (_mainLogin != null)
		{
			_mainLogin.Hide();
		}
	}


	// 把账户信息保存到本地
	void SaveUserMsgToLocal()
	{
		// LoadUserMsgFromLocal reads these same keys back.
		PlayerPrefs.SetString("userName", _account.value);
		PlayerPrefs.SetString("password", _password.value);

		UEServerMan KServerMan = UEGlobal.GetServerListMan();
		if (KServerMan != null)
		{
			KServerMan.SaveServerSelectRecord();
		}
	}

	// 从本地加载账户信息
	void LoadUserMsgFromLocal()
	{
		// PlayerPrefs.GetString returns an empty string when the key is missing, so the first run
		// shows empty fields.
		_account.value = PlayerPrefs.GetString("userName");
		_password.value = PlayerPrefs.GetString("password");

		bool opendlg = true;
		
		UEServerMan KServerMan = UEGlobal.GetServerListMan();
		if(KServerMan == null)
		{
			return ;
		}
		
		if (opendlg)
		{
			// With no saved server record the selection dialog opens; otherwise the saved server's
			// name is shown.
			if (!KServerMan.LoadServerSelectRecord())
			{
				OnChooseSeverButtonClick();
			}
			else
			{
				SetServerInfo();
			}
		}
		else
		{
			KServerMan.NeedOpenDlgServer = true;
		}
	}
    /// <summary>
    /// The PC group is shown only when enabled and no channel SDK is in use. The button tween is
    /// reset when enabling and played when disabling.
    /// </summary>
    public void EnableLoginOp(bool enable)
    {
        if (ForPCNode != null)
        {
            ForPCNode.SetActive(enable && !UEGlobal.IsUseChannelSDK());
        }

        if (ForNormalNode != null)
        {
            ForNormalNode.SetActive(enable);
        }

        if (enable)
        {
            UEUITools.ResetTween( this, (int)UE_TWEEN_GROUP.TG_SHOW_LOGIN_RELATED_BTN, true);
        }
        else
        {
            UEUITools.PlayTween( this, (int)UE_TWEEN_GROUP.TG_SHOW_LOGIN_RELATED_BTN, true,null);
        }

    }

	protected override void Tick()
	{
		base.Tick();


		// Without a channel SDK, the node is forced visible every frame and no SDK logic runs.
		if (!UEGlobal.IsUseChannelSDK())
		{
			if (afterSDKLoginNode != null)
				afterSDKLoginNode.SetActive(true);
			return;
		}


		// This only runs while the SDK is initialised but not logged in. At 60 fps a frame adds
		// (uint)16.6 = 16 ms, so about 63 frames reach 1000. The counter is then reset and its
		// pause flag set.
		if (SDKMan.GetInstance().isSDKInitOver && !SDKMan.GetInstance().isLoginSuccess && sdkLoginCounter.IncCounter((uint)(Time.deltaTime * 1000)))
		{
			SDKMan.GetInstance().Login();
			sdkLoginCounter.Reset(false);
			sdkLoginCounter.pause = true;
		}


		// While init is unfinished, InitSDK is called once per period; this counter is reset but
		// not paused.
		if (!SDKMan.GetInstance().isSDKInitOver && sdkInitCounter.IncCounter((uint)(Time.deltaTime * 1000)))
		{
			SDKMan.GetInstance().InitSDK();
			sdkInitCounter.Reset(false);
		}

		// After init and login both succeed, a server choice deferred through NeedOpenDlgServer is
		// handled once, and then the flag is cleared.
		if (SDKMan.GetInstance().isSDKInitOver && SDKMan.GetInstance().isLoginSuccess)
		{	
			UEServerMan ServerListMan = UEGlobal.GetServerListMan();
			if (ServerListMan != null && ServerListMan.NeedOpenDlgServer)
			{
				if (!ServerListMan.LoadServerSelectRecord())
				{
					OnChooseSeverButtonClick();
				}
				else
				{
					SetServerInfo();
				}
				ServerListMan.NeedOpenDlgServer = false;
			}

			if (afterSDKLoginNode != null)
			{
				// The activeInHierarchy check keeps SetActive and the log from repeating every
				// frame.
				if (!afterSDKLoginNode.activeInHierarchy)
				{
					BelraVex.UELogMan.LogMsg("SetLineSDKInitAndLogin: begin show server! "+ SDKMan.GetInstance().isLoginSuccess);

					afterSDKLoginNode.SetActive(true);
				}
			}
		}
		else
		{
			// Before the SDK login succeeds, UEDistrictConf decides whether the node may be
			// visible.
			if (UEDistrictConf.CanShowLoginButton())
			{
				if (afterSDKLoginNode != null)
				{
					if (!afterSDKLoginNode.activeInHierarchy)
						afterSDKLoginNode.SetActive(true);
				}
			}
			else
			{
				if ((afterSDKLoginNode != null) && afterSDKLoginNode.activeInHierarchy)
				{
					afterSDKLoginNode.SetActive(false);
				}
			}
			
		}
	}

	/// <summary>
	/// Without a notice manager, the version is hidden and the notice is left empty.
	/// </summary>
	public void SetLocalVersionAndLoginNotice()
	{
		UELoginNoticeMan LoginNoticeMan = 
			UELogin.Get().LoginNoticeMan;

		if( LoginNoticeMan != null )
		{
			SetVersionInfo(
				LoginNoticeMan.CanShowLocalVersion,
				LoginNoticeMan.GetVersionFromLocal() );

			SetLoginNoticeInfo(LoginNoticeMan.NoticeContent);
		}
		else
		{
			SetVersionInfo(false, string.Empty);
			SetLoginNoticeInfo(string.Empty);
		}
	}

	/// <summary>
	/// When bshow is false the label text is cleared rather than the label being hidden.
	/// </summary>
	void SetVersionInfo(bool bshow, string text)
	{
		if(null == mVersionText)
		{
			return;
		}

		if( bshow )
		{
			mVersionText.text = text;
		}
		else
		{
			mVersionText.text = string.Empty;
		}
	}

	public void SetLoginNoticeInfo(string content)
	{
		if(null == mNoticeText)
		{
			return;
		}

		mNoticeText.text = content;
	}

	/// <summary>
	/// The notice label is looked up under _mainLogin and the version label under the whole dialog.
	/// If _mainLogin is null both stay null, and their setters do nothing.
	/// </summary>
	void InitVersionLabelAndNoticeLabel()
	{
		if(null == _mainLogin)
		{
			return;
		}

		mNoticeText = _mainLogin.gameObject.
			GetComponentInChildrenByName<UILabel>("NoticeTxt", true, false);

		mVersionText = 
			gameObject.GetComponentInChildrenByName<UILabel>("LocalVer", true, false);
	}

}
