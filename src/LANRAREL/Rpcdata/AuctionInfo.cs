/*
 * Describes one auction listing: ids, item location and position, end time, price, count, cost,
 * role_name bytes, buyer and a float auction_tax. Every field except role_name is a value that
 * Clone copies directly, while role_name goes through Octets.Clone.
 */
using System.Security.Cryptography;
using LANRAREL.Common;
namespace LANRAREL.Rpcdata
{
	public class AuctionInfo : LANRAREL.Common.MarshalData
	{
		public uint auction_id;
		public long roleid;
		public uint item_id;
		public int item_location;
		public uint item_pos;
		public long end_time;
		public uint price;
		public uint count;
		public uint cost;
		public Octets role_name;
		public long buyer;
		public float auction_tax;
		public AuctionInfo()
		{
			auction_id = 0;
			roleid = 0;
			item_id = 0;
			item_location = 0;
			item_pos = 0;
			end_time = 0;
			price = 0;
			count = 0;
			cost = 0;
			role_name = new LANRAREL.Common.Octets();
			buyer = 0;
			auction_tax = 0;
		}
		public override object Clone()
		{
			return new AuctionInfo()
			{
				auction_id = auction_id,
				roleid = roleid,
				item_id = item_id,
				item_location = item_location,
				item_pos = item_pos,
				end_time = end_time,
				price = price,
				count = count,
				cost = cost,
				role_name = (LANRAREL.Common.Octets)role_name.Clone(),
				buyer = buyer,
				auction_tax = auction_tax
			};
		}
		/// <summary>
		/// Writes twelve fields in declaration order, with role_name between cost and buyer.
		/// unmarshal must read them in the same sequence, or every field after a mismatch comes
		/// from the wrong bytes.
		/// </summary>
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(auction_id);
			os.marshal(roleid);
			os.marshal(item_id);
			os.marshal(item_location);
			os.marshal(item_pos);
			os.marshal(end_time);
			os.marshal(price);
			os.marshal(count);
			os.marshal(cost);
			os.marshal(role_name);
			os.marshal(buyer);
			os.marshal(auction_tax);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref auction_id);
			os.unmarshal(ref roleid);
			os.unmarshal(ref item_id);
			os.unmarshal(ref item_location);
			os.unmarshal(ref item_pos);
			os.unmarshal(ref end_time);
			os.unmarshal(ref price);
			os.unmarshal(ref count);
			os.unmarshal(ref cost);
			// role_name is passed without ref, so unmarshal fills the Octets created by the
			// constructor rather than replacing it.
			os.unmarshal(role_name);
			os.unmarshal(ref buyer);
			os.unmarshal(ref auction_tax);
			return os;
		}
	}
}
