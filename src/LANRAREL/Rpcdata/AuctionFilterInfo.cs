/*
 * Carries seven byte-sized filter fields in a fixed order: a lower and an upper bound for item
 * level, the same pair for quality, then three item_class values. All seven are values, so Clone
 * copies them one by one and unmarshal reads each through ref.
 */
using System.Security.Cryptography;
using LANRAREL.Common;
namespace LANRAREL.Rpcdata
{
	public class AuctionFilterInfo : LANRAREL.Common.MarshalData
	{
		public byte item_level_l;
		public byte item_level_u;
		public byte item_quality_l;
		public byte item_quality_u;
		public byte item_class0;
		public byte item_class1;
		public byte item_class2;
		public AuctionFilterInfo()
		{
			item_level_l = 0;
			item_level_u = 0;
			item_quality_l = 0;
			item_quality_u = 0;
			item_class0 = 0;
			item_class1 = 0;
			item_class2 = 0;
		}
		public override object Clone()
		{
			return new AuctionFilterInfo()
			{
				item_level_l = item_level_l,
				item_level_u = item_level_u,
				item_quality_l = item_quality_l,
				item_quality_u = item_quality_u,
				item_class0 = item_class0,
				item_class1 = item_class1,
				item_class2 = item_class2
			};
		}
		/// <summary>
		/// The order here defines the layout, and unmarshal below reads the same seven fields in
		/// the same order. A field that is inserted or moved must change in both methods, or every
		/// byte after it is read into the wrong field.
		/// </summary>
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(item_level_l);
			os.marshal(item_level_u);
			os.marshal(item_quality_l);
			os.marshal(item_quality_u);
			os.marshal(item_class0);
			os.marshal(item_class1);
			os.marshal(item_class2);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref item_level_l);
			os.unmarshal(ref item_level_u);
			os.unmarshal(ref item_quality_l);
			os.unmarshal(ref item_quality_u);
			os.unmarshal(ref item_class0);
			os.unmarshal(ref item_class1);
			os.unmarshal(ref item_class2);
			return os;
		}
	}
}
