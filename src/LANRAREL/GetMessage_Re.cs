/*
 * Defines reply type 436. It carries a retcode, the two role ids, a vector of MessageInfo entries
 * and uclient_sid. The vector sits between opposite_roleid and uclient_sid on the wire, so a
 * reader finds uclient_sid only after the vector's own encoding has been consumed. Bodies up to
 * 1048576 bytes are accepted.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetMessage_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 436;
		public int retcode;
		public long roleid;
		public long opposite_roleid;
		public RpcDataVector<MessageInfo> messages;
		public uint uclient_sid;
		public GetMessage_Re() : base(436)
		{
			retcode = 0;
			roleid = 0;
			opposite_roleid = 0;
			// messages starts as an empty vector, so a fresh instance can be marshalled without
			// first assigning it.
			messages = new RpcDataVector<MessageInfo>();
			uclient_sid = 0;
		}
		/// <summary>
		/// Scalars are copied directly, but messages is replaced by the vector's own Clone, so the
		/// copy holds a different vector instance from the source.
		/// </summary>
		public override object Clone()
		{
			return new GetMessage_Re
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
			// At 1048576 this limit sits far above the 128 bytes of the request, leaving room for
			// the message list.
			return size < 0 || size <= 1048576;
		}
	}
}
