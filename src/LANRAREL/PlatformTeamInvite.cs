/*
 * Announces a found match: five fixed fields, then member_list, a vector of PlatformMemberInfo
 * that marshals itself. unmarshal fills the vector the constructor created and does not assign a
 * new one, so that allocation is required.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	/// <summary>
	/// A match was found: the members invited, the team they would form and the seconds left to
	/// accept.
	/// </summary>
	public class PlatformTeamInvite : Protocol
	{
		public const int PROTOCOL_TYPE = 709;
		public int tid;
		public int platform_type;
		public int pool_id;
		public long wait_team_id;
		public int timeout;
		public RpcDataVector<PlatformMemberInfo> member_list;

		public PlatformTeamInvite() : base(709)
		{
			tid = 0;
			platform_type = 0;
			pool_id = 0;
			wait_team_id = 0L;
			timeout = 0;
			member_list = new RpcDataVector<PlatformMemberInfo>();
		}

		/// <summary>
		/// member_list goes through its own Clone and is not assigned, because unmarshal fills the
		/// existing vector in place and the registered prototype's vector must stay untouched.
		/// </summary>
		public override object Clone()
		{
			return new PlatformTeamInvite()
			{
				tid = tid,
				platform_type = platform_type,
				pool_id = pool_id,
				wait_team_id = wait_team_id,
				timeout = timeout,
				member_list = (RpcDataVector<PlatformMemberInfo>)member_list.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(tid);
			os.marshal(platform_type);
			os.marshal(pool_id);
			os.marshal(wait_team_id);
			os.marshal(timeout);
			os.marshal(member_list);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref tid);
			os.unmarshal(ref platform_type);
			os.unmarshal(ref pool_id);
			os.unmarshal(ref wait_team_id);
			os.unmarshal(ref timeout);
			os.unmarshal(member_list);
			return os;
		}

		/// <summary>
		/// The 65536-byte limit leaves room for member_list, whose length varies; Decode has
		/// already refused negative sizes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 65536;
		}
	}
}
