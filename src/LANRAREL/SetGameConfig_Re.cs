/*
 * Serializes protocol 87, an int result followed by roleid and uclient_sid. All three are value
 * fields, so Clone assigns them directly.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class SetGameConfig_Re : Protocol {
		public const int PROTOCOL_TYPE = 87;
		public int result;
		public long roleid;
		public uint uclient_sid;
		public SetGameConfig_Re() : base(PROTOCOL_TYPE) {
			result = 0;
			roleid = 0L;
			uclient_sid = 0u;
		}

		public override object Clone() {
			SetGameConfig_Re _protocol = new SetGameConfig_Re();
			_protocol.result = result;
			_protocol.roleid = roleid;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(result);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref result);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 128, twice the limit used by the league setting
			// messages.
			return size <= 128;
		}
	}
}
