using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	/// <summary>
	/// Defines reply type 438 with the same layout as reply type 436. It writes retcode, roleid,
	/// opposite_roleid, a MessageInfo vector and uclient_sid in order. Because the vector comes
	/// before uclient_sid, the reader must consume the whole vector before it can reach the last
	/// field. The size limit is 1048576 bytes.
	/// </summary>
	public class GetNewMessage_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 438;
		public int retcode;
		public long roleid;
		public long opposite_roleid;
		public RpcDataVector<MessageInfo> messages;
		public uint uclient_sid;
		public GetNewMessage_Re() : base(438)
		{
			retcode = 0;
			roleid = 0;
			opposite_roleid = 0;
			// The list starts empty rather than null, so marshal works on a new instance.
			messages = new RpcDataVector<MessageInfo>();
			uclient_sid = 0;
		}
		/// <summary>
		/// The copy receives the vector's own Clone instead of the same messages reference.
		/// </summary>
		public override object Clone()
		{
			return new GetNewMessage_Re
			{
				retcode = retcode,
				roleid = roleid,
				opposite_roleid = opposite_roleid,
				messages = (RpcDataVector<MessageInfo>)messages.Clone(),
				uclient_sid = uclient_sid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(opposite_roleid);
			os.marshal(messages);
			os.marshal(uclient_sid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref opposite_roleid);
			os.unmarshal(messages);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1048576;
		}
	}
}
