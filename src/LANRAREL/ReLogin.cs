/*
 * Carries a role id and a line id under type 31. marshal writes roleid before line_id and
 * unmarshal reads them in the same order, so both methods must keep that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Moves the selected role to another line (UEHostPlayer line change).
	/// </summary>
	public class ReLogin : Protocol
	{
		public const int PROTOCOL_TYPE = 31;
		public long roleid;
		public int line_id;

		public ReLogin() : base(31)
		{
			roleid = 0L;
			line_id = 0;
		}

		public override object Clone()
		{
			return new ReLogin()
			{
				roleid = roleid,
				line_id = line_id
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(line_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref line_id);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Admits sizes up to 1024, a looser bound than the 64 used by QueryNewNotify_Re and
			// RemoveEngagement.
			return size < 0 || size <= 1024;
		}
	}
}
