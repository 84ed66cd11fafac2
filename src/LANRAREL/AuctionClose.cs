/*
 * Request of protocol type 1018 with roleid, auction_id, a one-byte reason and uclient_sid.
 * marshal and unmarshal visit them in that exact order, which puts auction_id before uclient_sid,
 * unlike AuctionBid.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionClose : Protocol
	{
		public const int PROTOCOL_TYPE = 1018;
		public long roleid;
		public uint auction_id;
		public byte reason;
		public uint uclient_sid;
		
		public AuctionClose() : base(1018)
		{
			roleid = 0;
			auction_id = 0;
			reason = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new AuctionClose() { roleid = roleid, auction_id = auction_id, reason = reason, uclient_sid = uclient_sid };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(auction_id);
			os.marshal(reason);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref auction_id);
			os.unmarshal(ref reason);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Negative sizes or sizes up to 128 pass.
			return size < 0 || !(size > 128);
		}
	}
}
