// Stand-in for TridentPushPluginPINVOKE, the native entry points of the Trident SDK's push plug-in (SWIG). The native
// library is the SDK's and is not here: each call does nothing and answers zero, null or false,
// so the C# wrappers in src/Trident compile and run, and no sign-in or platform call succeeds.
using System;
using System.Runtime.InteropServices;

namespace Trident
{
	internal static class TridentPushPluginPINVOKE
	{
		/// <summary>An exception the native side left for the wrapper to throw; the stand-in leaves none.</summary>
		internal static class SWIGPendingException
		{
			public static bool Pending
			{
				get { return false; }
			}

			public static Exception Retrieve()
			{
				return null;
			}
		}

		public static IntPtr DeviceTokenExtra_CopyData(HandleRef swigCPtr, HandleRef rhs)
		{
			return IntPtr.Zero;
		}

		public static bool DeviceTokenExtra_Equals(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static IntPtr DeviceTokenExtra_Null()
		{
			return IntPtr.Zero;
		}

		public static bool DeviceTokenExtra_OpNotEqual(HandleRef swigCPtr, HandleRef rhs)
		{
			return false;
		}

		public static int DeviceTokenExtra_TEXT_SIZE_get()
		{
			return 0;
		}

		public static int DeviceTokenExtra_VALUE_SIZE_get()
		{
			return 0;
		}

		public static bool DeviceTokenExtra_isNull(HandleRef swigCPtr)
		{
			return false;
		}

		public static bool DeviceTokenExtra_setText(HandleRef swigCPtr, string value)
		{
			return false;
		}

		public static bool DeviceTokenExtra_setValue(HandleRef swigCPtr, int value)
		{
			return false;
		}

		public static IntPtr DeviceTokenExtra_texts(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr DeviceTokenExtra_values(HandleRef swigCPtr)
		{
			return IntPtr.Zero;
		}

		public static IntPtr PushService_SWIGUpcast(IntPtr cPtr)
		{
			return IntPtr.Zero;
		}

		public static void PushService__getPushStatus(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static string PushService__moduleVersion()
		{
			return null;
		}

		public static void PushService__registerDeviceToken__SWIG_0(HandleRef swigCPtr, Delegate callback, IntPtr context, HandleRef extras)
		{
		}

		public static void PushService__registerDeviceToken__SWIG_1(HandleRef swigCPtr, Delegate callback, IntPtr context)
		{
		}

		public static void PushService__setPushStatus(HandleRef swigCPtr, int status, Delegate callback, IntPtr context)
		{
		}

		public static string PushService_getDeviceToken(HandleRef swigCPtr)
		{
			return null;
		}

		public static void PushService_setDebugLevel(HandleRef swigCPtr, int level)
		{
		}

		public static void delete_DeviceTokenExtra(HandleRef swigCPtr)
		{
		}

		public static IntPtr new_DeviceTokenExtra__SWIG_0()
		{
			return IntPtr.Zero;
		}

		public static IntPtr new_DeviceTokenExtra__SWIG_1(HandleRef rhs)
		{
			return IntPtr.Zero;
		}
	}
}
