/*
 * Wraps the native graph service as a Service subclass. The base class receives the upcast
 * pointer, while this class keeps the derived pointer for its own calls. getGraphInterface<T>
 * chooses one of four lookups by T and returns a non-owning wrapper or null. Static properties
 * fetch constants and the module version from native code on every read.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {

/**
 * Trident Graph C# service wrapper.
 *
 * A developer may use this code as a starting point to develop games
 * using Friend Services. Onece the Trident client libraries are linking
 * with your Unity Project you should be able to load this service by
 * constructing this class like an object. Then retrieve whatever
 * friend graph providers you need.
 */
public class GraphService : Service {
  private HandleRef swigCPtr;

  /// <summary>
  /// Both handles refer to one native service, so base and derived calls act on the same object.
  /// </summary>
  internal GraphService(IntPtr cPtr, bool cMemoryOwn) : base(TridentGraphPluginPINVOKE.GraphService_SWIGUpcast(cPtr), cMemoryOwn) {
    this.swigCPtr = new HandleRef(this, cPtr);
  }

  public GraphService(IntPtr cPtr) : this(cPtr, false) {
  }

  internal static HandleRef getCPtr(GraphService obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// An owning instance throws here before reaching base.Dispose. A non-owning instance zeroes this
  /// handle and then lets the base release its own handle.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public static string moduleVersion {
    get {
      return _moduleVersion();
    } 
  }

  public enum GraphServiceErrors {
    InvalidCredentialError = -62464,
    InvalidParameterError = -62465,
    UserCanceledError = -62466,
    ProviderPluginError = -62467
  }

  /// <summary>
  /// Provider types are tested first. The other branches ask whether T can hold the concrete
  /// wrapper, so getGraphInterface&lt;object&gt;() returns the profile interface because that test
  /// comes first. The result is null when nothing matches.
  /// </summary>
  public T getGraphInterface<T>() where T : class {
    T t = null;
    Type m = typeof(T);
    if (typeof(GraphProvider).IsAssignableFrom(m)) {
      IntPtr cPtr = TridentGraphPluginPINVOKE.GraphService_getCurrentGraphProvider(swigCPtr);
      if (cPtr != IntPtr.Zero) {
        GraphProvider provider = new GraphProvider(cPtr, false);
        AuthProvider p = provider.providerId();
        // T must declare a public static parameterless ProviderId whose result can be unboxed to
        // int. Without it, or if its value differs from the active provider's id, the result is
        // null.
        var methodInfo = m.GetMethod("ProviderId");
        if (methodInfo != null) {
          AuthProvider q = (AuthProvider)(int)methodInfo.Invoke(null, null);
          if (q == p) {
            object[] args = new object[] { cPtr, false };
            // T needs a public constructor taking (IntPtr, bool). The new instance shares the
            // native provider without owning it.
            t = Activator.CreateInstance(m, args) as T;
          }
        }
      }
    } else if (m.IsAssignableFrom(typeof(ProfileGraphInterface))) {
      t = _getGraphInterface_Profile() as T;
    } else if (m.IsAssignableFrom(typeof(GameFriendsGraphInterface))) {
      t = _getGraphInterface_GameFriends() as T;
    } else if (m.IsAssignableFrom(typeof(NonGameFriendsGraphInterface))) {
      t = _getGraphInterface_NonGameFriends() as T;
    }
    return t; 
  }

  public override ServiceType type() {
    ServiceType ret = (ServiceType)TridentGraphPluginPINVOKE.GraphService_type(swigCPtr);
    return ret;
  }

  public static int GRAPH_OFFSET_MIN {
    get {
      int ret = TridentGraphPluginPINVOKE.GraphService_GRAPH_OFFSET_MIN_get();
      return ret;
    } 
  }

  public static int GRAPH_LIMIT_MAX {
    get {
      int ret = TridentGraphPluginPINVOKE.GraphService_GRAPH_LIMIT_MAX_get();
      return ret;
    } 
  }

  public static int DEFAULT_MESSAGE_CHANNEL {
    get {
      int ret = TridentGraphPluginPINVOKE.GraphService_DEFAULT_MESSAGE_CHANNEL_get();
      return ret;
    } 
  }

  public static string DEFAULT_MESSAGE_EVENT_TYPE {
    get {
      // Each read copies a native ANSI string into a new managed string.
      string ret = Marshal.PtrToStringAnsi(TridentGraphPluginPINVOKE.GraphService_DEFAULT_MESSAGE_EVENT_TYPE_get());
      return ret;
    } 
  }

  public void setDebugLevel(DebugLevel level) {
    TridentGraphPluginPINVOKE.GraphService_setDebugLevel(swigCPtr, (int)level);
  }

  public GraphProvider getCurrentGraphProvider() {
    IntPtr cPtr = TridentGraphPluginPINVOKE.GraphService_getCurrentGraphProvider(swigCPtr);
    // The result is always the base wrapper type. Use getGraphInterface for a provider subclass.
    GraphProvider ret = (cPtr == IntPtr.Zero) ? null : new GraphProvider(cPtr, false);
    return ret;
  }

  private static string _moduleVersion() {
    string ret = TridentGraphPluginPINVOKE.GraphService__moduleVersion();
    return ret;
  }

  private ProfileGraphInterface _getGraphInterface_Profile() {
    IntPtr cPtr = TridentGraphPluginPINVOKE.GraphService__getGraphInterface_Profile(swigCPtr);
    // Non-owning, so disposing the result leaves the native interface in place. The two accessors
    // below follow the same rule.
    ProfileGraphInterface ret = (cPtr == IntPtr.Zero) ? null : new ProfileGraphInterface(cPtr, false);
    return ret;
  }

  private GameFriendsGraphInterface _getGraphInterface_GameFriends() {
    IntPtr cPtr = TridentGraphPluginPINVOKE.GraphService__getGraphInterface_GameFriends(swigCPtr);
    GameFriendsGraphInterface ret = (cPtr == IntPtr.Zero) ? null : new GameFriendsGraphInterface(cPtr, false);
    return ret;
  }

  private NonGameFriendsGraphInterface _getGraphInterface_NonGameFriends() {
    IntPtr cPtr = TridentGraphPluginPINVOKE.GraphService__getGraphInterface_NonGameFriends(swigCPtr);
    NonGameFriendsGraphInterface ret = (cPtr == IntPtr.Zero) ? null : new NonGameFriendsGraphInterface(cPtr, false);
    return ret;
  }
}

}
