/*
 * Serializes protocol 623, made of roleid, two single bytes prof and level, league_id and
 * uclient_sid. Clone copies each value directly, and both stream methods share this order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamMemberNotify : Protocol {
		public const int PROTOCOL_TYPE = 623;
		public long roleid;
		public byte prof;
		public byte level;
		public long league_id;
		public uint uclient_sid;
		public TeamMemberNotify() : base(PROTOCOL_TYPE) {
			roleid = 0L;
			prof = 0;
			level = 0;
			league_id = 0L;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamMemberNotify _protocol = new TeamMemberNotify();
			_protocol.roleid = roleid;
			_protocol.prof = prof;
			_protocol.level = level;
			_protocol.league_id = league_id;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(roleid);
			// prof and level are adjacent bytes of the same type. Their order here must match
			// unmarshal, or their values would swap without any error.
			os.marshal(prof);
			os.marshal(level);
			os.marshal(league_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref roleid);
			os.unmarshal(ref prof);
			os.unmarshal(ref level);
			os.unmarshal(ref league_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 1024.
			return size <= 1024;
		}
	}
}
