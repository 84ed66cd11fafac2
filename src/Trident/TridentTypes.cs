// The Trident SDK's enums, GameInfo and callback delegates, in a file of their own
// so that they build with the rest of the SDK in stubs/Plugins.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	/// <summary>
	/// Codes are negative and fall in two short runs (-3840 to -3843 and -3856 to -3857), with
	/// ApiUnknownError alone at -4080. The members are not contiguous, and a cast from any other
	/// int still compiles.
	/// </summary>
	public enum ApiError
	{
		BadRequestError = -3840,
		ServerInternalError = -3841,
		NetworkError = -3842,
		InvalidMessageError = -3843,
		AccessTokenExpiredError = -3856,
		InvalidAccessTokenError = -3857,
		ApiUnknownError = -4080
	}

	public enum AuthError
	{
		AuthInvalidRequestParameterError = -512,
		AuthProviderNotSupportedError = -514,
		AuthServerInternalError = -515,
		AuthenticationProviderAccessTokenExpiredError = -528,
		AuthenticationProviderInvalidAccessTokenError = -529,
		AuthenticationAccessTokenExpiredError = -531,
		AuthenticationProviderChangeFailedError = -532,
		AuthorizationAccessTokenPurgedError = -544,
		AuthorizationInvalidAccessTokenError = -545,
		AuthorizationAccessTokenExpiredError = -546
	}

	/// <summary>
	/// AuthProviderFirst and AuthProviderNone share 0, and AuthProviderLAST shares 5 with
	/// AuthProviderGoogle. A loop from First to LAST therefore visits 0 to 5, and ToString on 0 or
	/// 5 may return either of the two names for that value.
	/// </summary>
	public enum AuthProvider
	{
		AuthProviderFirst = 0,
		AuthProviderNone = 0,
		AuthProviderGuest = 1,
		AuthProviderFACEBOOK = 2,
		AuthProviderLINE = 3,
		AuthProviderNaver = 4,
		AuthProviderGoogle = 5,
		AuthProviderLAST = 5
	}

	/// <summary>
	/// Values are implicit, 0 to 2 in declaration order, so inserting a member renumbers every
	/// member after it.
	/// </summary>
	public enum AuthUserDataMigrationOption
	{
		AuthLoadExistingUserData,
		AuthMigrateCurrentUserData,
		AuthMigrationUserCancel
	}

	/// <summary>
	/// Billing codes fall in blocks: -62208 to -62209, -62224 to -62228, -62240 to -62245, -62272
	/// to -62275, and -62304 to -62309.
	/// </summary>
	public enum BillingError
	{
		BillingInitializedError = -62208,
		BillingAuthorizedError = -62209,
		BillingInvalidParameterError = -62224,
		BillingAlreadyInProgressError = -62225,
		BillingCanNotUseMarketError = -62226,
		BillingMarketConnectionError = -62227,
		BillingUnknownError = -62228,
		BillingReservationFailError = -62240,
		BillingReservationRefusalError = -62241,
		BillingReservationNetworkError = -62242,
		BillingReservationServerError = -62243,
		BillingReservationAuthorizationError = -62244,
		BillingReservationUnexpectedResponseError = -62245,
		BillingAppStoreFailError = -62272,
		BillingAppStoreCancelError = -62273,
		BillingAppStoreUnexpectedResponseError = -62274,
		BillingDeferredState = -62275,
		BillingVerificationFailError = -62304,
		BillingVerificationRefusalError = -62305,
		BillingVerificationNetworkError = -62306,
		BillingVerificationServerError = -62307,
		BillingVerificationAuthorizationError = -62308,
		BillingVerificationUnexpectedResponseError = -62309
	}

	/// <summary>
	/// Implicit values run 0 to 3, so default(CacheLoadControl) is AlwaysNetwork.
	/// </summary>
	public enum CacheLoadControl
	{
		AlwaysNetwork,
		PreferNetwork,
		PreferCache,
		AlwaysCache
	}

	/// <summary>
	/// Two runs of codes: -61984 to -61986 and -62080 to -62081.
	/// </summary>
	public enum CredentialsProviderError
	{
		CredentialsProviderAlreadyAuthorizingError = -61984,
		CredentialsProviderFailedToChangeProviderError = -61985,
		CredentialsProviderAuthAdapterUnavailableError = -61986,
		CredentialsProviderAuthAdapterFailedError = -62080,
		CredentialsProviderAuthAdapterUserCanceledError = -62081
	}

	/// <summary>
	/// Implicit values run 0 to 9 in declaration order. DebugLevelOff is the highest value and is
	/// the one GameInfo.AppDebugLevel selects.
	/// </summary>
	public enum DebugLevel
	{
		DebugLevelTrace,
		DebugLevelDebug,
		DebugLevelInfo,
		DebugLevelNotice,
		DebugLevelWarn,
		DebugLevelErr,
		DebugLevelCritical,
		DebugLevelAlert,
		DebugLevelEmerg,
		DebugLevelOff
	}

	/// <summary>
	/// Every member is const, so its value is compiled into each place that reads it. Changing one
	/// means rebuilding those callers.
	/// </summary>
	public static class GameInfo
	{
		public const string ApplicationId = "YOUR_APPLICATION_ID";

		public const string ChannelId = "YOUR_CHANNEL_ID";

		/// <summary>
		/// Selects StagingPhase, value 1 of Phase.
		/// </summary>
		public const Phase AppPhase = Phase.StagingPhase;

		public const bool OfflineMode = false;

		public const DebugLevel AppDebugLevel = DebugLevel.DebugLevelOff;

		/// <summary>
		/// This timeout and the next two are in seconds, 30 each.
		/// </summary>
		public const int NoticeTimeoutSeconds = 30;

		public const int LineAdapterTimeoutSeconds = 30;

		public const int NetworkTimeoutSeconds = 30;

		public const int NetworkMaxOperationNumber = 4;

		/// <summary>
		/// 5242880 bytes is 5 × 1024 × 1024, that is 5 MiB.
		/// </summary>
		public const int NetworkMaxCacheSizeInBytes = 5242880;

		public const bool UseGraph = true;

		public const bool UseGrowthy = true;

		public const bool UseRanking = false;

		public const bool UsePush = true;

		public const bool UseNelo = false;

		public const string NeloProjectName = "";

		public const string NeloServerDomain = "nelo.example";

		public const int NeloServerPort = 10006;

		public const string NeloStabilityKey = "StabilityCode";

		public const string AndroidPackageName = "com.example.sampleapp";

		public const string AndroidPushTitle = "[LINE]SampleApp";

		public const bool AndroidUsePushSample = true;

		public const string GcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER";

		/// <summary>
		/// TridentEnglish is value 0 of TridentLanguage, which is also its default.
		/// </summary>
		public const TridentLanguage Language = TridentLanguage.TridentEnglish;

		public const bool UseFacebook = false;

		public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";

		public const string FacebookDisplayName = "ue";

		public const bool UseFacebookGraph = false;

		public const bool UseNaver = false;

		public const string NaverConsumerKey = "";

		public const string NaverConsumerSecret = "";

		public const bool UseGPG = true;

		public const string GPGApplicationId = "YOUR_GPG_APPLICATION_ID";

		public const string GPGClientId = "YOUR_GPG_CLIENT_ID";

		public const bool UseInGameNotice = true;

		public const int GuestResetTimeLimitInHours = 0;
	}

	/// <summary>
	/// All four callback delegates share one shape: a success flag, a flag saying whether the
	/// result came from cache, the payload, then an Error.
	/// </summary>
	public delegate void GetPagingUserKeysCallbackDelegate(bool isSuccess, bool isCache, GraphKeyResponse graphKeyResponse, Error error);

	public delegate void GetPagingUserProfilesCallbackDelegate(bool isSuccess, bool isCache, GraphProfileResponse graphProfileResponse, Error error);

	public delegate void GetUserProfileCallbackDelegate(bool isSuccess, bool isCache, UserProfile userProfile, Error error);

	public delegate void GetUserProfilesCallbackDelegate(bool isSuccess, bool isCache, UserProfileList userProfileList, Error error);

	public enum GraphError
	{
		GraphInvalidParameterError = -1024,
		GraphUnsupportedProviderError = -1025,
		GraphExpiredAccessTokenError = -1026,
		GraphInternalServerError = -1040,
		GraphNoDataError = -1041,
		GraphEventInvalidParameterError = -1056,
		GraphEventInvalidAccountError = -1057,
		GraphEventInternalServerError = -1072,
		GraphEventInvalidServiceError = -1073,
		GraphEventUnsupportedServiceProviderError = -1074,
		GraphEventUnsupportedEventProcedureError = -1075,
		GraphEventNotCompletedError = -1076,
		GraphInvalidResponseFormatError = -1088
	}

	/// <summary>
	/// Event types start at 1, so 0 names no member. GraphEventReservedMax sits at 99, far above
	/// the three used values.
	/// </summary>
	public enum GraphEventType
	{
		GraphEventInvitation = 1,
		GraphEventPresent = 2,
		GraphEventBrags = 3,
		GraphEventReservedMax = 99
	}

	/// <summary>
	/// CategoryEvent to CategoryOthers are 0 to 5, and CategoryUnknown jumps to 99, leaving 6 to 98
	/// unnamed.
	/// </summary>
	public enum IGNDocumentCategory
	{
		CategoryEvent,
		CategoryImportant,
		CategoryCampaign,
		CategoryUpdate,
		CategoryMaintenance,
		CategoryOthers,
		CategoryUnknown = 99
	}

	public enum IGNServiceError
	{
		IGNInitializedError = -63761,
		IGNNetworkError = -63762,
		IGNServerError = -63763,
		IGNParameterError = -63764,
		IGNNoDataError = -63765,
		/// <summary>
		/// IGNUnknownError is listed last but holds the base value -63760. The named errors count
		/// down from -63761 to -63765.
		/// </summary>
		IGNUnknownError = -63760
	}

	public enum IdentityProviderError
	{
		IdentityProviderAlreadyAuthorizingError = -62016,
		IdentityProviderInvalidProviderError = -62017,
		IdentityProviderInvalidAccessTokenError = -62018,
		IdentityProviderUserCanceledMigrationError = -62019
	}

	public enum LCNoticeServiceBoardCategory
	{
		LCNoticeBoardNotice,
		LCNoticeBoardHelp,
		LCNoticeBoardTerms
	}

	public enum LCNoticeServiceError
	{
		LCNoticeInitializedError = -63745,
		LCNoticeNetworkError = -63746,
		LCNoticeServerError = -63747,
		LCNoticeParameterError = -63748,
		LCNoticeNoDataError = -63749,
		/// <summary>
		/// Same layout as the in-game notice errors: LCNoticeUnknownError is -63744, and the named
		/// errors run from -63745 to -63749.
		/// </summary>
		LCNoticeUnknownError = -63744
	}

	public enum LCNoticeServiceType
	{
		LCNoticeForceUpdate,
		LCNoticeMaintenance,
		LCNoticeUpdate,
		LCNoticeSystem,
		LCNoticePage,
		/// <summary>
		/// LCNoticeForceUpdate to LCNoticePage are 0 to 4, with LCNoticeUnknown at 99.
		/// </summary>
		LCNoticeUnknown = 99
	}

	/// <summary>
	/// SandboxPhase, StagingPhase and ReleasePhase are 0, 1 and 2.
	/// </summary>
	public enum Phase
	{
		SandboxPhase,
		StagingPhase,
		ReleasePhase
	}

	/// <summary>
	/// Push codes are -1536 to -1538, plus -1552 on its own.
	/// </summary>
	public enum PushError
	{
		PushInvalidParameterError = -1536,
		PushInternalServerError = -1537,
		PushServiceUnavailableError = -1538,
		PushInvalidResponseFormatError = -1552
	}

	public enum PushStatus
	{
		/// <summary>
		/// PushStatusUnknow is 0, so an unset PushStatus reads as unknown.
		/// </summary>
		PushStatusUnknow,
		PushStatusOn,
		PushStatusOff
	}

	public enum ServiceType
	{
		/// <summary>
		/// ServiceTypeUnknow is 0, the default value, and the services follow as 1 to 10 in
		/// declaration order.
		/// </summary>
		ServiceTypeUnknow,
		ServiceAuth,
		ServiceLitmus,
		ServiceLAN,
		ServiceBilling,
		ServiceGraph,
		ServiceGrowthy,
		ServiceRanking,
		ServicePush,
		ServiceNelo,
		ServiceInGameNotice
	}

	public enum TridentLanguage
	{
		TridentEnglish,
		TridentSpanish,
		TridentJapanese,
		TridentKorean,
		TridentThai,
		TridentChineseSimplified,
		TridentChineseTraditional
	}
}
