/*
 * Serializes protocol 614, a retcode followed by roleid and uclient_sid. Clone copies the three
 * values, and the stream methods share that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamInstanceReset_Re : Protocol {
		public const int PROTOCOL_TYPE = 614;
		public int retcode;
		public long roleid;
		public uint uclient_sid;
		public TeamInstanceReset_Re() : base(PROTOCOL_TYPE) {
			retcode = 0;
			roleid = 0L;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamInstanceReset_Re _protocol = new TeamInstanceReset_Re();
			_protocol.retcode = retcode;
			_protocol.roleid = roleid;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// retcode leads the layout, ahead of the roleid that protocol 613 carried alone.
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			return size <= 128;
		}
	}
}
