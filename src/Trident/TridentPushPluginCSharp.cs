/*
 * Wraps a native push-notification library for Unity, with every operation a P/Invoke call on
 * TridentPushPluginPINVOKE. DeviceTokenExtra and PushService each hold a HandleRef to a native
 * object and a flag that decides whether Dispose frees it. Each asynchronous PushService call
 * stores the caller's delegate in a static dictionary under a fresh integer id and passes that id
 * to native code as the context pointer. A static callback marked MonoPInvokeCallback later finds
 * the id, removes it and invokes the stored delegate. After many native calls, a pending
 * native-side exception is retrieved and rethrown as a managed exception.
 */
namespace Trident {
	using System;
	using System.Runtime.InteropServices;
	using AOT;
	using UnityEngine;
	using System.Collections.Generic;
public class DeviceTokenExtra : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; Dispose clears it before deleting, so a
  /// later Dispose or the finalizer cannot delete twice.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer without allocating; cMemoryOwn alone decides whether Dispose
  /// deletes it.
  /// </summary>
  internal DeviceTokenExtra(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Allocates a new native object and owns it.
  /// </summary>
  public DeviceTokenExtra() : this(TridentPushPluginPINVOKE.new_DeviceTokenExtra__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies through a native constructor; a null rhs reaches native code as a zero pointer via
  /// getCPtr.
  /// </summary>
  public DeviceTokenExtra(DeviceTokenExtra rhs) : this(TridentPushPluginPINVOKE.new_DeviceTokenExtra__SWIG_1(DeviceTokenExtra.getCPtr(rhs)), true) {
    if (TridentPushPluginPINVOKE.SWIGPendingException.Pending) throw TridentPushPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both sizes are read from native code once, when the type is initialized.
  /// </summary>
  public static readonly int TEXT_SIZE = TridentPushPluginPINVOKE.DeviceTokenExtra_TEXT_SIZE_get();
  public static readonly int VALUE_SIZE = TridentPushPluginPINVOKE.DeviceTokenExtra_VALUE_SIZE_get();

  internal static HandleRef getCPtr(DeviceTokenExtra obj) {
    // Mapping null to a zero handle lets callers pass null wrappers without a managed
    // NullReferenceException.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DeviceTokenExtra() {
    Dispose();
  }

  public virtual void Dispose() {
    // Dispose is idempotent: once the handle is zeroed, later calls only suppress finalization.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPushPluginPINVOKE.delete_DeviceTokenExtra(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public DeviceTokenExtra CopyData(DeviceTokenExtra rhs) {
    // The returned wrapper does not own its pointer, so disposing it never frees native memory.
    DeviceTokenExtra ret = new DeviceTokenExtra(TridentPushPluginPINVOKE.DeviceTokenExtra_CopyData(swigCPtr, DeviceTokenExtra.getCPtr(rhs)), false);
    if (TridentPushPluginPINVOKE.SWIGPendingException.Pending) throw TridentPushPluginPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// An overload taking DeviceTokenExtra; it does not override object.Equals, and the comparison
  /// happens in native code.
  /// </summary>
  public bool Equals(DeviceTokenExtra rhs) {
    bool ret = TridentPushPluginPINVOKE.DeviceTokenExtra_Equals(swigCPtr, DeviceTokenExtra.getCPtr(rhs));
    if (TridentPushPluginPINVOKE.SWIGPendingException.Pending) throw TridentPushPluginPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool OpNotEqual(DeviceTokenExtra rhs) {
    bool ret = TridentPushPluginPINVOKE.DeviceTokenExtra_OpNotEqual(swigCPtr, DeviceTokenExtra.getCPtr(rhs));
    if (TridentPushPluginPINVOKE.SWIGPendingException.Pending) throw TridentPushPluginPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static DeviceTokenExtra Null() {
    // Returns a non-owning wrapper, so disposing it frees nothing.
    DeviceTokenExtra ret = new DeviceTokenExtra(TridentPushPluginPINVOKE.DeviceTokenExtra_Null(), false);
    return ret;
  }

  public bool isNull() {
    bool ret = TridentPushPluginPINVOKE.DeviceTokenExtra_isNull(swigCPtr);
    return ret;
  }

  public StringList texts() {
    // The list wrapper does not own its pointer; its lifetime follows the native DeviceTokenExtra.
    StringList ret = new StringList(TridentPushPluginPINVOKE.DeviceTokenExtra_texts(swigCPtr), false);
    return ret;
  }

  public bool setText(string value) {
    // The bool result comes from native code, followed by the pending-exception check.
    bool ret = TridentPushPluginPINVOKE.DeviceTokenExtra_setText(swigCPtr, value);
    if (TridentPushPluginPINVOKE.SWIGPendingException.Pending) throw TridentPushPluginPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public IntList values() {
    IntList ret = new IntList(TridentPushPluginPINVOKE.DeviceTokenExtra_values(swigCPtr), false);
    return ret;
  }

  /// <summary>
  /// Unlike setText, no pending exception is checked after this call.
  /// </summary>
  public bool setValue(int value) {
    bool ret = TridentPushPluginPINVOKE.DeviceTokenExtra_setValue(swigCPtr, value);
    return ret;
  }

}
/// <summary>
/// PushService holds its own pointer, while the base Service holds the upcast pointer to the same
/// native object.
/// </summary>
public class PushService : Service {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by PushService_SWIGUpcast; swigCPtr keeps the
  /// unconverted one for PushService calls.
  /// </summary>
  internal PushService(IntPtr cPtr, bool cMemoryOwn) : base(TridentPushPluginPINVOKE.PushService_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The public constructor never takes ownership of the native object.
  /// </summary>
  public PushService(IntPtr cPtr) : this(cPtr, false) {
  }

  internal static HandleRef getCPtr(PushService obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The local handle is cleared first, then base.Dispose handles the base pointer.
      base.Dispose();
    }
  }

  public static string moduleVersion {
    get {
      // Each read calls into native code; nothing is cached.
      return _moduleVersion();
    }
  }
  public enum PushServiceErrors {
    EmptyDeviceTokenError = -62976,
    InvalidCredentialError = -62977
  }

  // Careful with gc: we have to keep callbacks around for the duration of the request
  private static int _callbackContextId = 0;
  /// <summary>
  /// One lock guards both the id counter and the dictionary.
  /// </summary>
  private static object _callbacksLock = new object();
  /// <summary>
  /// Entries remain until the matching native callback arrives, which keeps the caller's delegate
  /// reachable; if no callback ever comes, the entry stays.
  /// </summary>
  private static Dictionary<int, Delegate> _pendingCallbacks = new Dictionary<int, Delegate>();

  public void registerDeviceToken(RegisterDeviceTokenCallbackDelegate callback, DeviceTokenExtra extras) {
    int contextId;
    lock(_callbacksLock) {
      // The id is stored before the native call, so even a callback fired during that call finds
      // it. The first request gets id 0 and leaves the counter at 1.
      contextId = _callbackContextId++;
      _pendingCallbacks.Add(contextId, callback);
    }
    // The id travels to native code as an IntPtr context and comes back unchanged to the static
    // wrapper.
    _registerDeviceToken(new WrapperRegisterDeviceTokenCallbackDelegate(WrapperRegisterDeviceTokenCallback), new System.IntPtr(contextId), extras);
  }

  public delegate void RegisterDeviceTokenCallbackDelegate(bool isSuccess, Error error);
  [MonoPInvokeCallback(typeof(WrapperRegisterDeviceTokenCallbackDelegate))]
  private static void WrapperRegisterDeviceTokenCallback(bool isSuccess, IntPtr errorPtr, IntPtr context) {
    // A zero errorPtr gives the callback a null Error; the inner wrapper is created without
    // ownership.
    Error outputError = (errorPtr != IntPtr.Zero) ? new Error(new Error(errorPtr, false)) : null;
    // ToInt32 recovers the id stored by the request method.
    int contextId = context.ToInt32();
    Delegate pending;
    bool found;
    lock(_callbacksLock) {
      // The entry is removed before the callback runs, so each id fires at most once.
      found = _pendingCallbacks.TryGetValue(contextId, out pending) && _pendingCallbacks.Remove(contextId);
    }
    // An id that is unknown or already handled is ignored silently.
    if (found) {
	    try {
            RegisterDeviceTokenCallbackDelegate callback = (RegisterDeviceTokenCallbackDelegate)pending;
	        callback(isSuccess, outputError);
	    } catch (Exception ex) {
	        // Exceptions from user code are logged by message only and never propagate back into
	        // the native caller.
	        Debug.Log(ex.Message);
	    }
    }
  }

  private void _registerDeviceToken(WrapperRegisterDeviceTokenCallbackDelegate callback, IntPtr context, DeviceTokenExtra extras) {
    TridentPushPluginPINVOKE.PushService__registerDeviceToken__SWIG_0(swigCPtr, callback, context, DeviceTokenExtra.getCPtr(extras));
    if (TridentPushPluginPINVOKE.SWIGPendingException.Pending) throw TridentPushPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same id bookkeeping as the overload with extras, but no extras pointer is sent.
  /// </summary>
  public void registerDeviceToken(RegisterDeviceTokenCallbackDelegate callback) {
    int contextId;
    lock(_callbacksLock) {
      contextId = _callbackContextId++;
      _pendingCallbacks.Add(contextId, callback);
    }
    _registerDeviceToken(new WrapperRegisterDeviceTokenCallbackDelegate(WrapperRegisterDeviceTokenCallback), new System.IntPtr(contextId));
  }

  private void _registerDeviceToken(WrapperRegisterDeviceTokenCallbackDelegate callback, IntPtr context) {
    // Unlike the overload with extras, this call does not check for a pending exception.
    TridentPushPluginPINVOKE.PushService__registerDeviceToken__SWIG_1(swigCPtr, callback, context);
  }

  public void setPushStatus(PushStatus status, SetPushStatusCallbackDelegate callback) {
    int contextId;
    lock(_callbacksLock) {
      contextId = _callbackContextId++;
      _pendingCallbacks.Add(contextId, callback);
    }
    // The status enum crosses to native code as an int inside _setPushStatus.
    _setPushStatus(status, new WrapperSetPushStatusCallbackDelegate(WrapperSetPushStatusCallback), new System.IntPtr(contextId));
  }

  public delegate void SetPushStatusCallbackDelegate(bool isSuccess, Error error);
  [MonoPInvokeCallback(typeof(WrapperSetPushStatusCallbackDelegate))]
  private static void WrapperSetPushStatusCallback(bool isSuccess, IntPtr errorPtr, IntPtr context) {
    Error outputError = (errorPtr != IntPtr.Zero) ? new Error(new Error(errorPtr, false)) : null;
    int contextId = context.ToInt32();
    Delegate pending;
    bool found;
    lock(_callbacksLock) {
      // Lookup and removal happen together under the lock, so each id is delivered at most once.
      found = _pendingCallbacks.TryGetValue(contextId, out pending) && _pendingCallbacks.Remove(contextId);
    }
    if (found) {
	    try {
            SetPushStatusCallbackDelegate callback = (SetPushStatusCallbackDelegate)pending;
	        callback(isSuccess, outputError);
	    } catch (Exception ex) {
	        Debug.Log(ex.Message);
	    }
    }
  }

  private void _setPushStatus(PushStatus status, WrapperSetPushStatusCallbackDelegate callback, IntPtr context) {
    TridentPushPluginPINVOKE.PushService__setPushStatus(swigCPtr, (int)status, callback, context);
  }

  public void getPushStatus(GetPushStatusCallbackDelegate callback) {
    int contextId;
    lock(_callbacksLock) {
      contextId = _callbackContextId++;
      _pendingCallbacks.Add(contextId, callback);
    }
    _getPushStatus(new WrapperGetPushStatusCallbackDelegate(WrapperGetPushStatusCallback), new System.IntPtr(contextId));
  }

  /// <summary>
  /// status is only meaningful to the caller alongside isSuccess and error.
  /// </summary>
  public delegate void GetPushStatusCallbackDelegate(bool isSuccess, PushStatus status, Error error);
  [MonoPInvokeCallback(typeof(WrapperGetPushStatusCallbackDelegate))]
  private static void WrapperGetPushStatusCallback(bool isSuccess, int pushStatusVal, IntPtr errorPtr, IntPtr context) {
    Error outputError = (errorPtr != IntPtr.Zero) ? new Error(new Error(errorPtr, false)) : null;
    int contextId = context.ToInt32();
    Delegate pending;
    bool found;
    lock(_callbacksLock) {
      found = _pendingCallbacks.TryGetValue(contextId, out pending) && _pendingCallbacks.Remove(contextId);
    }
    if (found) {
	    try {
            GetPushStatusCallbackDelegate callback = (GetPushStatusCallbackDelegate)pending;
	        // The raw int is cast to PushStatus without validation, so values outside the enum
	        // pass through unchanged.
	        callback(isSuccess, (PushStatus)pushStatusVal, outputError);
	    } catch (Exception ex) {
	        Debug.Log(ex.Message);
	    }
    }
  }

  private void _getPushStatus(WrapperGetPushStatusCallbackDelegate callback, IntPtr context) {
    TridentPushPluginPINVOKE.PushService__getPushStatus(swigCPtr, callback, context);
  }

  public string getDeviceToken() {
    // A synchronous call that returns whatever string native code holds at that moment.
    string ret = TridentPushPluginPINVOKE.PushService_getDeviceToken(swigCPtr);
    return ret;
  }

  public void setDebugLevel(DebugLevel level) {
    // The level crosses to native code as its int value.
    TridentPushPluginPINVOKE.PushService_setDebugLevel(swigCPtr, (int)level);
  }

  private static string _moduleVersion() {
    // A static native call with no instance pointer, so it works without any PushService.
    string ret = TridentPushPluginPINVOKE.PushService__moduleVersion();
    return ret;
  }

  // Delegate for callback
  internal delegate void WrapperRegisterDeviceTokenCallbackDelegate(bool isSuccess, System.IntPtr errorPtr, System.IntPtr context);

  // Delegate for callback
  internal delegate void WrapperSetPushStatusCallbackDelegate(bool isSuccess, System.IntPtr errorPtr, System.IntPtr context);

  // Delegate for callback
  internal delegate void WrapperGetPushStatusCallbackDelegate(bool isSuccess, int pushStatusVal, System.IntPtr errorPtr, System.IntPtr context);
}

}
