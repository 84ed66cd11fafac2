/*
 * Describes one restriction entry as a byte type, two int times and two Octets texts, serialized
 * in that order; NetRoleInfo carries a vector of these.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class RoleForbid : MarshalData
{
	public byte type;
	public int time;
	public int create_time;
	public Octets reason;
	/// <summary>
	/// reason and real_reason are separate Octets: Clone clones each one separately, and unmarshal
	/// reads each into the instance it already holds.
	/// </summary>
	public Octets real_reason;
	public RoleForbid()
	{
		type = 0;
		time = 0;
		create_time = 0;
		reason = new Octets();
		real_reason = new Octets();
	}
	public override object Clone()
	{
		return new RoleForbid{ type = type,time = time,create_time = create_time,reason = (Octets)reason.Clone(),real_reason = (Octets)real_reason.Clone() };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(type);
		os.marshal(time);
		os.marshal(create_time);
		os.marshal(reason);
		os.marshal(real_reason);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref type);
		os.unmarshal(ref time);
		os.unmarshal(ref create_time);
		os.unmarshal(reason);
		os.unmarshal(real_reason);
		return os;
	}
}
}
