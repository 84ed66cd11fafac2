/*
 * Pairs an int tid with a long team_id and serializes them in that order; both are value fields,
 * so Clone copies them by assignment.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class RegisterInfo : MarshalData
{
	public int tid;
	public long team_id;
	public RegisterInfo()
	{
		tid = 0;
		team_id = 0L;
	}
	public override object Clone()
	{
		return new RegisterInfo{ tid = tid,team_id = team_id };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(tid);
		os.marshal(team_id);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref tid);
		os.unmarshal(ref team_id);
		return os;
	}
}
}
