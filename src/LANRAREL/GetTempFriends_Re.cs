/*
 * Defines reply type 809. It carries a retcode, a vector of TempFriendInfo named value and
 * uclient_sid. The vector is written between the two scalars, so uclient_sid is read only after
 * the full list. Bodies up to 16384 bytes are accepted.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetTempFriends_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 809;
		public int retcode;
		public RpcDataVector<TempFriendInfo> value;
		public uint uclient_sid;
		public GetTempFriends_Re() : base(809)
		{
			retcode = 0;
			// value starts as an empty vector, so marshal works on a fresh reply.
			value = new RpcDataVector<TempFriendInfo>();
			uclient_sid = 0;
		}
		/// <summary>
		/// value is copied through its own Clone instead of keeping the same reference.
		/// </summary>
		public override object Clone()
		{
			return new GetTempFriends_Re
			{
				retcode = retcode,
				value = (RpcDataVector<TempFriendInfo>)value.Clone(),
				uclient_sid = uclient_sid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(value);
			os.marshal(uclient_sid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(value);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 16384;
		}
	}
}
