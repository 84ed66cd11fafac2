/*
 * Reply of protocol type 1001 returning a uint retcode, roleid, uclient_sid and one AuctionDetail,
 * which goes last on the wire and is copied through its own Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionOpen_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1001;
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		/// <summary>
		/// This is the same AuctionDetail type that AuctionGet_Re returns, but it sits after
		/// uclient_sid rather than right after retcode.
		/// </summary>
		public AuctionDetail auction_detail;
		
		public AuctionOpen_Re() : base(1001)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			auction_detail = new AuctionDetail();
		}

		public override object Clone()
		{
			return new AuctionOpen_Re() { retcode = retcode, roleid = roleid, uclient_sid = uclient_sid, auction_detail = (AuctionDetail)auction_detail.Clone() };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(auction_detail);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(auction_detail);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Negative sizes or sizes up to 1024 pass, far below the 102400 of AuctionGet_Re even
			// though both carry one AuctionDetail.
			return size < 0 || !(size > 1024);
		}
	}
}
