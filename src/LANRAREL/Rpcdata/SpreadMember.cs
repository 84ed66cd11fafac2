/*
 * Holds one member of a Spread: a long roleid, an Octets name, a byte level, two ints, a long
 * award_status and two bytes. Each member is serialized in declaration order, both as the leader
 * and as each follower entry.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class SpreadMember : MarshalData
{
	public long roleid;
	public Octets name;
	public byte level;
	public int vip_level;
	public int timeout;
	/// <summary>
	/// award_status is a long placed between timeout and prof, so prof and gender are the last two
	/// bytes written for each member.
	/// </summary>
	public long award_status;
	public byte prof;
	public byte gender;
	public SpreadMember()
	{
		roleid = 0L;
		name = new Octets();
		level = 0;
		vip_level = 0;
		timeout = 0;
		award_status = 0L;
		prof = 0;
		gender = 0;
	}
	public override object Clone()
	{
		return new SpreadMember{ roleid = roleid,name = (Octets)name.Clone(),level = level,vip_level = vip_level,timeout = timeout,award_status = award_status,prof = prof,gender = gender };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(name);
		os.marshal(level);
		os.marshal(vip_level);
		os.marshal(timeout);
		os.marshal(award_status);
		os.marshal(prof);
		os.marshal(gender);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref roleid);
		os.unmarshal(name);
		os.unmarshal(ref level);
		os.unmarshal(ref vip_level);
		os.unmarshal(ref timeout);
		os.unmarshal(ref award_status);
		os.unmarshal(ref prof);
		os.unmarshal(ref gender);
		return os;
	}
}
}
