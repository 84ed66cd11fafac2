/*
 * Runs the settings panel for push notifications, account actions and external links. OnInit hides
 * sections according to configuration, fills the account label from the channel SDK, and sets the
 * push toggle's tween to match the saved flag. It then wires each assigned button to its handler.
 * The handlers toggle and apply the push setting, copy the account text, log out through the SDK,
 * or open configured URLs.
 */
using UnityEngine;

using UEPlatform;

public class DlgPushSetting : DlgPanel
{
    public GameObject hideKoreaParent;
    public GameObject hideClientServiceParent;

    public DlgButton BtnPush;
    public int animGroup = 4;
    public UILabel account;
    public DlgButton BtnCopyBtn;

    public DlgButton BtnLogout;
    public DlgButton BtnDeleteAccount;
    public DlgButton BtnForum;
    public DlgButton BtnGm;
    public DlgButton BtnTOU;
    public DlgButton BtnTOP;
    private string logoutTexPath = "Interface&Atlas&Textures&Texture_Korea&login_button_big_logout";
    public UITexture logoutTex;

    public string ForumUrl;
    public string GMUrl;
    public string TOUUrl;
    public string TOPUrl;

    public GameObject LeshiObj;
    public DlgButton BtnLeshi;

    public override void OnInit()
    {
        // This group is hidden on every init, whatever the configuration.
        if (hideKoreaParent != null)
        {
            hideKoreaParent.SetActive(false);
        }

        // The client service controls stay visible only when that function switch is on.
        if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CLIENT_SERVICE))
        {
            hideClientServiceParent.SetActive(false);
        }

        if (account != null)
        {
            // Without the channel SDK the label is emptied, which also makes the copy button do
            // nothing.
            if (UEGlobal.IsUseChannelSDK())
            {
                account.text = SDKMan.GetInstance().uid;
            }
            else
            {
                account.text = string.Empty;
            }            
        }

        if (BtnPush != null)
        {
            BtnPush.SetOnClickCallback(OnClickSetPush);
            // Starts the toggle tween in the state that matches the saved flag, so the button
            // shows it before any click.
            UEUITools.ResetTween(BtnPush.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.isReceivePush);
        }
        if (BtnCopyBtn != null)
        {
            BtnCopyBtn.SetOnClickCallback(OnClickCopyBtn);
        }

        if (BtnLogout != null)
        {
            BtnLogout.SetOnClickCallback(OnClickLogout);
        }

        if (BtnDeleteAccount != null)
        {
            BtnDeleteAccount.SetOnClickCallback(OnClickDeleteAccount);
        }

        if (BtnForum != null)
        {
            BtnForum.SetOnClickCallback(OnClickForum);
        }
        if (BtnGm != null)
        {
            BtnGm.SetOnClickCallback(OnClickGM);
        }
        if (BtnTOU != null)
        {
            BtnTOU.SetOnClickCallback(OnClickTOU);
        }
        if (BtnTOP != null)
        {
            BtnTOP.SetOnClickCallback(OnClickTOP);
        }

        if (BtnLeshi != null)
        { 
            BtnLeshi.SetOnClickCallback(OnClickLeshiLogout);
        }

        if (LeshiObj != null)
        { 
            // Shown only when the SDK channel ID equals this literal; the same check gates
            // OnClickLeshiLogout.
            if (string.Equals(SDKMan.GetInstance().GetChannelID(), 2094.ToString()))
            {
                LeshiObj.SetActive(true);
            }
            else
            {
                LeshiObj.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Callback for a texture load: a null result is ignored, and a result that is not a Texture
    /// sets the texture to null.
    /// </summary>
    void OnTextureLoaded(string str, object obj)
    {
        if (null == obj) return;
        if (null != logoutTex) logoutTex.mainTexture = obj as Texture;
    }
    /// <summary>
    /// 推送设置
    /// </summary>
    public void OnClickSetPush()
    {
        // Flips the saved flag: the tween is reset to the old state and played toward the new one,
        // and then the new value is applied.
        if (UEGlobal.GetConfig().GameSet.isReceivePush)
        {
            UEUITools.ResetTween(BtnPush.gameObject, animGroup, true);
            UEUITools.PlayTween(BtnPush.gameObject, animGroup, false);

            UEGlobal.GetConfig().GameSet.isReceivePush = false;
        }
        else
        {
            UEUITools.ResetTween(BtnPush.gameObject, animGroup, false);
            UEUITools.PlayTween(BtnPush.gameObject, animGroup, true);

            UEGlobal.GetConfig().GameSet.isReceivePush = true;
        }

        // Reads the flag after it was flipped, so the value applied is always the new one.
        UEGlobal.GetConfig().ApplyPushSetting(UEGlobal.GetConfig().GameSet.isReceivePush);
    }

    /// <summary>
    /// 复制按钮
    /// </summary>
    public void OnClickCopyBtn()
    {
        if (account == null)
        {
            return;
        }
        string szAccount = account.text;
        // Only non-empty account text is copied, so nothing happens without the channel SDK.
        if (!string.IsNullOrEmpty(szAccount))
        {
            UEPlatformUtil.Get().CopyTextToSystemClipboard(szAccount);
        }
    }

    public void OnClickLeshiLogout()
    {
        // Requires both the channel SDK and the matching channel ID, unlike OnClickLogout, which
        // only needs the SDK.
        if (UEGlobal.IsUseChannelSDK())
        {
            if (string.Equals(SDKMan.GetInstance().GetChannelID(), 2094.ToString()))
            {
                SDKMan.GetInstance().Logout();
            }
        }
    }
    /// <summary>
    /// 退出帐号
    /// </summary>
    public void OnClickLogout()
    {
        if (UEGlobal.IsUseChannelSDK())
        {        
            SDKMan.GetInstance().Logout();
        }
    }

    /// <summary>
    /// 注销账号
    /// </summary>
    public void OnClickDeleteAccount()
    {
        // Account deletion goes only through the SDK; without it the click does nothing.
        if (UEGlobal.IsUseChannelSDK())
        {
            SDKMan.GetInstance().KaKaoCancel();   
        }
    }

    /// <summary>
    /// 论坛
    /// </summary>
    public void OnClickForum()
    {
        // Each link handler opens its URL field only when the field is set, so an empty field
        // leaves the button inert.
        if (!string.IsNullOrEmpty(ForumUrl))
        {
            Application.OpenURL(ForumUrl);
        }
    }

    /// <summary>
    /// GM服
    /// </summary>
    public void OnClickGM()
    {
        if (!string.IsNullOrEmpty(GMUrl))
        {
            Application.OpenURL(GMUrl);
        }
    }

    /// <summary>
    /// TOU
    /// </summary>
    public void OnClickTOU()
    {
        if (!string.IsNullOrEmpty(TOUUrl))
        {
            Application.OpenURL(TOUUrl);    
        }
    }

    /// <summary>
    /// TOP
    /// </summary>
    public void OnClickTOP()
    {
        if (!string.IsNullOrEmpty(TOPUrl))
        {
            Application.OpenURL(TOPUrl);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
    }
}
