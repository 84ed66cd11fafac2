/*
 * Defines a request and reply pair with types 908 and 909. The request carries only a role id and
 * uclient_sid. The reply adds an unsigned retcode ahead of those same two fields. Every field is a
 * fixed-width value written and read in the same order, so Clone needs no deep copy.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class DismissLeague : Protocol
{
	public const int PROTOCOL_TYPE = 908;
	public long roleid;
	public uint uclient_sid;

	public DismissLeague() : base(908)
	{
		roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DismissLeague()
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

	internal override bool SizePolicy(int size)
	{
		// A size of 128 passes and 129 fails; negative sizes also pass.
		return size < 0 || size <= 128;
	}
}

public class DismissLeague_Re : Protocol
{
	public const int PROTOCOL_TYPE = 909;
	/// <summary>
	/// An unsigned retcode, as in the league-creation reply, whereas most other replies here use a
	/// signed one.
	/// </summary>
	public uint retcode;
	public long roleid;
	public uint uclient_sid;

	public DismissLeague_Re() : base(909)
	{
		retcode = 0u;
		roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DismissLeague_Re()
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
		// The reads must follow marshal's order: retcode, roleid, then uclient_sid.
		os.unmarshal(ref retcode);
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
