using LANRAREL.Common;

namespace LANRAREL
{
/// <summary>
/// Defines a request and reply pair with types 805 and 806. The request carries source and
/// destination role ids plus uclient_sid. The reply repeats all three after a signed retcode, so
/// the answer names the pair it refers to. Each class writes and reads its fields in one matching
/// order, Clone copies plain values only, and both accept sizes up to 256.
/// </summary>
public class DelFriend : Protocol
{
	public const int PROTOCOL_TYPE = 805;
	public long src_roleid;
	public long dst_roleid;
	public uint uclient_sid;

	public DelFriend() : base(805)
	{
		src_roleid = 0L;
		dst_roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DelFriend()
		{
			src_roleid = src_roleid,
			dst_roleid = dst_roleid,
			uclient_sid = uclient_sid
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(src_roleid);
		os.marshal(dst_roleid);
		os.marshal(uclient_sid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		// The order must match marshal exactly: source, then destination, then uclient_sid.
		os.unmarshal(ref src_roleid);
		os.unmarshal(ref dst_roleid);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 256 passes and 257 fails; negative sizes also pass.
		return size < 0 || size <= 256;
	}
}

public class DelFriend_Re : Protocol
{
	public const int PROTOCOL_TYPE = 806;
	public int retcode;
	public long src_roleid;
	public long dst_roleid;
	public uint uclient_sid;

	public DelFriend_Re() : base(806)
	{
		retcode = 0;
		src_roleid = 0L;
		dst_roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DelFriend_Re()
		{
			retcode = retcode,
			src_roleid = src_roleid,
			dst_roleid = dst_roleid,
			uclient_sid = uclient_sid
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		// retcode is written first, ahead of the fields copied from the request.
		os.marshal(retcode);
		os.marshal(src_roleid);
		os.marshal(dst_roleid);
		os.marshal(uclient_sid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref retcode);
		os.unmarshal(ref src_roleid);
		os.unmarshal(ref dst_roleid);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 256;
	}
}
}
