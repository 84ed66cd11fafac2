// Stand-in for the Trident SDK's Service (a SWIG proxy, the base of the SDK's services): it holds the native pointer its
// subclass hands it. The native library is not here, so no native object is ever behind it.
// (The services in src/Trident also override type(), which returns the game assembly's ServiceType
// and so cannot be declared here.)
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	public class Service : IDisposable
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal Service(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		~Service()
		{
			Dispose();
		}

		/// <summary>Each wrapped service overrides this with its own native call.</summary>
		public virtual ServiceType type()
		{
			return default(ServiceType);
		}

		/// <summary>Lets go of the pointer; there is no native object to free.</summary>
		public virtual void Dispose()
		{
			lock (this)
			{
				swigCPtr = new HandleRef(null, IntPtr.Zero);
				swigCMemOwn = false;
				GC.SuppressFinalize(this);
			}
		}
	}
}
