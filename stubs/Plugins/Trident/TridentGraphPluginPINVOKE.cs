// Stand-in for TridentGraphPluginPINVOKE, the native entry points of the Trident SDK's friend-graph plug-in (SWIG). The native
// library is the SDK's and is not here: each call does nothing and answers zero, null or false,
// so the C# wrappers in src/Trident compile and run, and no sign-in or platform call succeeds.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	/// <summary>
	/// Each entry point stands in for one of SWIG's extern methods, which are bound with DllImport
	/// to the plug-in's native library; here each is a plain static method with a C# body, so
	/// calling one looks up and loads no native library. Calls that hand back a pointer give zero,
	/// so any proxy built from one holds no native object.
	/// </summary>
	internal static class TridentGraphPluginPINVOKE
	{
		/// <summary>An exception the native side left for the wrapper to throw; the stand-in leaves none.</summary>
		internal static class SWIGPendingException
		{
			/// <summary>
			/// In SWIG this flag is kept per thread: native code sets it during a call, and
			/// Retrieve hands the exception back and clears it. Here it is fixed at false, so the
			/// wrappers' checks after each call never throw.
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
		/// The native call passes the callback and context on to the SDK. Here both are dropped, in
		/// this method and in every callback-taking method below, so whatever waits on the result
		/// is never called back.
		/// </summary>
		public static void GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_0(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit, int cachePolicy)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_1(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_2(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_3(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriends__SWIG_0(HandleRef swigCPtr, HandleRef userKeyListOfFriends, Delegate callback, IntPtr context, bool isWithProviderInfo, int cachePolicy)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriends__SWIG_1(HandleRef swigCPtr, HandleRef userKeyListOfFriends, Delegate callback, IntPtr context, bool isWithProviderInfo)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriends__SWIG_2(HandleRef swigCPtr, HandleRef userKeyListOfFriends, Delegate callback, IntPtr context)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriends__SWIG_3(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo, int cachePolicy)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriends__SWIG_4(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriends__SWIG_5(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriends__SWIG_6(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset)
		{
		}

		public static void GameFriendsGraphInterface__getGameFriends__SWIG_7(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static int GraphKeyResponse_count_get(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void GraphKeyResponse_count_set(HandleRef swigCPtr, int value)
		{
		}

		public static int GraphKeyResponse_limit_get(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void GraphKeyResponse_limit_set(HandleRef swigCPtr, int value)
		{
		}

		public static int GraphKeyResponse_offset_get(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void GraphKeyResponse_offset_set(HandleRef swigCPtr, int value)
		{
		}

		public static int GraphKeyResponse_total_get(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void GraphKeyResponse_total_set(HandleRef swigCPtr, int value)
		{
		}

		public static IntPtr GraphKeyResponse_userKeys_get(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static void GraphKeyResponse_userKeys_set(HandleRef swigCPtr, HandleRef value)
		{
		}

		public static int GraphProfileResponse_count_get(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void GraphProfileResponse_count_set(HandleRef swigCPtr, int value)
		{
		}

		public static int GraphProfileResponse_limit_get(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void GraphProfileResponse_limit_set(HandleRef swigCPtr, int value)
		{
		}

		public static int GraphProfileResponse_offset_get(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void GraphProfileResponse_offset_set(HandleRef swigCPtr, int value)
		{
		}

		public static int GraphProfileResponse_total_get(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void GraphProfileResponse_total_set(HandleRef swigCPtr, int value)
		{
		}

		public static IntPtr GraphProfileResponse_userProfiles_get(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static void GraphProfileResponse_userProfiles_set(HandleRef swigCPtr, HandleRef value)
		{
		}

		/// <summary>
		/// SWIG's director connect registers these delegates so that native virtual calls reach the
		/// C# overrides. The stub drops them, so native code never calls an override.
		/// </summary>
		public static void GraphProvider_director_connect(HandleRef swigCPtr, Delegate swigDelegate0)
		{
		}

		public static int GraphProvider_providerId(HandleRef swigCPtr)
		{
			return 0;
		}

		public static int GraphService_DEFAULT_MESSAGE_CHANNEL_get()
		{
			return 0;
		}

		public static IntPtr GraphService_DEFAULT_MESSAGE_EVENT_TYPE_get()
		{
			return IntPtr.Zero;
		}

		/// <summary>
		/// Under SWIG this reads a constant from the native library. Here it gives 0, whatever the
		/// library defines.
		/// </summary>
		public static int GraphService_GRAPH_LIMIT_MAX_get()
		{
			return 0;
		}

		public static int GraphService_GRAPH_OFFSET_MIN_get()
		{
			return 0;
		}

		/// <summary>
		/// SWIG's derived proxy constructors call this to turn the derived pointer into its
		/// base-class pointer. The stub ignores the input and returns zero even for a nonzero
		/// pointer.
		/// </summary>
		public static IntPtr GraphService_SWIGUpcast(IntPtr cPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr GraphService__getGraphInterface_GameFriends(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr GraphService__getGraphInterface_NonGameFriends(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr GraphService__getGraphInterface_Profile(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static string GraphService__moduleVersion()
		{
			return null;
		}

		public static IntPtr GraphService_getCurrentGraphProvider(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static void GraphService_setDebugLevel(HandleRef swigCPtr, int level)
		{
		}

		public static int GraphService_type(HandleRef swigCPtr)
		{
			return 0;
		}

		public static IntPtr LineProviderGraphInterface_SWIGUpcast(IntPtr cPtr)
		{
			return IntPtr.Zero;
		}

		public static void LineProviderGraphInterface__getGameFriendUserKeys__SWIG_0(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit, int cachePolicy)
		{
		}

		public static void LineProviderGraphInterface__getGameFriendUserKeys__SWIG_1(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit)
		{
		}

		public static void LineProviderGraphInterface__getGameFriendUserKeys__SWIG_2(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset)
		{
		}

		public static void LineProviderGraphInterface__getGameFriendUserKeys__SWIG_3(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static void LineProviderGraphInterface__getGameFriends__SWIG_0(HandleRef swigCPtr, HandleRef userKeyListOfFriends, Delegate callback, IntPtr context, bool isWithProviderInfo, int cachePolicy)
		{
		}

		public static void LineProviderGraphInterface__getGameFriends__SWIG_1(HandleRef swigCPtr, HandleRef userKeyListOfFriends, Delegate callback, IntPtr context, bool isWithProviderInfo)
		{
		}

		public static void LineProviderGraphInterface__getGameFriends__SWIG_2(HandleRef swigCPtr, HandleRef userKeyListOfFriends, Delegate callback, IntPtr context)
		{
		}

		public static void LineProviderGraphInterface__getGameFriends__SWIG_3(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo, int cachePolicy)
		{
		}

		public static void LineProviderGraphInterface__getGameFriends__SWIG_4(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo)
		{
		}

		public static void LineProviderGraphInterface__getGameFriends__SWIG_5(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit)
		{
		}

		public static void LineProviderGraphInterface__getGameFriends__SWIG_6(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset)
		{
		}

		public static void LineProviderGraphInterface__getGameFriends__SWIG_7(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static void LineProviderGraphInterface__getNonGameFriends__SWIG_0(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit, int cachePolicy)
		{
		}

		public static void LineProviderGraphInterface__getNonGameFriends__SWIG_1(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit)
		{
		}

		public static void LineProviderGraphInterface__getNonGameFriends__SWIG_2(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset)
		{
		}

		public static void LineProviderGraphInterface__getNonGameFriends__SWIG_3(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static void LineProviderGraphInterface__getProfile__SWIG_0(HandleRef swigCPtr, Delegate callback, IntPtr context, bool isWithProviderInfo, int cachePolicy)
		{
		}

		public static void LineProviderGraphInterface__getProfile__SWIG_1(HandleRef swigCPtr, Delegate callback, IntPtr context, bool isWithProviderInfo)
		{
		}

		public static void LineProviderGraphInterface__getProfile__SWIG_2(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static void LineProviderGraphInterface__sendMessage__SWIG_0(HandleRef swigCPtr, int graphEventType, HandleRef providerKeyListOfReceivers, string messageContentJson, Delegate callback, IntPtr context, int toChannel, string messageEventType)
		{
		}

		public static void LineProviderGraphInterface__sendMessage__SWIG_1(HandleRef swigCPtr, int graphEventType, HandleRef providerKeyListOfReceivers, string messageContentJson, Delegate callback, IntPtr context, int toChannel)
		{
		}

		public static void LineProviderGraphInterface__sendMessage__SWIG_2(HandleRef swigCPtr, int graphEventType, HandleRef providerKeyListOfReceivers, string messageContentJson, Delegate callback, IntPtr context)
		{
		}

		public static int LineProviderGraphInterface_providerId(HandleRef swigCPtr)
		{
			return 0;
		}

		public static void NonGameFriendsGraphInterface__getNonGameFriends__SWIG_0(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit, int cachePolicy)
		{
		}

		public static void NonGameFriendsGraphInterface__getNonGameFriends__SWIG_1(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset, int limit)
		{
		}

		public static void NonGameFriendsGraphInterface__getNonGameFriends__SWIG_2(HandleRef swigCPtr, Delegate callback, IntPtr context, int offset)
		{
		}

		public static void NonGameFriendsGraphInterface__getNonGameFriends__SWIG_3(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static void ProfileGraphInterface__getProfile__SWIG_0(HandleRef swigCPtr, Delegate callback, IntPtr context, bool isWithProviderInfo, int cachePolicy)
		{
		}

		public static void ProfileGraphInterface__getProfile__SWIG_1(HandleRef swigCPtr, Delegate callback, IntPtr context, bool isWithProviderInfo)
		{
		}

		public static void ProfileGraphInterface__getProfile__SWIG_2(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static void delete_GraphKeyResponse(HandleRef swigCPtr)
		{
		}

		public static void delete_GraphProfileResponse(HandleRef swigCPtr)
		{
		}

		public static IntPtr new_GraphKeyResponse()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_GraphProfileResponse()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_GraphProvider()
		{
			return IntPtr.Zero;
		}
	}
}
