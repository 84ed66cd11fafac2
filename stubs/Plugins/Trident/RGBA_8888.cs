// Stand-in for the Trident SDK's RGBA_8888 (a SWIG proxy of a colour): it holds the native pointer it is
// given. The native library is not here, so no native object is ever behind it.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	public class RGBA_8888
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal RGBA_8888(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		internal static HandleRef getCPtr(RGBA_8888 obj)
		{
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}
	}
}
