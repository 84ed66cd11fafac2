/*
 * Carries roleid, uclient_sid and a page_num as protocol type 937; the three fields go through
 * marshal and unmarshal in the same order.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLeagueBasicInfoList : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 937;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public UInt32 page_num;

		public GetLeagueBasicInfoList() : base(937)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.page_num = 0u;
		}

		public override object Clone()
		{
			return new GetLeagueBasicInfoList
			{
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				page_num = this.page_num
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.page_num);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.page_num);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// True for any size up to 128; 128 passes, 129 does not, and zero or negative sizes
			// also pass.
			return size <= 0 || size <= 128;
		}
	}
}
