/*
 * Defines a request and reply pair with types 888 and 889. The request carries a role id, a signed
 * int flag and uclient_sid. The reply carries a signed retcode, the role id and uclient_sid. All
 * fields are value types read back in write order, and both classes accept sizes up to 512.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class Divorce : Protocol
{
	public const int PROTOCOL_TYPE = 888;
	public long roleid;
	public int flag;
	public uint uclient_sid;

	public Divorce() : base(888)
	{
		roleid = 0L;
		flag = 0;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new Divorce()
		{
			roleid = roleid,
			flag = flag,
			uclient_sid = uclient_sid
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(roleid);
		// flag sits between roleid and uclient_sid on the wire, so it must stay in that position
		// in both methods.
		os.marshal(flag);
		os.marshal(uclient_sid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref roleid);
		os.unmarshal(ref flag);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 512 passes and 513 fails; negative sizes pass too.
		return size < 0 || size <= 512;
	}
}

public class Divorce_Re : Protocol
{
	public const int PROTOCOL_TYPE = 889;
	public int retcode;
	public long roleid;
	public uint uclient_sid;

	public Divorce_Re() : base(889)
	{
		retcode = 0;
		roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new Divorce_Re()
		{
			retcode = retcode,
			roleid = roleid,
			uclient_sid = uclient_sid
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(retcode);
		os.marshal(roleid);
		os.marshal(uclient_sid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		// The reads follow marshal's order: retcode, then roleid, then uclient_sid.
		os.unmarshal(ref retcode);
		os.unmarshal(ref roleid);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 512;
	}
}
}
