/*
 * Wraps a native request object reached only through TridentPINVOKE calls. Each instance holds a
 * handle to the native object and a flag saying whether this wrapper must delete it. The public
 * constructors create native objects that the wrapper owns. The fluent setters instead return a
 * new wrapper, marked as not owning, over the pointer the native call returns. After native calls
 * that can fail, any exception that TridentPINVOKE recorded as pending is rethrown in C#. Request
 * bodies go in as byte arrays with an explicit length and come back as copies of a native buffer.
 */
namespace Trident {

using System;
using System.Runtime.InteropServices;

public class NetworkRequest : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose must call delete_NetworkRequest. It is cleared before the delete, so a
  /// later Dispose or the finalizer never deletes the same object twice.
  /// </summary>
  protected bool swigCMemOwn;

  internal NetworkRequest(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // HandleRef ties the pointer to this wrapper, so the wrapper cannot be collected while a
    // native call is still using the pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NetworkRequest() : this(TridentPINVOKE.new_NetworkRequest__SWIG_0(), true) {
  }

  public NetworkRequest(string url) : this(TridentPINVOKE.new_NetworkRequest__SWIG_1(url), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public NetworkRequest(NetworkRequest other) : this(TridentPINVOKE.new_NetworkRequest__SWIG_2(NetworkRequest.getCPtr(other)), true) {
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(NetworkRequest obj) {
    // A null wrapper maps to a zero handle, so native calls receive a null pointer rather than C#
    // throwing first.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NetworkRequest() {
    Dispose();
  }

  public virtual void Dispose() {
    // Can run from user code and again from the finalizer. The lock and the zeroed handle make
    // every call after the first skip the delete. SuppressFinalize sits outside the if, so even an
    // already-cleared wrapper stops further finalization.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentPINVOKE.delete_NetworkRequest(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public enum Method {
    HEAD = 1,
    GET = 2,
    PUT = 3,
    POST = 4,
    DELETE = 5
  }

  public long getTimeout() {
    return _getTimeout();
  }

  public NetworkRequest setTimeout(long seconds) {
    return _setTimeout(seconds);
  }

  public StringStringMap getHeaders() {
    return _getHeaders();
  }

  public NetworkRequest setBody(byte[] data) {
    // A null array leaves the request untouched and returns this, not a new wrapper. Otherwise the
    // array length goes as uint; for example, a 3-byte array sends length 3.
    return (data != null) ? _setBody(data, (uint)data.Length) : this;
  }

  public byte[] getBody() {
    uint outSize;

    // The native side supplies both the buffer pointer and its size. Marshal.Copy then copies
    // those bytes into a fresh managed array, so the result does not depend on the native buffer
    // later.
    var buffer = _getBodyBuffer(out outSize);
    var size = (int)outSize;
    byte[]data = null;
    // A size of zero returns null, not an empty array, so callers must check for null.
    if(size>0) {
      data = new byte[size];
      Marshal.Copy(buffer, data, 0, size);
    }
    return  data;
  }

  public NetworkRequest setMethod(Method method) {
    // The returned wrapper does not own the native pointer, so disposing or finalizing it never
    // frees a request.
    NetworkRequest ret = new NetworkRequest(TridentPINVOKE.NetworkRequest_setMethod(swigCPtr, (int)method), false);
    return ret;
  }

  public Method getMethod() {
    // The native int is cast directly, so the numbers in Method must match the native values.
    Method ret = (Method)TridentPINVOKE.NetworkRequest_getMethod(swigCPtr);
    return ret;
  }

  public NetworkRequest setUrl(string url) {
    NetworkRequest ret = new NetworkRequest(TridentPINVOKE.NetworkRequest_setUrl(swigCPtr, url), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getUrl() {
    string ret = TridentPINVOKE.NetworkRequest_getUrl(swigCPtr);
    return ret;
  }

  public NetworkRequest appendHeader(string name, string value) {
    NetworkRequest ret = new NetworkRequest(TridentPINVOKE.NetworkRequest_appendHeader(swigCPtr, name, value), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void removeHeader(string name) {
    TridentPINVOKE.NetworkRequest_removeHeader(swigCPtr, name);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clearHeaders() {
    TridentPINVOKE.NetworkRequest_clearHeaders(swigCPtr);
  }

  public string getHeader(string name) {
    string ret = TridentPINVOKE.NetworkRequest_getHeader(swigCPtr, name);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NetworkRequest setCustomCacheKey(string key) {
    NetworkRequest ret = new NetworkRequest(TridentPINVOKE.NetworkRequest_setCustomCacheKey(swigCPtr, key), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getCustomCacheKey() {
    string ret = TridentPINVOKE.NetworkRequest_getCustomCacheKey(swigCPtr);
    return ret;
  }

  public string getPreferedCacheKey() {
    string ret = TridentPINVOKE.NetworkRequest_getPreferedCacheKey(swigCPtr);
    return ret;
  }

  public bool hasCustomCacheKey() {
    bool ret = TridentPINVOKE.NetworkRequest_hasCustomCacheKey(swigCPtr);
    return ret;
  }

  public NetworkRequest setCacheLoadControl(CacheLoadControl cacheControl) {
    NetworkRequest ret = new NetworkRequest(TridentPINVOKE.NetworkRequest_setCacheLoadControl(swigCPtr, (int)cacheControl), false);
    return ret;
  }

  public CacheLoadControl getCacheLoadControl() {
    CacheLoadControl ret =   (CacheLoadControl)TridentPINVOKE.NetworkRequest_getCacheLoadControl(swigCPtr);
    return ret;
  }

  public static int DEFAULT_TIMEOUT_SECONDS {
    get {
      // Read from native on every access; nothing is cached in C#.
      int ret = TridentPINVOKE.NetworkRequest_DEFAULT_TIMEOUT_SECONDS_get();
      return ret;
    } 
  }

  private long _getTimeout() {
    long ret = TridentPINVOKE.NetworkRequest__getTimeout(swigCPtr);
    return ret;
  }

  private NetworkRequest _setTimeout(long seconds) {
    NetworkRequest ret = new NetworkRequest(TridentPINVOKE.NetworkRequest__setTimeout(swigCPtr, seconds), false);
    return ret;
  }

  private StringStringMap _getHeaders() {
    // Unlike the other wrappers returned here, this map wrapper owns the native map, so disposing
    // or finalizing it deletes that map.
    StringStringMap ret = new StringStringMap(TridentPINVOKE.NetworkRequest__getHeaders(swigCPtr), true);
    return ret;
  }

  private IntPtr _getBodyBuffer(out uint outSize) {
    return TridentPINVOKE.NetworkRequest__getBodyBuffer(swigCPtr, out outSize);
  }

  private NetworkRequest _setBody(byte[] data, uint length) {
    NetworkRequest ret = new NetworkRequest(TridentPINVOKE.NetworkRequest__setBody(swigCPtr, data, length), false);
    if (TridentPINVOKE.SWIGPendingException.Pending) throw TridentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
