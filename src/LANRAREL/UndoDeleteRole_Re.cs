/*
 * Message of protocol type 30 with an int result followed by roleid and uclient_sid, written and
 * read in that order. This field is a signed int named result, unlike the uint retcode in
 * UndoDismissLeague_Re, WithdrawLeague_Re and UnlockAuctionBar_Re.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class UndoDeleteRole_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 30;
		public int result;
		public long roleid;
		public uint uclient_sid;
		public UndoDeleteRole_Re() : base(30)
		{
			result = 0;
			roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new UndoDeleteRole_Re()
			{
				result = result,
				roleid = roleid,
				uclient_sid = uclient_sid
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(result);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref result);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		/// <summary>
		/// Uses the same 128 limit as UndoDeleteRole, and a negative size passes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			if (size < 0)
				return true;
			if (size > 128)
				return false;
			return true;
		}
	}
}
