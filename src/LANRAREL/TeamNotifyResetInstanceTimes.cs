/*
 * Message of protocol type 630 carrying a team id, a role id, an IntVector of tids, a cost and
 * uclient_sid. marshal and unmarshal handle the five fields in the same order. Clone clones tids
 * and copies the rest.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class TeamNotifyResetInstanceTimes : Protocol
	{
		public const int PROTOCOL_TYPE = 630;
		public long team_id;
		public long roleid;
		public LANRAREL.Common.IntVector tids;
		public int cost;
		public uint uclient_sid;
		/// <summary>
		/// The base constructor receives the same 630 as PROTOCOL_TYPE, so the two have to be
		/// changed together.
		/// </summary>
		public TeamNotifyResetInstanceTimes() : base(630)
		{
			team_id = 0;
			roleid = 0;
			tids = new LANRAREL.Common.IntVector();
			cost = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new TeamNotifyResetInstanceTimes()
			{
				team_id = team_id,
				roleid = roleid,
				tids = (LANRAREL.Common.IntVector)tids.Clone(),
				cost = cost,
				uclient_sid = uclient_sid
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(team_id);
			os.marshal(roleid);
			os.marshal(tids);
			os.marshal(cost);
			os.marshal(uclient_sid);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref team_id);
			os.unmarshal(ref roleid);
			os.unmarshal(tids);
			os.unmarshal(ref cost);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		/// <summary>
		/// A negative size returns true, as do 0 through 256, while 257 or more returns false.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			if (size < 0)
				return true;
			if (size > 256)
				return false;
			return true;
		}
	}
}
