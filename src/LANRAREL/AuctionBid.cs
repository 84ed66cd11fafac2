/*
 * Holds a three-field request of protocol type 1006 and moves it to and from an OctetsStream.
 * unmarshal reads roleid, uclient_sid and auction_id in the same order marshal writes them, so
 * reordering one side alone misreads every later field.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionBid : Protocol
	{
		public const int PROTOCOL_TYPE = 1006;
		public long roleid;
		public uint uclient_sid;
		public uint auction_id;
		
		public AuctionBid() : base(1006)
		{
			roleid = 0;
			uclient_sid = 0;
			auction_id = 0;
		}

		public override object Clone()
		{
			return new AuctionBid() { roleid = roleid, uclient_sid = uclient_sid, auction_id = auction_id };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(auction_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref auction_id);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// True for negative sizes or sizes of at most 128.
			return size < 0 || !(size > 128);
		}
	}
}
