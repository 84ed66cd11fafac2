/*
 * Serializes protocol 603, a pair of long ids, inviter_id then invitee_id. Clone copies both
 * values directly.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamInvite : Protocol {
		public const int PROTOCOL_TYPE = 603;
		public long inviter_id;
		public long invitee_id;
		public TeamInvite() : base(PROTOCOL_TYPE) {
			inviter_id = 0L;
			invitee_id = 0L;
		}

		public override object Clone() {
			TeamInvite _protocol = new TeamInvite();
			_protocol.inviter_id = inviter_id;
			_protocol.invitee_id = invitee_id;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// Both fields are longs, so only their order distinguishes them. unmarshal must read
			// them in this same sequence.
			os.marshal(inviter_id);
			os.marshal(invitee_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref inviter_id);
			os.unmarshal(ref invitee_id);
			return os;
		}

		internal override bool SizePolicy(int size) {
			return size <= 128;
		}
	}
}
