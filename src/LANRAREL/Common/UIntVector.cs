/*
 * Holds uints in an untyped list, written to an OctetsStream as a compact count and then each
 * value, and read back the same way.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace LANRAREL.Common
{
	public class UIntVector : ArrayList, Marshal
	{
		public UIntVector ()
		{
		}

		public override Object Clone()
		{
			try
			{
				UIntVector vector = new UIntVector();
				for(int i = 0; i < Count; i++)
				{
					// Unboxing requires a boxed uint exactly; a boxed int here throws, and Clone
					// returns null.
					uint data = (uint)this[i];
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
				os.marshal((uint)array[i]);
			}
			return os;
		}

		public OctetsStream unmarshal(OctetsStream os)
		{
			uint len = os.uncompact_uint32();
			for(uint i = 0; i < len; i++)
			{
				Add(os.unmarshal_uint());
			}
			return os;
		}
	}
}
