/*
 * Wraps a native friends-graph object behind a handle and turns each native asynchronous request
 * into a managed delegate call. Each public getGameFriends or getGameFriendUserKeys overload
 * stores the caller's delegate in a static table under a new integer id. It then passes a static
 * wrapper and that id to a private overload, which calls the native plugin with the handle. When
 * the plugin answers, the wrapper wraps the raw pointers in managed objects, finds the delegate by
 * id, calls it and removes the entry. The table, the id counter and their lock are static, so
 * every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Trident
{
	/**
	* Provides access to the Graph API's friends list.
	* A game should only call this API in coordination with the triggering of the game.onGameFriendsListChange event.
	* Privilege Requirements:
	* Extended Permissions:
	* 
	* user_friends
	*/
	public class GameFriendsGraphInterface : System.IDisposable {
	  /// <summary>
	  /// Takes an existing native pointer; cMemoryOwn says whether this wrapper is responsible for
	  /// the native object's lifetime.
	  /// </summary>
	  internal GameFriendsGraphInterface(IntPtr cPtr, bool cMemoryOwn) {
	    swigCMemOwn = cMemoryOwn;
	    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
	  }

	  /// <summary>
	  /// Returns the handle used for native calls; a null wrapper yields a zero handle, so the
	  /// native side receives a null pointer.
	  /// </summary>
	  internal static System.Runtime.InteropServices.HandleRef getCPtr(GameFriendsGraphInterface obj) {
	    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  /// <summary>
	  /// Runs under a lock on this object. An owning wrapper clears its ownership flag and throws,
	  /// because the native destructor is not publicly reachable, so the handle is kept on that
	  /// call. A later Dispose finds no ownership and sets the handle to zero. Finalization is
	  /// suppressed only on a call that does not throw.
	  /// </summary>
	  public virtual void Dispose() {
	    lock(this) {
	      if(swigCPtr.Handle != IntPtr.Zero) {
	        if (swigCMemOwn) {
	          swigCMemOwn = false;
	          throw new MethodAccessException("C++ destructor does not have public access");
	        }
	        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
	      }
	      GC.SuppressFinalize(this);
	    }
	  }
#region Custom Wrapper Callback Code

        /// <summary>
        /// Next request id; read and incremented only inside _callbacksLock, so concurrent requests
        /// get distinct ids.
        /// </summary>
        internal static int _callbackContextId = 0;
        /// <summary>
        /// Guards both the id counter and _pendingCallbacks, so registration, lookup and removal
        /// from different threads do not interleave.
        /// </summary>
        internal static object _callbacksLock = new object();
        /// <summary>
        /// Delegates waiting for a native answer, keyed by request id; an entry lives from
        /// registration until its wrapper callback has run.
        /// </summary>
        internal static Dictionary<int, Delegate> _pendingCallbacks = new Dictionary<int, Delegate>();

        /// <summary>
        /// Registers the callback before the native call, so an answer delivered during
        /// _getGameFriends already finds it. The id travels to native code as an IntPtr and comes
        /// back unchanged as the context argument.
        /// </summary>
        public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback, bool isWithProviderInfo, CacheLoadControl cachePolicy)
            { // non-const ref: com_trident_thirdparty_swig_std__String_vector & userKeyListOfFriends
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriends(userKeyListOfFriends, new WrapperGetUserProfilesCallbackDelegate(WrapperGetUserProfilesCallback), new IntPtr(context), isWithProviderInfo, cachePolicy);
        }
          
        /// <summary>
        /// Same registration as the overload above; it passes no cachePolicy and calls the shorter
        /// native overload.
        /// </summary>
        public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback, bool isWithProviderInfo)
            { // non-const ref: com_trident_thirdparty_swig_std__String_vector & userKeyListOfFriends
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriends(userKeyListOfFriends, new WrapperGetUserProfilesCallbackDelegate(WrapperGetUserProfilesCallback), new IntPtr(context), isWithProviderInfo);
        }
          
        /// <summary>
        /// Same registration path, passing only the key list and the callback to the native side.
        /// </summary>
        public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback)
            { // non-const ref: com_trident_thirdparty_swig_std__String_vector & userKeyListOfFriends
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriends(userKeyListOfFriends, new WrapperGetUserProfilesCallbackDelegate(WrapperGetUserProfilesCallback), new IntPtr(context));
        }
        

        /// <summary>
        /// Marked so that ahead-of-time compiled builds can call this method from native code; it
        /// is static because native code holds no managed instance. Each pointer becomes a
        /// non-owning wrapper, or null when it is zero, so the handler can test for a missing list
        /// or error.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(WrapperGetUserProfilesCallbackDelegate))]
        internal static void WrapperGetUserProfilesCallback(bool isSuccess, bool isCache, System.IntPtr userProfileListPtr, System.IntPtr errorPtr, System.IntPtr context)
        {
            UserProfileList userProfileList = userProfileListPtr != IntPtr.Zero ? new UserProfileList(new UserProfileList(userProfileListPtr, false)) : null;
            Error error = errorPtr != IntPtr.Zero ? new Error(new Error(errorPtr, false)) : null;
            // The id round-trips through IntPtr; ToInt32 recovers the value that the public
            // overload registered.
            int contextInt = context.ToInt32();
            Delegate pending;
            bool found;
            lock (_callbacksLock)
            {
                // Only the lookup is locked; the handler runs outside the lock, so it can start
                // new requests without holding up other threads.
                found = _pendingCallbacks.TryGetValue(contextInt, out pending);
            }
            // An unknown id, such as one already answered and removed, is ignored and nothing is
            // called.
            if (found)
            {
                try
                {
                    // The cast holds because every id routed to this wrapper was registered with a
                    // GetUserProfilesCallbackDelegate.
                    GetUserProfilesCallbackDelegate callback = (GetUserProfilesCallbackDelegate)pending;
                    callback(isSuccess, isCache, userProfileList, error);
                }
                catch (Exception e)
                {
                    // Handler exceptions are logged by message only and are not passed back into
                    // native code; the entry is still removed below.
                    UnityEngine.Debug.Log(e.Message);
                }
                lock (_callbacksLock)
                {
                    // Removing the entry after the call makes each registration single-use: a
                    // second answer with the same id finds nothing.
                    _pendingCallbacks.Remove(contextInt);
                }
            }
        }
        
        /// <summary>
        /// Paged variant: offset and limit go to the native call unchanged, and answers arrive as a
        /// GraphProfileResponse through WrapperGetPagingUserProfilesCallback.
        /// </summary>
        public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, bool isWithProviderInfo, CacheLoadControl cachePolicy)
        {
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new IntPtr(context), offset, limit, isWithProviderInfo, cachePolicy);
        }
          
        /// <summary>
        /// Each overload with fewer arguments calls the correspondingly shorter native overload;
        /// registration is identical in all of them.
        /// </summary>
        public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, bool isWithProviderInfo)
        {
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new IntPtr(context), offset, limit, isWithProviderInfo);
        }
          
        public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit)
        {
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new IntPtr(context), offset, limit);
        }
          
        public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset)
        {
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new IntPtr(context), offset);
        }
          
        public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback)
        {
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new IntPtr(context));
        }
          

        [AOT.MonoPInvokeCallback(typeof(WrapperGetPagingUserProfilesCallbackDelegate))]
        internal static void WrapperGetPagingUserProfilesCallback(bool isSuccess, bool isCache, System.IntPtr graphProfileResponsePtr, System.IntPtr errorPtr, System.IntPtr context)
        {
            // Unlike the user-profile wrapper, the response pointer is wrapped only once, as a
            // non-owning object.
            GraphProfileResponse graphProfileResponse = graphProfileResponsePtr != IntPtr.Zero ? new GraphProfileResponse(graphProfileResponsePtr, false) : null;
            Error error = errorPtr != IntPtr.Zero ? new Error(new Error(errorPtr, false)) : null;
            int contextInt = context.ToInt32();
            Delegate pending;
            bool found;
            lock (_callbacksLock)
            {
                found = _pendingCallbacks.TryGetValue(contextInt, out pending);
            }
            if (found)
            {
                try
                {
                    // Ids reaching this wrapper were registered by the paged getGameFriends
                    // overloads, so the cast to the paged delegate type holds.
                    GetPagingUserProfilesCallbackDelegate callback = (GetPagingUserProfilesCallbackDelegate)pending;
                    callback(isSuccess, isCache, graphProfileResponse, error);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.Message);
                }
                lock (_callbacksLock)
                {
                    _pendingCallbacks.Remove(contextInt);
                }
            }
        }
        
        /// <summary>
        /// Fetches friend user keys page by page. The id lifecycle matches getGameFriends, and
        /// answers are routed through WrapperGetPagingUserKeysCallback.
        /// </summary>
        public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset, int limit, CacheLoadControl cachePolicy)
        {
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriendUserKeys(new WrapperGetPagingUserKeysCallbackDelegate(WrapperGetPagingUserKeysCallback), new IntPtr(context), offset, limit, cachePolicy);
        }
          
        public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset, int limit)
        {
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriendUserKeys(new WrapperGetPagingUserKeysCallbackDelegate(WrapperGetPagingUserKeysCallback), new IntPtr(context), offset, limit);
        }
          
        public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset)
        {
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriendUserKeys(new WrapperGetPagingUserKeysCallbackDelegate(WrapperGetPagingUserKeysCallback), new IntPtr(context), offset);
        }
          
        public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback)
        {
            int context;
            lock (_callbacksLock)
            {
                context = _callbackContextId++;
                _pendingCallbacks.Add(context, callback);
            }
            _getGameFriendUserKeys(new WrapperGetPagingUserKeysCallbackDelegate(WrapperGetPagingUserKeysCallback), new IntPtr(context));
        }
          

        [AOT.MonoPInvokeCallback(typeof(WrapperGetPagingUserKeysCallbackDelegate))]
        internal static void WrapperGetPagingUserKeysCallback(bool isSuccess, bool isCache, System.IntPtr graphKeyResponsePtr, System.IntPtr errorPtr, System.IntPtr context)
        {
            // A zero pointer becomes null, so a handler must check graphKeyResponse and error
            // before using them.
            GraphKeyResponse graphKeyResponse = graphKeyResponsePtr != IntPtr.Zero ? new GraphKeyResponse(graphKeyResponsePtr, false) : null;
            Error error = errorPtr != IntPtr.Zero ? new Error(new Error(errorPtr, false)) : null;
            int contextInt = context.ToInt32();
            Delegate pending;
            bool found;
            lock (_callbacksLock)
            {
                found = _pendingCallbacks.TryGetValue(contextInt, out pending);
            }
            if (found)
            {
                try
                {
                    GetPagingUserKeysCallbackDelegate callback = (GetPagingUserKeysCallbackDelegate)pending;
                    callback(isSuccess, isCache, graphKeyResponse, error);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.Message);
                }
                // The entry is dropped whether the handler returned normally or threw.
                lock (_callbacksLock)
                {
                    _pendingCallbacks.Remove(contextInt);
                }
            }
        }
        #endregion
	  /// <summary>
	  /// Native-facing signatures: results arrive as raw pointers together with the context id that
	  /// the public overloads registered.
	  /// </summary>
	  internal delegate void WrapperGetPagingUserKeysCallbackDelegate(bool isSuccess, bool isCache, IntPtr graphKeyResponsePtr, IntPtr errorPtr, IntPtr context);
              
        internal delegate void WrapperGetPagingUserProfilesCallbackDelegate(bool isSuccess, bool isCache, IntPtr graphProfileResponsePtr, IntPtr errorPtr, IntPtr context);
              
        internal delegate void WrapperGetUserProfilesCallbackDelegate(bool isSuccess, bool isCache, IntPtr userProfileListPtr, IntPtr errorPtr, IntPtr context);
              
  /**
  * Get the game's friends. 
  * If friendKeyListOfFriends is empty, the logged-in useruid will be used to retrieve this data set.
  * @param userKeyListOfFriends A list of user IDs whose friends we want to find (logged-in user is used if empty). 
  * @param callback Game's callback method for handling success and error cases. 
  * @param isWithProviderInfo True will force load of the UIDs for useruid set if an initial call has already been executed, false will use the already loaded UIDs. 
  * @param cachePolicy Indicates the cache behavior to apply to this call. 
  */
  private void _getGameFriends(StringList userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, CacheLoadControl cachePolicy) { // non-const pointer: com_trident_thirdparty_swig_std__String_vector const *userKeyListOfFriends
    // cachePolicy is passed as its int value for marshaling; StringList.getCPtr turns a null list
    // into a zero handle.
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_0(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context, isWithProviderInfo, (int)cachePolicy);
    // A native failure raised during the call is held as a pending exception and rethrown here on
    // the managed side.
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getGameFriends(StringList userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) { // non-const pointer: com_trident_thirdparty_swig_std__String_vector const *userKeyListOfFriends
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_1(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context, isWithProviderInfo);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getGameFriends(StringList userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context) { // non-const pointer: com_trident_thirdparty_swig_std__String_vector const *userKeyListOfFriends
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_2(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
  * Get the game's friends. 
  * If friendKeyListOfFriends is empty, the logged-in useruid will be used to retrieve this data set.
  * @param userKeyListOfFriends A list of user IDs whose friends we want to find (logged-in user is used if empty). 
  * @param callback Game's callback method for handling success and error cases. 
  * @param isWithProviderInfo True will force load of the UIDs for useruid set if an initial call has already been executed, false will use the already loaded UIDs. 
  * @param cachePolicy Indicates the cache behavior to apply to this call. 
  */
  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    // swigCPtr identifies the native object; the numbered entry point selects the native overload
    // with the matching argument list.
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_3(swigCPtr, callback, context, offset, limit, isWithProviderInfo, (int)cachePolicy);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_4(swigCPtr, callback, context, offset, limit, isWithProviderInfo);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_5(swigCPtr, callback, context, offset, limit);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_6(swigCPtr, callback, context, offset);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_7(swigCPtr, callback, context);
  }

  
  /**
  * Gets all the friends of the user currently logged in
  * @param cachePolicy Indicates the cache behavior to apply to this call. 
  */
  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit, CacheLoadControl cachePolicy) {
    // Same marshaling as the paged friend calls, with cachePolicy again passed as an int.
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_0(swigCPtr, callback, context, offset, limit, (int)cachePolicy);
  }

  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_1(swigCPtr, callback, context, offset, limit);
  }

  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_2(swigCPtr, callback, context, offset);
  }

  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_3(swigCPtr, callback, context);
  }

  /// <summary>
  /// Native object handle; it is set to zero by a Dispose call that does not throw.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper counts as responsible for the native object; Dispose clears it.
  /// </summary>
  protected bool swigCMemOwn;

}
}
