/*
 * Carries protocol type 434: a retcode, roleid, friend_ver, three Int32 counts, a RpcDataVector of
 * FriendInfo, a RpcDataVector of MessageInfo and finally uclient_sid. marshal writes them in that
 * order and unmarshal reads them the same way, so uclient_sid is only reached after both vectors
 * have been read.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class GetMailAndFriend_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 434;
		public Int32 retcode;
		public Int64 roleid;
		public Int32 friend_ver;
		public Int32 unread_mail_count;
		public Int32 temp_friend_count;
		public Int32 black_count;
		public RpcDataVector<FriendInfo> friends;
		public RpcDataVector<Rpcdata.MessageInfo> messages;
		public UInt32 uclient_sid;

		public GetMailAndFriend_Re() : base(434)
		{
			this.retcode = 0;
			this.roleid = 0L;
			this.friend_ver = 0;
			this.unread_mail_count = 0;
			this.temp_friend_count = 0;
			this.black_count = 0;
			this.friends = new RpcDataVector<FriendInfo>();
			// Both vectors start empty because unmarshal fills these instances rather than
			// replacing them.
			this.messages = new RpcDataVector<Rpcdata.MessageInfo>();
			this.uclient_sid = 0u;
		}

		public override object Clone()
		{
			// friends and messages take their own Clone() results; the other seven fields are
			// copied directly.
			return new GetMailAndFriend_Re
			{
				retcode = this.retcode,
				roleid = this.roleid,
				friend_ver = this.friend_ver,
				unread_mail_count = this.unread_mail_count,
				temp_friend_count = this.temp_friend_count,
				black_count = this.black_count,
				friends = (RpcDataVector<FriendInfo>)this.friends.Clone(),
				messages = (RpcDataVector<Rpcdata.MessageInfo>)this.messages.Clone(),
				uclient_sid = this.uclient_sid
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.roleid);
			os.marshal(this.friend_ver);
			os.marshal(this.unread_mail_count);
			os.marshal(this.temp_friend_count);
			os.marshal(this.black_count);
			os.marshal(this.friends);
			os.marshal(this.messages);
			// uclient_sid is written last, after both vectors; moving it on one side only would
			// misalign every field after the move.
			os.marshal(this.uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.friend_ver);
			os.unmarshal(ref this.unread_mail_count);
			os.unmarshal(ref this.temp_friend_count);
			os.unmarshal(ref this.black_count);
			os.unmarshal(this.friends);
			os.unmarshal(this.messages);
			os.unmarshal(ref this.uclient_sid);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// The limit is 1048576; 1048577 is refused.
			return size <= 0 || size <= 1048576;
		}
	}
}
