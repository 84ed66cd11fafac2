/*
 * Serializes protocol 975, which holds the same four fields as protocol 974 behind an int retcode.
 * Clone copies every value directly, and marshal and unmarshal share one fixed field order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class SetAutoJoinLeagueCfg_Re : Protocol {
		public const int PROTOCOL_TYPE = 975;
		public int retcode;
		public long roleid;
		public uint uclient_sid;
		public byte auto_join_switch;
		public byte level_min;
		public SetAutoJoinLeagueCfg_Re() : base(PROTOCOL_TYPE) {
			retcode = 0;
			roleid = 0L;
			uclient_sid = 0u;
			auto_join_switch = 0;
			level_min = 0;
		}

		public override object Clone() {
			SetAutoJoinLeagueCfg_Re _protocol = new SetAutoJoinLeagueCfg_Re();
			_protocol.retcode = retcode;
			_protocol.roleid = roleid;
			_protocol.uclient_sid = uclient_sid;
			_protocol.auto_join_switch = auto_join_switch;
			_protocol.level_min = level_min;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			// retcode comes first, so every later field sits after it on the wire. Even though the
			// field names match, this layout is not the layout of protocol 974.
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(auto_join_switch);
			os.marshal(level_min);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref auto_join_switch);
			os.unmarshal(ref level_min);
			return os;
		}

		/// <summary>
		/// Uses the same inclusive 64 limit as the request, even though this message carries one
		/// more field.
		/// </summary>
		internal override bool SizePolicy(int size) {
			return size <= 64;
		}
	}
}
