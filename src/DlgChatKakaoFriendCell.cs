/*
 * Friend list cell that extends DlgChatRoleCellBase with an external account name, an icon loaded
 * from a URL, and a same-server label. ShowKakaoInfo shows either that block or the profession
 * icon, never both.
 */
using UnityEngine;

public class DlgChatKakaoFriendCell : DlgChatRoleCellBase
{
    public GameObject KaokaoObj;
    public UITexture KakaoIcon;
    public UILabel KakaoName;
    public UILabel InSameServer;

    public void SetKakaoInfo(string iconUrl, string kakaoName, bool hasRole = false)
    {
        if (KakaoName != null)
        {
            KakaoName.text = kakaoName;
        }

        IsKakaoFriendInSameServer(hasRole);

        if (KakaoIcon != null)
        {
            // The old texture is cleared before loading starts, so a reused cell does not keep the
            // previous friend's icon.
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

    public void IsKakaoFriendInSameServer(bool hasRole)
    {
        if (InSameServer != null)
        {
            // hasRole selects which of the two third-party text keys is looked up.
            InSameServer.text = UEGlobal.GetString(hasRole ? 
                UEDistrictConf.GetThirdPartyTextKey(ThirdPartyTextType.THIRD_PARTY_IN_SAME_SERVER) : 
                UEDistrictConf.GetThirdPartyTextKey(ThirdPartyTextType.THIRD_PARTY_NO_SAME_SERVER));
        }
    }
}
