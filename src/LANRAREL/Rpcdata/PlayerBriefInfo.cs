/*
 * Holds a short role summary of a long roleid, an Octets name and four byte fields, serialized in
 * that order and read back the same way.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class PlayerBriefInfo : MarshalData
{
	public long roleid;
	public Octets name;
	public byte gender;
	public byte prof;
	public byte branch;
	public byte level;
	public PlayerBriefInfo()
	{
		roleid = 0L;
		name = new Octets();
		gender = 0;
		prof = 0;
		branch = 0;
		level = 0;
	}
	public override object Clone()
	{
		return new PlayerBriefInfo{ roleid = roleid,name = (Octets)name.Clone(),gender = gender,prof = prof,branch = branch,level = level };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(name);
		os.marshal(gender);
		os.marshal(prof);
		os.marshal(branch);
		os.marshal(level);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref roleid);
		os.unmarshal(name);
		// gender, prof, branch and level are all bytes, so reading them in another order would not
		// fail but would swap their values silently.
		os.unmarshal(ref gender);
		os.unmarshal(ref prof);
		os.unmarshal(ref branch);
		os.unmarshal(ref level);
		return os;
	}
}
}
