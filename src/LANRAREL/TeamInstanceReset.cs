/*
 * Serializes protocol 613, a single roleid. Clone, marshal and unmarshal each handle just that one
 * long.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamInstanceReset : Protocol {
		public const int PROTOCOL_TYPE = 613;
		public long roleid;
		public TeamInstanceReset() : base(PROTOCOL_TYPE) {
			roleid = 0L;
		}

		public override object Clone() {
			TeamInstanceReset _protocol = new TeamInstanceReset();
			_protocol.roleid = roleid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(roleid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref roleid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 128, far more than one long needs.
			return size <= 128;
		}
	}
}
