/*
 * Request of protocol type 1013. The scalars roleid, uclient_sid, begin and filter_mask come
 * first, then the Octets filter_namesubstr, the AuctionFilterInfo and AuctionSortType records, and
 * a final sort_priority byte. The nested objects are created in the constructor, filled in place
 * by unmarshal and copied through their own Clone, and marshal and unmarshal list all eight fields
 * in the same order.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionListWithFilters : Protocol
	{
		public const int PROTOCOL_TYPE = 1013;
		public long roleid;
		public uint uclient_sid;
		public uint begin;
		public uint filter_mask;
		public Octets filter_namesubstr;
		public AuctionFilterInfo filter_info;
		public AuctionSortType sort_type;
		public byte sort_priority;
		
		public AuctionListWithFilters() : base(1013)
		{
			roleid = 0;
			uclient_sid = 0;
			begin = 0;
			filter_mask = 0;
			filter_namesubstr = new Octets();
			filter_info = new AuctionFilterInfo();
			sort_type = new AuctionSortType();
			sort_priority = 0;
		}

		public override object Clone()
		{
			return new AuctionListWithFilters() { roleid = roleid, uclient_sid = uclient_sid, begin = begin, filter_mask = filter_mask, filter_namesubstr = (Octets)filter_namesubstr.Clone(), filter_info = (AuctionFilterInfo)filter_info.Clone(), sort_type = (AuctionSortType)sort_type.Clone(), sort_priority = sort_priority };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(begin);
			os.marshal(filter_mask);
			os.marshal(filter_namesubstr);
			os.marshal(filter_info);
			os.marshal(sort_type);
			os.marshal(sort_priority);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref begin);
			os.unmarshal(ref filter_mask);
			os.unmarshal(filter_namesubstr);
			os.unmarshal(filter_info);
			os.unmarshal(sort_type);
			// sort_priority is read last, after three variable nested records, so any change to
			// their encoding shifts where this byte is found.
			os.unmarshal(ref sort_priority);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 2048, twice the 1024 allowed for AuctionGet.
			return size < 0 || !(size > 2048);
		}
	}
}
