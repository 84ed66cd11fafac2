/*
 * Reply of protocol type 1026 bundling retcode, roleid and uclient_sid with two vectors, one of
 * AuctionDetail and one of Mail, plus a trailing auction_bar_unlocked byte. Both vectors are
 * created empty, filled in place by unmarshal and cloned through their own Clone. The byte is read
 * only after both vectors, so its position depends on their encoded lengths.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionOpenSelfShop_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1026;
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public RpcDataVector<AuctionDetail> auction_details;
		public RpcDataVector<Mail> auction_mails;
		public byte auction_bar_unlocked;
		
		public AuctionOpenSelfShop_Re() : base(1026)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			auction_details = new RpcDataVector<AuctionDetail>();
			auction_mails = new RpcDataVector<Mail>();
			auction_bar_unlocked = 0;
		}

		public override object Clone()
		{
			return new AuctionOpenSelfShop_Re() { retcode = retcode, roleid = roleid, uclient_sid = uclient_sid, auction_details = (RpcDataVector<AuctionDetail>)auction_details.Clone(), auction_mails = (RpcDataVector<Mail>)auction_mails.Clone(), auction_bar_unlocked = auction_bar_unlocked };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(auction_details);
			os.marshal(auction_mails);
			os.marshal(auction_bar_unlocked);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(auction_details);
			os.unmarshal(auction_mails);
			os.unmarshal(ref auction_bar_unlocked);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 102400, a limit shared by both vectors and the
			// scalars together.
			return size < 0 || !(size > 102400);
		}
	}
}
