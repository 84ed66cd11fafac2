/*
 * Serializes protocol 604, which carries retcode, invitee_id and uclient_sid. It echoes only the
 * invitee id from protocol 603, not the inviter id.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamInvite_Re : Protocol {
		public const int PROTOCOL_TYPE = 604;
		public int retcode;
		public long invitee_id;
		public uint uclient_sid;
		public TeamInvite_Re() : base(PROTOCOL_TYPE) {
			retcode = 0;
			invitee_id = 0L;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamInvite_Re _protocol = new TeamInvite_Re();
			_protocol.retcode = retcode;
			_protocol.invitee_id = invitee_id;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// Wire order is retcode, invitee_id, uclient_sid, matched one for one in unmarshal.
			os.marshal(retcode);
			os.marshal(invitee_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref retcode);
			os.unmarshal(ref invitee_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			return size <= 128;
		}
	}
}
