/*
 * Message type 826 returns retcode and uclient_sid followed by a single ExtraInfo object. They are
 * written and read in that order. Clone copies the scalars and takes extrainfo from the object's
 * own Clone.
 */
using System;

namespace LANRAREL
{
    public class GetExtraInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 826;

		public int retcode;
		public uint uclient_sid;
		public LANRAREL.Rpcdata.ExtraInfo extrainfo;


		public GetExtraInfo_Re() : base(826)
		{
			retcode = 0;
			uclient_sid = 0;
			extrainfo = new LANRAREL.Rpcdata.ExtraInfo();

		}

		public override object Clone()
		{
			return new GetExtraInfo_Re()
{
				retcode = retcode,
				uclient_sid = uclient_sid,
				extrainfo = (LANRAREL.Rpcdata.ExtraInfo)extrainfo.Clone(),
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(uclient_sid);
			os.marshal(extrainfo);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref uclient_sid);
			// extrainfo is decoded into the object the constructor created, so it must not be null
			// before this call.
			os.unmarshal(extrainfo);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Accepts sizes up to 256; 257 gives false.
			return size <= System.Int32.MaxValue && size > 256 ? false : true;
        }

	}

}
