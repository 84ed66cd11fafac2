/*
 * Message type 873 carries retcode, requestor, target and uclient_sid. marshal writes them in that
 * order and unmarshal reads them back in the same order. Clone copies all four scalars into a new
 * instance.
 */
using System;

namespace LANRAREL
{
    public class GetEngagedResponse : Protocol
	{
		public const int PROTOCOL_TYPE = 873;
		public int retcode;
		public long requestor;
		public long target;
		public uint uclient_sid;
		public GetEngagedResponse() : base(873)
		{
			retcode = 0;
			requestor = 0;
			target = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new GetEngagedResponse()
{
				retcode = retcode,
				requestor = requestor,
				target = target,
				uclient_sid = uclient_sid,
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(requestor);
			// requestor and target are both longs. Swapping their order in only one of marshal and
			// unmarshal would silently exchange the two values.
			os.marshal(target);
			os.marshal(uclient_sid);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref requestor);
			os.unmarshal(ref target);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		internal override bool SizePolicy(int size)
        {
			// True exactly when size is at most 512; 513 returns false.
			return size <= System.Int32.MaxValue && size > 512 ? false : true;
        }
	}
}
