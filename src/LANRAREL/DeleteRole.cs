/*
 * Defines a request and reply pair with types 27 and 28. The request carries a role id and
 * uclient_sid. The reply adds a signed result ahead of the same two fields. Both classes hold only
 * value fields, so Clone copies them directly, and both accept sizes up to 128.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class DeleteRole : Protocol
{
	public const int PROTOCOL_TYPE = 27;
	public long roleid;
	public uint uclient_sid;

	public DeleteRole() : base(27)
	{
		roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DeleteRole()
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
		// The order must match marshal: roleid, then uclient_sid.
		os.unmarshal(ref roleid);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 128 passes and 129 fails; negative sizes pass too.
		return size < 0 || size <= 128;
	}
}

/// <summary>
/// The status field is named result here, as in the role-creation reply, rather than retcode.
/// </summary>
public class DeleteRole_Re : Protocol
{
	public const int PROTOCOL_TYPE = 28;
	public int result;
	public long roleid;
	public uint uclient_sid;

	public DeleteRole_Re() : base(28)
	{
		result = 0;
		roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DeleteRole_Re()
		{
			result = result,
			roleid = roleid,
			uclient_sid = uclient_sid
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(result);
		os.marshal(roleid);
		os.marshal(uclient_sid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref result);
		os.unmarshal(ref roleid);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 128;
	}
}
}
