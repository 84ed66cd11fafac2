// Stand-in for the OpenSSL wrapper's Base: a managed handle on a native object, which
// BaseReferenceType (src/OpenSSL/Core) derives from.
using System;

namespace OpenSSL.Core
{
	public abstract class Base
	{
		/// <summary>The native object.</summary>
		internal IntPtr ptr;

		internal Base(IntPtr ptr, bool takeOwnership)
		{
			this.ptr = ptr;
		}

		/// <summary>Takes one more reference on the native object; a plain handle has no count.</summary>
		internal virtual void AddRef()
		{
		}
	}
}
