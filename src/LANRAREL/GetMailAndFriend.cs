/*
 * Carries roleid, friend_ver and uclient_sid as protocol type 433. Here uclient_sid comes third,
 * after friend_ver, and marshal and unmarshal both keep it in that position.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetMailAndFriend : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 433;
		public Int64 roleid;
		public Int32 friend_ver;
		public UInt32 uclient_sid;

		public GetMailAndFriend() : base(433)
		{
			this.roleid = 0L;
			this.friend_ver = 0;
			this.uclient_sid = 0u;
		}

		public override object Clone()
		{
			return new GetMailAndFriend
			{
				roleid = this.roleid,
				friend_ver = this.friend_ver,
				uclient_sid = this.uclient_sid
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.roleid);
			os.marshal(this.friend_ver);
			os.marshal(this.uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.friend_ver);
			os.unmarshal(ref this.uclient_sid);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// Sizes up to 128 pass; 129 fails, while zero or negative sizes pass.
			return size <= 0 || size <= 128;
		}
	}
}
