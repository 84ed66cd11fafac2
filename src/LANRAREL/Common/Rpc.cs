using System;

namespace LANRAREL.Common
{
	/// <summary>
	/// A request the server sends and the client answers with the same object. On the wire: a
	/// 4-byte xid whose top bit marks a request, then the argument (request) or the result
	/// (answer). The client reads requests and writes answers.
	/// </summary>
	public abstract class Rpc : LANRAREL.Protocol
	{
		private const uint REQUEST = 0x80000000;
		private uint xid;
		public MarshalData argument;
		public MarshalData result;

		protected Rpc()
		{
		}

		public MarshalData GetArgument()
		{
			return argument;
		}

		public MarshalData GetResult()
		{
			return result;
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(xid & ~REQUEST);
			os.marshal(result);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref xid);
			if ((xid & REQUEST) != 0)
				os.unmarshal(argument);
			else
				os.unmarshal(result);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return true;
		}
	}
}
