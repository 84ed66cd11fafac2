/*
 * Answers per-region feature questions. Apart from the third-party text lookup and the
 * account-friend check, each method returns a fixed true, false, number, empty string or null.
 */
using System.Collections.Generic;

public class UEDistrictConf {

	static public bool IsAuctionGetBindCash() {
		return true;
	}

	static public bool IsEnableRadomName() {
		return true;
	}

	/// <summary>
	/// A limit of 14, separate from UEConfig.MAX_USERNAME_LENGTH, which is 24.
	/// </summary>
	static public int GetMaxNameLen() {
		return 14;
	}

	static public bool IsEnableLocalNotify() {
		return true;
	}
	static public bool StopUpdateAudio() {
		return false;
	}

	static public bool IsSouthEastMobileControl() {
		return false;
	}

	static public bool IsMailSupportAddonAndMoney() {
		return false;
	}

	static public string GetLoginApplicationID() {
		return string.Empty;
	}
	/// <summary>
	/// Maps each listed text type to a localisation key. A type with no matching case returns
	/// string.Empty.
	/// </summary>
	static public string GetThirdPartyTextKey(ThirdPartyTextType textType){

		string textKey = string.Empty;
	
		switch(textType){
		case ThirdPartyTextType.THIRD_PARTY_FRIEND:
			textKey = "FIREND_KAKAO_FRIEND";
			break;

		case ThirdPartyTextType.THIRD_PARTY_FRIEND_INVITE:
			textKey = "FIREND_KAKAO_FRIEND_INVITE";
			break;

		case ThirdPartyTextType.THIRD_PARTY_FRIEND_IN_GAME:
			textKey = "FIREND_KAKAO_FRIEND_IN_GAME";
			break;

		case ThirdPartyTextType.THIRD_PARTY_IN_SAME_SERVER:
			textKey = "FRIEND_KAKAO_IN_SAME_SERVER";
			break;

		case ThirdPartyTextType.THIRD_PARTY_NO_SAME_SERVER:
			textKey = "FRIEND_KAKAO_NO_SAME_SERVER";
			break;

		case ThirdPartyTextType.THIRD_PARTY_FRIEND_SEND_INVITE_MSG:
			textKey = "FIREND_KAKAO_FRIEND_SEND_INVITE_MSG";
			break;

		case ThirdPartyTextType.THIRD_PARTY_FRIEND_SEND_INVITE_MSG_SUCCESS:
			textKey = "FIREND_KAKAO_FRIEND_SEND_INVITE_MSG_SUCCESS";
			break;

		case ThirdPartyTextType.THIRD_PARTY_FRIEND_SEND_INVITE_MSG_FAIL:
			textKey = "FIREND_KAKAO_FRIEND_SEND_INVITE_MSG_FAIL";
			break;

		case ThirdPartyTextType.THIRD_PARTY_BIND_GUEST:
			textKey = "FIREND_KAKAO_FRIEND_BIND_GUEST";
			break;
		
		}
	
		return textKey;
	}

	static public bool CanBindThirdPartyAccount() {
		return false;
	}

	static public  bool IsLogoutBtnUsedForContactUs()
	{
		return false;
	}

	static public bool IsDisableGiftCard()
	{
		return false;
	}

	static public bool IsDisableOtherGameSetting()
	{
		return false;
	}

	static public bool IsMultiLanguage()
	{
		return false;
	}

	/// <summary>
	/// Returns null rather than an empty list, so callers must check for null before iterating.
	/// </summary>
	static public List<LANGUAGE> GetSupportLanguageList()
	{
		return null;
	}

	static public bool Is3rdPartyWhatsNew()
	{
		return false;
	}

	/// <summary>
	/// Consults the function switch, but both branches return false, so the result is false
	/// whatever the switch says.
	/// </summary>
	static public bool IsAccountFriendFuncOpen()
	{
		if(!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_ACCOUNT_FRIEND))
			//可能回包比激活报要慢，导致帐号互动一开始没打开，之后功能开了也一直显示icon
		{
			return false;
		}

		return false;
	}
	static public bool CanShowLoginButton(){

		return true;

	}




};
