/*
 * Request of protocol type 1002 carrying roleid, uclient_sid and a LongVector of ids. The vector
 * is written last and read back into the existing instance, and Clone gives the copy the vector
 * returned by LongVector.Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionGetItem : Protocol
	{
		public const int PROTOCOL_TYPE = 1002;
		public long roleid;
		public uint uclient_sid;
		public LongVector ids;
		
		public AuctionGetItem() : base(1002)
		{
			roleid = 0;
			uclient_sid = 0;
			// Starts empty, and unmarshal fills this instance rather than replacing it.
			ids = new LongVector();
		}

		public override object Clone()
		{
			return new AuctionGetItem() { roleid = roleid, uclient_sid = uclient_sid, ids = (LongVector)ids.Clone() };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(ids);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ids);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Negative sizes or sizes up to 1024 pass, which bounds how large the ids list can be
			// in one message.
			return size < 0 || !(size > 1024);
		}
	}
}
