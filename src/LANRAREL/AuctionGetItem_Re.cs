/*
 * Reply of protocol type 1003 returning a uint retcode, roleid, uclient_sid and a vector of
 * AuctionDetail records, serialized in that order with the vector last.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionGetItem_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1003;
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public RpcDataVector<AuctionDetail> auction_details;
		
		public AuctionGetItem_Re() : base(1003)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			// Created empty here and filled in place by unmarshal. Clone stores the object
			// returned by the vector's own Clone rather than this one.
			auction_details = new RpcDataVector<AuctionDetail>();
		}

		public override object Clone()
		{
			return new AuctionGetItem_Re() { retcode = retcode, roleid = roleid, uclient_sid = uclient_sid, auction_details = (RpcDataVector<AuctionDetail>)auction_details.Clone() };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(auction_details);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(auction_details);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 102400, a hundred times the 1024 of
			// AuctionGetItem.
			return size < 0 || !(size > 102400);
		}
	}
}
