/*
 * Holds one league message record and moves it to and from an OctetsStream through the MarshalData
 * overrides. marshal writes the seven fields in declaration order and unmarshal reads them back in
 * that same order, so the two method bodies must change together.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class LeagueMessageInfo : MarshalData
{
	public long roleid;
	public Octets role_name;
	public long affect_id;
	public Octets affect_name;
	public byte category;
	public byte forever;
	public Octets data;
	public LeagueMessageInfo()
	{
		roleid = 0L;
		role_name = new Octets();
		affect_id = 0L;
		affect_name = new Octets();
		category = 0;
		forever = 0;
		data = new Octets();
	}
	public override object Clone()
	{
		// Value fields are assigned directly, while each Octets field gets the result of its own
		// Clone call rather than the original reference.
		return new LeagueMessageInfo{ roleid = roleid,role_name = (Octets)role_name.Clone(),affect_id = affect_id,affect_name = (Octets)affect_name.Clone(),category = category,forever = forever,data = (Octets)data.Clone() };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(role_name);
		os.marshal(affect_id);
		os.marshal(affect_name);
		os.marshal(category);
		os.marshal(forever);
		os.marshal(data);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref roleid);
		os.unmarshal(role_name);
		os.unmarshal(ref affect_id);
		os.unmarshal(affect_name);
		os.unmarshal(ref category);
		os.unmarshal(ref forever);
		os.unmarshal(data);
		return os;
	}
}
}
