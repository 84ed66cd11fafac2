/*
 * Base MonoBehaviour for the native SDK bridge. CreateInstance builds one persistent GameObject
 * that carries an SDKVietnam component and stores it as the static singleton. It then passes the
 * GameObject's name to the Java side, and the string-taking callback methods are the entry points
 * for replies. Most public methods are virtual defaults that do nothing or return false or an
 * empty string, and the subclass overrides the ones it supports. Pressure-touch handling spans
 * three methods: Touch3DCallBack starts a real-time timer, Touch3DCancelCallBack stops it, and
 * Update fires the long press once the timer passes the interval.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SDKMan : MonoBehaviour
{

    /// <summary>
    /// Filled in by the subclass from the login callback data and cleared by its Reset.
    /// </summary>
    public string uid        { get; protected set; }
    public string token      { get; protected set; }

    /// <summary>
    /// CreateInstance sets this to false before Reset; the subclass sets it when init succeeds.
    /// </summary>
    public bool isSDKInitOver { get; protected set; }
    public bool isLoginSuccess { get; protected set; }
    public bool isShareSDKInit { get; protected set; }
    public bool isLineFirstLogin { get; protected set; }
    protected string channelId;
    protected string gameId;
    private static SDKMan mInstance = null;
    public List<PageNoticeInfo> NoticePage { get; protected set; }
    public Action<List<AccountFriendInfo>> KaKaoFriendLst { get; protected set; }

    /// <summary>
    /// Cached current Android activity; GetJavaObject fills it on first use and reuses it
    /// afterwards.
    /// </summary>
    private AndroidJavaObject mJavaObject = null;
    /// <summary>
    /// Pressure-touch long-press timer. The flag arms it, the start time comes from
    /// Time.realtimeSinceStartup, and the interval is in seconds.
    /// </summary>
    private bool mTouch3DStartCheck = false;
    private float mTouch3DStartTime = 0;
    private float mTouch3DActiveInterval = 1.5f;

    #region CALL_BACK_FUNC
    public virtual void InitSuccessCallBack(string msg) { }
    public virtual void InitFailCallBack(string msg) { }
    public virtual void ShareInitSuccessCallBack(string msg) { }
    public virtual void ShareInitFailCallBack(string msg) { }
    public virtual void LoginSuccessCallBack(string msg) { }
    public virtual void LoginFailCallBack(string msg) { }
    public virtual void PaySuccessCallBack(string msg) { }
    public virtual void PayFailCallBack(string msg) { }
    public virtual void BillingFinishPurchaseSuccessCallBack(string msg) { }
    public virtual void BillingFinishPurchaseFailCallBack(string msg) { }
    public virtual void LogoutSuccessCallBack(string msg) { }
    public virtual void LogoutFailCallBack(string msg) { }
    public virtual void ExitGameSuccessCallBack(string msg) { }
    public virtual void ExitGameFailCallBack(string msg) { }
    public virtual void ShareSuccessCallBack(string msg) { }
    public virtual void ShareFailCallBack(string msg) { }
    public virtual void ShareCancelCallBack(string msg) { }
    public virtual void VideoFinishCallBack() { }
    public virtual void KaKaoKeepDeleteAccountCallBack(string msg) { }
    public virtual void KaKaoCancelSuccessCallBack(string msg) { }
    public virtual void KaKaoCancelFailCallBack(string msg) { }
    public virtual void KaKaoGetFriendsSuccessCallBack(string msg) { }
    public virtual void KaKaoGetFriendsFailCallBack(string msg) { }
    public virtual void KaKaoGetRightFriendsSuccessCallBack(string msg) { }
    public virtual void KaKaoGetRightFriendsFailCallBack(string msg) { }
    public virtual void KaKaoGetInviteFriendsSuccessCallBack(string msg) { }
    public virtual void KaKaoGetInviteFriendsFailCallBack(string msg) { }
    public virtual void KaKaoSendMessageSuccessCallBack(string msg) { }
    public virtual void KaKaoSendMessageFailCallBack(string msg) { }
    public virtual void KaKaoEventSuccessCallBack(string msg) { }
    public virtual void KaKaoEventFailCallBack(string msg) { }
    public virtual void BillingInitSuccessCallBack(string msg) { }
    public virtual void BillingInitFailCallBack(string msg) { }
    public virtual void BillingGetProductSuccessCallBack(string msg) { }
    public virtual void BillingGetProductFailCallBack(string msg) { }
    public virtual void LineMaintenanceCallBack(string msg) { }

    /// <summary>
    /// The message is passed unchanged to the local info's SetPower; nothing happens while there is
    /// no game object.
    /// </summary>
    public virtual void BatterCallBack(string msg)
    {
        UEGame cGame = UEGlobal.GetGame();
        if (cGame == null)
            return;
        cGame.LocalInfo.SetPower(msg);
    }
    /// <summary>
    /// Only returns early when a config exists and the 3D-touch setting is off, so a null config
    /// lets the handler run. While voice is not recording, an open loading dialog, an unloaded
    /// world or a force below 0.1 disarms the timer and sends a press-up. Any higher force arms the
    /// timer. For example, "0.05" releases, while "0.8" starts the timer at the current real time.
    /// </summary>
    public virtual void Touch3DCallBack(string msg)
    {
        if (UEGlobal.GetConfig() != null && UEGlobal.GetConfig().SysSet.Set3DTouch == false)
            return;

        DlgMainSendVoice mDlgMainSendVoice = UEGlobal.GetUIMan().GetDialog<DlgMainSendVoice>();
        if (mDlgMainSendVoice != null)
        {
            float force = 0f;
            // If parsing fails, force stays 0, which is handled as a release below.
            float.TryParse(msg, out force);

            if (mDlgMainSendVoice.IsRecording() == false)
            {
                DlgLoading dlg = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
                if (dlg != null)
                {
                    mTouch3DStartCheck = false;
                    mDlgMainSendVoice.PressUpCallBack(false);
                    return;
                }
                UEWorld mWorld = UEGlobal.GetCurWorld();
                if (mWorld == null || !mWorld.WorldLoaded)
                {
                    mTouch3DStartCheck = false;
                    mDlgMainSendVoice.PressUpCallBack(false);
                    return;
                }
                if (force < 0.1f)
                {
                    mTouch3DStartCheck = false;
                    mDlgMainSendVoice.PressUpCallBack(false);
                }
                else
                {
                    // Only the first strong press records the start time, so later pressure
                    // updates do not restart the 1.5 second countdown.
                    if (mTouch3DStartCheck == false)
                    {
                        mTouch3DStartCheck = true;
                        mTouch3DStartTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Always disarms the timer, even when no voice dialog exists. Press-up with true is sent only
    /// if recording is already under way.
    /// </summary>
    public virtual void Touch3DCancelCallBack(string msg)
    {
        if (UEGlobal.GetConfig() != null && UEGlobal.GetConfig().SysSet.Set3DTouch == false)
            return;
        mTouch3DStartCheck = false;
        DlgMainSendVoice mDlgMainSendVoice = UEGlobal.GetUIMan().GetDialog<DlgMainSendVoice>();
        if (mDlgMainSendVoice != null && mDlgMainSendVoice.IsRecording())
        {
            mDlgMainSendVoice.PressUpCallBack(true);
        }
    }

    #endregion



	public virtual String GetGameID()
	{
		return String.Empty;
	}

	public virtual String GetChannelID()
    {
	    return String.Empty;
    }

    public virtual bool InitSDK()
    {
        return false;
    }

    public virtual bool IsInitSucced()
    {
        return false;
    }

    public virtual bool IsLoginSucced()
    {
        return false;
    }

    public virtual void Login()
    {
  
    }


    public virtual void DataBreakPoint(string type, string extension)
    {
 
    }

    public virtual void GetKaKaoFriends(Action<List<AccountFriendInfo>> callback = null)
    {

    }
    public virtual void SDKGetLineFriends()
    {
    }
    public virtual void GetKaKaoRightFriends( List<string> lst, Action<List<string>> callback = null)
    {

    }
    public virtual void GetKaKaoInviteFriends(Action<List<AccountFriendInfo>> callback = null)
    {

    }
    public virtual void KaKaoFriendSendInviteMessage(string id, Action<string> succedcallback, Action<string, int, string> failcallback)
    {
        
    }
    public virtual void KakaoShowMsgSetting()
    {
    }

    /// <summary>
    /// Not virtual, so subclasses cannot change this result of false.
    /// </summary>
    public bool HasSDKExit()
    {

        return false;
    }

    public virtual void ExitGame()
    {

    }

    public virtual void SDKPlayVideo()
    {

    }

    public virtual void LoginRoleInfo(RoleInfoSendType sendType, long roleid, string rolename, byte rolelevel, long roleleagueid, string rolecreatetime = "", string roleleveltime = "")
    {

    }

    public virtual void Purchase(string roleID, string zoneID, string itemID, string itemTitle, string itemDes, string price, string buyNum, string currency, string rate, string curCash)
    {
 
    }

    public virtual void Logout()
    {

    }

    public virtual void KaKaoCancel()
    {

    }

    public virtual void SDKKaKaoEvent() { }
    public virtual bool IsSDKSupportShare()
    {
        return false;
    }
    public virtual bool CanShare()
    {
        return false;
    }
    
    public virtual string GetLoginDeviceToken()
    {
        return String.Empty;
    }

    public virtual void Share(string title, string summary, string imageurl)
    {

    }

    public virtual void DoPurchase(string itemid, string shopid)
    {
        
    }

    public virtual string GetLineProviderType()
    {
        return String.Empty;
    }

    public virtual bool IsGuestAccountLogin()
    {
        return false;
    }
    public virtual string GetLineProviderKey()
    {
        return String.Empty;
    }
	public virtual void LineSequentialEvent(string val,string key)
	{

	}

	public virtual void StopGrowthy()
	{

	}

    public virtual void SendTuneSDKEvent(string eventname)
    {

    }
	public virtual void BindLineAccount()
	{

    }

	public virtual  void SouthEastLogin(SOUTHEAST_LOGIN_TYPE loginType)
	{
		
	}

	public virtual void SouthEastContactUs()
	{

	}

	public virtual void SetTridentUILanguage()
	{

    }
	
	#region Toolbar

    public virtual void CheckIfShowToolBar()
    {

    }


    public virtual void AnalyticsTask(string eventkey,Dictionary<string, string> dic)
    {
    }

    #endregion

    public virtual void UpdateRoleLevelInfo(string zoneId, long roleId, int roleLevel)
    {

    }

    #region Communication With Android


	/// <summary>
	/// Exceptions from the Java call are logged and swallowed. GetInstance must already be set,
	/// which CreateInstance guarantees by assigning mInstance before calling this.
	/// </summary>
	protected void SetReceiverName(string name)
	{
        try
        {
            GetInstance().GetJavaObject().CallStatic("SDKSetReceiverName", new System.Object[] { name });
        }
        catch (System.Exception e)
        {
            BelraVex.UELogMan.LogError("SetReceiverName, e = " + e.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
        }
	}
	#endregion
 
    /// <summary>
    /// Returns null until CreateInstance has run.
    /// </summary>
    public static SDKMan GetInstance()
    {
        return mInstance;
    }

	/// <summary>
	/// The component is created only once, but the receiver name is sent to Java on every call, so
	/// repeated calls re-register the same name. DontDestroyOnLoad keeps the object, and its
	/// callbacks, alive across scene loads.
	/// </summary>
	public static void CreateInstance()
    {
        if (mInstance == null)
        {
            GameObject gameObj = UEMonoTools.NewGameObject("SDKMan");
            DontDestroyOnLoad(gameObj);
            mInstance = gameObj.AddComponent<SDKVietnam>();
            mInstance.isSDKInitOver = false;
            // Reset is called explicitly here to clear login and billing state on the new
            // component.
            mInstance.Reset();
        }
		mInstance.SetReceiverName(mInstance.transform.name);
	}

    /// <summary>
    /// Java static methods are invoked through this activity object by the callers. The lookup
    /// through UnityPlayer.currentActivity happens only on the first call.
    /// </summary>
    public AndroidJavaObject GetJavaObject()
    {
        if (mJavaObject == null)
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mJavaObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return mJavaObject;
    }

    /// <summary>
    /// The steps run in order: close the session, then log the game out with BACKLOGIN, then reset
    /// the server-list change-line info.
    /// </summary>
    protected void ReturnBackToLogin()
    {
        //斷Session
        UESession cSession = UEGlobal.GetSession();
        if( cSession != null ) cSession.Close();

        //關閉Game
          UEMainFrame.Get().LogoutGame(UEMainFrame.LOGOUT_TYPE.BACKLOGIN);

        UEGlobal.GetServerListMan().ResetChangeLineInfo();
        


    }



	public virtual void Awake() { }
	public virtual void OnApplicationPause(bool pause) { }
	public virtual void Reset() { }

	/// <summary>
	/// Runs each frame while the timer is armed. Starting at 10.0 s, a frame at 11.6 s gives 1.6
	/// &gt; 1.5 and triggers the long press. An open loading dialog returns without disarming, so
	/// the press fires on the first frame after the dialog closes. An unloaded world disarms the
	/// timer without firing.
	/// </summary>
	public virtual void Update()
	{
        if (mTouch3DStartCheck)
        {
            if (Time.realtimeSinceStartup - mTouch3DStartTime > mTouch3DActiveInterval)
            {
                DlgLoading dlg = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
                if (dlg != null)
                    return;
                UEWorld mWorld = UEGlobal.GetCurWorld();
                if (mWorld != null && mWorld.WorldLoaded)
                {
                    DlgMainSendVoice mDlgMainSendVoice = UEGlobal.GetUIMan().GetDialog<DlgMainSendVoice>();
                    if (mDlgMainSendVoice != null)
                    {
                        mDlgMainSendVoice.LongPressCallBack();
                    }
                }
                mTouch3DStartCheck = false;
            }
        }
	}
}
