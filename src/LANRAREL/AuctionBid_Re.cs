/*
 * Reply of protocol type 1007 pairing a ushort retcode with roleid, uclient_sid and an
 * AuctionInfo. The nested info is written and read last in the stream and is copied through its
 * own Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionBid_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1007;
		public ushort retcode;
		public long roleid;
		public uint uclient_sid;
		public AuctionInfo info;
		
		public AuctionBid_Re() : base(1007)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			// unmarshal hands this existing object to the stream rather than assigning a new one,
			// so it is created here.
			info = new AuctionInfo();
		}

		public override object Clone()
		{
			return new AuctionBid_Re() { retcode = retcode, roleid = roleid, uclient_sid = uclient_sid, info = (AuctionInfo)info.Clone() };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(info);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(info);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 1024.
			return size < 0 || !(size > 1024);
		}
	}
}
