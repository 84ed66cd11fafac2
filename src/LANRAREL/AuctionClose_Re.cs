/*
 * Reply of protocol type 1019 carrying a ushort retcode, roleid, uclient_sid, auction_id and a
 * ushort mail_id. All five are scalars, so Clone copies them by value and both stream methods
 * handle them in declaration order.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionClose_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1019;
		public ushort retcode;
		public long roleid;
		public uint uclient_sid;
		public uint auction_id;
		/// <summary>
		/// mail_id is a ushort here, the same type as the mail_id that AuctionReOpen sends.
		/// </summary>
		public ushort mail_id;
		
		public AuctionClose_Re() : base(1019)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			auction_id = 0;
			mail_id = 0;
		}

		public override object Clone()
		{
			return new AuctionClose_Re() { retcode = retcode, roleid = roleid, uclient_sid = uclient_sid, auction_id = auction_id, mail_id = mail_id };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(auction_id);
			os.marshal(mail_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref auction_id);
			os.unmarshal(ref mail_id);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Negative sizes or sizes up to 128 pass, and 129 fails.
			return size < 0 || !(size > 128);
		}
	}
}
