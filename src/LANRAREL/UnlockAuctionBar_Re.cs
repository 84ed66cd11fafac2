/*
 * Message of protocol type 1046 carrying a uint retcode, roleid, uclient_sid and a byte
 * auction_bar_unlocked. The first three follow the same order as the other retcode messages here,
 * and the trailing byte comes last on both write and read.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class UnlockAuctionBar_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1046;
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public byte auction_bar_unlocked;
		public UnlockAuctionBar_Re() : base(1046)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			auction_bar_unlocked = 0;
		}
		public override object Clone()
		{
			return new UnlockAuctionBar_Re()
			{
				retcode = retcode,
				roleid = roleid,
				uclient_sid = uclient_sid,
				auction_bar_unlocked = auction_bar_unlocked
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(auction_bar_unlocked);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref auction_bar_unlocked);
			return os;
		}
		/// <summary>
		/// Uses the same 64 limit as UnlockAuctionBar: 64 passes, 65 fails, and a negative size
		/// passes.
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
