// Stand-in for the Trident SDK's NotificationPayload (a SWIG proxy of a notification payload): it holds the native pointer it is
// given. The native library is not here, so no native object is ever behind it.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	public class NotificationPayload
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal NotificationPayload(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		/// <summary>A copy is made by the native library, which is not here: the copy holds no object.</summary>
		public NotificationPayload(NotificationPayload other) : this(IntPtr.Zero, true)
		{
		}
	}
}
