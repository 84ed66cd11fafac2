/*
 * Carries one int, left_time, as message type 1053. It writes and reads that int through an
 * OctetsStream, and it accepts encoded bodies of at most 128 bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GMShutDownServer : Protocol
	{
		public const int PROTOCOL_TYPE = 1053;
		public int left_time;
		public GMShutDownServer() : base(1053)
		{
			left_time = 0;
		}
		public override object Clone()
		{
			return new GMShutDownServer
			{
				left_time = left_time
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(left_time);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref left_time);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			// Any size up to 128 passes, negative sizes included, so -1 and 128 return true while
			// 129 returns false.
			return size < 0 || size <= 128;
		}
	}
}
