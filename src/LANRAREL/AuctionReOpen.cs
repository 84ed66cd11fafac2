/*
 * Request of protocol type 1031 with six scalar fields: roleid, uclient_sid, a ushort mail_id, and
 * uint item_id, item_count and price. Clone copies each one by value, and marshal and unmarshal
 * walk them in declaration order.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionReOpen : Protocol
	{
		public const int PROTOCOL_TYPE = 1031;
		public long roleid;
		public uint uclient_sid;
		/// <summary>
		/// As a ushort it cannot hold values above 65535, and AuctionReOpen_Re carries mail_id with
		/// the same type.
		/// </summary>
		public ushort mail_id;
		public uint item_id;
		public uint item_count;
		public uint price;
		
		public AuctionReOpen() : base(1031)
		{
			roleid = 0;
			uclient_sid = 0;
			mail_id = 0;
			item_id = 0;
			item_count = 0;
			price = 0;
		}

		public override object Clone()
		{
			return new AuctionReOpen() { roleid = roleid, uclient_sid = uclient_sid, mail_id = mail_id, item_id = item_id, item_count = item_count, price = price };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(mail_id);
			os.marshal(item_id);
			os.marshal(item_count);
			os.marshal(price);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref mail_id);
			os.unmarshal(ref item_id);
			os.unmarshal(ref item_count);
			os.unmarshal(ref price);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 256.
			return size < 0 || !(size > 256);
		}
	}
}
