/*
 * Carries protocol type 947: roleid, uclient_sid, page and page_total, then a RpcDataVector of
 * LeagueMemberInfo. marshal writes these five in order and unmarshal reads them in the same order,
 * filling the members vector in place.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class GetLeagueMemberInfo_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 947;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public UInt32 page;
		public UInt32 page_total;
		public RpcDataVector<Rpcdata.LeagueMemberInfo> members;

		public GetLeagueMemberInfo_Re() : base(947)
		{
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.page = 0u;
			this.page_total = 0u;
			// members starts empty so that unmarshal has an object to fill.
			this.members = new RpcDataVector<Rpcdata.LeagueMemberInfo>();
		}

		public override object Clone()
		{
			// members is assigned its own Clone() result cast back to the vector type; the four
			// scalars are copied directly.
			return new GetLeagueMemberInfo_Re
			{
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				page = this.page,
				page_total = this.page_total,
				members = (RpcDataVector<Rpcdata.LeagueMemberInfo>)this.members.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.page);
			os.marshal(this.page_total);
			os.marshal(this.members);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.page);
			os.unmarshal(ref this.page_total);
			os.unmarshal(this.members);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// The cap is 40960; 40960 passes and 40961 fails.
			return size <= 0 || size <= 40960;
		}
	}
}
