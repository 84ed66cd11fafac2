/*
 * Groups a leader SpreadMember, a vector of follower SpreadMember entries and a byte
 * followers_capacity, serialized as leader, vector, then capacity.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class Spread : MarshalData
{
	public SpreadMember leader;
	public RpcDataVector<SpreadMember> followers;
	/// <summary>
	/// Nothing here compares followers_capacity with the number of entries in followers; the two
	/// are carried independently.
	/// </summary>
	public byte followers_capacity;
	public Spread()
	{
		leader = new SpreadMember();
		followers = new RpcDataVector<SpreadMember>();
		followers_capacity = 0;
	}
	public override object Clone()
	{
		return new Spread{ leader = (SpreadMember)leader.Clone(),followers = (RpcDataVector<SpreadMember>)followers.Clone(),followers_capacity = followers_capacity };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(leader);
		os.marshal(followers);
		os.marshal(followers_capacity);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(leader);
		os.unmarshal(followers);
		os.unmarshal(ref followers_capacity);
		return os;
	}
}
}
