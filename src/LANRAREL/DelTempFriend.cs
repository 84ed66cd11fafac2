using LANRAREL.Common;

namespace LANRAREL
{
/// <summary>
/// Defines a request and reply pair with types 823 and 824. The request carries source and
/// destination role ids and uclient_sid. The reply repeats the same three fields after a signed
/// retcode. Both classes hold only fixed-width values, so Clone copies them directly and every
/// unmarshal call takes a ref. The size limit of 128 is lower than the 256 used by the similar
/// friend-removal pair.
/// </summary>
public class DelTempFriend : Protocol
{
	public const int PROTOCOL_TYPE = 823;
	public long src_roleid;
	public long dst_roleid;
	public uint uclient_sid;

	public DelTempFriend() : base(823)
	{
		src_roleid = 0L;
		dst_roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DelTempFriend()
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
		// The order must match marshal, since fields are located by position alone.
		os.unmarshal(ref src_roleid);
		os.unmarshal(ref dst_roleid);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 128 passes and 129 fails; any negative size passes.
		return size < 0 || size <= 128;
	}
}

public class DelTempFriend_Re : Protocol
{
	public const int PROTOCOL_TYPE = 824;
	public int retcode;
	public long src_roleid;
	public long dst_roleid;
	public uint uclient_sid;

	public DelTempFriend_Re() : base(824)
	{
		retcode = 0;
		src_roleid = 0L;
		dst_roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DelTempFriend_Re()
		{
			retcode = retcode,
			src_roleid = src_roleid,
			dst_roleid = dst_roleid,
			uclient_sid = uclient_sid
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		// retcode leads the reply, followed by the echoed request fields in their request order.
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
		return size < 0 || size <= 128;
	}
}
}
