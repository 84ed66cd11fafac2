/*
 * Holds ints in an untyped list, written to an OctetsStream as a compact count and then each int,
 * and read back in the same order.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace LANRAREL.Common
{
	public class IntVector : ArrayList, Marshal
	{
		public IntVector ()
		{
		}
		
		public override Object Clone()
		{
			try
			{
				IntVector vector = new IntVector();
				for(int i = 0; i < Count; i++)
				{
					// Any element that is not a boxed int makes the unbox throw, so null is
					// returned.
					int data = (int)this[i];
					vector.Add(data);
				}
				return vector;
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
			for(int i = 0; i < array.Length; i++)
			{
				os.marshal((int)array[i]);
			}
			return os;
		}

		public OctetsStream unmarshal(OctetsStream os)
		{
			uint len = os.uncompact_uint32();
			for(uint i = 0; i < len; i++)
			{
				Add(os.unmarshal_int());
			}
			return os;
		}
	}
}
