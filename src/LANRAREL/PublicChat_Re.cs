/*
 * Result of a channel chat, carrying only retcode. marshal and unmarshal move that one int, and
 * Decode refuses a body over the 64-byte SizePolicy limit with a ProtocolException.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Result of a PublicChat.
	/// </summary>
	public class PublicChat_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 117;
		public int retcode;

		public PublicChat_Re() : base(117)
		{
			retcode = 0;
		}

		public override object Clone()
		{
			return new PublicChat_Re()
			{
				retcode = retcode
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
