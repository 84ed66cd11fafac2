// Stand-in for the Trident SDK's GoogleAdapterConfiguration (a SWIG proxy of the Google sign-in adapter settings): it holds the native pointer it is
// given. The native library is not here, so no native object is ever behind it.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	public class GoogleAdapterConfiguration
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal GoogleAdapterConfiguration(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		internal static HandleRef getCPtr(GoogleAdapterConfiguration obj)
		{
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}
	}
}
