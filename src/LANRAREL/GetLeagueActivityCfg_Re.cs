/*
 * Carries retcode, roleid, uclient_sid and remain_time as protocol type 985. marshal writes the
 * four fields in that order and unmarshal reads them back in the same order, so the two lists must
 * always change together.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLeagueActivityCfg_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 985;
		public Int32 retcode;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public Int32 remain_time;

		/// <summary>
		/// The base receives the literal 985, which has to stay equal to PROTOCOL_TYPE because the
		/// two are written separately.
		/// </summary>
		public GetLeagueActivityCfg_Re() : base(985)
		{
			this.retcode = 0;
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.remain_time = 0;
		}

		public override object Clone()
		{
			return new GetLeagueActivityCfg_Re
			{
				retcode = this.retcode,
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				remain_time = this.remain_time
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.remain_time);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.remain_time);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			return size <= 0 || size <= 1024;
		}
	}
}
