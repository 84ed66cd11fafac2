/*
 * Defines message type 97, which carries one signed byte named code. It writes and reads that byte
 * through an OctetsStream, and SizePolicy admits bodies of at most 16 bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class KeepAlive : Protocol
	{
		public const int PROTOCOL_TYPE = 97;
		public sbyte code;
		public KeepAlive() : base(97)
		{
			code = 0;
		}
		public override object Clone()
		{
			return new KeepAlive
			{
				code = code
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(code);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref code);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			// For example, 16 returns true and 17 returns false.
			return size < 0 || size <= 16;
		}
	}
}
