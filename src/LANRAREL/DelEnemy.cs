/*
 * Defines a request and reply pair with types 820 and 821. The request names a source and a
 * destination role id plus uclient_sid. The reply carries only a signed retcode and uclient_sid,
 * with no role ids, so a receiver cannot learn from the reply alone which pair it concerns. Both
 * classes share the 128 size limit, and Clone copies plain values.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class DelEnemy : Protocol
{
	public const int PROTOCOL_TYPE = 820;
	public long src_roleid;
	public long dst_roleid;
	public uint uclient_sid;

	public DelEnemy() : base(820)
	{
		src_roleid = 0L;
		dst_roleid = 0L;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DelEnemy()
		{
			src_roleid = src_roleid,
			dst_roleid = dst_roleid,
			uclient_sid = uclient_sid
		};
	}

	/// <summary>
	/// src_roleid is written before dst_roleid; unmarshal must keep the same order, or the two ids
	/// would swap.
	/// </summary>
	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(src_roleid);
		os.marshal(dst_roleid);
		os.marshal(uclient_sid);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref src_roleid);
		os.unmarshal(ref dst_roleid);
		os.unmarshal(ref uclient_sid);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 128 passes and 129 fails; negative sizes also pass.
		return size < 0 || size <= 128;
	}
}

/// <summary>
/// This reply holds only value fields, so Clone needs no deep copy.
/// </summary>
public class DelEnemy_Re : Protocol
{
	public const int PROTOCOL_TYPE = 821;
	public int retcode;
	public uint uclient_sid;

	public DelEnemy_Re() : base(821)
	{
		retcode = 0;
		uclient_sid = 0u;
	}

	public override object Clone()
	{
		return new DelEnemy_Re()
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
