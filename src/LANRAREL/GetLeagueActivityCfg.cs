/*
 * Carries a roleid and a uclient_sid as protocol type 984, writing them to an OctetsStream in
 * field order and reading them back in that same order.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLeagueActivityCfg : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 984;
		public Int64 roleid;
		public UInt32 uclient_sid;

		public GetLeagueActivityCfg() : base(984)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
		}

		public override object Clone()
		{
			return new GetLeagueActivityCfg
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
			// Accepts any size up to 1024, zero and negative sizes included; a size of 1025
			// returns false.
			return size <= 0 || size <= 1024;
		}
	}
}
