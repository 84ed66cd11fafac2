/*
 * Serializes protocol 611, made of roleid, dest_role_id, an int reason, team_id and uclient_sid.
 * Clone copies each value, and marshal and unmarshal walk the same five fields in order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamLeave : Protocol {
		public const int PROTOCOL_TYPE = 611;
		public long roleid;
		public long dest_role_id;
		public int reason;
		public long team_id;
		public uint uclient_sid;
		public TeamLeave() : base(PROTOCOL_TYPE) {
			roleid = 0L;
			dest_role_id = 0L;
			reason = 0;
			team_id = 0L;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamLeave _protocol = new TeamLeave();
			_protocol.roleid = roleid;
			_protocol.dest_role_id = dest_role_id;
			_protocol.reason = reason;
			_protocol.team_id = team_id;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(roleid);
			os.marshal(dest_role_id);
			// reason is an int placed between two longs. Keeping its position identical in
			// unmarshal is what keeps team_id and uclient_sid aligned.
			os.marshal(reason);
			os.marshal(team_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref roleid);
			os.unmarshal(ref dest_role_id);
			os.unmarshal(ref reason);
			os.unmarshal(ref team_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 128.
			return size <= 128;
		}
	}
}
