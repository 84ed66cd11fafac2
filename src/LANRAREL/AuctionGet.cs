/*
 * Request of protocol type 1004 with roleid, uclient_sid and a long auctionid, and both stream
 * methods walk the fields in that order.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionGet : Protocol
	{
		public const int PROTOCOL_TYPE = 1004;
		public long roleid;
		public uint uclient_sid;
		/// <summary>
		/// auctionid is a long here, while AuctionBid and AuctionClose carry auction_id as a uint,
		/// so a value copied between them needs a conversion.
		/// </summary>
		public long auctionid;
		
		public AuctionGet() : base(1004)
		{
			roleid = 0;
			uclient_sid = 0;
			auctionid = 0;
		}

		public override object Clone()
		{
			return new AuctionGet() { roleid = roleid, uclient_sid = uclient_sid, auctionid = auctionid };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(auctionid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref auctionid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Allows up to 1024, above the 128 used by AuctionBid and AuctionClose.
			return size < 0 || !(size > 1024);
		}
	}
}
