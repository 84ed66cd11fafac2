/*
 * Request of protocol type 1021 carrying roleid, uclient_sid and a uint begin, written and read in
 * that order.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionList : Protocol
	{
		public const int PROTOCOL_TYPE = 1021;
		public long roleid;
		public uint uclient_sid;
		/// <summary>
		/// begin is unsigned here, while AuctionList_Re sends begin as a signed int.
		/// </summary>
		public uint begin;
		
		public AuctionList() : base(1021)
		{
			roleid = 0;
			uclient_sid = 0;
			begin = 0;
		}

		public override object Clone()
		{
			return new AuctionList() { roleid = roleid, uclient_sid = uclient_sid, begin = begin };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(begin);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref begin);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Negative sizes or sizes up to 128 pass.
			return size < 0 || !(size > 128);
		}
	}
}
