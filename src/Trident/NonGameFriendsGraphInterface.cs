/*
 * Wraps a native object that lists non-game friends in pages, using the same callback scheme as
 * the other graph wrappers. Each public getNonGameFriends stores the caller's delegate in
 * GameFriendsGraphInterface's shared map under an id from that class's counter, then calls a
 * private overload that hands native code the paging wrapper and the id. Because the registry is
 * shared, ids from this class and from other users of that counter come from one sequence.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {
/// <summary>
/// Stands alone rather than deriving from GraphProvider, so it keeps its own ownership flag and
/// Dispose makes no base call.
/// </summary>
public class NonGameFriendsGraphInterface : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper owns the native object; Dispose then clears it and throws instead of
  /// zeroing the handle.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Internal, so instances are built inside the assembly from an existing native pointer.
  /// </summary>
  internal NonGameFriendsGraphInterface(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NonGameFriendsGraphInterface obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new System.MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// One native entry point per arity; omitted arguments aren't passed, and the cache policy
  /// crosses as an int.
  /// </summary>
  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.NonGameFriendsGraphInterface__getNonGameFriends__SWIG_0(swigCPtr, callback, context, offset, limit, (int)cachePolicy);
  }

  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.NonGameFriendsGraphInterface__getNonGameFriends__SWIG_1(swigCPtr, callback, context, offset, limit);
  }

  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.NonGameFriendsGraphInterface__getNonGameFriends__SWIG_2(swigCPtr, callback, context, offset);
  }

  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.NonGameFriendsGraphInterface__getNonGameFriends__SWIG_3(swigCPtr, callback, context);
  }

  /// <summary>
  /// The id is taken and the entry added under GameFriendsGraphInterface's lock before the native
  /// call, so a reply arriving during that call can still be matched.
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
}
}
