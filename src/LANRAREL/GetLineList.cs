/*
 * Carries a single roleid as protocol type 33, the only field marshal writes and unmarshal reads.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLineList : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 33;
		public Int64 roleid;

		public GetLineList() : base(33)
		{
			this.roleid = 0L;
		}

		public override object Clone()
		{
			return new GetLineList
			{
				roleid = this.roleid
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Sizes up to 64 pass, and 65 does not.
			return size <= 0 || size <= 64;
		}
	}
}
