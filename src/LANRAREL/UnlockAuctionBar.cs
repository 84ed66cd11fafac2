/*
 * Message of protocol type 1044 carrying roleid, uclient_sid and a byte named bars. marshal and
 * unmarshal use that order, and Clone copies all three directly.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class UnlockAuctionBar : Protocol
	{
		public const int PROTOCOL_TYPE = 1044;
		public long roleid;
		public uint uclient_sid;
		public byte bars;
		public UnlockAuctionBar() : base(1044)
		{
			roleid = 0;
			uclient_sid = 0;
			bars = 0;
		}
		public override object Clone()
		{
			return new UnlockAuctionBar()
			{
				roleid = roleid,
				uclient_sid = uclient_sid,
				bars = bars
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(bars);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref bars);
			return os;
		}
		/// <summary>
		/// The limit is 64, the smallest in these messages (tied with UnlockAuctionBar_Re): 65
		/// returns false and a negative size returns true.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			if (size < 0)
				return true;
			if (size > 64)
				return false;
			return true;
		}
	}
}
