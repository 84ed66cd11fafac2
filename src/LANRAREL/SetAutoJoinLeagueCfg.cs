/*
 * Serializes protocol 974 onto an OctetsStream and back. It is a flat record of four value fields,
 * with roleid first.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class SetAutoJoinLeagueCfg : Protocol {
		public const int PROTOCOL_TYPE = 974;
		public long roleid;
		public uint uclient_sid;
		public byte auto_join_switch;
		public byte level_min;
		public SetAutoJoinLeagueCfg() : base(PROTOCOL_TYPE) {
			roleid = 0L;
			uclient_sid = 0u;
			auto_join_switch = 0;
			level_min = 0;
		}

		public override object Clone() {
			SetAutoJoinLeagueCfg _protocol = new SetAutoJoinLeagueCfg();
			_protocol.roleid = roleid;
			_protocol.uclient_sid = uclient_sid;
			_protocol.auto_join_switch = auto_join_switch;
			_protocol.level_min = level_min;
			return _protocol;
		}

		/// <summary>
		/// The order of these calls sets the wire layout. unmarshal reads the fields in exactly
		/// this sequence, so any field that is added or moved must change in both methods together.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(auto_join_switch);
			os.marshal(level_min);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref auto_join_switch);
			os.unmarshal(ref level_min);
			return os;
		}

		/// <summary>
		/// A size of 64 passes and a size of 65 fails. The bound is inclusive.
		/// </summary>
		internal override bool SizePolicy(int size) {
			return size <= 64;
		}
	}
}
