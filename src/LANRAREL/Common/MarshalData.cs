/*
 * Abstract cloneable base whose subclasses write themselves to, and read themselves from, an
 * OctetsStream, plus a parameterless exception type.
 */
using System;

namespace LANRAREL.Common
{
	public abstract class MarshalData : Marshal, ICloneable
	{
		public abstract object Clone();
		public abstract OctetsStream marshal(OctetsStream os);
		public abstract OctetsStream unmarshal(OctetsStream os);

		protected MarshalData() {}
	}

	public sealed class MarshalException : Exception
	{
		public MarshalException() {}
	}
}
