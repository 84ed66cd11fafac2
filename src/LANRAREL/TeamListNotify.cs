/*
 * Serializes protocol 609, which carries team_id, leader_id, a byte team_type, an RpcDataVector of
 * TeamMember and uclient_sid. The vector is the one field handled by reference in Clone and
 * unmarshal.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class TeamListNotify : Protocol {
		public const int PROTOCOL_TYPE = 609;
		public long team_id;
		public long leader_id;
		public byte team_type;
		public RpcDataVector<TeamMember> members;
		public uint uclient_sid;
		public TeamListNotify() : base(PROTOCOL_TYPE) {
			team_id = 0L;
			leader_id = 0L;
			team_type = 0;
			members = new RpcDataVector<TeamMember>();
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamListNotify _protocol = new TeamListNotify();
			_protocol.team_id = team_id;
			_protocol.leader_id = leader_id;
			_protocol.team_type = team_type;
			// The copy receives the result of members.Clone cast back to the vector type, rather
			// than the same vector reference.
			_protocol.members = (RpcDataVector<TeamMember>)members.Clone();
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(team_id);
			os.marshal(leader_id);
			os.marshal(team_type);
			// The whole members vector is written in one call, between team_type and uclient_sid.
			// unmarshal fills the existing vector at the same position.
			os.marshal(members);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref team_id);
			os.unmarshal(ref leader_id);
			os.unmarshal(ref team_type);
			os.unmarshal(members);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// A limit of 4096 bounds the message as a whole, which in turn bounds how large the
			// members vector can be.
			return size <= 4096;
		}
	}
}
