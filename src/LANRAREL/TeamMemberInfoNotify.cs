/*
 * Serializes protocol 622, a team_id followed by an RpcDataVector of TeamMemberInfo and
 * uclient_sid. Clone gives the copy the result of infos.Clone, and unmarshal reads into the
 * existing vector.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class TeamMemberInfoNotify : Protocol {
		public const int PROTOCOL_TYPE = 622;
		public long team_id;
		public RpcDataVector<TeamMemberInfo> infos;
		public uint uclient_sid;
		public TeamMemberInfoNotify() : base(PROTOCOL_TYPE) {
			team_id = 0L;
			infos = new RpcDataVector<TeamMemberInfo>();
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamMemberInfoNotify _protocol = new TeamMemberInfoNotify();
			_protocol.team_id = team_id;
			_protocol.infos = (RpcDataVector<TeamMemberInfo>)infos.Clone();
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(team_id);
			os.marshal(infos);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref team_id);
			// infos is filled in place with no ref, so the constructor's vector must still be
			// present when unmarshal runs.
			os.unmarshal(infos);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// A limit of 10240, the second highest here after the config and couple messages, to
			// fit the infos vector.
			return size <= 10240;
		}
	}
}
