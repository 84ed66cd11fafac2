// Stand-in for TridentPINVOKE, the native entry points of the Trident platform SDK (SWIG). The native
// library is the SDK's and is not here: each call does nothing and answers zero, null or false,
// so the C# wrappers in src/Trident compile and run, and no sign-in or platform call succeeds.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	/// <summary>
	/// Each method takes the place of one of SWIG's DllImport externs for the platform SDK, using a
	/// plain C# body, so calling it never loads or looks up a native library. Creation calls and
	/// getters that hand back objects return zero, so every proxy built from them holds no native
	/// object.
	/// </summary>
	internal static class TridentPINVOKE
	{
		/// <summary>An exception the native side left for the wrapper to throw; the stand-in leaves none.</summary>
		internal static class SWIGPendingException
		{
			/// <summary>
			/// In SWIG, native code sets this per thread during a call, and Retrieve returns the
			/// exception and clears it. Here it stays false, so no wrapper ever throws after a
			/// call.
			/// </summary>
			public static bool Pending
			{
				get { return false; }
			}

			public static Exception Retrieve()
			{
				return null;
			}
		}

		/// <summary>
		/// SWIG's derived proxy constructors use this to get the base-class pointer. The stub
		/// ignores the given pointer and returns zero, even when the pointer is nonzero.
		/// </summary>
		public static IntPtr LCNoticeService_SWIGUpcast(IntPtr cPtr)
		{
			return IntPtr.Zero;
		}

		/// <summary>
		/// The native call hands the callback and context to the SDK. Here they are dropped, as in
		/// every callback-taking method in this class, so the caller is never called back.
		/// </summary>
		public static void LCNoticeService__getBanners(HandleRef swigCPtr, string viewId, Delegate callback, IntPtr context)
		{
		}

		public static void LCNoticeService__getNotice__SWIG_0(HandleRef swigCPtr, bool isRequestToServer, HandleRef noticeTypeList, Delegate callback, IntPtr context)
		{
		}

		public static void LCNoticeService__getNotice__SWIG_1(HandleRef swigCPtr, bool isRequestToServer, Delegate callback, IntPtr context)
		{
		}

		public static bool LCNoticeService_isWhiteListUser(HandleRef swigCPtr)
		{
			return false;
		}

		public static void LCNoticeService_markNotificationRead(HandleRef swigCPtr, long notificationId)
		{
		}

		public static string LCNoticeService_moduleVersion(HandleRef swigCPtr)
		{
			return null;
		}

		public static void LCNoticeService_setDebugLevel(HandleRef swigCPtr, int level)
		{
		}

		public static void LCNoticeService_showBoard(HandleRef swigCPtr, int category, string documentId, string boardTitle)
		{
		}

		public static int LCNoticeService_type(HandleRef swigCPtr)
		{
			return 0;
		}

		public static IntPtr LitmusService_SWIGUpcast(IntPtr cPtr)
		{
			return IntPtr.Zero;
		}

		public static void LitmusService__detect(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static string LitmusService_getVersion(HandleRef swigCPtr)
		{
			return null;
		}

		public static void LitmusService_setDebugLevel(HandleRef swigCPtr, int level)
		{
		}

		public static int LitmusService_type(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void LitmusService_updatePatternData(HandleRef swigCPtr)
		{
		}

		public static IntPtr NaverAdapterConfiguration_CopyData(HandleRef swigCPtr, HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static bool NaverAdapterConfiguration_Equals(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static IntPtr NaverAdapterConfiguration_Null()
		{
			return IntPtr.Zero;
		}

		public static bool NaverAdapterConfiguration_OpNotEqual(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static string NaverAdapterConfiguration_getConsumerKey(HandleRef swigCPtr)
		{
			return null;
		}

		public static string NaverAdapterConfiguration_getConsumerSecret(HandleRef swigCPtr)
		{
			return null;
		}

		public static bool NaverAdapterConfiguration_isNull(HandleRef swigCPtr)
		{
			return false;
		}

		public static IntPtr NaverAdapterConfiguration_setConsumerKey(HandleRef swigCPtr, string consumerKey)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NaverAdapterConfiguration_setConsumerSecret(HandleRef swigCPtr, string consumerSecret)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NeloConfiguration_CopyData(HandleRef swigCPtr, HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static bool NeloConfiguration_Equals(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static bool NeloConfiguration_OpNotEqual(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static int NeloConfiguration_getApplicationPhase(HandleRef swigCPtr)
		{
			return 0;
		}

		public static string NeloConfiguration_getProjectName(HandleRef swigCPtr)
		{
			return null;
		}

		public static string NeloConfiguration_getServerDomain(HandleRef swigCPtr)
		{
			return null;
		}

		public static int NeloConfiguration_getServerPort(HandleRef swigCPtr)
		{
			return 0;
		}

		public static string NeloConfiguration_getStabilityKey(HandleRef swigCPtr)
		{
			return null;
		}

		public static IntPtr NeloConfiguration_setProjectName(HandleRef swigCPtr, string projectName)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NeloConfiguration_setServerDomain(HandleRef swigCPtr, string serverDomain)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NeloConfiguration_setServerPort(HandleRef swigCPtr, int serverPort)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NeloConfiguration_setStabilityKey(HandleRef swigCPtr, string stabilityKey)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NetworkConfiguration_CopyData(HandleRef swigCPtr, HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static long NetworkConfiguration_DEFAULT_MAX_CACHE_BYTES_get()
		{
			return 0;
		}

		public static ushort NetworkConfiguration_DEFAULT_MAX_OPERATIONS_get()
		{
			return 0;
		}

		public static int NetworkConfiguration_DEFAULT_TIMEOUT_SECONDS_get()
		{
			return 0;
		}

		public static bool NetworkConfiguration_Equals(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static bool NetworkConfiguration_OpNotEqual(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static long NetworkConfiguration_getMaximumCacheSize(HandleRef swigCPtr)
		{
			return 0;
		}

		public static ushort NetworkConfiguration_getMaximumOperationNumber(HandleRef swigCPtr)
		{
			return 0;
		}

		public static int NetworkConfiguration_getTimeOut(HandleRef swigCPtr)
		{
			return 0;
		}

		public static IntPtr NetworkConfiguration_setMaximumCacheSize(HandleRef swigCPtr, long size)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NetworkConfiguration_setMaximumOperationNumber(HandleRef swigCPtr, ushort number)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NetworkConfiguration_setTimeout(HandleRef swigCPtr, int timeOutSeconds)
		{
			return IntPtr.Zero;
		}

		public static void NetworkManager__send(HandleRef swigCPtr, HandleRef request, Delegate callback, IntPtr context)
		{
		}

		public static IntPtr NetworkManager_getSharedNetworkManager()
		{
			return IntPtr.Zero;
		}

		public static void NetworkManager_setDebugLevel(HandleRef swigCPtr, int level)
		{
		}

		public static int NetworkRequest_DEFAULT_TIMEOUT_SECONDS_get()
		{
			return 0;
		}

		/// <summary>
		/// C# requires the out size to be assigned, so it comes back 0, paired with a null buffer.
		/// </summary>
		public static IntPtr NetworkRequest__getBodyBuffer(HandleRef swigCPtr, out uint outSize)
		{
			outSize = default(uint);
			return IntPtr.Zero;
		}

		public static IntPtr NetworkRequest__getHeaders(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static long NetworkRequest__getTimeout(HandleRef swigCPtr)
		{
			return 0;
		}

		/// <summary>
		/// The data array and its length are ignored and nothing is stored, so a later
		/// _getBodyBuffer still gives a null pointer and size 0.
		/// </summary>
		public static IntPtr NetworkRequest__setBody(HandleRef swigCPtr, byte[] data, uint length)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NetworkRequest__setTimeout(HandleRef swigCPtr, long seconds)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NetworkRequest_appendHeader(HandleRef swigCPtr, string name, string value)
		{
			return IntPtr.Zero;
		}

		public static void NetworkRequest_clearHeaders(HandleRef swigCPtr)
		{
		}

		public static int NetworkRequest_getCacheLoadControl(HandleRef swigCPtr)
		{
			return 0;
		}

		public static string NetworkRequest_getCustomCacheKey(HandleRef swigCPtr)
		{
			return null;
		}

		public static string NetworkRequest_getHeader(HandleRef swigCPtr, string name)
		{
			return null;
		}

		public static int NetworkRequest_getMethod(HandleRef swigCPtr)
		{
			return 0;
		}

		public static string NetworkRequest_getPreferedCacheKey(HandleRef swigCPtr)
		{
			return null;
		}

		public static string NetworkRequest_getUrl(HandleRef swigCPtr)
		{
			return null;
		}

		public static bool NetworkRequest_hasCustomCacheKey(HandleRef swigCPtr)
		{
			return false;
		}

		public static void NetworkRequest_removeHeader(HandleRef swigCPtr, string name)
		{
		}

		public static IntPtr NetworkRequest_setCacheLoadControl(HandleRef swigCPtr, int cacheControl)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NetworkRequest_setCustomCacheKey(HandleRef swigCPtr, string key)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NetworkRequest_setMethod(HandleRef swigCPtr, int method)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NetworkRequest_setUrl(HandleRef swigCPtr, string url)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NetworkResponse__getBodyBuffer(HandleRef swigCPtr, out uint outSize)
		{
			outSize = default(uint);
			return IntPtr.Zero;
		}

		public static IntPtr NetworkResponse__getHeaders(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static int NetworkResponse_getConnectionType(HandleRef swigCPtr)
		{
			return 0;
		}

		public static string NetworkResponse_getErrorMessage(HandleRef swigCPtr)
		{
			return null;
		}

		public static string NetworkResponse_getHeader(HandleRef swigCPtr, string name)
		{
			return null;
		}

		public static int NetworkResponse_getStatus(HandleRef swigCPtr)
		{
			return 0;
		}

		public static bool NetworkResponse_isCached(HandleRef swigCPtr)
		{
			return false;
		}

		public static bool NetworkResponse_isSucceed(HandleRef swigCPtr)
		{
			return false;
		}

		public static IntPtr NotificationAppInfo_CopyData(HandleRef swigCPtr, HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NotificationAppInfo_extras(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NotificationAppInfo_getExtras(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static string NotificationAppInfo_getMarketAppLink(HandleRef swigCPtr)
		{
			return null;
		}

		public static string NotificationAppInfo_getMarketBrowserLink(HandleRef swigCPtr)
		{
			return null;
		}

		public static string NotificationAppInfo_getVersion(HandleRef swigCPtr)
		{
			return null;
		}

		public static void NotificationAppInfo_setExtras(HandleRef swigCPtr, HandleRef value)
		{
		}

		public static void NotificationAppInfo_setMarketAppLink(HandleRef swigCPtr, string value)
		{
		}

		public static void NotificationAppInfo_setMarketBrowserLink(HandleRef swigCPtr, string value)
		{
		}

		public static void NotificationAppInfo_setVersion(HandleRef swigCPtr, string value)
		{
		}

		public static string NotificationBannerButtonInfo_getButtonText(HandleRef swigCPtr)
		{
			return null;
		}

		public static IntPtr NotificationBannerButtonInfo_getButtonTextColor(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static string NotificationBannerButtonInfo_getButtonUrl(HandleRef swigCPtr)
		{
			return null;
		}

		public static void NotificationBannerButtonInfo_setButtonText(HandleRef swigCPtr, string text)
		{
		}

		public static void NotificationBannerButtonInfo_setButtonTextColor(HandleRef swigCPtr, HandleRef color)
		{
		}

		public static void NotificationBannerButtonInfo_setButtonUrl(HandleRef swigCPtr, string url)
		{
		}

		public static IntPtr NotificationBannerInfo_SWIGUpcast(IntPtr cPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NotificationBannerInfo_getBackgroundColor(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static int NotificationBannerInfo_getBannerType(HandleRef swigCPtr)
		{
			return 0;
		}

		public static IntPtr NotificationBannerInfo_getButtonInfo1(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NotificationBannerInfo_getButtonInfo2(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr NotificationBannerInfo_getDescriptionColor(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static string NotificationBannerInfo_getDescriptionText(HandleRef swigCPtr)
		{
			return null;
		}

		public static IntPtr NotificationBannerInfo_getTitleColor(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static string NotificationBannerInfo_getTitleText(HandleRef swigCPtr)
		{
			return null;
		}

		public static string NotificationBannerInfo_getViewId(HandleRef swigCPtr)
		{
			return null;
		}

		public static void NotificationBannerInfo_setBackgroundColor(HandleRef swigCPtr, HandleRef color)
		{
		}

		public static void NotificationBannerInfo_setBannerType(HandleRef swigCPtr, int type)
		{
		}

		public static void NotificationBannerInfo_setButtonInfo1(HandleRef swigCPtr, HandleRef buttonInfo)
		{
		}

		public static void NotificationBannerInfo_setButtonInfo2(HandleRef swigCPtr, HandleRef buttonInfo)
		{
		}

		public static void NotificationBannerInfo_setDescriptionColor(HandleRef swigCPtr, HandleRef color)
		{
		}

		public static void NotificationBannerInfo_setDescriptionText(HandleRef swigCPtr, string description)
		{
		}

		public static void NotificationBannerInfo_setTitleColor(HandleRef swigCPtr, HandleRef color)
		{
		}

		public static void NotificationBannerInfo_setTitleText(HandleRef swigCPtr, string title)
		{
		}

		public static void NotificationBannerInfo_setViewId(HandleRef swigCPtr, string viewId)
		{
		}

		public static IntPtr TridentConfiguration_CopyData(HandleRef swigCPtr, HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static int TridentConfiguration_DEFAULT_GUEST_RESET_LIMIT_HOUR_get()
		{
			return 0;
		}

		public static int TridentConfiguration_DEFAULT_LCNOTICE_TIMEOUT_SECONDS_get()
		{
			return 0;
		}

		public static int TridentConfiguration_DEFAULT_LINEADAPTER_TIMEOUT_SECONDS_get()
		{
			return 0;
		}

		public static bool TridentConfiguration_Equals(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static bool TridentConfiguration_OpNotEqual(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static string TridentConfiguration__getGcmProjectNumber(HandleRef swigCPtr)
		{
			return null;
		}

		public static IntPtr TridentConfiguration__setGcmProjectNumber(HandleRef swigCPtr, string gcmProjectNumber)
		{
			return IntPtr.Zero;
		}

		public static string TridentConfiguration_getApplicationIdentifier(HandleRef swigCPtr)
		{
			return null;
		}

		public static int TridentConfiguration_getApplicationPhase(HandleRef swigCPtr)
		{
			return 0;
		}

		public static int TridentConfiguration_getDebugLevel(HandleRef swigCPtr)
		{
			return 0;
		}

		public static IntPtr TridentConfiguration_getGoogleAdapterConfiguration(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static int TridentConfiguration_getGuestResetTimeLimit(HandleRef swigCPtr)
		{
			return 0;
		}

		public static int TridentConfiguration_getLCNoticeTimeoutSeconds(HandleRef swigCPtr)
		{
			return 0;
		}

		public static int TridentConfiguration_getLineAdapterTimeoutSeconds(HandleRef swigCPtr)
		{
			return 0;
		}

		public static IntPtr TridentConfiguration_getNaverAdapterConfiguration(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_getNeloConfiguration(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_getNetworkConfiguration(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static bool TridentConfiguration_getOffLineMode(HandleRef swigCPtr)
		{
			return false;
		}

		public static int TridentConfiguration_getUILanguage(HandleRef swigCPtr)
		{
			return 0;
		}

		public static IntPtr TridentConfiguration_googleAdapterConfiguration(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_naverAdapterConfiguration(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_neloConfiguration(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_networkConfiguration(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setApplicationIdentifier(HandleRef swigCPtr, string appId)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setApplicationPhase(HandleRef swigCPtr, int phase)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setDebugLevel(HandleRef swigCPtr, int level)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setGoogleAdapterConfiguration(HandleRef swigCPtr, HandleRef googleAdapterCfg)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setGuestResetTimeLimit(HandleRef swigCPtr, int guestResetTimeLimitInHours)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setLCNoticeTimeoutSeconds(HandleRef swigCPtr, int timeoutSeconds)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setLineAdapterTimeoutSeconds(HandleRef swigCPtr, int timeoutSeconds)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setNaverAdapterConfiguration(HandleRef swigCPtr, HandleRef naverAdapterCfg)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setNeloConfiguration(HandleRef swigCPtr, HandleRef neloCfg)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setNetworkConfiguration(HandleRef swigCPtr, HandleRef networkCfg)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setOffLineMode(HandleRef swigCPtr, bool offLineMode)
		{
			return IntPtr.Zero;
		}

		public static IntPtr TridentConfiguration_setUILanguage(HandleRef swigCPtr, int lang)
		{
			return IntPtr.Zero;
		}

		public static string TridentSDK_HttpHeaderAppId_get()
		{
			return null;
		}

		public static string TridentSDK_HttpHeaderDeviceId_get()
		{
			return null;
		}

		/// <summary>
		/// Any descriptor, valid or not, gives 0 here. _utc_time and _tz_offset below also answer
		/// 0.
		/// </summary>
		public static long TridentSDK__from_iso8601(HandleRef swigCPtr, string descriptor)
		{
			return 0;
		}

		/// <summary>
		/// The config, callback and context are ignored and no state changes.
		/// TridentSDK_isInitialized therefore keeps answering false after this call, and no
		/// completion is ever reported.
		/// </summary>
		public static void TridentSDK__initialize(HandleRef swigCPtr, HandleRef config, Delegate callback, IntPtr context)
		{
		}

		public static string TridentSDK__sdkVersion()
		{
			return null;
		}

		public static void TridentSDK__setOnlineMode(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static string TridentSDK__to_format(HandleRef swigCPtr, string format)
		{
			return null;
		}

		public static string TridentSDK__to_iso8601(HandleRef swigCPtr, long timestamp, bool include_timezone)
		{
			return null;
		}

		public static string TridentSDK__tz_name(HandleRef swigCPtr)
		{
			return null;
		}

		public static int TridentSDK__tz_offset(HandleRef swigCPtr)
		{
			return 0;
		}

		public static long TridentSDK__utc_time(HandleRef swigCPtr)
		{
			return 0;
		}

		public static string TridentSDK_addRegionCodeToUrl(HandleRef swigCPtr, string gameServerUrl)
		{
			return null;
		}

		public static void TridentSDK_clearNetworkCache(HandleRef swigCPtr)
		{
		}

		public static string TridentSDK_getAppId(HandleRef swigCPtr)
		{
			return null;
		}

		public static string TridentSDK_getCdnServerUrl(HandleRef swigCPtr)
		{
			return null;
		}

		public static long TridentSDK_getCurrentNetworkCacheSize(HandleRef swigCPtr)
		{
			return 0;
		}

		public static IntPtr TridentSDK_getDeviceDetails(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static string TridentSDK_getGameServerUrl(HandleRef swigCPtr)
		{
			return null;
		}

		/// <summary>
		/// The SDK's instance pointer is zero here, so a proxy built from it holds no native
		/// object, and every TridentSDK_ call above and below receives an empty handle.
		/// </summary>
		public static IntPtr TridentSDK_getInstance()
		{
			return IntPtr.Zero;
		}

		public static long TridentSDK_getMaxNetworkCacheSize(HandleRef swigCPtr)
		{
			return 0;
		}

		public static int TridentSDK_getPhase(HandleRef swigCPtr)
		{
			return 0;
		}

		public static string TridentSDK_getPreferedProxyServerHost(HandleRef swigCPtr)
		{
			return null;
		}

		public static string TridentSDK_getSecureGameServerUrl(HandleRef swigCPtr)
		{
			return null;
		}

		public static IntPtr TridentSDK_getTelephonyDetails(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static int TridentSDK_getUILanguage(HandleRef swigCPtr)
		{
			return 0;
		}

		public static string TridentSDK_getUUID(HandleRef swigCPtr)
		{
			return null;
		}

		public static bool TridentSDK_isInitialized(HandleRef swigCPtr)
		{
			return false;
		}

		public static bool TridentSDK_isInitializing(HandleRef swigCPtr)
		{
			return false;
		}

		public static bool TridentSDK_isOfflineMode(HandleRef swigCPtr)
		{
			return false;
		}

		public static void TridentSDK_setUILanguage(HandleRef swigCPtr, int lang)
		{
		}

		/// <summary>
		/// Freeing does nothing here. Every pointer this class hands out is zero, so these delete
		/// calls have nothing to free.
		/// </summary>
		public static void delete_NaverAdapterConfiguration(HandleRef swigCPtr)
		{
		}

		public static void delete_NeloConfiguration(HandleRef swigCPtr)
		{
		}

		public static void delete_NetworkConfiguration(HandleRef swigCPtr)
		{
		}

		public static void delete_NetworkRequest(HandleRef swigCPtr)
		{
		}

		public static void delete_NetworkResponse(HandleRef swigCPtr)
		{
		}

		public static void delete_NotificationAppInfo(HandleRef swigCPtr)
		{
		}

		public static void delete_NotificationBannerButtonInfo(HandleRef swigCPtr)
		{
		}

		public static void delete_NotificationBannerInfo(HandleRef swigCPtr)
		{
		}

		public static void delete_TridentConfiguration(HandleRef swigCPtr)
		{
		}

		public static IntPtr new_NaverAdapterConfiguration__SWIG_0(string consumerKey, string consumerSecret)
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NaverAdapterConfiguration__SWIG_1(HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NeloConfiguration__SWIG_0()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NeloConfiguration__SWIG_1(HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NetworkConfiguration__SWIG_0()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NetworkConfiguration__SWIG_1(HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NetworkRequest__SWIG_0()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NetworkRequest__SWIG_1(string url)
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NetworkRequest__SWIG_2(HandleRef other)
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NetworkResponse__SWIG_0()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NetworkResponse__SWIG_1(HandleRef other)
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NotificationAppInfo__SWIG_0()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NotificationAppInfo__SWIG_1(HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NotificationBannerButtonInfo__SWIG_0()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NotificationBannerButtonInfo__SWIG_1(HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NotificationBannerInfo__SWIG_0()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_NotificationBannerInfo__SWIG_1(HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		/// <summary>
		/// The app id is dropped and zero is returned, so a configuration created here keeps no
		/// settings, and its getters answer 0, null or false.
		/// </summary>
		public static IntPtr new_TridentConfiguration(string appId)
		{
			return IntPtr.Zero;
		}
	}
}
