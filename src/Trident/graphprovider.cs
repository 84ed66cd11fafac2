/*
 * Exposes a native graph provider and lets a managed subclass answer providerId for native
 * callers. The public constructor creates an owned native object and then registers a callback.
 * Wrappers built from an existing pointer skip that registration. A subclass override of
 * providerId reaches native code through the registered delegate.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

/**
 * This class defines providerId that a Graph plugin implements and is
 * intepreted by the core Trident code.
 */
public class GraphProvider :  IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal GraphProvider(IntPtr cPtr, bool cMemoryOwn) {
    this.swigCMemOwn = cMemoryOwn;
    this.swigCPtr = new HandleRef(this, cPtr);
  }

  public GraphProvider() : this(TridentGraphPluginPINVOKE.new_GraphProvider(), true) {
    SwigDirectorConnect();
  }

  internal static HandleRef getCPtr(GraphProvider obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// An owning instance clears its ownership flag and throws MethodAccessException instead of
  /// deleting the native object. There is no finalizer, so only explicit calls run this.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual AuthProvider providerId() {
    AuthProvider ret = (AuthProvider)TridentGraphPluginPINVOKE.GraphProvider_providerId(swigCPtr);
    return ret;
  }

  public delegate int SwigDelegateGraphProvider_0();

  /// <summary>
  /// The delegate is kept in a field so it stays reachable for as long as native code may call it.
  /// </summary>
  private SwigDelegateGraphProvider_0 swigDelegate0;

  /// <summary>
  /// If providerId is not overridden, the delegate stays null and null is registered.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("providerId", swigMethodTypes0)) swigDelegate0 = new SwigDelegateGraphProvider_0(SwigDirectorproviderId);
    TridentGraphPluginPINVOKE.GraphProvider_director_connect(swigCPtr, swigDelegate0);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // For a plain GraphProvider the declaring type is GraphProvider itself, which IsSubclassOf
    // rejects. Only a subclass that declares providerId counts.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(GraphProvider));
    return hasDerivedMethod;
  }

  private int SwigDirectorproviderId() {
    return (int)providerId();
  }

  private static Type[] swigMethodTypes0 = new Type[]{  };
}

}
