/*
 * Records one platform member: an Octets accountid, a long roleid, an Octets name, three byte
 * fields, an int score, two uint sid fields, an int cluster_id and an sbyte, serialized in
 * declaration order and read back in that order.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class PlatformMemberInfo : MarshalData
{
	/// <summary>
	/// accountid comes first on the stream and is an Octets, not the long roleid that follows it,
	/// so a reader expecting the role id first would misparse the whole record.
	/// </summary>
	public Octets accountid;
	public long roleid;
	public Octets name;
	public byte level;
	public byte prof;
	public byte gender;
	public int score;
	public uint gate_sid;
	public uint uclient_sid;
	public int cluster_id;
	/// <summary>
	/// random_register is the only signed byte field here and the last value written and read.
	/// </summary>
	public sbyte random_register;
	public PlatformMemberInfo()
	{
		accountid = new Octets();
		roleid = 0L;
		name = new Octets();
		level = 0;
		prof = 0;
		gender = 0;
		score = 0;
		gate_sid = 0u;
		uclient_sid = 0u;
		cluster_id = 0;
		random_register = 0;
	}
	public override object Clone()
	{
		return new PlatformMemberInfo{ accountid = (Octets)accountid.Clone(),roleid = roleid,name = (Octets)name.Clone(),level = level,prof = prof,gender = gender,score = score,gate_sid = gate_sid,uclient_sid = uclient_sid,cluster_id = cluster_id,random_register = random_register };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(accountid);
		os.marshal(roleid);
		os.marshal(name);
		os.marshal(level);
		os.marshal(prof);
		os.marshal(gender);
		os.marshal(score);
		os.marshal(gate_sid);
		os.marshal(uclient_sid);
		os.marshal(cluster_id);
		os.marshal(random_register);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(accountid);
		os.unmarshal(ref roleid);
		os.unmarshal(name);
		os.unmarshal(ref level);
		os.unmarshal(ref prof);
		os.unmarshal(ref gender);
		os.unmarshal(ref score);
		os.unmarshal(ref gate_sid);
		os.unmarshal(ref uclient_sid);
		os.unmarshal(ref cluster_id);
		os.unmarshal(ref random_register);
		return os;
	}
}
}
