/*
 * Wraps a native response object holding offset, limit, count and total integers plus a list of
 * user keys. Each property reads or writes one native field through TridentGraphPluginPINVOKE.
 * Dispose deletes the native object only when this wrapper owns it, and the finalizer calls
 * Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

/**
 * Friend Key Response
 */
public class GraphKeyResponse :  IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// When cMemoryOwn is true, Dispose deletes the native object. When it is false, this wrapper
  /// leaves the native object's lifetime alone.
  /// </summary>
  internal GraphKeyResponse(IntPtr cPtr, bool cMemoryOwn) {
    this.swigCMemOwn = cMemoryOwn;
    this.swigCPtr = new HandleRef(this, cPtr);
  }

  public GraphKeyResponse() : this(TridentGraphPluginPINVOKE.new_GraphKeyResponse(), true) {
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls get a null pointer instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(GraphKeyResponse obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~GraphKeyResponse() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the native delete and the handle is zeroed after it. A second
  /// call, whether from the finalizer or elsewhere, therefore skips both steps.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentGraphPluginPINVOKE.delete_GraphKeyResponse(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public int offset {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_offset_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphKeyResponse_offset_get(swigCPtr);
      return ret;
    } 
  }

  public int limit {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_limit_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphKeyResponse_limit_get(swigCPtr);
      return ret;
    } 
  }

  public int count {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_count_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphKeyResponse_count_get(swigCPtr);
      return ret;
    } 
  }

  public int total {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_total_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphKeyResponse_total_get(swigCPtr);
      return ret;
    } 
  }

  public StringList userKeys {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_userKeys_set(swigCPtr, StringList.getCPtr(value));
    } 
    get {
      // The returned list wrapper does not own its native list, so it should not be used after
      // this response is disposed. A zero pointer yields null.
      IntPtr cPtr = TridentGraphPluginPINVOKE.GraphKeyResponse_userKeys_get(swigCPtr);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      return ret;
    } 
  }
}

}
