/*
 * Carries only roleid and uclient_sid as protocol type 402, written and read in that order.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetMailList : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 402;
		public Int64 roleid;
		public UInt32 uclient_sid;

		/// <summary>
		/// The literal 402 passed to the base must match PROTOCOL_TYPE.
		/// </summary>
		public GetMailList() : base(402)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
		}

		public override object Clone()
		{
			return new GetMailList
			{
				roleid = this.roleid,
				uclient_sid = this.uclient_sid
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Up to 128 is accepted; zero and negative sizes also return true.
			return size <= 0 || size <= 128;
		}
	}
}
