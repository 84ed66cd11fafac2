/*
 * Wraps a native graph-provider object reached through P/Invoke and turns its asynchronous,
 * callback-based calls into calls on managed delegates. Each public request stores the caller's
 * delegate in a static map under a fresh integer id. It then calls a private overload that passes
 * a static wrapper delegate plus that id, as an IntPtr, to the native entry point. When the native
 * side answers, the wrapper turns the id back into the stored delegate, removes it and invokes it.
 * Profile requests use ProfileGraphInterface's registry, friend-list requests use
 * GameFriendsGraphInterface's, and only message sending uses the registry declared here.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Trident {
/// <summary>
/// Managed proxy for a native object. The GraphProvider base receives the pointer converted by the
/// upcast helper, while this class keeps the unconverted pointer for its own native calls.
/// </summary>
public class LineProviderGraphInterface : GraphProvider {
  /// <summary>
  /// Handle passed to every native call here; a HandleRef keeps this wrapper reachable for the
  /// duration of each P/Invoke. Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn goes to the base constructor; Dispose later reads it through the inherited
  /// swigCMemOwn flag.
  /// </summary>
  public LineProviderGraphInterface(IntPtr cPtr, bool cMemoryOwn) : base(TridentGraphPluginPINVOKE.LineProviderGraphInterface_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Next id to hand out for sendMessage, read and incremented only inside _callbacksLock. Starting
  /// at 0, the first three sends get ids 0, 1 and 2.
  /// </summary>
  private static int _callbackContextId = 0;
  /// <summary>
  /// Guards the counter and the map together, so taking an id and registering its delegate happen
  /// as one step, as do lookup and removal in the wrapper.
  /// </summary>
  private static object _callbacksLock = new object ();
  /// <summary>
  /// Pending sendMessage delegates keyed by id. Only sendMessage adds entries and only
  /// WrapperSendMessageCallback removes them, so every value here is a SendMessageCallbackDelegate
  /// and the cast in the wrapper holds.
  /// </summary>
  private static Dictionary<int, Delegate> _pendingCallbacks = new Dictionary<int, Delegate>();

  /// <summary>
  /// Hides the base getCPtr so callers get this class's own pointer; a null wrapper maps to a zero
  /// handle for native calls.
  /// </summary>
  internal new static HandleRef getCPtr(LineProviderGraphInterface obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs under a lock on this instance. A non-zero handle that isn't owned is set to zero; then
  /// finalization is suppressed and base.Dispose runs.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // An owning wrapper gets its flag cleared and the call throws, because the native
        // destructor isn't reachable from here; the handle stays set, so a second Dispose goes on
        // to zero it.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new System.MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
/// <summary>
/// Signature callers pass to sendMessage; error is null when the native reply carries no error
/// pointer.
/// </summary>
public delegate void SendMessageCallbackDelegate(bool isSuccess, Error error);

/// <summary>
/// Static counterpart of providerId that needs neither an instance nor a native call; it returns
/// the LINE value of AuthProvider.
/// </summary>
public static AuthProvider ProviderId() {
    return AuthProvider.AuthProviderLINE;
  }

  /// <summary>
  /// Private overloads forward straight to native entry points, one per arity. Arguments an
  /// overload omits aren't passed, so their values are settled on the native side. CacheLoadControl
  /// is cast to int to cross the boundary.
  /// </summary>
  private void _getProfile(ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getProfile__SWIG_0(swigCPtr, callback, context, isWithProviderInfo, (int)cachePolicy);
  }

  private void _getProfile(ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getProfile__SWIG_1(swigCPtr, callback, context, isWithProviderInfo);
  }

  private void _getProfile(ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getProfile__SWIG_2(swigCPtr, callback, context);
  }

  /// <summary>
  /// Overloads taking a StringList pass its native handle, then check for an exception the native
  /// layer recorded during the call and rethrow it here so it reaches the caller.
  /// </summary>
  private void _getGameFriends(StringList userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_0(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context, isWithProviderInfo, (int)cachePolicy);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getGameFriends(StringList userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_1(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context, isWithProviderInfo);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getGameFriends(StringList userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_2(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Paging overloads pass offset and limit as given; no range check is made here, so for example a
  /// negative offset reaches native code unchanged.
  /// </summary>
  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_3(swigCPtr, callback, context, offset, limit, isWithProviderInfo, (int)cachePolicy);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_4(swigCPtr, callback, context, offset, limit, isWithProviderInfo);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_5(swigCPtr, callback, context, offset, limit);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_6(swigCPtr, callback, context, offset);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_7(swigCPtr, callback, context);
  }

  /// <summary>
  /// Non-game friend lists use the same paging callback type as game friend lists, so their replies
  /// go through the GameFriendsGraphInterface paging wrapper.
  /// </summary>
  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getNonGameFriends__SWIG_0(swigCPtr, callback, context, offset, limit, (int)cachePolicy);
  }

  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getNonGameFriends__SWIG_1(swigCPtr, callback, context, offset, limit);
  }

  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getNonGameFriends__SWIG_2(swigCPtr, callback, context, offset);
  }

  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getNonGameFriends__SWIG_3(swigCPtr, callback, context);
  }

  /// <summary>
  /// Returns user keys rather than profiles, through the paging user-keys callback type.
  /// </summary>
  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriendUserKeys__SWIG_0(swigCPtr, callback, context, offset, limit, (int)cachePolicy);
  }

  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriendUserKeys__SWIG_1(swigCPtr, callback, context, offset, limit);
  }

  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriendUserKeys__SWIG_2(swigCPtr, callback, context, offset);
  }

  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriendUserKeys__SWIG_3(swigCPtr, callback, context);
  }

  /// <summary>
  /// Passes graphEventType, the receivers' list handle and the JSON string through unchanged; the
  /// shorter overloads drop messageEventType and then toChannel. A pending native exception is
  /// rethrown, as in the StringList friend calls.
  /// </summary>
  private void _sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, WrapperSendMessageCallbackDelegate callback, IntPtr context, int toChannel, string messageEventType) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__sendMessage__SWIG_0(swigCPtr, graphEventType, StringList.getCPtr(providerKeyListOfReceivers), messageContentJson, callback, context, toChannel, messageEventType);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, WrapperSendMessageCallbackDelegate callback, IntPtr context, int toChannel) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__sendMessage__SWIG_1(swigCPtr, graphEventType, StringList.getCPtr(providerKeyListOfReceivers), messageContentJson, callback, context, toChannel);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, WrapperSendMessageCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__sendMessage__SWIG_2(swigCPtr, graphEventType, StringList.getCPtr(providerKeyListOfReceivers), messageContentJson, callback, context);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Native-facing signature: context carries the id that sendMessage registered, not a real
  /// pointer.
  /// </summary>
  internal delegate void WrapperSendMessageCallbackDelegate(bool isSuccess, IntPtr errorPtr, IntPtr context);

  /// <summary>
  /// The attribute marks this static method as callable from native code under ahead-of-time
  /// compiled Mono or IL2CPP, where native callbacks must be static methods.
  /// </summary>
  [AOT.MonoPInvokeCallback(typeof(WrapperSendMessageCallbackDelegate))]
  private static void WrapperSendMessageCallback(bool isSuccess, IntPtr errorPtr, IntPtr context)  {
    // A zero errorPtr becomes null; otherwise a non-owning Error over the native pointer (false)
    // is handed to the Error constructor that builds the object given to the callback.
    Error error = (errorPtr != IntPtr.Zero) ? new Error(new Error(errorPtr, false)) : null;
    // Recovers the id; it came from an int counter, so ToInt32 loses nothing.
    int contextId = context.ToInt32();
    Delegate pending;
    bool found;
    lock (_callbacksLock) {
      found = _pendingCallbacks.TryGetValue(contextId, out pending);
      // Removal precedes the call, so the entry is dropped whether the delegate returned or threw.
      if (found) _pendingCallbacks.Remove(contextId);
    }
    // An id with no entry, such as one already answered, is ignored without any call.
    if (found) {
      // Exceptions from the caller's delegate are caught and only their message is logged through
      // Unity, so they don't propagate back into the native caller.
      try {
        SendMessageCallbackDelegate callback = (SendMessageCallbackDelegate)pending;
        callback(isSuccess, error);
      } catch (Exception ex) {
        UnityEngine.Debug.Log(ex.Message);
      }
    }
  }



  /// <summary>
  /// Unlike ProviderId, this asks the native object and casts the returned int to AuthProvider.
  /// </summary>
  public override AuthProvider providerId() {
    AuthProvider ret = (AuthProvider)TridentGraphPluginPINVOKE.LineProviderGraphInterface_providerId(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Registers in ProfileGraphInterface's map, taking the id from that class's counter under its
  /// lock, because ProfileGraphInterface.WrapperGetUserProfileCallback is what resolves the id.
  /// Registering before the native call means a reply delivered during that call still finds its
  /// entry. For example, with the counter at 5, the delegate is stored under 5, the counter becomes
  /// 6, and new IntPtr(5) goes to native code.
  /// </summary>
  public void getProfile(GetUserProfileCallbackDelegate callback, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    int contextId;
    lock (ProfileGraphInterface._callbacksLock) {
      contextId = ProfileGraphInterface._callbackContextId++;
      // Dictionary.Add throws ArgumentException if the id is already present, and then no native
      // call is made.
      ProfileGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getProfile(new ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate(ProfileGraphInterface.WrapperGetUserProfileCallback), new IntPtr(contextId), isWithProviderInfo, cachePolicy);
  }

  public void getProfile(GetUserProfileCallbackDelegate callback, bool isWithProviderInfo) {
    int contextId;
    lock (ProfileGraphInterface._callbacksLock) {
      contextId = ProfileGraphInterface._callbackContextId++;
      ProfileGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getProfile(new ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate(ProfileGraphInterface.WrapperGetUserProfileCallback), new IntPtr(contextId), isWithProviderInfo);
  }

  public void getProfile(GetUserProfileCallbackDelegate callback) {
    int contextId;
    lock (ProfileGraphInterface._callbacksLock) {
      contextId = ProfileGraphInterface._callbackContextId++;
      ProfileGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getProfile(new ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate(ProfileGraphInterface.WrapperGetUserProfileCallback), new IntPtr(contextId));
  }

  /// <summary>
  /// Key-list friend requests register in GameFriendsGraphInterface's map and reply through its
  /// user-profiles wrapper. If _getGameFriends rethrows a native exception, the entry added here
  /// stays in the map.
  /// </summary>
  public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriends(userKeyListOfFriends, new GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetUserProfilesCallback), new IntPtr(contextId), isWithProviderInfo, cachePolicy);
  }

  public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback, bool isWithProviderInfo) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriends(userKeyListOfFriends, new GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetUserProfilesCallback), new IntPtr(contextId), isWithProviderInfo);
  }

  public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriends(userKeyListOfFriends, new GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetUserProfilesCallback), new IntPtr(contextId));
  }

  /// <summary>
  /// Paging requests draw on the same GameFriendsGraphInterface counter and map but pass its paging
  /// wrapper; only the id links the stored delegate to the reply.
  /// </summary>
  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(contextId), offset, limit, isWithProviderInfo, cachePolicy);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, bool isWithProviderInfo) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(contextId), offset, limit, isWithProviderInfo);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(contextId), offset, limit);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(contextId), offset);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(contextId));
  }

  /// <summary>
  /// Non-game friend requests also take ids from the GameFriendsGraphInterface counter, so their
  /// ids come from the same sequence as game-friend requests in the shared map.
  /// </summary>
  public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, CacheLoadControl cachePolicy) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getNonGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(contextId), offset, limit, cachePolicy);
  }

  public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getNonGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(contextId), offset, limit);
  }

  public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getNonGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(contextId), offset);
  }

  public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getNonGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(contextId));
  }

  /// <summary>
  /// User-key requests use the same shared registry, with the paging user-keys wrapper receiving
  /// the reply.
  /// </summary>
  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset, int limit, CacheLoadControl cachePolicy) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriendUserKeys(new GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallback), new IntPtr(contextId), offset, limit, cachePolicy);
  }

  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset, int limit) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriendUserKeys(new GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallback), new IntPtr(contextId), offset, limit);
  }

  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriendUserKeys(new GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallback), new IntPtr(contextId), offset);
  }

  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback) {
    int contextId;
    lock (GameFriendsGraphInterface._callbacksLock) {
      contextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(contextId, callback);
    }
    _getGameFriendUserKeys(new GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallback), new IntPtr(contextId));
  }

  /// <summary>
  /// sendMessage alone uses this class's counter and map, the same fields
  /// WrapperSendMessageCallback resolves ids in. The delegate is registered before _sendMessage so
  /// a reply arriving during that call finds it. If _sendMessage throws, the registered entry
  /// remains.
  /// </summary>
  public void sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, SendMessageCallbackDelegate callback, int toChannel, string messageEventType) {
    int contextId;
    lock (_callbacksLock) {
      contextId = _callbackContextId++;
      _pendingCallbacks.Add(contextId, callback);
    }
    _sendMessage(graphEventType, providerKeyListOfReceivers, messageContentJson, new WrapperSendMessageCallbackDelegate(WrapperSendMessageCallback), new IntPtr(contextId), toChannel, messageEventType);
  }

  /// <summary>
  /// Omits messageEventType; registration and the call otherwise match the fuller overload.
  /// </summary>
  public void sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, SendMessageCallbackDelegate callback, int toChannel) {
    int contextId;
    lock (_callbacksLock) {
      contextId = _callbackContextId++;
      _pendingCallbacks.Add(contextId, callback);
    }
    _sendMessage(graphEventType, providerKeyListOfReceivers, messageContentJson, new WrapperSendMessageCallbackDelegate(WrapperSendMessageCallback), new IntPtr(contextId), toChannel);
  }

  /// <summary>
  /// Omits toChannel as well, leaving both values to the native side.
  /// </summary>
  public void sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, SendMessageCallbackDelegate callback) {
    int contextId;
    lock (_callbacksLock) {
      contextId = _callbackContextId++;
      _pendingCallbacks.Add(contextId, callback);
    }
    _sendMessage(graphEventType, providerKeyListOfReceivers, messageContentJson, new WrapperSendMessageCallbackDelegate(WrapperSendMessageCallback), new IntPtr(contextId));
  }
}
}
