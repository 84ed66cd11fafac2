/*
 * Wraps a native banner description that extends NotificationInfo. It adds a view id, three texts
 * each with a colour, a banner type and two buttons. The constructor gives the base class the
 * pointer returned by NotificationBannerInfo_SWIGUpcast together with the ownership flag, while
 * this class keeps the derived pointer in its own handle. Dispose deletes through the derived
 * delete call, then hands over to base.Dispose. The colour and button getters return wrappers that
 * do not own what they point to.
 */
namespace Trident {

using System;
using System.Runtime.InteropServices;

public class NotificationBannerInfo : NotificationInfo {
  /// <summary>
  /// Hides the base class handle; it holds the derived pointer, while the base keeps the upcast
  /// one.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the upcast pointer and the ownership flag; this class then records the
  /// original derived pointer.
  /// </summary>
  internal NotificationBannerInfo(IntPtr cPtr, bool cMemoryOwn) : base(TridentPINVOKE.NotificationBannerInfo_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NotificationBannerInfo() : this(TridentPINVOKE.new_NotificationBannerInfo__SWIG_0(), true) {
  }

  public NotificationBannerInfo(NotificationBannerInfo rhs) : this(TridentPINVOKE.new_NotificationBannerInfo__SWIG_1(NotificationBannerInfo.getCPtr(rhs)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Declared new so that calls naming this type get the derived pointer rather than the base one.
  /// </summary>
  internal static new HandleRef getCPtr(NotificationBannerInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NotificationBannerInfo() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // swigCMemOwn is the inherited flag, so clearing it here happens before base.Dispose runs.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NotificationBannerInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Runs last, after this class's handle is zeroed and the shared ownership flag is cleared.
      base.Dispose();
    }
  }

  public enum NotificationBannerType {
    NotificationBannerNoButtonType = 0,
    NotificationBannerOneButtonType = 1,
    NotificationBannerTwoButtonType = 2
  }

  public string getViewId() {
    string ret = TridentPINVOKE.NotificationBannerInfo_getViewId(swigCPtr);
    return ret;
  }

  public void setViewId(string viewId) {
    TridentPINVOKE.NotificationBannerInfo_setViewId(swigCPtr, viewId);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public RGBA_8888 getBackgroundColor() {
    RGBA_8888 ret = new RGBA_8888(TridentPINVOKE.NotificationBannerInfo_getBackgroundColor(swigCPtr), false);
    return ret;
  }

  public void setBackgroundColor(RGBA_8888 color) {
    TridentPINVOKE.NotificationBannerInfo_setBackgroundColor(swigCPtr, RGBA_8888.getCPtr(color));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getTitleText() {
    string ret = TridentPINVOKE.NotificationBannerInfo_getTitleText(swigCPtr);
    return ret;
  }

  public void setTitleText(string title) {
    TridentPINVOKE.NotificationBannerInfo_setTitleText(swigCPtr, title);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public RGBA_8888 getTitleColor() {
    RGBA_8888 ret = new RGBA_8888(TridentPINVOKE.NotificationBannerInfo_getTitleColor(swigCPtr), false);
    return ret;
  }

  public void setTitleColor(RGBA_8888 color) {
    TridentPINVOKE.NotificationBannerInfo_setTitleColor(swigCPtr, RGBA_8888.getCPtr(color));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getDescriptionText() {
    string ret = TridentPINVOKE.NotificationBannerInfo_getDescriptionText(swigCPtr);
    return ret;
  }

  public void setDescriptionText(string description) {
    TridentPINVOKE.NotificationBannerInfo_setDescriptionText(swigCPtr, description);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public RGBA_8888 getDescriptionColor() {
    RGBA_8888 ret = new RGBA_8888(TridentPINVOKE.NotificationBannerInfo_getDescriptionColor(swigCPtr), false);
    return ret;
  }

  public void setDescriptionColor(RGBA_8888 color) {
    TridentPINVOKE.NotificationBannerInfo_setDescriptionColor(swigCPtr, RGBA_8888.getCPtr(color));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public NotificationBannerType getBannerType() {
    // The native int is cast directly, so NotificationBannerType must match the native numbering.
    NotificationBannerType ret = (NotificationBannerType)TridentPINVOKE.NotificationBannerInfo_getBannerType(swigCPtr);
    return ret;
  }

  public void setBannerType(NotificationBannerType type) {
    // The enum goes across as its int value; no pending-exception check follows this call.
    TridentPINVOKE.NotificationBannerInfo_setBannerType(swigCPtr, (int)type);
  }

  public NotificationBannerButtonInfo getButtonInfo1() {
    // Returns a button wrapper without ownership, so disposing it never deletes the banner's
    // native button; getButtonInfo2 behaves the same.
    NotificationBannerButtonInfo ret = new NotificationBannerButtonInfo(TridentPINVOKE.NotificationBannerInfo_getButtonInfo1(swigCPtr), false);
    return ret;
  }

  public void setButtonInfo1(NotificationBannerButtonInfo buttonInfo) {
    // Passes the button's handle, or a zero handle for null, and rethrows any pending native
    // exception.
    TridentPINVOKE.NotificationBannerInfo_setButtonInfo1(swigCPtr, NotificationBannerButtonInfo.getCPtr(buttonInfo));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public NotificationBannerButtonInfo getButtonInfo2() {
    NotificationBannerButtonInfo ret = new NotificationBannerButtonInfo(TridentPINVOKE.NotificationBannerInfo_getButtonInfo2(swigCPtr), false);
    return ret;
  }

  public void setButtonInfo2(NotificationBannerButtonInfo buttonInfo) {
    TridentPINVOKE.NotificationBannerInfo_setButtonInfo2(swigCPtr, NotificationBannerButtonInfo.getCPtr(buttonInfo));
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
