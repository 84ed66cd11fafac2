/*
 * Carries protocol type 958: roleid and uclient_sid followed by a single LeagueBriefInfo, written
 * and read in that order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class GetLeagueBriefInfo_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 958;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public LeagueBriefInfo league_info;

		public GetLeagueBriefInfo_Re() : base(958)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
			// league_info is created up front because unmarshal fills the existing object rather
			// than receiving it by ref.
			this.league_info = new LeagueBriefInfo();
		}

		public override object Clone()
		{
			// Clone casts the result of league_info's own Clone() back to LeagueBriefInfo instead
			// of sharing the reference.
			return new GetLeagueBriefInfo_Re
			{
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				league_info = (LeagueBriefInfo)this.league_info.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.league_info);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(this.league_info);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Sizes up to 512 pass; 513 fails.
			return size <= 0 || size <= 512;
		}
	}
}
