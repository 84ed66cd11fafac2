/*
 * Serializes protocol 612, which starts with retcode and then carries team_id, leaver_id,
 * new_leader_id, reason and uclient_sid. All six are value fields, so Clone assigns them directly
 * and both stream methods share one order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamLeave_Re : Protocol {
		public const int PROTOCOL_TYPE = 612;
		public int retcode;
		public long team_id;
		public long leaver_id;
		public long new_leader_id;
		public int reason;
		public uint uclient_sid;
		public TeamLeave_Re() : base(PROTOCOL_TYPE) {
			retcode = 0;
			team_id = 0L;
			leaver_id = 0L;
			new_leader_id = 0L;
			reason = 0;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamLeave_Re _protocol = new TeamLeave_Re();
			_protocol.retcode = retcode;
			_protocol.team_id = team_id;
			_protocol.leaver_id = leaver_id;
			_protocol.new_leader_id = new_leader_id;
			_protocol.reason = reason;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// This layout differs from protocol 611: retcode is added at the front, and reason
			// moves after the three longs. Both sides must follow this sequence exactly, since
			// leaver_id and new_leader_id share a type and a swap would go unnoticed.
			os.marshal(retcode);
			os.marshal(team_id);
			os.marshal(leaver_id);
			os.marshal(new_leader_id);
			os.marshal(reason);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref retcode);
			os.unmarshal(ref team_id);
			os.unmarshal(ref leaver_id);
			os.unmarshal(ref new_leader_id);
			os.unmarshal(ref reason);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 128.
			return size <= 128;
		}
	}
}
