/*
 * Protocol 959 reports that a role was expelled from its league, carrying only that role's roleid
 * as a long.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// The role was expelled from its league.
	/// </summary>
	public class NotifyLeagueKickout : Protocol
	{
		public const int PROTOCOL_TYPE = 959;
		public long roleid;

		public NotifyLeagueKickout() : base(959)
		{
			roleid = 0L;
		}

		public override object Clone()
		{
			return new NotifyLeagueKickout()
			{
				roleid = roleid
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			return os;
		}

		/// <summary>
		/// Sizes up to 64 are accepted, and so is any negative size.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
