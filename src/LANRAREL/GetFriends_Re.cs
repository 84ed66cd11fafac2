/*
 * Message type 808 returns retcode, a vector of FriendInfo records named value, and uclient_sid.
 * They are marshalled and unmarshalled in that order. Clone copies the scalars and gives the copy
 * the vector's own Clone result.
 */
using System;

namespace LANRAREL
{
    public class GetFriends_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 808;


		public int retcode;

		public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.FriendInfo> value;
		public uint uclient_sid;

		public GetFriends_Re() : base(808)
		{
			retcode = 0;
			value = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.FriendInfo>();
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetFriends_Re()
{
				retcode = retcode,
				value = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.FriendInfo>)value.Clone(),
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(value);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			// The stream fills the vector the constructor allocated, so value must be non-null
			// here.
			os.unmarshal(value);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Accepts up to 16384, and anything larger returns false.
			return size <= System.Int32.MaxValue && size > 16384 ? false : true;
        }

	}

}
