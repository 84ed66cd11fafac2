/*
 * Holds three byte-valued sort selectors for price, quality and level. marshal and unmarshal
 * handle them in that order, and Clone copies the three bytes directly. All three start at 0 in
 * the constructor.
 */
using System.Security.Cryptography;
using LANRAREL.Common;
namespace LANRAREL.Rpcdata
{
	public class AuctionSortType : LANRAREL.Common.MarshalData
	{
		public byte price_sort;
		public byte quality_sort;
		public byte level_sort;
		public AuctionSortType()
		{
			price_sort = 0;
			quality_sort = 0;
			level_sort = 0;
		}
		public override object Clone()
		{
			return new AuctionSortType()
			{
				price_sort = price_sort,
				quality_sort = quality_sort,
				level_sort = level_sort
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(price_sort);
			os.marshal(quality_sort);
			os.marshal(level_sort);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref price_sort);
			os.unmarshal(ref quality_sort);
			os.unmarshal(ref level_sort);
			return os;
		}
	}
}
