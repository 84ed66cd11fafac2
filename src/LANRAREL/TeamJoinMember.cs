/*
 * Serializes protocol 610, which sandwiches a nested TeamMember between team_id and uclient_sid.
 * The member goes through its own Clone and stream routines.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class TeamJoinMember : Protocol {
		public const int PROTOCOL_TYPE = 610;
		public long team_id;
		public TeamMember member;
		public uint uclient_sid;
		public TeamJoinMember() : base(PROTOCOL_TYPE) {
			team_id = 0L;
			member = new TeamMember();
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamJoinMember _protocol = new TeamJoinMember();
			_protocol.team_id = team_id;
			// The copy receives the result of member.Clone cast back to TeamMember, not the same
			// reference.
			_protocol.member = (TeamMember)member.Clone();
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(team_id);
			os.marshal(member);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref team_id);
			// member is read into the existing object, which the constructor always creates.
			os.unmarshal(member);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// A limit of 512, more than the flat team messages, to fit the nested member.
			return size <= 512;
		}
	}
}
