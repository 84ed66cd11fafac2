/*
 * Serializes protocol 602, which puts retcode before the two ids of protocol 601 and appends
 * uclient_sid. Clone, marshal and unmarshal all follow that four-field order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamApply_Re : Protocol {
		public const int PROTOCOL_TYPE = 602;
		public int retcode;
		public long applyer_id;
		public long dest_role_id;
		public uint uclient_sid;
		public TeamApply_Re() : base(PROTOCOL_TYPE) {
			retcode = 0;
			applyer_id = 0L;
			dest_role_id = 0L;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamApply_Re _protocol = new TeamApply_Re();
			_protocol.retcode = retcode;
			_protocol.applyer_id = applyer_id;
			_protocol.dest_role_id = dest_role_id;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// The reply layout is retcode, applyer_id, dest_role_id, uclient_sid. Changing this
			// order without changing unmarshal would shift every later value.
			os.marshal(retcode);
			os.marshal(applyer_id);
			os.marshal(dest_role_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref retcode);
			os.unmarshal(ref applyer_id);
			os.unmarshal(ref dest_role_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			return size <= 128;
		}
	}
}
