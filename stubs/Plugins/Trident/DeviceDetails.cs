// Stand-in for the Trident SDK's DeviceDetails (a SWIG proxy of the device details): it holds the native pointer it is
// given. The native library is not here, so no native object is ever behind it.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	public class DeviceDetails
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal DeviceDetails(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}
	}
}
