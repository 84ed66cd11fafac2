/*
 * Message of protocol type 624 with a team id, role id, item_tid, a count and uclient_sid. All
 * five are value fields, so Clone copies them directly and unmarshal reads each through ref in the
 * order marshal writes them.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class TeamPickup : Protocol
	{
		public const int PROTOCOL_TYPE = 624;
		public long team_id;
		public long roleid;
		public int item_tid;
		public uint count;
		public uint uclient_sid;
		public TeamPickup() : base(624)
		{
			team_id = 0;
			roleid = 0;
			item_tid = 0;
			count = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new TeamPickup()
			{
				team_id = team_id,
				roleid = roleid,
				item_tid = item_tid,
				count = count,
				uclient_sid = uclient_sid
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(team_id);
			os.marshal(roleid);
			os.marshal(item_tid);
			os.marshal(count);
			os.marshal(uclient_sid);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref team_id);
			os.unmarshal(ref roleid);
			os.unmarshal(ref item_tid);
			os.unmarshal(ref count);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		/// <summary>
		/// A size of 1024 passes, 1025 returns false, and any negative size returns true.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			if (size < 0)
				return true;
			if (size > 1024)
				return false;
			return true;
		}
	}
}
