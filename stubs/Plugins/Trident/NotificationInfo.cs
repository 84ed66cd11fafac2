// Stand-in for the Trident SDK's NotificationInfo (a SWIG proxy, the base of the SDK's notification records): it holds the native pointer its
// subclass hands it. The native library is not here, so no native object is ever behind it.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	public class NotificationInfo : IDisposable
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal NotificationInfo(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		~NotificationInfo()
		{
			Dispose();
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
