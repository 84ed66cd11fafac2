/*
 * Request of protocol type 1025 with only roleid and uclient_sid, and marshal writes them in the
 * same order unmarshal reads them.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionOpenSelfShop : Protocol
	{
		public const int PROTOCOL_TYPE = 1025;
		public long roleid;
		public uint uclient_sid;
		
		public AuctionOpenSelfShop() : base(1025)
		{
			roleid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new AuctionOpenSelfShop() { roleid = roleid, uclient_sid = uclient_sid };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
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
