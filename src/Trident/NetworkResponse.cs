/*
 * Wraps a native response object, using the same handle and ownership-flag scheme as the request
 * wrapper. The constructors own the native object, and Dispose deletes it at most once before
 * clearing the handle. Status, headers, error text, cache and success flags, and connection type
 * are all read straight from native on each call. The body is copied out of a native buffer into a
 * managed array.
 */
namespace Trident {

using System;
using System.Runtime.InteropServices;

public class NetworkResponse : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NetworkResponse(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NetworkResponse() : this(TridentPINVOKE.new_NetworkResponse__SWIG_0(), true) {
  }

  public NetworkResponse(NetworkResponse other) : this(TridentPINVOKE.new_NetworkResponse__SWIG_1(NetworkResponse.getCPtr(other)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NetworkResponse obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NetworkResponse() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The flag is cleared before delete_NetworkResponse, so repeated Dispose calls, or a
        // Dispose followed by the finalizer, never delete twice.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NetworkResponse(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public enum ConnectionType {
    UNKNOWN = 0,
    HTTP1 = 1,
    DEPRECATED_SPDY2 = 2,
    SPDY3 = 3,
    HTTP2 = 4,
    QUIC1_SDPY3 = 5,
    HTTP2_14 = 6,
    HTTP2_15 = 7
  }

  public StringStringMap getHeaders() {
    return _getHeaders();
  }

  public byte[] getBody() {
    uint outSize;

    // Copies the native buffer of the reported size into a new array. A zero size returns null
    // rather than an empty array.
    var buffer = _getBodyBuffer(out outSize);
    var size = (int)outSize;
    byte[]data = null;
    if( size>0 ) {
      data = new byte[size];
      Marshal.Copy(buffer, data, 0, size);
    }
    return  data;
  }

  public int getStatus() {
    int ret = TridentPINVOKE.NetworkResponse_getStatus(swigCPtr);
    return ret;
  }

  public string getHeader(string name) {
    string ret = TridentPINVOKE.NetworkResponse_getHeader(swigCPtr, name);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getErrorMessage() {
    string ret = TridentPINVOKE.NetworkResponse_getErrorMessage(swigCPtr);
    return ret;
  }

  public bool isCached() {
    bool ret = TridentPINVOKE.NetworkResponse_isCached(swigCPtr);
    return ret;
  }

  public bool isSucceed() {
    bool ret = TridentPINVOKE.NetworkResponse_isSucceed(swigCPtr);
    return ret;
  }

  public ConnectionType getConnectionType() {
    // The native int is cast directly, so the numbers in ConnectionType must stay in step with the
    // native values.
    ConnectionType ret = (ConnectionType)TridentPINVOKE.NetworkResponse_getConnectionType(swigCPtr);
    return ret;
  }

  private StringStringMap _getHeaders() {
    // This map wrapper owns the native map it receives, so disposing it deletes that map.
    StringStringMap ret = new StringStringMap(TridentPINVOKE.NetworkResponse__getHeaders(swigCPtr), true);
    return ret;
  }

  private IntPtr _getBodyBuffer(out uint outSize) {
    return TridentPINVOKE.NetworkResponse__getBodyBuffer(swigCPtr, out outSize);
  }

}

}
