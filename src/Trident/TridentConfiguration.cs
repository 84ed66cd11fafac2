/*
 * Wraps a native configuration object held by address and forwards every getter, setter and
 * comparison to static functions on TridentPINVOKE. The public constructor creates a native object
 * that this wrapper owns and deletes in Dispose or the finalizer. Setters and sub-configuration
 * accessors instead wrap native-returned pointers in non-owning instances, so disposing those
 * never frees native memory. Calls that can report a native-side error check SWIGPendingException
 * right after the call and rethrow it as a managed exception. Because setters return a wrapper,
 * calls chain, e.g. new TridentConfiguration(id).setDebugLevel(level).setOffLineMode(true).
 */
using System; using System.Runtime.InteropServices;

namespace Trident { using System;
using System.Runtime.InteropServices;

public class TridentConfiguration : IDisposable {
  /// <summary>
  /// Native address of the configuration; HandleRef keeps this wrapper reachable for the duration
  /// of each native call that receives it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this instance must delete the native object; Dispose clears it so deletion
  /// happens at most once.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Wraps an existing native pointer without creating anything; cMemoryOwn decides whether Dispose
  /// will delete it.
  /// </summary>
  internal TridentConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The native constructor's result is owned by this wrapper; if native code flagged an error, the
  /// exception is thrown before the caller receives the object.
  /// </summary>
  public TridentConfiguration(string appId) : this(TridentPINVOKE.new_TridentConfiguration(appId), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// These defaults are read from native code once, when the type is initialized, so the native
  /// library must be loadable before any static or instance use of this class.
  /// </summary>
  public static readonly int DEFAULT_LCNOTICE_TIMEOUT_SECONDS = TridentPINVOKE.TridentConfiguration_DEFAULT_LCNOTICE_TIMEOUT_SECONDS_get();
  public static readonly int DEFAULT_LINEADAPTER_TIMEOUT_SECONDS = TridentPINVOKE.TridentConfiguration_DEFAULT_LINEADAPTER_TIMEOUT_SECONDS_get();
  public static readonly int DEFAULT_GUEST_RESET_LIMIT_HOUR = TridentPINVOKE.TridentConfiguration_DEFAULT_GUEST_RESET_LIMIT_HOUR_get();

  /// <summary>
  /// A null wrapper maps to a zero handle, so native functions receive a null pointer instead of
  /// this throwing NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(TridentConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose on collection, so an owned native object left undisposed is still deleted
  /// eventually.
  /// </summary>
  ~TridentConfiguration() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking the instance serializes Dispose calls made on the same object.
    lock(this) {
      // A zero handle means Dispose already ran, so a repeat call only suppresses finalization
      // again.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before deleting so that no later Dispose call reaches the delete again.
          swigCMemOwn = false;
          TridentPINVOKE.delete_TridentConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Public accessor that only forwards to the private _getGcmProjectNumber.
  /// </summary>
  public string getGcmProjectNumber() {
  return _getGcmProjectNumber();
}

public TridentConfiguration setGcmProjectNumber(string gcmProjectNumber) {
  return _setGcmProjectNumber(gcmProjectNumber);
}

public String getApplicationIdentifier() {
  string ret = TridentPINVOKE.TridentConfiguration_getApplicationIdentifier(swigCPtr);
  return ret;
}

public TridentConfiguration setApplicationIdentifier(String appId) {
  // The returned wrapper is non-owning: disposing it leaves the native object it points to
  // untouched.
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setApplicationIdentifier(swigCPtr, appId), false);
  if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  return ret;
}

public Phase getApplicationPhase() {
  // The native int is cast straight to the enum without validation, so an unrecognized value
  // yields an undefined Phase member.
  Phase ret = (Phase)TridentPINVOKE.TridentConfiguration_getApplicationPhase(swigCPtr);
  return ret;
}

public TridentConfiguration setApplicationPhase(Phase phase) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setApplicationPhase(swigCPtr, (int)phase), false);
  return ret;
}

public DebugLevel getDebugLevel() {
  DebugLevel ret = (DebugLevel)TridentPINVOKE.TridentConfiguration_getDebugLevel(swigCPtr);
  return ret;
}

public TridentConfiguration setDebugLevel(DebugLevel level) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setDebugLevel(swigCPtr, (int)level), false);
  return ret;
}

public bool getOffLineMode() {
  bool ret = TridentPINVOKE.TridentConfiguration_getOffLineMode(swigCPtr);
  return ret;
}

public TridentConfiguration setOffLineMode(bool offLineMode) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setOffLineMode(swigCPtr, offLineMode), false);
  return ret;
}

public TridentLanguage getUILanguage() {
  TridentLanguage ret = (TridentLanguage)TridentPINVOKE.TridentConfiguration_getUILanguage(swigCPtr);
  return ret;
}

public TridentConfiguration setUILanguage(TridentLanguage lang) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setUILanguage(swigCPtr, (int)lang), false);
  return ret;
}

/// <summary>
/// Calls a different native function than getNetworkConfiguration; both return non-owning wrappers
/// whose Dispose never deletes native memory.
/// </summary>
public NetworkConfiguration networkConfiguration() {
  NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.TridentConfiguration_networkConfiguration(swigCPtr), false);
  return ret;
}

public NetworkConfiguration getNetworkConfiguration() {
  NetworkConfiguration ret = new NetworkConfiguration(TridentPINVOKE.TridentConfiguration_getNetworkConfiguration(swigCPtr), false);
  return ret;
}

