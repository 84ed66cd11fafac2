/*
 * Reply of protocol type 1038 returning retcode, roleid, uclient_sid, the ushort mail_id and an
 * AuctionDetail. The detail is last on the wire; it is created empty, filled in place by unmarshal
 * and copied through its own Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionReOpen_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1038;
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public ushort mail_id;
		public AuctionDetail auction_detail;
		
		/// <summary>
		/// Passes the same 1038 as PROTOCOL_TYPE to the base constructor.
		/// </summary>
		public AuctionReOpen_Re() : base(1038)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			mail_id = 0;
			auction_detail = new AuctionDetail();
		}

		public override object Clone()
		{
			return new AuctionReOpen_Re() { retcode = retcode, roleid = roleid, uclient_sid = uclient_sid, mail_id = mail_id, auction_detail = (AuctionDetail)auction_detail.Clone() };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(mail_id);
			os.marshal(auction_detail);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref mail_id);
			os.unmarshal(auction_detail);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Negative sizes or sizes up to 1024 pass.
			return size < 0 || !(size > 1024);
		}
	}
}
