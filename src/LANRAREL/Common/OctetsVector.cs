/*
 * Keeps Octets objects in an untyped list and marshals them as a compact count followed by each
 * Octets, read back the same way.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace LANRAREL.Common
{
	public class OctetsVector : ArrayList, Marshal
	{
		public OctetsVector ()
		{
		}
		
		public override Object Clone()
		{
			try
			{
				// Exceptions from the base copy or the cast are swallowed, returning null.
				return (OctetsVector)base.Clone();
			}
			catch (Exception)
			{
			}
			return null;
		}

		public OctetsStream marshal(OctetsStream os)
		{
			Object[] array = ToArray();
			os.compact_uint32((uint)array.Length);
			for(int i = 0; i< array.Length; i++)
			{
				os.marshal((Octets)array[i]);
			}
			return os;
		}

		public OctetsStream unmarshal(OctetsStream os)
		{
			uint len = os.uncompact_uint32();
			for(uint i = 0; i< len; i++)
			{
				Add(os.unmarshal_Octets());
			}
			return os;
		}
	}
}
