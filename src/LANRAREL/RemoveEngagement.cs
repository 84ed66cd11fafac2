/*
 * Sends a role id and an int flag under type 877. Both are written and read in the order roleid
 * then flag, and Clone copies both values into a fresh instance.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Breaks off the host's engagement; flag is the operation chosen.
	/// </summary>
	public class RemoveEngagement : Protocol
	{
		public const int PROTOCOL_TYPE = 877;
		public long roleid;
		public int flag;

		public RemoveEngagement() : base(877)
		{
			roleid = 0L;
			flag = 0;
		}

		public override object Clone()
		{
			return new RemoveEngagement()
			{
				roleid = roleid,
				flag = flag
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(flag);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref flag);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts sizes up to 64. A negative size also passes, because it already meets the
			// upper bound.
			return size < 0 || size <= 64;
		}
	}
}
