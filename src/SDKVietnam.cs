/*
 * Concrete SDKMan that drives the Android SDK through static Java methods called on the activity.
 * The flow is: InitSDK asks Java to start, InitSuccessCallBack marks init done and calls Login if
 * the login dialog is open, and Login re-checks init with Java before requesting login.
 * isLoginSend blocks duplicate login requests until the success or fail callback clears it.
 * LoginSuccessCallBack stores the device ID, uid, token and username from a comma-separated
 * message. Purchase and UpdateRoleLevelInfo send nothing unless both init and login have
 * succeeded.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SDKVietnam : SDKMan {


    //遊戲等級低於10看不到聊天訊息
    private const int LEVEL_TO_SEND_MESSAGE_TO_TAIWAN = 10;

    enum BILLING_STATE
    {
        NOT_INIT = 0,
        INITING,
        CAN_DO_PURCHASE,
        DO_GET_SHOPORDERID,
        DO_PURCHASE,
    }

    enum PURCHASE_RESULT_STATE
    {
        STATE_PURCHASED = 0,
        STATE_CANCELED,
        STATE_REFUNDED,
    }

    public string deviceID;
    public String username;
    private string friendsUserKeys = string.Empty;
    private string messageReceiverUserKeys = string.Empty;
    /// <summary>
    /// True while a Java login request is outstanding. Login sets it, and either login callback
    /// clears it.
    /// </summary>
    private bool isLoginSend = false;


    private BILLING_STATE mBillingState;
    private SouthEastBillingProductInfo mBillingInfo;


    private System.Action<List<string>> mKaKaoRightFriendLst = null;
    private System.Action<List<AccountFriendInfo>> mKaKaoInviteFriendLst = null;
    private System.Action<string> mKaKaoSendMessageSuccedCallBack = null;
    private System.Action<string, int, string> mKaKaoSendMessageFailedCallBack = null;
    private const int UNAUTHORIZEERRORID = -62080;
    
    /// <summary>
    /// Clears identity, login flags, friend callbacks and billing state. isSDKInitOver is left
    /// alone here; CreateInstance sets it separately.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        isLoginSend = false;
		uid = string.Empty;
        username = string.Empty;
		token = string.Empty;
        deviceID = string.Empty;
        isLineFirstLogin = false;
		isLoginSuccess = false;
		CheckIfShowToolBar();
        KaKaoFriendLst = null;
        mKaKaoRightFriendLst = null;
        mKaKaoInviteFriendLst = null;
        mBillingState = BILLING_STATE.NOT_INIT;
        mBillingInfo = null;
    }
    /// <summary>
    /// Returns false when the channel SDK is not in use. The sequential event is sent before the
    /// already-initialized check, so it goes out on repeat calls too. A true result only means the
    /// Java call did not throw; completion arrives through InitSuccessCallBack or InitFailCallBack.
    /// </summary>
    public override bool InitSDK()
    {
        if (!UEGlobal.IsUseChannelSDK())
        {
            return false;
        }
        SDKMan.GetInstance().LineSequentialEvent("SDK_INIT_S", "INFLOW_SEQUENTIAL");
        BelraVex.UELogMan.LogWarning("SDK INIT!", BelraVex.LoggerFile.LF_DEFAULT);
        if (isSDKInitOver)
        {
            BelraVex.UELogMan.LogWarning("SDK already INIT!", BelraVex.LoggerFile.LF_DEFAULT);
            return true;
        }

        try
        {
            SDKMan.GetInstance().GetJavaObject().CallStatic("SDKInit");
        }
        catch (System.Exception e)
        {
            BelraVex.UELogMan.LogError("Init, e = " + e.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }
        return true;
    }

    public override string GetGameID()
    {
        string gameIDStr = string.Empty;
        try
        {

            // The platform's game ID enum is cast to int and then to text, for example 42 becomes
            // "42". If anything throws, the empty string is returned.
            gameIDStr = ((int)UEPlatform.Platform.GameID).ToString();
            BelraVex.UELogMan.LogWarning("SDK GET GAME ID ! already init over = " + isSDKInitOver + " GAME ID = " + gameIDStr, BelraVex.LoggerFile.LF_DEFAULT);
        }
        catch (System.Exception e)
        {
            BelraVex.UELogMan.LogError("GetGameID, e = " + e.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
        }
        return gameIDStr;
    }


    public override string GetChannelID()
    {
        return string.Empty;
    }

    public override bool IsLoginSucced()
    {
        return isLoginSuccess;
    }

    public override bool IsInitSucced()
    {
        // Starts as true, so a null activity or a thrown Java call both report init as succeeded.
        bool result = true;
        try
        {
            if (SDKMan.GetInstance().GetJavaObject() != null)
            {
                result = SDKMan.GetInstance().GetJavaObject().CallStatic<bool>("IsInitSucced");
            }
        }
        catch (System.Exception e)
        {
            BelraVex.UELogMan.LogError("IsInitSucced, e = " + e.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
        }
        return result;
    }

    /// <summary>
    /// The in-flight flag stops a second request. isSDKInitOver is refreshed from Java, and nothing
    /// is sent if init is incomplete or login already succeeded. isLoginSend is set only after
    /// SDKLogin returns without throwing.
    /// </summary>
    public override void Login()
    {
        if (isLoginSend)
        {
            return;
        }
        BelraVex.UELogMan.LogWarning("SDK LOGIN!", BelraVex.LoggerFile.LF_DEFAULT);
        try
        {
            isSDKInitOver = IsInitSucced();
            BelraVex.UELogMan.LogWarning("SDK LOGIN! already init over = " + isSDKInitOver + " already login successed = " + isLoginSuccess, BelraVex.LoggerFile.LF_DEFAULT);
            if (!isSDKInitOver)
                return;
            if (isLoginSuccess)
                return;
            SDKMan.GetInstance().GetJavaObject().CallStatic("SDKLogin");
            isLoginSend = true;
        }
        catch (System.Exception e)
        {
            BelraVex.UELogMan.LogError("Login, e = " + e.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
        }
    }

    public override void Purchase(string roleID, string zoneID, string itemID, string itemTitle, string itemDes, string price, string buyNum, string currency, string rate, string curCash)
    {

        try
        {
            BelraVex.UELogMan.LogWarning("SDK Pay, roleID = " + roleID + " zoneID = " + zoneID + " itemID = " + itemID + " itemTitle = " + itemTitle +" itemDes = " + itemDes + " price = " + price + " buyNum = " + buyNum + " currency = " + currency + " rate = " + rate + " curCash = " + curCash, BelraVex.LoggerFile.LF_DEFAULT);
            // Both flags must be true, or the purchase is logged and dropped.
            if (isSDKInitOver == false || isLoginSuccess == false)
            {
                BelraVex.UELogMan.LogError("Pay error! itemid: " + itemID + " isSDKInitOver: " + isSDKInitOver + " isLoginSuccess: " + isLoginSuccess, BelraVex.LoggerFile.LF_DEFAULT);
                return;
            }
            // The timestamp comes from server time, not device time, and is sent as text.
            int nTimeStamp = UETimeUtil.GetTime(UETimeUtil.GetServDateTime());
            string strTimeStamp = nTimeStamp.ToString();
            // Java receives the arguments in this order: title, item ID, price, empty, zone,
            // empty, role ID, timestamp. itemDes, buyNum, currency, rate and curCash appear only
            // in the log line.
            SDKMan.GetInstance().GetJavaObject().CallStatic("SDKPay", new System.Object[] 
            { 
                itemTitle,
                itemID,
                price,
                string.Empty,
                zoneID,
                string.Empty,
                roleID,
                strTimeStamp,
                
            });
        }
        catch (System.Exception e)
        {
            BelraVex.UELogMan.LogError("Pay, e = " + e.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
        }
    }

    /// <summary>
    /// Returns silently for a null zone or a role ID of zero or less. The Java call is not in a try
    /// block, so its exceptions reach the caller. All values are sent as strings.
    /// </summary>
    public override void UpdateRoleLevelInfo(string zoneId, long roleId, int roleLevel)
    {
        if (zoneId == null || roleId == 0 || roleId < 0)
        {
            return;
        }
        if (isSDKInitOver == false || isLoginSuccess == false)
        {
            BelraVex.UELogMan.LogError("Share error!   isSDKInitOver: " + isSDKInitOver + " isLoginSuccess: " + isLoginSuccess, BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }
        SDKMan.GetInstance().GetJavaObject().CallStatic("SDKLevelEvent", new System.Object[] 
        { 
            zoneId,
            roleId.ToString(),
            roleLevel.ToString(),
        });
    }

    #region CALL_BACK_FUNC
    public override void InitSuccessCallBack(string msg)
    {
        BelraVex.UELogMan.LogWarning("SDK INIT SUCCESS!", BelraVex.LoggerFile.LF_DEFAULT);
        BelraVex.UELogMan.LogWarning("SDK INIT SUCCESS Message:" + msg, BelraVex.LoggerFile.LF_DEFAULT);
        isSDKInitOver = true;
        CheckIfShowToolBar();
        // Login starts automatically only while the login dialog is open; otherwise it waits for
        // an explicit Login call.
        DlgLogin dlg = UEGlobal.GetUIMan().GetDialog<DlgLogin>();
        if (dlg != null)
        {
            Login();
        }
    }
    public override void InitFailCallBack(string msg)
    {
        BelraVex.UELogMan.LogWarning("SDK INIT FAILED! MSG = " + msg, BelraVex.LoggerFile.LF_DEFAULT);
    }

    public override void LoginSuccessCallBack(string msg)
    {
        // A second success while already logged in sends the player back to the login screen
        // first, and isLoginSuccess stays true.
        if (isLoginSuccess)
        {
            ReturnBackToLogin();
        }
        else
        {
            isLoginSuccess = true;
            CheckIfShowToolBar();
        }
        isLoginSend = false;
        BelraVex.UELogMan.LogWarning("SDK LOGIN SUCCESS", BelraVex.LoggerFile.LF_DEFAULT);
        // The message must hold at least four comma-separated fields. "dev1,123,tok,name" yields
        // deviceID dev1, uid 123, token tok and username name. Fields past the fourth are ignored.
        // With fewer than four, the earlier values are kept, but the player is still marked logged
        // in because the flag was set above.
        string[] data = msg.Split(',');
        if (data.Length < 4)
        {
            BelraVex.UELogMan.LogWarning("sdk login call back data error!", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }
        deviceID = data[0];
        uid = data[1];
        token = data[2];
        username = data[3];
        BelraVex.UELogMan.LogWarning("Receive the valid login info from ANDROID. The DevieID is:" + deviceID +", the uid is:" + uid + "the username is:" + username, BelraVex.LoggerFile.LF_DEFAULT);
    }

    public override void LoginFailCallBack(string msg)
    {
        BelraVex.UELogMan.LogWarning("SDK LOGIN FAILED, MSG = " + msg, BelraVex.LoggerFile.LF_DEFAULT);
        // Clearing the flag lets the next Login call send a new request.
        isLoginSend = false;
    }   
    public override void PaySuccessCallBack(string msg)
    {
        BelraVex.UELogMan.LogWarning("PaySuccessCallBack----" + msg, BelraVex.LoggerFile.LF_DEFAULT);
        // Beyond logging, an empty or non-empty message is handled the same way.
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }

    }
    public override void PayFailCallBack(string msg)
    {
        BelraVex.UELogMan.LogWarning("PayFailCallBack----" + msg, BelraVex.LoggerFile.LF_DEFAULT);

    }
    #endregion


    /// <summary>
    /// Holds one billing product's fields as strings. Reset sets the stored instance back to null.
    /// </summary>
    class SouthEastBillingProductInfo
    {
        public string ProductID;
        public string ServiceUrl;
        public string ReturnParam;
        public string Price;
        public string Currency;
    };
}
