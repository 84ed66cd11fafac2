/*
 * Defines a request and reply pair with types 408 and 409. The request identifies one mail by a
 * 16-bit mail_id together with roleid and uclient_sid. The reply repeats those three fields after
 * a signed retcode, so a receiver can match it to the mail it names. All fields are fixed-width
 * values read back in the order they were written.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class DeleteMail : Protocol
{
	public const int PROTOCOL_TYPE = 408;
	public long roleid;
	public uint uclient_sid;
	/// <summary>
	/// A ushort, so ids run from 0 to 65535.
	/// </summary>
	public ushort mail_id;

	public DeleteMail() : base(408)
	{
		roleid = 0L;
		uclient_sid = 0u;
		mail_id = 0;
	}

	public override object Clone()
	{
		return new DeleteMail()
		{
			roleid = roleid,
			uclient_sid = uclient_sid,
			mail_id = mail_id
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(roleid);
		os.marshal(uclient_sid);
		os.marshal(mail_id);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		// The order must match marshal, which writes roleid, then uclient_sid, then mail_id.
		os.unmarshal(ref roleid);
		os.unmarshal(ref uclient_sid);
		os.unmarshal(ref mail_id);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 128 passes and 129 fails; negative sizes also pass.
		return size < 0 || size <= 128;
	}
}

public class DeleteMail_Re : Protocol
{
	public const int PROTOCOL_TYPE = 409;
	public int retcode;
	public long roleid;
	public uint uclient_sid;
	public ushort mail_id;

	public DeleteMail_Re() : base(409)
	{
		retcode = 0;
		roleid = 0L;
		uclient_sid = 0u;
		mail_id = 0;
	}

	public override object Clone()
	{
		return new DeleteMail_Re()
		{
			retcode = retcode,
			roleid = roleid,
			uclient_sid = uclient_sid,
			mail_id = mail_id
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		// retcode is written first, so unmarshal must read it first.
		os.marshal(retcode);
		os.marshal(roleid);
		os.marshal(uclient_sid);
		os.marshal(mail_id);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref retcode);
		os.unmarshal(ref roleid);
		os.unmarshal(ref uclient_sid);
		os.unmarshal(ref mail_id);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 128;
	}
}
}
