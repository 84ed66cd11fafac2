/*
 * Serializes protocol 620, which starts with retcode and then carries team_id, old_leader_id,
 * new_leader_id and uclient_sid. Every field is a value type, so Clone is a direct field copy.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamAbdicate_Re : Protocol {
		public const int PROTOCOL_TYPE = 620;
		public int retcode;
		public long team_id;
		public long old_leader_id;
		public long new_leader_id;
		public uint uclient_sid;
		public TeamAbdicate_Re() : base(PROTOCOL_TYPE) {
			retcode = 0;
			team_id = 0L;
			old_leader_id = 0L;
			new_leader_id = 0L;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamAbdicate_Re _protocol = new TeamAbdicate_Re();
			_protocol.retcode = retcode;
			_protocol.team_id = team_id;
			_protocol.old_leader_id = old_leader_id;
			_protocol.new_leader_id = new_leader_id;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// old_leader_id and new_leader_id are adjacent longs. Their order must match unmarshal
			// exactly, because a swap would pass unnoticed and exchange the two ids.
			os.marshal(retcode);
			os.marshal(team_id);
			os.marshal(old_leader_id);
			os.marshal(new_leader_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref retcode);
			os.unmarshal(ref team_id);
			os.unmarshal(ref old_leader_id);
			os.unmarshal(ref new_leader_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 128.
			return size <= 128;
		}
	}
}
