/*
 * Wraps a native record holding an app version, two market links and a string map of extras. Each
 * getter and setter goes straight to TridentPINVOKE, and setters rethrow any pending native
 * exception. Wrappers created by the constructors own their native object and delete it once in
 * Dispose. CopyData and both extras accessors, however, return wrappers that do not own what they
 * point to, so disposing them frees nothing.
 */
namespace Trident {

using System;
using System.Runtime.InteropServices;

public class NotificationAppInfo : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only for wrappers made by the public constructors; Dispose deletes the native object just
  /// when it is set.
  /// </summary>
  protected bool swigCMemOwn;

  internal NotificationAppInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NotificationAppInfo() : this(TridentPINVOKE.new_NotificationAppInfo__SWIG_0(), true) {
  }

  /// <summary>
  /// A null rhs reaches native as a zero handle. Any error raised there comes back as the pending
  /// exception thrown below.
  /// </summary>
  public NotificationAppInfo(NotificationAppInfo rhs) : this(TridentPINVOKE.new_NotificationAppInfo__SWIG_1(NotificationAppInfo.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NotificationAppInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NotificationAppInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NotificationAppInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public NotificationAppInfo CopyData(NotificationAppInfo rhs) {
    // Passes both handles to native and wraps the returned pointer without ownership, so disposing
    // the result never deletes a record.
    NotificationAppInfo ret = new NotificationAppInfo(TridentPINVOKE.NotificationAppInfo_CopyData(swigCPtr, NotificationAppInfo.getCPtr(rhs)), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getVersion() {
    string ret = TridentPINVOKE.NotificationAppInfo_getVersion(swigCPtr);
    return ret;
  }

  public void setVersion(string value) {
    TridentPINVOKE.NotificationAppInfo_setVersion(swigCPtr, value);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getMarketAppLink() {
    string ret = TridentPINVOKE.NotificationAppInfo_getMarketAppLink(swigCPtr);
    return ret;
  }

  public void setMarketAppLink(string value) {
    TridentPINVOKE.NotificationAppInfo_setMarketAppLink(swigCPtr, value);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getMarketBrowserLink() {
    string ret = TridentPINVOKE.NotificationAppInfo_getMarketBrowserLink(swigCPtr);
    return ret;
  }

  public void setMarketBrowserLink(string value) {
    TridentPINVOKE.NotificationAppInfo_setMarketBrowserLink(swigCPtr, value);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public StringStringMap extras() {
    // The map wrapper is created without ownership, so disposing it does not free the native map;
    // getExtras below does the same.
    StringStringMap ret = new StringStringMap(TridentPINVOKE.NotificationAppInfo_extras(swigCPtr), false);
    return ret;
  }

  public StringStringMap getExtras() {
    StringStringMap ret = new StringStringMap(TridentPINVOKE.NotificationAppInfo_getExtras(swigCPtr), false);
    return ret;
  }

  public void setExtras(StringStringMap value) {
    // Passes the map's handle, or a zero handle for null; any native failure surfaces as the
    // pending exception.
    TridentPINVOKE.NotificationAppInfo_setExtras(swigCPtr, StringStringMap.getCPtr(value));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
