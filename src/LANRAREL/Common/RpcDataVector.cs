/*
 * Holds items of type T and marshals them as a compact count and then each item; unmarshal builds
 * each item with new T().
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace LANRAREL.Common
{
	public class RpcDataVector<T> : ArrayList, Marshal where T : MarshalData,new()
	{
		public RpcDataVector ()
		{
		}

		public override Object Clone()
		{
			try
			{
				RpcDataVector<T> vector = new RpcDataVector<T>();
				for(int i = 0; i < Count; i++)
				{
					// A non-T element becomes null here, making the Clone call throw, so the
					// result is null; other items are copied through their own Clone.
					T data = this[i] as T;
					vector.Add(data.Clone());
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
				os.marshal((T)array[i]);
			}
			return os;
		}

		public OctetsStream unmarshal(OctetsStream os)
		{
			uint len = os.uncompact_uint32();
			for(uint i = 0; i < len; i++)
			{
				T t = new T();
				os.unmarshal(t);
				Add(t);
			}
			return os;
		}
	}
}
