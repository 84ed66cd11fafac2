/*
 * Wraps native objects so that C# code can use a notice service, a detection service, three
 * configuration objects and a network manager. Each wrapper keeps the native pointer in a
 * HandleRef together with an ownership flag. Owning configuration wrappers delete their native
 * object, while owning service and manager wrappers throw on Dispose instead. Asynchronous calls
 * all follow one path. The public method stores the caller's delegate under a fresh integer token
 * in a per-class static dictionary and passes a static wrapper delegate, with the token as the
 * native context pointer. The static wrapper later removes that token and invokes the stored
 * delegate.
 */
namespace Trident {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Notice and banner requests. The native pointer is kept here as given and is also passed, after
/// an upcast, to the Service base.
/// </summary>
public class LCNoticeService : Service {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer returned by the upcast call, while swigCPtr keeps the pointer as
  /// passed in, so the calls specific to this class use the unconverted one.
  /// </summary>
  internal LCNoticeService(IntPtr cPtr, bool cMemoryOwn) : base(TridentPINVOKE.LCNoticeService_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Public construction from a raw pointer never takes ownership, so Dispose on such an instance
  /// only clears the handle and never reaches the throwing branch.
  /// </summary>
  public LCNoticeService(IntPtr cPtr) : this(cPtr, false) {
  }

  /// <summary>
  /// Next token to hand out. It is incremented under _callbacksLock so that two concurrent requests
  /// never get the same value. Being static, it is shared by all instances of this class but is
  /// separate from the counters the other classes declare.
  /// </summary>
  private static int _callbackContextId = 0;
  private static object _callbacksLock = new object();
  /// <summary>
  /// Caller delegates waiting for a native reply, keyed by token. An entry lives from the request
  /// until its wrapper callback removes it. It is typed as Delegate so that notice and banner
  /// handlers fit in one map, and each wrapper casts it back to the type it expects.
  /// </summary>
  private static System.Collections.Generic.Dictionary<int,Delegate> _pendingCallbacks = new System.Collections.Generic.Dictionary<int,Delegate>();
  /// <summary>
  /// A null wrapper maps to a zero handle, which is what the native calls receive for a missing
  /// argument.
  /// </summary>
  internal static HandleRef getCPtr(LCNoticeService obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// With ownership set, the flag is cleared before throwing, so base.Dispose does not run on that
  /// first call. A second Dispose then skips the throw, clears the handle and reaches base.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The body is empty, so calling it has no effect and passes nothing to native code.
  /// </summary>
  [Obsolete("The API is deprecated from v1.2.1.")]
  public void setNoticeLanguage(string language) {
  }

  /// <summary>
  /// Handler for notice replies. The payload and the error are null whenever the native side passed
  /// a zero pointer for them.
  /// </summary>
  public delegate void GetNoticeCallbackDelegate(bool isSuccess, NotificationPayload payload, Error error);
  /// <summary>
  /// Shape in which native code calls back: raw pointers, plus the context value given with the
  /// request, which carries the token.
  /// </summary>
  internal delegate void WrapperGetNoticeCallbackDelegate(bool isSuccess, IntPtr payloadPtr, IntPtr errorPtr, IntPtr context);
  /// <summary>
  /// The token is registered before the native call, so a reply delivered synchronously inside
  /// _getNotice still finds its handler. Example: after three earlier requests on this class, this
  /// call stores the callback under token 3 and passes IntPtr 3 as the context.
  /// </summary>
  public void getNotice(bool isRequestToServer, GetNoticeCallbackDelegate callback) {
    int token;
    lock(_callbacksLock) {
      token = _callbackContextId++;
      // Dictionary.Add throws if the key is already present. That can happen only if the counter
      // wraps past int.MaxValue and meets a token that is still pending.
      _pendingCallbacks.Add(token, callback);
    }
    _getNotice(isRequestToServer, new WrapperGetNoticeCallbackDelegate(WrapperGetNoticeCallback), new IntPtr(token));
  }

  /// <summary>
  /// Token handling is the same as in the overload above, with the requested notice types sent as
  /// their integer enum values. An empty array yields an empty IntList, which is still passed on.
  /// </summary>
  public void getNotice(bool isRequestToServer, LCNoticeServiceType[] noticeTypeList, GetNoticeCallbackDelegate callback) {
    int token;
    lock(_callbacksLock) {
      token = _callbackContextId++;
      _pendingCallbacks.Add(token, callback);
    }
    IntList noticeTypeList_ = new IntList();
    // Each enum value is cast to int because the list holds ints. For example, a type whose
    // underlying value is 2 is stored as 2.
    for(int noticeTypeList_v = 0; noticeTypeList_v < noticeTypeList.Length; noticeTypeList_v += 1)
      noticeTypeList_.Add((int)noticeTypeList[noticeTypeList_v]);
    _getNotice(isRequestToServer, noticeTypeList_, new WrapperGetNoticeCallbackDelegate(WrapperGetNoticeCallback), new IntPtr(token));
  }

  /// <summary>
  /// The attribute marks this static method as callable from native code on ahead-of-time compiled
  /// platforms. Because the method is static and no closure is involved, the caller's handler is
  /// looked up by token instead of being captured.
  /// </summary>
  [AOT.MonoPInvokeCallback(typeof(WrapperGetNoticeCallbackDelegate))]
  private static void WrapperGetNoticeCallback(bool isSuccess, IntPtr payloadPtr, IntPtr errorPtr, IntPtr context) {
    // The inner wrapper borrows payloadPtr without ownership. The outer one is built from it
    // through the constructor that takes a wrapper, and that outer object is what the handler
    // receives. A zero pointer gives null.
    NotificationPayload payload = payloadPtr != IntPtr.Zero ? new NotificationPayload(new NotificationPayload(payloadPtr, false)) : null;
    Error error = errorPtr != IntPtr.Zero ? new Error(new Error(errorPtr, false)) : null;
    // ToInt32 recovers the value that new IntPtr(token) stored. For example, context 5 selects the
    // delegate stored under 5.
    int contextToken = context.ToInt32();
    // An unknown token, including a second callback for a token already handled, is ignored.
    // The token is removed before the handler runs, so each token fires at most once.
    Delegate pending;
    bool found;
    lock(_callbacksLock) {
      found = _pendingCallbacks.Remove(contextToken, out pending);
    }
    if (found) {
      try {
        // The cast matches because notice and banner requests share this class's single counter,
        // so a token stored by getBanners can never be found here.
        GetNoticeCallbackDelegate handler = (GetNoticeCallbackDelegate)pending;
        handler(isSuccess, payload, error);
      }
      catch (System.Exception e) {
        // Any exception from the handler, including a failed cast, is caught and only its message
        // is logged, so nothing propagates back into the native caller. The stack trace is not
        // kept.
        UnityEngine.Debug.Log(e.Message);
      }
    }
  }

  /// <summary>
  /// Handler for banner replies. bannerInfoList and error are null for zero pointers.
  /// </summary>
  public delegate void GetBannersCallbackDelegate(bool isSuccess, NotificationBannerInfoList bannerInfoList, Error error);
  internal delegate void WrapperGetBannersCallbackDelegate(bool isSuccess, IntPtr bannerListPtr, IntPtr errorPtr, IntPtr context);
  /// <summary>
  /// Uses the same counter and dictionary as getNotice, so notice and banner tokens never repeat
  /// one another within this class.
  /// </summary>
  public void getBanners(string viewId, GetBannersCallbackDelegate callback) {
    int token;
    lock(_callbacksLock) {
      token = _callbackContextId++;
      _pendingCallbacks.Add(token, callback);
    }
    _getBanners(viewId, new WrapperGetBannersCallbackDelegate(WrapperGetBannersCallback), new IntPtr(token));
  }

  [AOT.MonoPInvokeCallback(typeof(WrapperGetBannersCallbackDelegate))]
  private static void WrapperGetBannersCallback(bool isSuccess, IntPtr bannerListPtr, IntPtr errorPtr, IntPtr context) {
    // Built the same way as the notice payload: a borrowed inner wrapper passed to a second
    // constructor.
    NotificationBannerInfoList bannerInfoList = bannerListPtr != IntPtr.Zero ? new NotificationBannerInfoList(new NotificationBannerInfoList(bannerListPtr, false)) : null;
    Error error = errorPtr != IntPtr.Zero ? new Error(new Error(errorPtr, false)) : null;
    int contextToken = context.ToInt32();
    Delegate pending;
    bool found;
    lock(_callbacksLock) {
      // Removal under the lock, before the handler runs, gives each banner token at most one
      // delivery, just as for notices.
      found = _pendingCallbacks.Remove(contextToken, out pending);
    }
    if (found) {
      try {
        GetBannersCallbackDelegate handler = (GetBannersCallbackDelegate)pending;
        handler(isSuccess, bannerInfoList, error);
      }
      catch (System.Exception e) {
        UnityEngine.Debug.Log(e.Message);
      }
    }
  }

  public string moduleVersion() {
    // After Dispose, swigCPtr holds a zero handle, and this and every later native call in the
    // class receives that zero handle.
    string ret = TridentPINVOKE.LCNoticeService_moduleVersion(swigCPtr);
    return ret;
  }

  public override ServiceType type() {
    // Overrides the base type query by casting the native integer to ServiceType.
    ServiceType ret = (ServiceType)TridentPINVOKE.LCNoticeService_type(swigCPtr);
    return ret;
  }

  public void markNotificationRead(long notificationId) {
    TridentPINVOKE.LCNoticeService_markNotificationRead(swigCPtr, notificationId);
  }

  public bool isWhiteListUser() {
    bool ret = TridentPINVOKE.LCNoticeService_isWhiteListUser(swigCPtr);
    return ret;
  }

  public void showBoard(LCNoticeServiceBoardCategory category, string documentId, string boardTitle) {
    TridentPINVOKE.LCNoticeService_showBoard(swigCPtr, (int)category, documentId, boardTitle);
    // showBoard, the list overload of _getNotice and _getBanners rethrow an exception that the
    // native call left pending. The other simple calls in this class do not check for one.
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDebugLevel(DebugLevel level) {
    TridentPINVOKE.LCNoticeService_setDebugLevel(swigCPtr, (int)level);
  }

  /// <summary>
  /// Private bridge for the list overload of getNotice. IntList.getCPtr turns a null list into a
  /// zero handle.
  /// </summary>
  private void _getNotice(bool isRequestToServer, IntList noticeTypeList, WrapperGetNoticeCallbackDelegate callback, IntPtr context) {
    TridentPINVOKE.LCNoticeService__getNotice__SWIG_0(swigCPtr, isRequestToServer, IntList.getCPtr(noticeTypeList), callback, context);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Bridge for the overload without a type list. Unlike the list bridge, it does not check for a
  /// pending native exception.
  /// </summary>
  private void _getNotice(bool isRequestToServer, WrapperGetNoticeCallbackDelegate callback, IntPtr context) {
    TridentPINVOKE.LCNoticeService__getNotice__SWIG_1(swigCPtr, isRequestToServer, callback, context);
  }

  private void _getBanners(string viewId, WrapperGetBannersCallbackDelegate callback, IntPtr context) {
    TridentPINVOKE.LCNoticeService__getBanners(swigCPtr, viewId, callback, context);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
namespace Trident {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Detection service with the same handle, ownership and token-callback scheme as the notice
/// service, except that its callback carries only an integer result.
/// </summary>
public class LitmusService : Service {
  private HandleRef swigCPtr;

  internal LitmusService(IntPtr cPtr, bool cMemoryOwn) : base(TridentPINVOKE.LitmusService_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public LitmusService(IntPtr cPtr) : this(cPtr, false) {
  }

  /// <summary>
  /// This counter and dictionary belong to this class alone, so its tokens may equal the notice
  /// service's tokens without conflict.
  /// </summary>
  private static int _callbackContextId = 0;
  private static object _callbacksLock = new object();
  private static System.Collections.Generic.Dictionary<int,Delegate> _pendingCallbacks = new System.Collections.Generic.Dictionary<int,Delegate>();
  internal static HandleRef getCPtr(LitmusService obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Same rule as the notice service: an owning wrapper throws once and clears ownership, and only
  /// a later call clears the handle and calls base.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The members take the default values 0 and 1, and the integer from the native callback is cast
  /// straight to these values.
  /// </summary>
  public enum LitmusDetectionResult
  {
    LitmusClear,
    LitmusCheat
  }
  public delegate void LitmusCallbackDelegate(LitmusService.LitmusDetectionResult detectionResult);
  internal delegate void WrapperLitmusCallbackDelegate(int result, IntPtr context);
  /// <summary>
  /// Returns nothing. The handler runs when native code invokes WrapperLitmusCallback with the
  /// token as its context.
  /// </summary>
  public void detect(LitmusService.LitmusCallbackDelegate callback) {
    int token;
    lock(_callbacksLock) {
      token = _callbackContextId++;
      _pendingCallbacks.Add(token, callback);
    }
    _detect(new WrapperLitmusCallbackDelegate(WrapperLitmusCallback), new IntPtr(token));
  }

  [AOT.MonoPInvokeCallback(typeof(WrapperLitmusCallbackDelegate))]
  private static void WrapperLitmusCallback(int result, IntPtr context) {
    int contextToken = context.ToInt32();
    Delegate pending;
    bool found;
    lock(_callbacksLock) {
      found = _pendingCallbacks.Remove(contextToken, out pending);
    }
    if (found) {
      try {
        LitmusCallbackDelegate handler = (LitmusCallbackDelegate)pending;
        // The integer is cast without a range check, so a value other than 0 or 1 reaches the
        // handler as an unnamed enum value. For example, 2 arrives as (LitmusDetectionResult)2.
        handler((LitmusService.LitmusDetectionResult)result);
      }
      catch (System.Exception e) {
        UnityEngine.Debug.Log(e.Message);
      }
    }
  }

  public override ServiceType type() {
    ServiceType ret = (ServiceType)TridentPINVOKE.LitmusService_type(swigCPtr);
    return ret;
  }

  public void updatePatternData() {
    TridentPINVOKE.LitmusService_updatePatternData(swigCPtr);
  }

  public string getVersion() {
    string ret = TridentPINVOKE.LitmusService_getVersion(swigCPtr);
    return ret;
  }

  public void setDebugLevel(DebugLevel level) {
    TridentPINVOKE.LitmusService_setDebugLevel(swigCPtr, (int)level);
  }

  /// <summary>
  /// This bridge does not check for a pending native exception after the call.
  /// </summary>
  private void _detect(WrapperLitmusCallbackDelegate callback, IntPtr context) {
    TridentPINVOKE.LitmusService__detect(swigCPtr, callback, context);
  }

}

}
namespace Trident {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Configuration holder backed by a native object. Unlike the service classes, an owning wrapper
/// deletes its native object on Dispose or during finalization.
/// </summary>
public class NaverAdapterConfiguration : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. Both public constructors set it, and it
  /// is false for the wrappers returned by the setters, by CopyData and by Null.
  /// </summary>
  protected bool swigCMemOwn;

  internal NaverAdapterConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The wrapper already holds the returned pointer and ownership before a pending native error is
  /// rethrown here.
  /// </summary>
  public NaverAdapterConfiguration(string consumerKey, string consumerSecret) : this(TridentPINVOKE.new_NaverAdapterConfiguration__SWIG_0(consumerKey, consumerSecret), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds an owning wrapper around the pointer that the native copy constructor returns, while
  /// rhs keeps its own object. A null rhs is sent as a zero handle.
  /// </summary>
  public NaverAdapterConfiguration(NaverAdapterConfiguration rhs) : this(TridentPINVOKE.new_NaverAdapterConfiguration__SWIG_1(NaverAdapterConfiguration.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NaverAdapterConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs the same Dispose, so an owning instance that is never disposed still has
  /// its native object deleted when it is collected.
  /// </summary>
  ~NaverAdapterConfiguration() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete, so a repeated Dispose cannot delete twice.
  /// GC.SuppressFinalize then stops the finalizer from running after an explicit Dispose.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NaverAdapterConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Returns a non-owning wrapper, so disposing it never deletes the native object behind it.
  /// </summary>
  public static NaverAdapterConfiguration Null() {
    NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.NaverAdapterConfiguration_Null(), false);
    return ret;
  }

  public bool isNull() {
    bool ret = TridentPINVOKE.NaverAdapterConfiguration_isNull(swigCPtr);
    return ret;
  }

  public string getConsumerKey() {
    string ret = TridentPINVOKE.NaverAdapterConfiguration_getConsumerKey(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The returned wrapper does not own its pointer. It allows chained setter calls, and disposing
  /// it never frees native memory.
  /// </summary>
  public NaverAdapterConfiguration setConsumerKey(string consumerKey) {
    NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.NaverAdapterConfiguration_setConsumerKey(swigCPtr, consumerKey), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getConsumerSecret() {
    string ret = TridentPINVOKE.NaverAdapterConfiguration_getConsumerSecret(swigCPtr);
    return ret;
  }

  public NaverAdapterConfiguration setConsumerSecret(string consumerSecret) {
    NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.NaverAdapterConfiguration_setConsumerSecret(swigCPtr, consumerSecret), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like the setters, returns a non-owning wrapper around the pointer that the native call gives
  /// back.
  /// </summary>
  public NaverAdapterConfiguration CopyData(NaverAdapterConfiguration rhs) {
    NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.NaverAdapterConfiguration_CopyData(swigCPtr, NaverAdapterConfiguration.getCPtr(rhs)), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload takes the concrete type and does not override object.Equals, so == and
  /// object.Equals still compare references. Contents are compared only through this native call.
  /// </summary>
  public bool Equals(NaverAdapterConfiguration rhs) {
    bool ret = TridentPINVOKE.NaverAdapterConfiguration_Equals(swigCPtr, NaverAdapterConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool OpNotEqual(NaverAdapterConfiguration rhs) {
    bool ret = TridentPINVOKE.NaverAdapterConfiguration_OpNotEqual(swigCPtr, NaverAdapterConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace Trident {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds a project name, a server domain, a port, a stability key and an application phase in a
/// native object. It follows the same ownership, finalizer and Dispose rules as the configuration
/// class above.
/// </summary>
public class NeloConfiguration : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NeloConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The default native constructor is not followed by a pending-exception check, unlike the copy
  /// constructor below.
  /// </summary>
  public NeloConfiguration() : this(TridentPINVOKE.new_NeloConfiguration__SWIG_0(), true) {
  }

  public NeloConfiguration(NeloConfiguration rhs) : this(TridentPINVOKE.new_NeloConfiguration__SWIG_1(NeloConfiguration.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NeloConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NeloConfiguration() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NeloConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public string getProjectName() {
    string ret = TridentPINVOKE.NeloConfiguration_getProjectName(swigCPtr);
    return ret;
  }

  public NeloConfiguration setProjectName(string projectName) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_setProjectName(swigCPtr, projectName), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getServerDomain() {
    string ret = TridentPINVOKE.NeloConfiguration_getServerDomain(swigCPtr);
    return ret;
  }

  public NeloConfiguration setServerDomain(string serverDomain) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_setServerDomain(swigCPtr, serverDomain), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int getServerPort() {
    int ret = TridentPINVOKE.NeloConfiguration_getServerPort(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Unlike the string setters, setServerPort does not check for a pending native exception. It
  /// still returns a non-owning wrapper.
  /// </summary>
  public NeloConfiguration setServerPort(int serverPort) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_setServerPort(swigCPtr, serverPort), false);
    return ret;
  }

  public string getStabilityKey() {
    string ret = TridentPINVOKE.NeloConfiguration_getStabilityKey(swigCPtr);
    return ret;
  }

  public NeloConfiguration setStabilityKey(string stabilityKey) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_setStabilityKey(swigCPtr, stabilityKey), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Phase getApplicationPhase() {
    // The native integer is cast to Phase without a range check. No matching setter is declared in
    // this class.
    Phase ret = (Phase)TridentPINVOKE.NeloConfiguration_getApplicationPhase(swigCPtr);
    return ret;
  }

  public NeloConfiguration CopyData(NeloConfiguration rhs) {
    NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.NeloConfiguration_CopyData(swigCPtr, NeloConfiguration.getCPtr(rhs)), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Equals(NeloConfiguration rhs) {
    bool ret = TridentPINVOKE.NeloConfiguration_Equals(swigCPtr, NeloConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool OpNotEqual(NeloConfiguration rhs) {
    bool ret = TridentPINVOKE.NeloConfiguration_OpNotEqual(swigCPtr, NeloConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace Trident {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds an operation limit, a cache size and a timeout in a native object. The wrapper owns and
/// deletes that object only when a public constructor built it.
/// </summary>
public class NetworkConfiguration : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NetworkConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NetworkConfiguration() : this(TridentPINVOKE.new_NetworkConfiguration__SWIG_0(), true) {
  }

  public NetworkConfiguration(NetworkConfiguration rhs) : this(TridentPINVOKE.new_NetworkConfiguration__SWIG_1(NetworkConfiguration.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// These defaults are read from native code once, during static initialization of the class. The
  /// native library must therefore be loadable by the time the class is first touched.
  /// </summary>
  public static readonly ushort DEFAULT_MAX_OPERATIONS = TridentPINVOKE.NetworkConfiguration_DEFAULT_MAX_OPERATIONS_get();
  public static readonly long DEFAULT_MAX_CACHE_BYTES = TridentPINVOKE.NetworkConfiguration_DEFAULT_MAX_CACHE_BYTES_get();
  public static readonly int DEFAULT_TIMEOUT_SECONDS = TridentPINVOKE.NetworkConfiguration_DEFAULT_TIMEOUT_SECONDS_get();
  internal static HandleRef getCPtr(NetworkConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NetworkConfiguration() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NetworkConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// ushort limits the value to the range 0 through 65535 on the C# side.
  /// </summary>
  public ushort getMaximumOperationNumber() {
    ushort ret = TridentPINVOKE.NetworkConfiguration_getMaximumOperationNumber(swigCPtr);
    return ret;
  }

  /// <summary>
  /// None of the three setters checks for a pending native exception, and each returns a non-owning
  /// wrapper for chaining.
  /// </summary>
  public NetworkConfiguration setMaximumOperationNumber(ushort number) {
    NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.NetworkConfiguration_setMaximumOperationNumber(swigCPtr, number), false);
    return ret;
  }

  public long getMaximumCacheSize() {
    long ret = TridentPINVOKE.NetworkConfiguration_getMaximumCacheSize(swigCPtr);
    return ret;
  }

  public NetworkConfiguration setMaximumCacheSize(long size) {
    NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.NetworkConfiguration_setMaximumCacheSize(swigCPtr, size), false);
    return ret;
  }

  public int getTimeOut() {
    int ret = TridentPINVOKE.NetworkConfiguration_getTimeOut(swigCPtr);
    return ret;
  }

  public NetworkConfiguration setTimeout(int timeOutSeconds) {
    NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.NetworkConfiguration_setTimeout(swigCPtr, timeOutSeconds), false);
    return ret;
  }

  public NetworkConfiguration CopyData(NetworkConfiguration rhs) {
    NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.NetworkConfiguration_CopyData(swigCPtr, NetworkConfiguration.getCPtr(rhs)), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Equals(NetworkConfiguration rhs) {
    bool ret = TridentPINVOKE.NetworkConfiguration_Equals(swigCPtr, NetworkConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool OpNotEqual(NetworkConfiguration rhs) {
    bool ret = TridentPINVOKE.NetworkConfiguration_OpNotEqual(swigCPtr, NetworkConfiguration.getCPtr(rhs));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace Trident {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Sends network requests through a native manager and delivers each response to a C# handler
/// through the same token scheme. It declares no finalizer, and owning instances throw on Dispose.
/// </summary>
public class NetworkManager : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NetworkManager(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// This class has its own counter, lock and dictionary, separate from those of the service
  /// classes.
  /// </summary>
  private static int _callbackContextId = 0;
  private static object _callbacksLock = new object();
  private static System.Collections.Generic.Dictionary<int,Delegate> _pendingCallbacks = new System.Collections.Generic.Dictionary<int,Delegate>();
  internal static HandleRef getCPtr(NetworkManager obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// No base Dispose exists to call. A non-owning wrapper, such as the one for the shared manager,
  /// just has its handle cleared.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public delegate void NetworkResponseCallbackDelegate(NetworkResponse response);
  internal delegate void WrapperNetworkResponseCallbackDelegate(IntPtr responsePtr, IntPtr context);
  /// <summary>
  /// The request is passed by handle only, so a null request reaches native code as a zero handle.
  /// </summary>
  public void send(NetworkRequest request, NetworkManager.NetworkResponseCallbackDelegate callback) {
    int token;
    lock(_callbacksLock) {
      token = _callbackContextId++;
      _pendingCallbacks.Add(token, callback);
    }
    _send(request, new WrapperNetworkResponseCallbackDelegate(WrapperNetworkResponseCallback), new IntPtr(token));
  }

  [AOT.MonoPInvokeCallback(typeof(WrapperNetworkResponseCallbackDelegate))]
  private static void WrapperNetworkResponseCallback(IntPtr responsePtr, IntPtr context) {
    // Wrapped once, without the second construction used for notice payloads, so the handler
    // receives a wrapper that does not own the native response. A zero pointer gives the handler
    // null.
    NetworkResponse response = responsePtr != IntPtr.Zero ? new NetworkResponse(responsePtr, false) : null;
    int contextToken = context.ToInt32();
    Delegate pending;
    bool found;
    lock(_callbacksLock) {
      found = _pendingCallbacks.Remove(contextToken, out pending);
    }
    if (found) {
      try {
        NetworkResponseCallbackDelegate handler = (NetworkResponseCallbackDelegate)pending;
        handler(response);
      }
      catch (System.Exception e) {
        UnityEngine.Debug.Log(e.Message);
      }
    }
  }

  public void setDebugLevel(DebugLevel level) {
    TridentPINVOKE.NetworkManager_setDebugLevel(swigCPtr, (int)level);
  }

  public static NetworkManager getSharedNetworkManager() {
    IntPtr cPtr = TridentPINVOKE.NetworkManager_getSharedNetworkManager();
    // A zero pointer from native code gives null. Otherwise a new non-owning wrapper is made on
    // every call, so two calls return distinct C# objects even for the same native manager.
    NetworkManager ret = (cPtr == IntPtr.Zero) ? null : new NetworkManager(cPtr, false);
    return ret;
  }

  private void _send(NetworkRequest request, WrapperNetworkResponseCallbackDelegate callback, IntPtr context) {
    TridentPINVOKE.NetworkManager__send(swigCPtr, NetworkRequest.getCPtr(request), callback, context);
    // Rethrows an exception that the native send left pending.
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
