/*
 * Defines a request and reply pair with types 25 and 26. The request carries an accountid buffer,
 * uclient_sid and a nested CreateRoleInfo. The reply carries an int result, the new roleid,
 * uclient_sid and a nested NetRoleInfo. The nested records and the buffer are created in the
 * constructors because unmarshal fills them in place, and Clone copies them through their own
 * Clone methods.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class CreateRole : Protocol
{
	public const int PROTOCOL_TYPE = 25;
	public LANRAREL.Common.Octets accountid;
	public uint uclient_sid;
	public LANRAREL.Rpcdata.CreateRoleInfo roleinfo;

	public CreateRole() : base(25)
	{
		accountid = new LANRAREL.Common.Octets();
		uclient_sid = 0u;
		roleinfo = new LANRAREL.Rpcdata.CreateRoleInfo();
	}

	public override object Clone()
	{
		return new CreateRole()
		{
			accountid = (LANRAREL.Common.Octets)accountid.Clone(),
			uclient_sid = uclient_sid,
			roleinfo = (LANRAREL.Rpcdata.CreateRoleInfo)roleinfo.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(accountid);
		os.marshal(uclient_sid);
		os.marshal(roleinfo);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		// accountid comes first on the wire, ahead of uclient_sid; the order here must match
		// marshal.
		os.unmarshal(accountid);
		os.unmarshal(ref uclient_sid);
		os.unmarshal(roleinfo);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 8192 passes and 8193 fails; negative sizes pass too.
		return size < 0 || size <= 8192;
	}
}

/// <summary>
/// The status field is called result here, not retcode, and it is signed.
/// </summary>
public class CreateRole_Re : Protocol
{
	public const int PROTOCOL_TYPE = 26;
	public int result;
	public long roleid;
	public uint uclient_sid;
	public LANRAREL.Rpcdata.NetRoleInfo roleinfo;

	public CreateRole_Re() : base(26)
	{
		result = 0;
		roleid = 0L;
		uclient_sid = 0u;
		roleinfo = new LANRAREL.Rpcdata.NetRoleInfo();
	}

	public override object Clone()
	{
		return new CreateRole_Re()
		{
			result = result,
			roleid = roleid,
			uclient_sid = uclient_sid,
			roleinfo = (LANRAREL.Rpcdata.NetRoleInfo)roleinfo.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(result);
		os.marshal(roleid);
		os.marshal(uclient_sid);
		os.marshal(roleinfo);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref result);
		os.unmarshal(ref roleid);
		os.unmarshal(ref uclient_sid);
		os.unmarshal(roleinfo);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// 1024 * 1024 gives 1048576, which leaves room for the nested NetRoleInfo.
		return size < 0 || size <= 1024 * 1024;
	}
}
}
