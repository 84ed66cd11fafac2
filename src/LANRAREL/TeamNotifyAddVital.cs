/*
 * Serializes protocol 629, made of team_id, roleid, a byte flag, two ints vital and cost, and
 * uclient_sid. Clone copies every value directly, and marshal and unmarshal walk the fields in
 * declaration order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamNotifyAddVital : Protocol {
		public const int PROTOCOL_TYPE = 629;
		public long team_id;
		public long roleid;
		public byte flag;
		public int vital;
		public int cost;
		public uint uclient_sid;
		public TeamNotifyAddVital() : base(PROTOCOL_TYPE) {
			team_id = 0L;
			roleid = 0L;
			flag = 0;
			vital = 0;
			cost = 0;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamNotifyAddVital _protocol = new TeamNotifyAddVital();
			_protocol.team_id = team_id;
			_protocol.roleid = roleid;
			_protocol.flag = flag;
			_protocol.vital = vital;
			_protocol.cost = cost;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(team_id);
			os.marshal(roleid);
			// flag is a single byte ahead of vital and cost. Those two are both ints, so keeping
			// their order identical in unmarshal is what stops their values from being exchanged.
			os.marshal(flag);
			os.marshal(vital);
			os.marshal(cost);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref team_id);
			os.unmarshal(ref roleid);
			os.unmarshal(ref flag);
			os.unmarshal(ref vital);
			os.unmarshal(ref cost);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 256.
			return size <= 256;
		}
	}
}
