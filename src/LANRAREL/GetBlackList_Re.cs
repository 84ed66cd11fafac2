/*
 * Message type 829 returns retcode, a vector of BlackInfo records named value, and uclient_sid.
 * They are marshalled and unmarshalled in that order. Clone copies the scalars and gives the copy
 * the vector's own Clone result.
 */
using System;

namespace LANRAREL
{
    public class GetBlackList_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 829;


		public int retcode;

		public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.BlackInfo> value;
		public uint uclient_sid;

		public GetBlackList_Re() : base(829)
		{
			retcode = 0;
			value = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.BlackInfo>();
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetBlackList_Re()
{
				retcode = retcode,
				value = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.BlackInfo>)value.Clone(),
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
			// The stream fills the vector created by the constructor, so value must not be null
			// before decoding.
			os.unmarshal(value);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Accepts up to 16384, since the MaxValue test holds for any int.
			return size <= System.Int32.MaxValue && size > 16384 ? false : true;
        }

	}

}
