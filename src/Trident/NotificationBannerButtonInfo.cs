/*
 * Wraps a native description of a button: its text, its URL and its text colour. Strings and
 * colours are set and read through TridentPINVOKE, and each setter rethrows any pending native
 * exception. Wrappers made by the constructors own the native object and delete it once in
 * Dispose. The colour getter returns a wrapper that does not own the native colour it points to.
 */
namespace Trident {

using System;
using System.Runtime.InteropServices;

public class NotificationBannerButtonInfo : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Dispose calls delete_NotificationBannerButtonInfo only while this is true, and clears it first
  /// so no second delete happens.
  /// </summary>
  protected bool swigCMemOwn;

  internal NotificationBannerButtonInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NotificationBannerButtonInfo() : this(TridentPINVOKE.new_NotificationBannerButtonInfo__SWIG_0(), true) {
  }

  /// <summary>
  /// A null rhs becomes a zero handle for the native copy; failures come back as the pending
  /// exception.
  /// </summary>
  public NotificationBannerButtonInfo(NotificationBannerButtonInfo rhs) : this(TridentPINVOKE.new_NotificationBannerButtonInfo__SWIG_1(NotificationBannerButtonInfo.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NotificationBannerButtonInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NotificationBannerButtonInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NotificationBannerButtonInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public string getButtonText() {
    string ret = TridentPINVOKE.NotificationBannerButtonInfo_getButtonText(swigCPtr);
    return ret;
  }

  public void setButtonText(string text) {
    TridentPINVOKE.NotificationBannerButtonInfo_setButtonText(swigCPtr, text);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getButtonUrl() {
    string ret = TridentPINVOKE.NotificationBannerButtonInfo_getButtonUrl(swigCPtr);
    return ret;
  }

  public void setButtonUrl(string url) {
    TridentPINVOKE.NotificationBannerButtonInfo_setButtonUrl(swigCPtr, url);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public RGBA_8888 getButtonTextColor() {
    // The colour wrapper does not own its pointer, so disposing it leaves the native colour in
    // place.
    RGBA_8888 ret = new RGBA_8888(TridentPINVOKE.NotificationBannerButtonInfo_getButtonTextColor(swigCPtr), false);
    return ret;
  }

  public void setButtonTextColor(RGBA_8888 color) {
    // Passes the colour's handle, or a zero handle for null.
    TridentPINVOKE.NotificationBannerButtonInfo_setButtonTextColor(swigCPtr, RGBA_8888.getCPtr(color));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
