/*
 * Describes one item entry of nine ints, one long and one Octets data payload, serialized in
 * declaration order. Mail, NetRoleInfo and RoleBag all embed it, so its layout is part of theirs
 * and any change here alters their streams too.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class RoleItem : MarshalData
{
	public int id;
	public int location;
	public int pos;
	public int total_count;
	public int mall_count;
	public int max_count;
	/// <summary>
	/// data sits between max_count and proctype, so on the stream the Octets payload has six ints
	/// before it, then three ints and the long guid after it.
	/// </summary>
	public Octets data;
	public int proctype;
	public int client_size;
	public int expire_date;
	public long guid;
	public RoleItem()
	{
		id = 0;
		location = 0;
		pos = 0;
		total_count = 0;
		mall_count = 0;
		max_count = 0;
		data = new Octets();
		proctype = 0;
		client_size = 0;
		expire_date = 0;
		guid = 0L;
	}
	public override object Clone()
	{
		return new RoleItem{ id = id,location = location,pos = pos,total_count = total_count,mall_count = mall_count,max_count = max_count,data = (Octets)data.Clone(),proctype = proctype,client_size = client_size,expire_date = expire_date,guid = guid };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(id);
		os.marshal(location);
		os.marshal(pos);
		os.marshal(total_count);
		os.marshal(mall_count);
		os.marshal(max_count);
		os.marshal(data);
		os.marshal(proctype);
		os.marshal(client_size);
		os.marshal(expire_date);
		os.marshal(guid);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref id);
		os.unmarshal(ref location);
		os.unmarshal(ref pos);
		os.unmarshal(ref total_count);
		os.unmarshal(ref mall_count);
		os.unmarshal(ref max_count);
		os.unmarshal(data);
		os.unmarshal(ref proctype);
		os.unmarshal(ref client_size);
		os.unmarshal(ref expire_date);
		os.unmarshal(ref guid);
		return os;
	}
}
}
