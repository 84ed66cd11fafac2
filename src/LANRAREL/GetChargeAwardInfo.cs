/*
 * Message type 226 carries an Octets accountid, roleid and uclient_sid, in that order on the
 * stream. Clone takes accountid from the Octets object's own Clone and copies the two scalars.
 */
using System;

namespace LANRAREL
{
    public class GetChargeAwardInfo : Protocol
	{
		public const int PROTOCOL_TYPE = 226;

		public LANRAREL.Common.Octets accountid;
		public long roleid;
		public uint uclient_sid;


		public GetChargeAwardInfo() : base(226)
		{
			accountid = new LANRAREL.Common.Octets();
			roleid = 0;
			uclient_sid = 0;

		}

		public override object Clone()
		{
			return new GetChargeAwardInfo()
{
				accountid = (LANRAREL.Common.Octets)accountid.Clone(),
				roleid = roleid,
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(accountid);
			os.marshal(roleid);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			// accountid is filled in place rather than by ref, so it must be the non-null Octets
			// the constructor created.
			os.unmarshal(accountid);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// True exactly when size is at most 256; for example, 257 gives false.
			return size <= System.Int32.MaxValue && size > 256 ? false : true;
        }

	}

}
