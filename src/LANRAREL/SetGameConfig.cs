/*
 * Serializes protocol 86, which carries a roleid, an OctetsStreamLE payload and uclient_sid. The
 * payload is the only reference-typed field, so it is the one field Clone handles differently.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class SetGameConfig : Protocol {
		public const int PROTOCOL_TYPE = 86;
		public long roleid;
		public OctetsStreamLE game_config;
		public uint uclient_sid;
		public SetGameConfig() : base(PROTOCOL_TYPE) {
			roleid = 0L;
			game_config = new OctetsStreamLE();
			uclient_sid = 0u;
		}

		public override object Clone() {
			SetGameConfig _protocol = new SetGameConfig();
			_protocol.roleid = roleid;
			// The copy receives the result of game_config.Clone instead of the same reference.
			_protocol.game_config = (OctetsStreamLE)game_config.Clone();
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(roleid);
			os.marshal(game_config);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref roleid);
			// game_config is filled through the existing object, with no ref, unlike the value
			// fields around it.
			os.unmarshal(game_config);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// This is the largest limit in the set, leaving room for the game_config payload.
			return size <= 1024000;
		}
	}
}
