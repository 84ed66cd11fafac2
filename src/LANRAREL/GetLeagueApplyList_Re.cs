/*
 * Carries protocol type 940: a retcode, roleid, uclient_sid, page_num and page_total, followed by
 * a RpcDataVector of LeagueApplyInfo entries. The scalars are written first and the vector last,
 * and unmarshal reads them back in that exact order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class GetLeagueApplyList_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 940;
		public UInt32 retcode;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public UInt32 page_num;
		public UInt32 page_total;
		public RpcDataVector<Rpcdata.LeagueApplyInfo> applyinfos;

		public GetLeagueApplyList_Re() : base(940)
		{
			this.retcode = 0u;
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.page_num = 0u;
			this.page_total = 0u;
			// The vector is created empty because unmarshal is handed this same instance, without
			// ref, to fill.
			this.applyinfos = new RpcDataVector<Rpcdata.LeagueApplyInfo>();
		}

		public override object Clone()
		{
			// applyinfos is given the result of its own Clone() instead of the original reference;
			// the five scalar fields are plain copies.
			return new GetLeagueApplyList_Re
			{
				retcode = this.retcode,
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				page_num = this.page_num,
				page_total = this.page_total,
				applyinfos = (RpcDataVector<Rpcdata.LeagueApplyInfo>)this.applyinfos.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.page_num);
			os.marshal(this.page_total);
			os.marshal(this.applyinfos);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.page_num);
			os.unmarshal(ref this.page_total);
			os.unmarshal(this.applyinfos);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Sizes up to 1024 pass; 1025 returns false.
			return size <= 0 || size <= 1024;
		}
	}
}
