/*
 * Carries roleid, uclient_sid and a league_id as protocol type 957, serialised and read back in
 * that order.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLeagueBriefInfo : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 957;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public Int64 league_id;

		public GetLeagueBriefInfo() : base(957)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.league_id = 0L;
		}

		public override object Clone()
		{
			// All three fields are value types, so Clone copies them directly.
			return new GetLeagueBriefInfo
			{
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				league_id = this.league_id
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.league_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.league_id);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Sizes up to 128 pass, as do zero and negative sizes; 129 fails.
			return size <= 0 || size <= 128;
		}
	}
}
