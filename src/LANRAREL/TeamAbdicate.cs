/*
 * Serializes protocol 619, made of three long ids (roleid, candidate_id, team_id) followed by
 * uclient_sid. Clone copies each value, and both stream methods keep the same order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamAbdicate : Protocol {
		public const int PROTOCOL_TYPE = 619;
		public long roleid;
		public long candidate_id;
		public long team_id;
		public uint uclient_sid;
		public TeamAbdicate() : base(PROTOCOL_TYPE) {
			roleid = 0L;
			candidate_id = 0L;
			team_id = 0L;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamAbdicate _protocol = new TeamAbdicate();
			_protocol.roleid = roleid;
			_protocol.candidate_id = candidate_id;
			_protocol.team_id = team_id;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// The three longs have the same type, so swapping two of them here would still compile
			// but would silently exchange their values on the other side. Keep unmarshal in step.
			os.marshal(roleid);
			os.marshal(candidate_id);
			os.marshal(team_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref roleid);
			os.unmarshal(ref candidate_id);
			os.unmarshal(ref team_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			return size <= 128;
		}
	}
}
