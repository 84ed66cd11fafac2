/*
 * Protocol 960 sends a role's new league announcement as roleid, the announcement bytes and
 * uclient_sid, in that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Sets the league's announcement text.
	/// </summary>
	public class ModifyLeagueAnnounce : Protocol
	{
		public const int PROTOCOL_TYPE = 960;
		public long roleid;
		public Octets league_announce;
		public uint uclient_sid;

		public ModifyLeagueAnnounce() : base(960)
		{
			roleid = 0L;
			league_announce = new Octets();
			uclient_sid = 0u;
		}

		/// <summary>
		/// league_announce is cloned through its own Clone rather than the same Octets reference
		/// being assigned.
		/// </summary>
		public override object Clone()
		{
			return new ModifyLeagueAnnounce()
			{
				roleid = roleid,
				league_announce = (Octets)league_announce.Clone(),
				uclient_sid = uclient_sid
			};
		}

		/// <summary>
		/// This field order must match unmarshal's, or every field read after a mismatch shifts.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(league_announce);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(league_announce);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		/// <summary>
		/// Accepts sizes up to 4096 and any negative size.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 4096;
		}
	}
}
