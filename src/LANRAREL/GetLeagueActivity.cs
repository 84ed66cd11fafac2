/*
 * Message type 980 carries roleid, uclient_sid and a single-byte activity_type. It writes and
 * reads them in that order, and Clone copies all three values.
 */
using System;

namespace LANRAREL
{
    public class GetLeagueActivity : Protocol
	{
		public const int PROTOCOL_TYPE = 980;

		public long roleid;
		public uint uclient_sid;
		public byte activity_type;


		public GetLeagueActivity() : base(980)
		{
			roleid = 0;
			uclient_sid = 0;
			activity_type = 0;

		}

		public override object Clone()
		{
			return new GetLeagueActivity()
{
				roleid = roleid,
				uclient_sid = uclient_sid,
				activity_type = activity_type,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			// activity_type is a byte written last, and unmarshal reads it last into the same byte
			// field.
			os.marshal(activity_type);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref activity_type);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// True exactly when size is at most 64; for example, 65 gives false.
			return size <= System.Int32.MaxValue && size > 64 ? false : true;
        }

	}

}
