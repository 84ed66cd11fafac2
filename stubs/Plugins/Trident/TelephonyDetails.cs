// Stand-in for the Trident SDK's TelephonyDetails (a SWIG proxy of the telephony details): it holds the native pointer it is
// given. The native library is not here, so no native object is ever behind it.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	public class TelephonyDetails
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal TelephonyDetails(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}
	}
}
