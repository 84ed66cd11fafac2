/*
 * Carries protocol type 987: a retcode, roleid and uclient_sid, then an IntVector named maps_tid,
 * written and read in that order.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLeagueWarMapList_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 987;
		public Int32 retcode;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public IntVector maps_tid;

		public GetLeagueWarMapList_Re() : base(987)
		{
			this.retcode = 0;
			this.roleid = 0L;
			this.uclient_sid = 0u;
			// maps_tid is created empty; unmarshal fills this instance, and Clone gives the copy
			// its own IntVector from maps_tid.Clone().
			this.maps_tid = new IntVector();
		}

		public override object Clone()
		{
			return new GetLeagueWarMapList_Re
			{
				retcode = this.retcode,
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				maps_tid = (IntVector)this.maps_tid.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.maps_tid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(this.maps_tid);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Accepts sizes up to 1024; 1025 is rejected.
			return size <= 0 || size <= 1024;
		}
	}
}
