/*
 * Message type 982 carries only roleid and uclient_sid. marshal and unmarshal handle them in the
 * same order, and Clone copies both into a new instance.
 */
using System;

namespace LANRAREL
{
    public class GetAllMapOwnerLeague : Protocol
	{
		public const int PROTOCOL_TYPE = 982;


		public long roleid;
		public uint uclient_sid;

		public GetAllMapOwnerLeague() : base(982)
		{
			roleid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetAllMapOwnerLeague()
{
				roleid = roleid,
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// The Int32.MaxValue test is true for every int, so any size above 64 yields false and
			// 64 or below yields true.
			return size <= System.Int32.MaxValue && size > 64 ? false : true;
        }

	}

}
