/*
 * Message of protocol type 1039 holding only roleid and uclient_sid. marshal writes them and
 * unmarshal reads them in that order, and Clone copies both by value.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionNotify : Protocol
	{
		public const int PROTOCOL_TYPE = 1039;
		public long roleid;
		public uint uclient_sid;

		public AuctionNotify() : base(1039)
		{
			roleid = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new AuctionNotify() { roleid = roleid, uclient_sid = uclient_sid };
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
			// Negative sizes or sizes up to 128 pass, and 129 fails.
			return size < 0 || !(size > 128);
		}
	}
}
