using System;

namespace LANRAREL.IO
{
	/// <summary>
	/// A received message the session must not accept; the session is closed.
	/// </summary>
	public class ProtocolException : Exception
	{
		public ProtocolException()
		{
		}

		public ProtocolException(string message) : base(message)
		{
		}
	}
}
