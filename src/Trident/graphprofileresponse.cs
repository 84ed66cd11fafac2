/*
 * Wraps a native response object holding offset, limit, count and total integers plus a list of
 * user profiles, with every property forwarding to native getters and setters. The HandleRef keeps
 * this wrapper reachable during each native call. The ownership flag decides whether Dispose,
 * called directly or by the finalizer, deletes the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

/**
 * Friend Profile Response
 */
public class GraphProfileResponse :  IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal GraphProfileResponse(IntPtr cPtr, bool cMemoryOwn) {
    this.swigCMemOwn = cMemoryOwn;
    this.swigCPtr = new HandleRef(this, cPtr);
  }

  public GraphProfileResponse() : this(TridentGraphPluginPINVOKE.new_GraphProfileResponse(), true) {
  }

  /// <summary>
  /// Returns a zero handle for null, so native code receives a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(GraphProfileResponse obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~GraphProfileResponse() {
    Dispose();
  }

  /// <summary>
  /// Clearing the flag before the delete and zeroing the handle afterward makes repeat calls do
  /// nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentGraphPluginPINVOKE.delete_GraphProfileResponse(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public int offset {
    set {
      TridentGraphPluginPINVOKE.GraphProfileResponse_offset_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphProfileResponse_offset_get(swigCPtr);
      return ret;
    } 
  }

  public int limit {
    set {
      TridentGraphPluginPINVOKE.GraphProfileResponse_limit_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphProfileResponse_limit_get(swigCPtr);
      return ret;
    } 
  }

  public int count {
    set {
      TridentGraphPluginPINVOKE.GraphProfileResponse_count_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphProfileResponse_count_get(swigCPtr);
      return ret;
    } 
  }

  public int total {
    set {
      TridentGraphPluginPINVOKE.GraphProfileResponse_total_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphProfileResponse_total_get(swigCPtr);
      return ret;
    } 
  }

  public UserProfileList userProfiles {
    set {
      // Assigning null passes a zero pointer, because UserProfileList.getCPtr maps null to
      // IntPtr.Zero.
      TridentGraphPluginPINVOKE.GraphProfileResponse_userProfiles_set(swigCPtr, UserProfileList.getCPtr(value));
    } 
    get {
      IntPtr cPtr = TridentGraphPluginPINVOKE.GraphProfileResponse_userProfiles_get(swigCPtr);
      // The profile list is a non-owning view into this response's native data, so disposing it
      // deletes nothing. A zero pointer gives null.
      UserProfileList ret = (cPtr == IntPtr.Zero) ? null : new UserProfileList(cPtr, false);
      return ret;
    } 
  }
}

}
