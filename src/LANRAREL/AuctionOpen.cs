/*
 * Request of protocol type 1000 carrying roleid, uclient_sid and an AuctionInfo. The AuctionInfo
 * is created empty, filled in place by unmarshal, and copied for Clone through its own Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionOpen : Protocol
	{
		public const int PROTOCOL_TYPE = 1000;
		public long roleid;
		public uint uclient_sid;
		public AuctionInfo info;
		
		public AuctionOpen() : base(1000)
		{
			roleid = 0;
			uclient_sid = 0;
			info = new AuctionInfo();
		}

		public override object Clone()
		{
			return new AuctionOpen() { roleid = roleid, uclient_sid = uclient_sid, info = (AuctionInfo)info.Clone() };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(info);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(info);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 512, half the 1024 of AuctionOpen_Re.
			return size < 0 || !(size > 512);
		}
	}
}
