// Stand-in for the Trident SDK's NotificationBannerInfoList (a SWIG proxy of a list of notification banners): it holds the native pointer it is
// given. The native library is not here, so no native object is ever behind it.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	public class NotificationBannerInfoList
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal NotificationBannerInfoList(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		/// <summary>A copy is made by the native library, which is not here: the copy holds no object.</summary>
		public NotificationBannerInfoList(NotificationBannerInfoList other) : this(IntPtr.Zero, true)
		{
		}
	}
}
