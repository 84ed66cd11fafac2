/*
 * Pairs an AuctionInfo with a RoleItem as one marshalable record. Clone copies each part through
 * its own Clone, and marshal and unmarshal delegate to each part in the order info then item,
 * which both directions must keep.
 */
using System.Security.Cryptography;
using LANRAREL.Common;
namespace LANRAREL.Rpcdata
{
	public class AuctionDetail : LANRAREL.Common.MarshalData
	{
		public AuctionInfo info;
		public RoleItem item;
		public AuctionDetail()
		{
			info = new LANRAREL.Rpcdata.AuctionInfo();
			item = new LANRAREL.Rpcdata.RoleItem();
		}
		public override object Clone()
		{
			return new AuctionDetail()
			{
				info = (LANRAREL.Rpcdata.AuctionInfo)info.Clone(),
				item = (LANRAREL.Rpcdata.RoleItem)item.Clone()
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(info);
			os.marshal(item);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(info);
			os.unmarshal(item);
			return os;
		}
	}
}
