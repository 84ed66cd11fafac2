/*
 * Tells the player that a member declined the match, naming the queue by tid, platform_type and
 * pool_id. The three ints are written and read in the same order, and Decode limits the body to
 * 1024 bytes.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// A member declined the match, so it is dropped.
	/// </summary>
	public class PlatformTeamInviteRejectNotify : Protocol
	{
		public const int PROTOCOL_TYPE = 712;
		public int tid;
		public int platform_type;
		public int pool_id;

		public PlatformTeamInviteRejectNotify() : base(712)
		{
			tid = 0;
			platform_type = 0;
			pool_id = 0;
		}

		/// <summary>
		/// Create uses this copy of the registered prototype for each incoming 712.
		/// </summary>
		public override object Clone()
		{
			return new PlatformTeamInviteRejectNotify()
			{
				tid = tid,
				platform_type = platform_type,
				pool_id = pool_id
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(tid);
			os.marshal(platform_type);
			os.marshal(pool_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref tid);
			os.unmarshal(ref platform_type);
			os.unmarshal(ref pool_id);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
