/*
 * Holds a role's long id, Octets name, three byte fields and an int cluster_id, and serializes
 * them in that order.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class RoleClusterInfo : MarshalData
{
	public long roleid;
	public Octets name;
	public byte level;
	public byte prof;
	public byte gender;
	public int cluster_id;
	public RoleClusterInfo()
	{
		roleid = 0L;
		name = new Octets();
		level = 0;
		prof = 0;
		gender = 0;
		cluster_id = 0;
	}
	public override object Clone()
	{
		return new RoleClusterInfo{ roleid = roleid,name = (Octets)name.Clone(),level = level,prof = prof,gender = gender,cluster_id = cluster_id };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(name);
		os.marshal(level);
		os.marshal(prof);
		os.marshal(gender);
		os.marshal(cluster_id);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref roleid);
		os.unmarshal(name);
		// level, prof and gender share the byte type, so an out-of-order read would succeed
		// silently with swapped values; keep this sequence equal to marshal's.
		os.unmarshal(ref level);
		os.unmarshal(ref prof);
		os.unmarshal(ref gender);
		os.unmarshal(ref cluster_id);
		return os;
	}
}
}
