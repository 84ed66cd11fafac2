/*
 * Wraps a native profile-graph object and turns its asynchronous profile fetch into a managed
 * callback. Each getProfile overload stores the caller's delegate in a static table shared by all
 * instances, under a fresh integer id. It passes that id to native code as an opaque context
 * pointer, together with one static trampoline method. When native code calls back, the trampoline
 * wraps the returned pointers, takes the delegate out of the table by id, and invokes it.
 */
namespace Trident {

using AOT;
using System;
using System.Runtime.InteropServices;

public class ProfileGraphInterface : IDisposable {
  /// <summary>
  /// Native handle used by every call; Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose clears this flag and throws MethodAccessException before the handle is
  /// zeroed.
  /// </summary>
  protected bool swigCMemOwn;

  internal ProfileGraphInterface(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Post-incremented under _callbacksLock, so ids start at 0 and each request gets a distinct one.
  /// </summary>
  internal static int _callbackContextId = 0;
  internal static System.Object _callbacksLock = new System.Object();
  /// <summary>
  /// An entry stays here until the native callback arrives with its id.
  /// </summary>
  internal static System.Collections.Generic.Dictionary<int, Delegate> _pendingCallbacks = new System.Collections.Generic.Dictionary<int, Delegate>();

  internal static HandleRef getCPtr(ProfileGraphInterface obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public void getProfile(GetUserProfileCallbackDelegate callback, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    int context;
    lock (_callbacksLock) {
      // For example, the first request gets id 0 and the next gets 1.
      context = ProfileGraphInterface._callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    // The id goes out as an IntPtr and comes back unchanged as the context argument. A static
    // method is passed, so no instance needs to stay reachable.
    _getProfile(new ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate(ProfileGraphInterface.WrapperGetUserProfileCallback), new IntPtr(context), isWithProviderInfo, cachePolicy);
  }

  public void getProfile(GetUserProfileCallbackDelegate callback, bool isWithProviderInfo) {
    int context;
    lock (_callbacksLock) {
      context = ProfileGraphInterface._callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getProfile(new ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate(ProfileGraphInterface.WrapperGetUserProfileCallback), new IntPtr(context), isWithProviderInfo);
  }

  public void getProfile(GetUserProfileCallbackDelegate callback) {
    int context;
    lock (_callbacksLock) {
      context = ProfileGraphInterface._callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getProfile(new ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate(ProfileGraphInterface.WrapperGetUserProfileCallback), new IntPtr(context));
  }

  private void _getProfile(WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.ProfileGraphInterface__getProfile__SWIG_0(swigCPtr, callback, context, isWithProviderInfo, (int)cachePolicy);
  }

  private void _getProfile(WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.ProfileGraphInterface__getProfile__SWIG_1(swigCPtr, callback, context, isWithProviderInfo);
  }

  private void _getProfile(WrapperGetUserProfileCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.ProfileGraphInterface__getProfile__SWIG_2(swigCPtr, callback, context);
  }

  /// <summary>
  /// Native-side signature; either pointer may be zero.
  /// </summary>
  internal delegate void WrapperGetUserProfileCallbackDelegate(bool isSuccess, bool isCache, IntPtr userProfilePtr, IntPtr errorPtr, IntPtr context);

  /// <summary>
  /// Marks the static method as callable from native code under ahead-of-time compilation.
  /// </summary>
  [MonoPInvokeCallback(typeof(ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate))]
  internal static void WrapperGetUserProfileCallback(bool isSuccess, bool isCache, IntPtr userProfilePtr, IntPtr errorPtr, IntPtr context) {
    // A zero pointer gives the caller null instead of a wrapper.
    UserProfile userProfile = (userProfilePtr == IntPtr.Zero)? null : new UserProfile(new UserProfile(userProfilePtr, false));
    Error error = (errorPtr == IntPtr.Zero)? null : new Error(new Error(errorPtr, false));
    // Recovers the integer id that getProfile packed into the pointer.
    int _callbackContext = context.ToInt32();
    Delegate _pending = null;
    bool _found;
    lock (_callbacksLock) {
      _found = ProfileGraphInterface._pendingCallbacks.TryGetValue(_callbackContext, out _pending);
      // The entry is removed even when the callback throws, so each request fires at most once.
      if (_found) {
        ProfileGraphInterface._pendingCallbacks.Remove(_callbackContext);
      }
    }
    // An id that is not in the table is dropped without any call.
    if (_found) {
      try {
        // If the stored delegate is of another type, the cast throws and the catch below handles
        // it.
        GetUserProfileCallbackDelegate _realCallback = (GetUserProfileCallbackDelegate) _pending;
        _realCallback(isSuccess, isCache, userProfile, error);
      }
      catch (Exception e) {
        // Only the message is logged, so the exception never reaches native code.
        UnityEngine.Debug.Log(e.Message);
      }
    }
  }
}

}
