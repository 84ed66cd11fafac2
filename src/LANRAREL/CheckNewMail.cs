/*
 * Defines message type 400, which carries a role id and uclient_sid as two fixed-width fields.
 * They are written and read in the same order, and sizes above 128 are refused.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class CheckNewMail : Protocol
{
	public const int PROTOCOL_TYPE = 400;
	public long roleid;
	public uint uclient_sid;

	public CheckNewMail() : base(400)
	{
		roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new CheckNewMail()
		{
			roleid = roleid,
			uclient_sid = uclient_sid
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(uclient_sid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref roleid);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	/// <summary>
	/// A size of 128 passes and 129 fails; negative sizes also pass.
	/// </summary>
	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 128;
	}
}
}
