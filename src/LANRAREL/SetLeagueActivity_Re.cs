/*
 * Serializes protocol 979, which puts retcode in front of roleid, uclient_sid and activity_type.
 * Unlike protocol 978 it has no line_id or map_id, so the two layouts differ beyond the leading
 * retcode.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class SetLeagueActivity_Re : Protocol {
		public const int PROTOCOL_TYPE = 979;
		public int retcode;
		public long roleid;
		public uint uclient_sid;
		public byte activity_type;
		public SetLeagueActivity_Re() : base(PROTOCOL_TYPE) {
			retcode = 0;
			roleid = 0L;
			uclient_sid = 0u;
			activity_type = 0;
		}

		public override object Clone() {
			SetLeagueActivity_Re _protocol = new SetLeagueActivity_Re();
			_protocol.retcode = retcode;
			_protocol.roleid = roleid;
			_protocol.uclient_sid = uclient_sid;
			_protocol.activity_type = activity_type;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(activity_type);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref activity_type);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Same inclusive 64 limit as protocol 978.
			return size <= 64;
		}
	}
}
