/*
 * Message of protocol type 933 with roleid and uclient_sid. Both are value fields, written and
 * read in that order and copied directly by Clone.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class UndoDismissLeague : Protocol
	{
		public const int PROTOCOL_TYPE = 933;
		public long roleid;
		public uint uclient_sid;
		public UndoDismissLeague() : base(933)
		{
			roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new UndoDismissLeague()
			{
				roleid = roleid,
				uclient_sid = uclient_sid
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		/// <summary>
		/// A size of 129 or more returns false, while 0 through 128 and any negative size return
		/// true.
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
