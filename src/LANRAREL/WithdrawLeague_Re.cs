/*
 * Message of protocol type 917 with a uint retcode ahead of roleid and uclient_sid, mirrored
 * exactly by unmarshal. Apart from the type number, its fields and order match
 * UndoDismissLeague_Re.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class WithdrawLeague_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 917;
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public WithdrawLeague_Re() : base(917)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new WithdrawLeague_Re()
			{
				retcode = retcode,
				roleid = roleid,
				uclient_sid = uclient_sid
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		/// <summary>
		/// Accepts sizes up to 128 and any negative size, and refuses 129 or more.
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
