// Stand-in for the Trident SDK's IntList (a SWIG proxy of a list of ints). The native library is not
// here: a list made in C# keeps its items itself; one handed over by native code holds nothing.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Trident
{
	public class IntList
	{
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;
		private readonly List<int> items = new List<int>();

		internal IntList(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		public IntList() : this(IntPtr.Zero, true)
		{
		}

		public void Add(int x)
		{
			items.Add(x);
		}

		internal static HandleRef getCPtr(IntList obj)
		{
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}
	}
}
