/*
 * Serializes protocol 608, made of team_id, roleid, an int line_id and uclient_sid. Clone copies
 * all four values, and marshal and unmarshal keep the same order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamLineNotify : Protocol {
		public const int PROTOCOL_TYPE = 608;
		public long team_id;
		public long roleid;
		public int line_id;
		public uint uclient_sid;
		public TeamLineNotify() : base(PROTOCOL_TYPE) {
			team_id = 0L;
			roleid = 0L;
			line_id = 0;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamLineNotify _protocol = new TeamLineNotify();
			_protocol.team_id = team_id;
			_protocol.roleid = roleid;
			_protocol.line_id = line_id;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// team_id and roleid are both longs, so their relative order is the only thing that
			// separates them on the wire.
			os.marshal(team_id);
			os.marshal(roleid);
			os.marshal(line_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref team_id);
			os.unmarshal(ref roleid);
			os.unmarshal(ref line_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 128.
			return size <= 128;
		}
	}
}
