/*
 * Message of protocol type 119 that puts an int retcode in front of the fields of WorldChatReport.
 * Both write and read use the order retcode, src_roleid, dst_roleid, uclient_sid.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class WorldChatReport_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 119;
		/// <summary>
		/// retcode is a signed int here, while several other retcode messages in these files
		/// declare it uint.
		/// </summary>
		public int retcode;
		public long src_roleid;
		public long dst_roleid;
		public uint uclient_sid;
		public WorldChatReport_Re() : base(119)
		{
			retcode = 0;
			src_roleid = 0;
			dst_roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new WorldChatReport_Re()
			{
				retcode = retcode,
				src_roleid = src_roleid,
				dst_roleid = dst_roleid,
				uclient_sid = uclient_sid
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(src_roleid);
			os.marshal(dst_roleid);
			os.marshal(uclient_sid);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref src_roleid);
			os.unmarshal(ref dst_roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		/// <summary>
		/// Uses the same 128 limit as WorldChatReport, and a negative size passes.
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
