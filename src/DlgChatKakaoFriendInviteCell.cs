/*
 * Grid cell for inviting a friend. It shows the external name and icon or the profession icon, and
 * shows either the invite button or the invited mark. Clicking invite checks the daily limit and
 * asks for confirmation in a message box. It then calls the SDK's send-invite method with success
 * and failure handlers, and on success it reports the account id to the friend manager.
 */
using UnityEngine;

public class DlgChatKakaoFriendInviteCell : DlgChatRoleCellBase
{
    public DlgButton InviteBtn;
    public GameObject InvitedMarkObj;
    public GameObject KaokaoObj;
    public UITexture KakaoIcon;
    public UILabel KakaoName;
    public GameObject KakaoPrizeObj;
    public GameObject LinePrizeObj;

    /// <summary>
    /// The friend set by Init, used later by the invite click and the SDK callbacks.
    /// </summary>
    UEFriendMan.FRIEND mFriend;

    public override void OnInit()
    {
        base.OnInit();

        if (InviteBtn != null)
        {
            InviteBtn.SetOnClickCallback(InviteBtnOnClick);
        }
    }

    /// <summary>
    /// Shows exactly one of the two prize markers.
    /// </summary>
    private void ShowKakaoPrize(bool isShow)
    {
        if (KakaoPrizeObj != null)
        {
            KakaoPrizeObj.SetActive(isShow);
        }
        if (LinePrizeObj != null)
        {
            LinePrizeObj.SetActive(!isShow);
        }
    }

    public override void Init(UEFriendMan.ROLE_BASE roleBase)
    {
        base.Init(roleBase);

        // Expects a FRIEND, because IsKakaoFriend is called right away on the cast result.
        mFriend = roleBase as UEFriendMan.FRIEND;
        if (mFriend.IsKakaoFriend())
        {
            ShowKakaoInfo(true);
            SetKakaoInfo(mFriend.GetKakaoIconURL(), mFriend.GetKakaoName());
        }
        else
        {
            ShowKakaoInfo(false);
        }

        ShowInvitedState(mFriend.IsInvitedKakaoFriend()); //是否已邀请过
    }

    public void SetKakaoInfo(string iconUrl, string kakaoName)
    {
        if (KakaoName != null)
        {
            KakaoName.text = kakaoName;
        }

        if (KakaoIcon != null)
        {
            // The old texture is cleared before the async load, so a reused cell does not show
            // another friend's icon.
            KakaoIcon.mainTexture = null;
            StartCoroutine(UEUITools.LoadTextureFromUrl(iconUrl, KakaoIcon));
        }
    }

    public void ShowKakaoInfo(bool isShow)
    {
        if (KaokaoObj != null)
        {
            KaokaoObj.SetActive(isShow);
        }
        if (ProfIcon != null)
        {
            ProfIcon.gameObject.SetActive(!isShow);
        }

    }

    /// <summary>
    /// The invite button and the invited mark are shown as exact opposites.
    /// </summary>
    public void ShowInvitedState(bool isInvited)
    {
        if (InviteBtn != null)
        {
            InviteBtn.Show(!isInvited);
        }
        if (InvitedMarkObj != null)
        {
            InvitedMarkObj.SetActive(isInvited);
        }

    }

    /// <summary>
    /// Without a friend manager the click does nothing. When today's invite count has reached the
    /// per-day limit, a notice is shown and no message box opens.
    /// </summary>
    void InviteBtnOnClick()
    {
        if (UEGlobal.GetFriendMan() == null)
        {
            return;
        }

        //判断今日发送数量是否已用完
        if (UEGlobal.GetFriendMan().GetThirdPartyFriendTodayInvitedCount() >= UEGlobal.GetFriendMan().GetThirdPartyFriendInvitePerDayLimitNum())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("FIREND_THIRD_PARTY_INVITE_MAX_NUM"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        if (mFriend != null)
        {
            var textKey = UEDistrictConf.GetThirdPartyTextKey(ThirdPartyTextType.THIRD_PARTY_FRIEND_SEND_INVITE_MSG);
            // The friend's external name is formatted into the confirmation text.
            string content = string.Format(UEGlobal.GetString(textKey), mFriend.GetKakaoName());

            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, content, string.Empty,
               (withButton, info1, info2, info3) =>
               {
                   // Only the OK button sends the invite; cancel does nothing.
                   if (withButton == DlgMsgBox.MB_BUTTON.OK)
                   {
                       // 第三方 邀请函
                       SDKMan.GetInstance().KaKaoFriendSendInviteMessage(mFriend.GetAccountID(),
                           SuccessCallback,
                           FailCallback);
                   }
               });
        }
    }

    /// <summary>
    /// On success a notice is shown and the id is logged, then the friend manager is told about the
    /// invite by account id.
    /// </summary>
    void SuccessCallback(string kakaoID)
    {
        UEGlobal.ShowNotify(UEGlobal.GetString(UEDistrictConf.GetThirdPartyTextKey(ThirdPartyTextType.THIRD_PARTY_FRIEND_SEND_INVITE_MSG_SUCCESS)), DlgTipMan.MessageType.ERROR, false);
        BelraVex.UELogMan.LogError("SuccessCallback.......kakaoID == " + kakaoID, BelraVex.LoggerFile.LF_DEFAULT);

        if (mFriend != null && UEGlobal.GetFriendMan() != null)
        {
            UEGlobal.GetFriendMan().SendInviteKakaoFriend(mFriend.GetAccountID());
        }
       
    }

    void FailCallback(string kakaoID, int code, string msg)
    {
        // The failure code is appended to the text key before the lookup, so each code maps to its
        // own string.
        UEGlobal.ShowNotify(UEGlobal.GetString(UEDistrictConf.GetThirdPartyTextKey(ThirdPartyTextType.THIRD_PARTY_FRIEND_SEND_INVITE_MSG_FAIL) + code), DlgTipMan.MessageType.ERROR, false);
        BelraVex.UELogMan.LogError("FailCallback.......kakaoID == " + kakaoID + ", code == " + code + ", msg == " + msg, BelraVex.LoggerFile.LF_DEFAULT);
    }
}
