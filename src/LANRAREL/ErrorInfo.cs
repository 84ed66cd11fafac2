/*
 * Defines message type 95, which carries a signed errcode followed by one Octets buffer, info.
 * Clone copies the buffer through Octets.Clone, and the buffer is filled in place on unmarshal.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class ErrorInfo : Protocol
{
	public const int PROTOCOL_TYPE = 95;
	public int errcode;
	public LANRAREL.Common.Octets info;

	public ErrorInfo() : base(95)
	{
		errcode = 0;
		info = new LANRAREL.Common.Octets();
	}

	public override object Clone()
	{
		return new ErrorInfo()
		{
			errcode = errcode,
			info = (LANRAREL.Common.Octets)info.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(errcode);
		os.marshal(info);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref errcode);
		os.unmarshal(info);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 256 passes and 257 fails; negative sizes pass as well.
		return size < 0 || size <= 256;
	}
}
}
