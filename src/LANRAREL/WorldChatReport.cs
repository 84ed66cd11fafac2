/*
 * Message of protocol type 118 naming two roles, src_roleid and dst_roleid, plus uclient_sid. All
 * three are values that Clone copies directly, and marshal and unmarshal handle them in the same
 * order.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class WorldChatReport : Protocol
	{
		public const int PROTOCOL_TYPE = 118;
		public long src_roleid;
		public long dst_roleid;
		public uint uclient_sid;
		public WorldChatReport() : base(118)
		{
			src_roleid = 0;
			dst_roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new WorldChatReport()
			{
				src_roleid = src_roleid,
				dst_roleid = dst_roleid,
				uclient_sid = uclient_sid
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(src_roleid);
			os.marshal(dst_roleid);
			os.marshal(uclient_sid);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref src_roleid);
			os.unmarshal(ref dst_roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		/// <summary>
		/// Sizes up to 128 pass, 129 returns false, and a negative size returns true.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			if (size < 0)
				return true;
			if (size > 128)
				return false;
			return true;
		}
	}
}
