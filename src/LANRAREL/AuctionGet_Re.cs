/*
 * Reply of protocol type 1005 returning one AuctionDetail placed between retcode and roleid. The
 * other replies here put nested data last, so marshal and unmarshal keep retcode, auction_detail,
 * roleid, uclient_sid in exactly that sequence.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionGet_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1005;
		public uint retcode;
		public AuctionDetail auction_detail;
		public long roleid;
		public uint uclient_sid;
		
		public AuctionGet_Re() : base(1005)
		{
			retcode = 0;
			// Created here because unmarshal fills this existing object in place.
			auction_detail = new AuctionDetail();
			roleid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new AuctionGet_Re() { retcode = retcode, auction_detail = (AuctionDetail)auction_detail.Clone(), roleid = roleid, uclient_sid = uclient_sid };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(auction_detail);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(auction_detail);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 102400.
			return size < 0 || !(size > 102400);
		}
	}
}
