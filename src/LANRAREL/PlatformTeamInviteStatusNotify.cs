/*
 * Reports how far a pending match has been accepted: three fixed ints, then accept_list and
 * wait_list, each a PlatformMemberInfo vector that marshals itself. unmarshal fills both lists in
 * place, so the constructor must allocate them and Clone must give each copy its own.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	/// <summary>
	/// Which invited members have accepted and which are still deciding.
	/// </summary>
	public class PlatformTeamInviteStatusNotify : Protocol
	{
		public const int PROTOCOL_TYPE = 711;
		public int tid;
		public int platform_type;
		public int pool_id;
		public RpcDataVector<PlatformMemberInfo> accept_list;
		public RpcDataVector<PlatformMemberInfo> wait_list;

		public PlatformTeamInviteStatusNotify() : base(711)
		{
			tid = 0;
			platform_type = 0;
			pool_id = 0;
			accept_list = new RpcDataVector<PlatformMemberInfo>();
			wait_list = new RpcDataVector<PlatformMemberInfo>();
		}

		public override object Clone()
		{
			return new PlatformTeamInviteStatusNotify()
			{
				tid = tid,
				platform_type = platform_type,
				pool_id = pool_id,
				accept_list = (RpcDataVector<PlatformMemberInfo>)accept_list.Clone(),
				wait_list = (RpcDataVector<PlatformMemberInfo>)wait_list.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(tid);
			os.marshal(platform_type);
			os.marshal(pool_id);
			// accept_list is written before wait_list; swapping these calls without the matching
			// unmarshal lines would put the accepted members into the waiting list.
			os.marshal(accept_list);
			os.marshal(wait_list);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref tid);
			os.unmarshal(ref platform_type);
			os.unmarshal(ref pool_id);
			os.unmarshal(accept_list);
			os.unmarshal(wait_list);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 65536;
		}
	}
}
