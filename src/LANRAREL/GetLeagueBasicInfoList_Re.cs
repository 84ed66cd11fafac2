/*
 * Carries protocol type 938: roleid, uclient_sid, page_num and page_total, then a RpcDataVector of
 * LeagueBasicInfo. There is no retcode field here, so the stream starts directly with roleid.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class GetLeagueBasicInfoList_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 938;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public UInt32 page_num;
		public UInt32 page_total;
		public RpcDataVector<Rpcdata.LeagueBasicInfo> leagues;

		public GetLeagueBasicInfoList_Re() : base(938)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.page_num = 0u;
			this.page_total = 0u;
			// Starts as an empty vector; unmarshal fills this same instance, since it is passed
			// without ref.
			this.leagues = new RpcDataVector<Rpcdata.LeagueBasicInfo>();
		}

		public override object Clone()
		{
			return new GetLeagueBasicInfoList_Re
			{
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				page_num = this.page_num,
				page_total = this.page_total,
				leagues = (RpcDataVector<Rpcdata.LeagueBasicInfo>)this.leagues.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.page_num);
			os.marshal(this.page_total);
			os.marshal(this.leagues);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.page_num);
			os.unmarshal(ref this.page_total);
			os.unmarshal(this.leagues);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Allows up to 102400, far above the 128 of the type 937 message; a size of 102401 is
			// refused.
			return size <= 0 || size <= 102400;
		}
	}
}
