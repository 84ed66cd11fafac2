/*
 * Carries protocol type 403: retcode, roleid and uclient_sid, then a RpcDataVector of MailHeader
 * entries, in that stream order for both marshal and unmarshal.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class GetMailList_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 403;
		public Int32 retcode;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public RpcDataVector<MailHeader> mail_list;

		public GetMailList_Re() : base(403)
		{
			this.retcode = 0;
			this.roleid = 0L;
			this.uclient_sid = 0u;
			// mail_list starts empty; unmarshal fills this instance, and Clone replaces it with a
			// cast copy from its Clone().
			this.mail_list = new RpcDataVector<MailHeader>();
		}

		public override object Clone()
		{
			return new GetMailList_Re
			{
				retcode = this.retcode,
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				mail_list = (RpcDataVector<MailHeader>)this.mail_list.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.mail_list);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(this.mail_list);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// The cap is 163840; 163841 returns false.
			return size <= 0 || size <= 163840;
		}
	}
}
