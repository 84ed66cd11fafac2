/*
 * Wraps a native SDK object for managed callers through P/Invoke entry points in TridentPINVOKE.
 * Most methods pass swigCPtr to a native function and return its result, turning returned pointers
 * into non-owning wrappers and ints into enums. The asynchronous calls initialize and
 * setOnlineMode store the caller's delegate in a shared static dictionary under a fresh int id.
 * They then hand native code a static wrapper callback plus that id as the context pointer. When
 * native code calls back, the wrapper finds the delegate by id, invokes it and removes the entry.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using AOT;

namespace Trident
{
  public class TridentSDK : IDisposable {
    /// <summary>
    /// HandleRef keeps this wrapper reachable for the duration of each native call that receives
    /// it; Dispose resets it to a zero handle.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// True only when this wrapper is responsible for the native object; getInstance always passes
    /// false.
    /// </summary>
    protected bool swigCMemOwn;

    internal TridentSDK(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    //
    // Use local variable as request context, because context passed through SDK is IntPtr
    // therefore only temporary until invoked by SDK. We need a longer living data structure
    // and share it accross calls.
    //
    private static int _callbackContextId = 0;

    //
    // Lock for gaining exclusive guaranteed atomic access to context
    //
    private static object _callbacksLock = new object();

    //
    // Mapping from context ids to the actual delegate objects for callbacks.
    //
    private static Dictionary<int, Delegate> _pendingCallbacks = new Dictionary<int, Delegate>();

    /// <summary>
    /// A null wrapper maps to a zero handle, so native functions receive a null pointer rather than
    /// a managed exception being raised here.
    /// </summary>
    internal static HandleRef getCPtr(TridentSDK obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// For an owning wrapper the flag is cleared and an exception is thrown before the handle is
    /// reset, so a second Dispose then takes the non-owning path and zeroes the handle.
    /// </summary>
    public virtual void Dispose() {
      lock (this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            throw new MethodAccessException("C++ destructor does not have public access");
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    public static string SdkVersion {
      get {
        return _sdkVersion();
      }
    }

    //
    // initialize
    //

    public delegate void InitializationCallbackDelegate(bool isSuccess, NotificationPayload payload, Error error);
    internal delegate void WrapperInitializationCallbackDelegate(bool isSuccess, IntPtr payloadPtr, IntPtr errorPtr, IntPtr context);

    public void initialize(TridentConfiguration config, InitializationCallbackDelegate callback) {
      int id;

      lock (_callbacksLock) {
        // Post-increment means the first request gets id 0, the next 1, and so on; doing the
        // increment and the insert under one lock keeps ids unique across threads and across both
        // request kinds.
        id = _callbackContextId++;
        _pendingCallbacks.Add(id, callback);
      }

      // Registration happens before the native call so the id is already present whenever the
      // wrapper callback looks it up.
      _initialize(config, WrapperInitializationCallback, new IntPtr(id));
    }

    //
    // Wrapper Initialization callback
    //
    [MonoPInvokeCallback(typeof(WrapperInitializationCallbackDelegate))]
    private static void WrapperInitializationCallback(bool isSuccess, IntPtr payloadPtr, IntPtr errorPtr, IntPtr context) {
      // A null native pointer becomes a null argument to the caller's delegate; otherwise the
      // outer object is built from a non-owning wrapper around the native pointer.
      NotificationPayload payload = (payloadPtr != IntPtr.Zero) ? new NotificationPayload(new NotificationPayload(payloadPtr, false)) : null;
      Error error = (errorPtr != IntPtr.Zero) ? new Error(new Error(errorPtr, false)) : null;

      // Reverses the new IntPtr(id) done in initialize, e.g. id 3 travels as pointer value 3 and
      // comes back as 3.
      int id = context.ToInt32();
      Delegate pendingDelegate;
      bool isPending;
      lock (_callbacksLock) {
        // Only the lookup is locked; the user delegate runs outside the lock so other threads can
        // register or finish requests meanwhile.
        isPending = _pendingCallbacks.TryGetValue(id, out pendingDelegate);
      }
      // An id that is not registered, such as one already completed, is ignored silently.
      if (isPending) {
        try {
          var callbackDelegate = (InitializationCallbackDelegate)pendingDelegate;
          callbackDelegate(isSuccess, payload, error);
        }
        catch (Exception exn) {
          UnityEngine.Debug.Log(exn.Message);
        }

        // Removing after the invocation means a later callback carrying the same id finds nothing
        // and does nothing.
        lock (_callbacksLock) {
          _pendingCallbacks.Remove(id);
        }
      }
    }

    //
    // set_online_mode
    //

    public delegate void SetOnlineModeCallbackDelegate(bool isSuccess, NotificationPayload payload, Error error);
    internal delegate void WrapperSetOnlineModeCallbackDelegate(bool isSuccess, IntPtr payloadPtr, IntPtr errorPtr, IntPtr context);

    /// <summary>
    /// Same registration pattern as initialize, sharing the same id counter and dictionary.
    /// </summary>
    public void setOnlineMode(SetOnlineModeCallbackDelegate callback) {
      int id;

      lock (_callbacksLock) {
        id = _callbackContextId++;
        _pendingCallbacks.Add(id, callback);
      }

      // Unlike _initialize, _setOnlineMode does not check for a pending native exception.
      _setOnlineMode(WrapperSetOnlineModeCallback, new IntPtr(id));
    }

    //
    // Wrapper SetOnlineMode callback
    //
    [MonoPInvokeCallback(typeof(WrapperSetOnlineModeCallbackDelegate))]
    private static void WrapperSetOnlineModeCallback(bool isSuccess, IntPtr payloadPtr, IntPtr errorPtr, IntPtr context) {
      NotificationPayload payload = (payloadPtr != IntPtr.Zero) ? new NotificationPayload(new NotificationPayload(payloadPtr, false)) : null;
      Error error = (errorPtr != IntPtr.Zero) ? new Error(new Error(errorPtr, false)) : null;

      int id = context.ToInt32();
      Delegate pendingDelegate;
      bool isPending;
      lock (_callbacksLock) {
        isPending = _pendingCallbacks.TryGetValue(id, out pendingDelegate);
      }
      if (isPending) {
        try {
          var callbackDelegate = (SetOnlineModeCallbackDelegate)pendingDelegate;
          callbackDelegate(isSuccess, payload, error);
        }
        catch (Exception exn) {
          UnityEngine.Debug.Log(exn.Message);
        }

        lock (_callbacksLock) {
          _pendingCallbacks.Remove(id);
        }
      }
    }

    //
    // time utilities
    //

    public long getUtcTime() {
      return _utc_time();
    }

    public string toISO8601(long timestamp, bool include_timezone) {
      return _to_iso8601(timestamp, include_timezone);
    }

    /// <summary>
    /// Can throw an exception that the native parser left pending; see _from_iso8601.
    /// </summary>
    public long fromISO8601(string descriptor) {
      return _from_iso8601(descriptor);
    }

    public string getTimeZoneName() {
      return _tz_name();
    }

    public int getTimeZoneOffset() {
      return _tz_offset();
    }

    /// <summary>
    /// Can throw a pending native exception; see _to_format.
    /// </summary>
    public string getFormatString(string format) {
      return _to_format(format);
    }

    public static TridentSDK getInstance() {
      // Returns null when native code returns a zero pointer; otherwise the wrapper does not own
      // the object, so disposing it never throws.
      IntPtr cPtr = TridentPINVOKE.TridentSDK_getInstance();
      TridentSDK ret = (cPtr == IntPtr.Zero) ? null : new TridentSDK(cPtr, false);
      return ret;
    }

    public static string HttpHeaderDeviceId {
      get {
        string ret = TridentPINVOKE.TridentSDK_HttpHeaderDeviceId_get();
        return ret;
      }
    }

    public static string HttpHeaderAppId {
      get {
        string ret = TridentPINVOKE.TridentSDK_HttpHeaderAppId_get();
        return ret;
      }
    }

    public bool isInitialized() {
      // After Dispose this passes a zero handle to native code.
      bool ret = TridentPINVOKE.TridentSDK_isInitialized(swigCPtr);
      return ret;
    }

    public bool isInitializing() {
      bool ret = TridentPINVOKE.TridentSDK_isInitializing(swigCPtr);
      return ret;
    }

    public void setUILanguage(TridentLanguage lang) {
      // The enum is passed to native code as its underlying int, and getUILanguage casts the int
      // back without any range check.
      TridentPINVOKE.TridentSDK_setUILanguage(swigCPtr, (int)lang);
    }

    public TridentLanguage getUILanguage() {
      TridentLanguage ret = (TridentLanguage)TridentPINVOKE.TridentSDK_getUILanguage(swigCPtr);
      return ret;
    }

    public string getAppId() {
      string ret = TridentPINVOKE.TridentSDK_getAppId(swigCPtr);
      return ret;
    }

    public Phase getPhase() {
      Phase ret = (Phase)TridentPINVOKE.TridentSDK_getPhase(swigCPtr);
      return ret;
    }

    public string getPreferedProxyServerHost() {
      string ret = TridentPINVOKE.TridentSDK_getPreferedProxyServerHost(swigCPtr);
      return ret;
    }

    public string getGameServerUrl() {
      string ret = TridentPINVOKE.TridentSDK_getGameServerUrl(swigCPtr);
      return ret;
    }

    public string getSecureGameServerUrl() {
      string ret = TridentPINVOKE.TridentSDK_getSecureGameServerUrl(swigCPtr);
      return ret;
    }

    public string getCdnServerUrl() {
      string ret = TridentPINVOKE.TridentSDK_getCdnServerUrl(swigCPtr);
      return ret;
    }

    public long getCurrentNetworkCacheSize() {
      long ret = TridentPINVOKE.TridentSDK_getCurrentNetworkCacheSize(swigCPtr);
      return ret;
    }

    public long getMaxNetworkCacheSize() {
      long ret = TridentPINVOKE.TridentSDK_getMaxNetworkCacheSize(swigCPtr);
      return ret;
    }

    public void clearNetworkCache() {
      TridentPINVOKE.TridentSDK_clearNetworkCache(swigCPtr);
    }

    public string getUUID() {
      string ret = TridentPINVOKE.TridentSDK_getUUID(swigCPtr);
      return ret;
    }

    public DeviceDetails getDeviceDetails() {
      IntPtr cPtr = TridentPINVOKE.TridentSDK_getDeviceDetails(swigCPtr);
      // Wraps the returned pointer without taking ownership; a zero pointer yields null.
      DeviceDetails ret = (cPtr == IntPtr.Zero) ? null : new DeviceDetails(cPtr, false);
      return ret;
    }

    public TelephonyDetails getTelephonyDetails() {
      IntPtr cPtr = TridentPINVOKE.TridentSDK_getTelephonyDetails(swigCPtr);
      TelephonyDetails ret = (cPtr == IntPtr.Zero) ? null : new TelephonyDetails(cPtr, false);
      return ret;
    }

    public bool isOfflineMode() {
      bool ret = TridentPINVOKE.TridentSDK_isOfflineMode(swigCPtr);
      return ret;
    }

    public string addRegionCodeToUrl(string gameServerUrl) {
      string ret = TridentPINVOKE.TridentSDK_addRegionCodeToUrl(swigCPtr, gameServerUrl);
      // SWIG records native exceptions in a pending slot; checking it right after the call turns
      // them into a managed throw here.
      if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    private static string _sdkVersion() {
      string ret = TridentPINVOKE.TridentSDK__sdkVersion();
      return ret;
    }

    private void _initialize(TridentConfiguration config, WrapperInitializationCallbackDelegate callback, IntPtr context) {
      // A null config reaches native code as a zero pointer through getCPtr.
      TridentPINVOKE.TridentSDK__initialize(swigCPtr, TridentConfiguration.getCPtr(config), callback, context);
      if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    }

    private void _setOnlineMode(WrapperSetOnlineModeCallbackDelegate callback, IntPtr context) {
      TridentPINVOKE.TridentSDK__setOnlineMode(swigCPtr, callback, context);
    }

    private long _utc_time() {
      long ret = TridentPINVOKE.TridentSDK__utc_time(swigCPtr);
      return ret;
    }

    private string _to_iso8601(long timestamp, bool include_timezone) {
      string ret = TridentPINVOKE.TridentSDK__to_iso8601(swigCPtr, timestamp, include_timezone);
      return ret;
    }

    private long _from_iso8601(string descriptor) {
      long ret = TridentPINVOKE.TridentSDK__from_iso8601(swigCPtr, descriptor);
      if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    private string _tz_name() {
      string ret = TridentPINVOKE.TridentSDK__tz_name(swigCPtr);
      return ret;
    }

    private int _tz_offset() {
      int ret = TridentPINVOKE.TridentSDK__tz_offset(swigCPtr);
      return ret;
    }

    private string _to_format(string format) {
      string ret = TridentPINVOKE.TridentSDK__to_format(swigCPtr, format);
      if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Negative codes from -160 to -172, with -169 unused.
    /// </summary>
    public enum InitializationError {
      AlreadyInitializingError = -160,
      ContextInitializationError = -161,
      DeviceIsCompromisedError = -162,
      VipSelectorRequestFailedError = -163,
      LCNoticeAppInfoRequestFailedError = -164,
      LineAdapterInvalidPhaseError = -165,
      InvalidPluginError = -166,
      DuplicatedPluginError = -167,
      OptionalServiceInitializationFailedError = -168,
      LitmusServiceInitializationFailedError = -170,
      LCNoticeServiceInitializationFailedError = -171,
      BillingServiceInitializationFailedError = -172
    }

    /// <summary>
    /// Negative codes from -176 to -182, a separate range from InitializationError.
    /// </summary>
    public enum OnlineModeError {
      IsNotInitializedError = -176,
      AlreadyExecutingError = -177,
      InvalidStateError = -178,
      DetectedCheatAppError = -179,
      VipSelectorUpdateFailedError = -180,
      LCNoticeAppInfoUpdateFailedError = -181,
      LineAdapterInvalidPhaseUpdateFailError = -182
    }
  }
}
