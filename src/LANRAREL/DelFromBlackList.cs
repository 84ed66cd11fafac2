/*
 * Defines a request and reply pair with types 817 and 818. The request carries a source role id, a
 * destination role id and uclient_sid. The reply carries only a signed retcode and uclient_sid.
 * All fields are fixed-width values, so Clone copies them directly and unmarshal uses ref for
 * every field.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class DelFromBlackList : Protocol
{
	public const int PROTOCOL_TYPE = 817;
	public long src_roleid;
	public long dst_roleid;
	public uint uclient_sid;

	public DelFromBlackList() : base(817)
	{
		src_roleid = 0L;
		dst_roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DelFromBlackList()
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
		// The reads follow the same order as marshal; swapping the two role-id lines would
		// exchange source and destination.
		os.unmarshal(ref src_roleid);
		os.unmarshal(ref dst_roleid);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 128 passes and 129 fails; negative sizes pass as well.
		return size < 0 || size <= 128;
	}
}

/// <summary>
/// Unlike the friend-removal reply, this one does not echo the role ids.
/// </summary>
public class DelFromBlackList_Re : Protocol
{
	public const int PROTOCOL_TYPE = 818;
	public int retcode;
	public uint uclient_sid;

	public DelFromBlackList_Re() : base(818)
	{
		retcode = 0;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DelFromBlackList_Re()
		{
			retcode = retcode,
			uclient_sid = uclient_sid
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(retcode);
		os.marshal(uclient_sid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref retcode);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 128;
	}
}
}
