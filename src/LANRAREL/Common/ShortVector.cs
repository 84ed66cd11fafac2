/*
 * Stores shorts in an untyped list and marshals them as a compact element count followed by each
 * short, matching the order unmarshal reads.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace LANRAREL.Common
{
	public class ShortVector : ArrayList, Marshal
	{
		public ShortVector ()
		{
		}

		public override Object Clone()
		{
			try
			{
				ShortVector vector = new ShortVector();
				for(int i = 0; i < Count; i++)
				{
					// Elements are unboxed as short, so any other boxed type throws and Clone
					// returns null.
					short data = (short)this[i];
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
				os.marshal((short)array[i]);
			}
			return os;
		}

		public OctetsStream unmarshal(OctetsStream os)
		{
			uint len = os.uncompact_uint32();
			for(uint i = 0; i < len; i++)
			{
				Add(os.unmarshal_short());
			}
			return os;
		}
	}
}
