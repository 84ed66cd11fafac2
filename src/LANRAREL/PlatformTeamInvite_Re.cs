/*
 * The player's answer to a match invitation, with its own retcode and roleid plus the tid,
 * wait_team_id, pool_id and platform_type of PlatformTeamInvite. marshal and unmarshal walk the
 * six fields in one order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Answer to PlatformTeamInvite: retcode 0 accepts, 1 declines.
	/// </summary>
	public class PlatformTeamInvite_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 710;
		public int retcode;
		public long roleid;
		public int tid;
		public long wait_team_id;
		public int pool_id;
		public int platform_type;

		public PlatformTeamInvite_Re() : base(710)
		{
			retcode = 0;
			roleid = 0L;
			tid = 0;
			wait_team_id = 0L;
			pool_id = 0;
			platform_type = 0;
		}

		public override object Clone()
		{
			return new PlatformTeamInvite_Re()
			{
				retcode = retcode,
				roleid = roleid,
				tid = tid,
				wait_team_id = wait_team_id,
				pool_id = pool_id,
				platform_type = platform_type
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(tid);
			// Here wait_team_id comes before pool_id, while PlatformTeamInvite writes pool_id
			// first, so each message's layout has to be kept separately.
			os.marshal(wait_team_id);
			os.marshal(pool_id);
			os.marshal(platform_type);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref tid);
			os.unmarshal(ref wait_team_id);
			os.unmarshal(ref pool_id);
			os.unmarshal(ref platform_type);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
