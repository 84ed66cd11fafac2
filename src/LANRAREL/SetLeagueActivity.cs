/*
 * Serializes protocol 978, which holds roleid, uclient_sid, a one-byte activity_type and two uint
 * ids. marshal and unmarshal walk the fields in declaration order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class SetLeagueActivity : Protocol {
		public const int PROTOCOL_TYPE = 978;
		public long roleid;
		public uint uclient_sid;
		public byte activity_type;
		public uint line_id;
		public uint map_id;
		public SetLeagueActivity() : base(PROTOCOL_TYPE) {
			roleid = 0L;
			uclient_sid = 0u;
			activity_type = 0;
			line_id = 0u;
			map_id = 0u;
		}

		public override object Clone() {
			SetLeagueActivity _protocol = new SetLeagueActivity();
			_protocol.roleid = roleid;
			_protocol.uclient_sid = uclient_sid;
			_protocol.activity_type = activity_type;
			_protocol.line_id = line_id;
			_protocol.map_id = map_id;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(roleid);
			os.marshal(uclient_sid);
			// activity_type is a single byte placed between uclient_sid and line_id. unmarshal
			// must read it at the same position, or every later field would be misread.
			os.marshal(activity_type);
			os.marshal(line_id);
			os.marshal(map_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref activity_type);
			os.unmarshal(ref line_id);
			os.unmarshal(ref map_id);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Inclusive limit: 64 passes and 65 fails.
			return size <= 64;
		}
	}
}
