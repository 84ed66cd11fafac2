/*
 * Defines message type 18, which carries a role id, a signed gate_id and uclient_sid as three
 * fixed-width fields. They are written and read in the same order, and sizes above 128 are
 * refused.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class EnterWorld : Protocol
{
	public const int PROTOCOL_TYPE = 18;
	public long roleid;
	public int gate_id;
	public uint uclient_sid;

	public EnterWorld() : base(18)
	{
		roleid = 0L;
		gate_id = 0;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new EnterWorld()
		{
			roleid = roleid,
			gate_id = gate_id,
			uclient_sid = uclient_sid
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(gate_id);
		os.marshal(uclient_sid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref roleid);
		os.unmarshal(ref gate_id);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	/// <summary>
	/// A size of 128 passes and 129 fails; any negative size passes.
	/// </summary>
	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 128;
	}
}
}
