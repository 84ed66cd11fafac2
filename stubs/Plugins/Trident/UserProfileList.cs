// Stand-in for the Trident SDK's UserProfileList (a SWIG proxy of a list of user profiles): it holds the native pointer it is
// given. The native library is not here, so no native object is ever behind it.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	public class UserProfileList
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal UserProfileList(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		/// <summary>A copy is made by the native library, which is not here: the copy holds no object.</summary>
		public UserProfileList(UserProfileList other) : this(IntPtr.Zero, true)
		{
		}

		internal static HandleRef getCPtr(UserProfileList obj)
		{
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}
	}
}
