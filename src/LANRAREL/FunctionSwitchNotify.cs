/*
 * Defines message type 34, which carries a single 64-bit func_mask that is written and read as is.
 * Sizes above 512 are refused.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class FunctionSwitchNotify : Protocol
{
	public const int PROTOCOL_TYPE = 34;
	public long func_mask;

	public FunctionSwitchNotify() : base(34)
	{
		func_mask = 0L;
	}

	public override object Clone()
	{
		return new FunctionSwitchNotify()
		{
			func_mask = func_mask
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(func_mask);
		return os;
	}

	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref func_mask);
		return os;
	}

	internal override bool SizePolicy(int size)
	{
		// A size of 512 passes and 513 fails; any negative size passes.
		return size < 0 || size <= 512;
	}
}
}
