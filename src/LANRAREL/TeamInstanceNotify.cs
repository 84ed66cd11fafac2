/*
 * Serializes protocol 660, which carries team_id, two signed ints, two uints and uclient_sid.
 * Clone copies all six values, and marshal and unmarshal share one order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamInstanceNotify : Protocol {
		public const int PROTOCOL_TYPE = 660;
		public long team_id;
		public int line_id;
		public uint instance_id;
		public int templ_id;
		public uint task_id;
		public uint uclient_sid;
		public TeamInstanceNotify() : base(PROTOCOL_TYPE) {
			team_id = 0L;
			line_id = 0;
			instance_id = 0u;
			templ_id = 0;
			task_id = 0u;
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamInstanceNotify _protocol = new TeamInstanceNotify();
			_protocol.team_id = team_id;
			_protocol.line_id = line_id;
			_protocol.instance_id = instance_id;
			_protocol.templ_id = templ_id;
			_protocol.task_id = task_id;
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(team_id);
			// line_id and templ_id are int, while instance_id and task_id are uint. Each type
			// selects its own stream overload, so changing a field's type changes how both sides
			// handle it.
			os.marshal(line_id);
			os.marshal(instance_id);
			os.marshal(templ_id);
			os.marshal(task_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref team_id);
			os.unmarshal(ref line_id);
			os.unmarshal(ref instance_id);
			os.unmarshal(ref templ_id);
			os.unmarshal(ref task_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 1024.
			return size <= 1024;
		}
	}
}
