/*
 * Carries roleid, uclient_sid and a page value as protocol type 946, with marshal and unmarshal in
 * matching order.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLeagueMemberInfo : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 946;
		public Int64 roleid;
		public UInt32 uclient_sid;
		/// <summary>
		/// page is a UInt32 here, the same type as the page field of the type 947 message.
		/// </summary>
		public UInt32 page;

		public GetLeagueMemberInfo() : base(946)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.page = 0u;
		}

		public override object Clone()
		{
			return new GetLeagueMemberInfo
			{
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				page = this.page
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.page);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.page);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Up to 128 is accepted; 129 is not, while zero or negative sizes are.
			return size <= 0 || size <= 128;
		}
	}
}
