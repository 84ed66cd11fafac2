/*
 * Serializes protocol 601, just two long ids, applyer_id then dest_role_id. It carries no
 * uclient_sid, unlike its reply.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamApply : Protocol {
		public const int PROTOCOL_TYPE = 601;
		public long applyer_id;
		public long dest_role_id;
		public TeamApply() : base(PROTOCOL_TYPE) {
			applyer_id = 0L;
			dest_role_id = 0L;
		}

		public override object Clone() {
			TeamApply _protocol = new TeamApply();
			_protocol.applyer_id = applyer_id;
			_protocol.dest_role_id = dest_role_id;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// Both fields are longs, so order alone tells them apart on the wire. unmarshal reads
			// them in this same order.
			os.marshal(applyer_id);
			os.marshal(dest_role_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref applyer_id);
			os.unmarshal(ref dest_role_id);
			return os;
		}

		internal override bool SizePolicy(int size) {
			return size <= 128;
		}
	}
}
