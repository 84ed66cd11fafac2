/*
 * Reply of protocol type 1014 returning retcode, roleid, uclient_sid, begin, total and a vector of
 * AuctionDetail. In both marshal and unmarshal the scalars go first and the vector last.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionListWithFilters_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1014;
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		/// <summary>
		/// begin and total are uint here, while AuctionList_Re sends the same-named fields as int,
		/// so the two replies do not share one layout.
		/// </summary>
		public uint begin;
		public uint total;
		public RpcDataVector<AuctionDetail> auction_details;

		public AuctionListWithFilters_Re() : base(1014)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			begin = 0;
			total = 0;
			// Empty until unmarshal fills this instance in place.
			auction_details = new RpcDataVector<AuctionDetail>();
		}

		public override object Clone()
		{
			return new AuctionListWithFilters_Re() { retcode = retcode, roleid = roleid, uclient_sid = uclient_sid, begin = begin, total = total, auction_details = (RpcDataVector<AuctionDetail>)auction_details.Clone() };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(begin);
			os.marshal(total);
			os.marshal(auction_details);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref begin);
			os.unmarshal(ref total);
			os.unmarshal(auction_details);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 102400, the same ceiling as AuctionGetItem_Re.
			return size < 0 || !(size > 102400);
		}
	}
}
