/*
 * Message of protocol type 29 carrying a roleid and uclient_sid, written and read in that order.
 * UndoDeleteRole_Re uses type 30 and puts a result field in front of the same two fields.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class UndoDeleteRole : Protocol
	{
		public const int PROTOCOL_TYPE = 29;
		public long roleid;
		public uint uclient_sid;
		public UndoDeleteRole() : base(29)
		{
			roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new UndoDeleteRole()
			{
				roleid = roleid,
				uclient_sid = uclient_sid
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		/// <summary>
		/// Sizes up to 128 pass and 129 or more fail, while a negative size is accepted.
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