public TridentConfiguration setNetworkConfiguration(NetworkConfiguration networkCfg) {
  // A null networkCfg is passed as a zero pointer through getCPtr; any error native code reports
  // is rethrown here after the call.
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setNetworkConfiguration(swigCPtr, NetworkConfiguration.getCPtr(networkCfg)), false);
  if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  return ret;
}

public NeloConfiguration neloConfiguration() {
  NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.TridentConfiguration_neloConfiguration(swigCPtr), false);
  return ret;
}

public NeloConfiguration getNeloConfiguration() {
  NeloConfiguration ret = new NeloConfiguration(TridentPINVOKE.TridentConfiguration_getNeloConfiguration(swigCPtr), false);
  return ret;
}

public TridentConfiguration setNeloConfiguration(NeloConfiguration neloCfg) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setNeloConfiguration(swigCPtr, NeloConfiguration.getCPtr(neloCfg)), false);
  if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  return ret;
}

public GoogleAdapterConfiguration googleAdapterConfiguration() {
  GoogleAdapterConfiguration ret = new GoogleAdapterConfiguration(TridentPINVOKE.TridentConfiguration_googleAdapterConfiguration(swigCPtr), false);
  return ret;
}

public GoogleAdapterConfiguration getGoogleAdapterConfiguration() {
  GoogleAdapterConfiguration ret = new GoogleAdapterConfiguration(TridentPINVOKE.TridentConfiguration_getGoogleAdapterConfiguration(swigCPtr), false);
  return ret;
}

public TridentConfiguration setGoogleAdapterConfiguration(GoogleAdapterConfiguration googleAdapterCfg) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setGoogleAdapterConfiguration(swigCPtr, GoogleAdapterConfiguration.getCPtr(googleAdapterCfg)), false);
  if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  return ret;
}

public NaverAdapterConfiguration naverAdapterConfiguration() {
  NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.TridentConfiguration_naverAdapterConfiguration(swigCPtr), false);
  return ret;
}

public NaverAdapterConfiguration getNaverAdapterConfiguration() {
  NaverAdapterConfiguration ret = new NaverAdapterConfiguration(TridentPINVOKE.TridentConfiguration_getNaverAdapterConfiguration(swigCPtr), false);
  return ret;
}

public TridentConfiguration setNaverAdapterConfiguration(NaverAdapterConfiguration naverAdapterCfg) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setNaverAdapterConfiguration(swigCPtr, NaverAdapterConfiguration.getCPtr(naverAdapterCfg)), false);
  if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  return ret;
}

/// <summary>
/// Paired with DEFAULT_LCNOTICE_TIMEOUT_SECONDS, which holds the native default for this value.
/// </summary>
public int getLCNoticeTimeoutSeconds() {
  int ret = TridentPINVOKE.TridentConfiguration_getLCNoticeTimeoutSeconds(swigCPtr);
  return ret;
}

/// <summary>
/// The value goes to native code unchanged; no range check is done on the managed side, so zero or
/// negative values reach native code as given.
/// </summary>
public TridentConfiguration setLCNoticeTimeoutSeconds(int timeoutSeconds) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setLCNoticeTimeoutSeconds(swigCPtr, timeoutSeconds), false);
  return ret;
}

public int getLineAdapterTimeoutSeconds() {
  int ret = TridentPINVOKE.TridentConfiguration_getLineAdapterTimeoutSeconds(swigCPtr);
  return ret;
}

public TridentConfiguration setLineAdapterTimeoutSeconds(int timeoutSeconds) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setLineAdapterTimeoutSeconds(swigCPtr, timeoutSeconds), false);
  return ret;
}

/// <summary>
/// Value is in hours, matching the parameter name of the setter and DEFAULT_GUEST_RESET_LIMIT_HOUR.
/// </summary>
public int getGuestResetTimeLimit() {
  int ret = TridentPINVOKE.TridentConfiguration_getGuestResetTimeLimit(swigCPtr);
  return ret;
}

public TridentConfiguration setGuestResetTimeLimit(int guestResetTimeLimitInHours) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_setGuestResetTimeLimit(swigCPtr, guestResetTimeLimitInHours), false);
  return ret;
}

/// <summary>
/// Passes both native pointers to native code and wraps whatever pointer it returns as non-owning;
/// rhs is not modified on the managed side.
/// </summary>
public TridentConfiguration CopyData(TridentConfiguration rhs) {
  TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration_CopyData(swigCPtr, TridentConfiguration.getCPtr(rhs)), false);
  if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  return ret;
}

/// <summary>
/// Comparison is done by native code on the two pointers. This overload does not override
/// object.Equals, so collections and == still use reference equality.
/// </summary>
public bool Equals(TridentConfiguration rhs) {
  bool ret = TridentPINVOKE.TridentConfiguration_Equals(swigCPtr, TridentConfiguration.getCPtr(rhs));
  if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  return ret;
}

/// <summary>
/// A separate native call rather than the negation of Equals, so its result comes entirely from
/// native code.
/// </summary>
public bool OpNotEqual(TridentConfiguration rhs) {
  bool ret = TridentPINVOKE.TridentConfiguration_OpNotEqual(swigCPtr, TridentConfiguration.getCPtr(rhs));
  if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  return ret;
}

  private string _getGcmProjectNumber() {
    string ret = TridentPINVOKE.TridentConfiguration__getGcmProjectNumber(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The returned wrapper does not own native memory; the pending-exception check runs before it is
  /// handed back to setGcmProjectNumber.
  /// </summary>
  private TridentConfiguration _setGcmProjectNumber(string gcmProjectNumber) {
    TridentConfiguration ret = new TridentConfiguration(TridentPINVOKE.TridentConfiguration__setGcmProjectNumber(swigCPtr, gcmProjectNumber), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
