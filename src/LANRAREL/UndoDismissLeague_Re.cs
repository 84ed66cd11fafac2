/*
 * Message of protocol type 934 that puts a uint retcode ahead of roleid and uclient_sid. The three
 * are written and read in that order, so retcode is always the first value marshal writes for this
 * type.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class UndoDismissLeague_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 934;
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public UndoDismissLeague_Re() : base(934)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new UndoDismissLeague_Re()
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
		/// Accepts at most 128, the same rule as UndoDismissLeague, and a negative size also
		/// passes.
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
