/*
 * Asks to leave a matchmaking queue. Create clones the registered instance, and Decode fills it
 * through unmarshal, which reads roleid, tid and platform_type in the order marshal writes them.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Leaves a matchmaking queue.
	/// </summary>
	public class PlatformCancel : Protocol
	{
		public const int PROTOCOL_TYPE = 705;
		public long roleid;
		public int tid;
		public int platform_type;

		public PlatformCancel() : base(705)
		{
			roleid = 0L;
			tid = 0;
			platform_type = 0;
		}

		public override object Clone()
		{
			return new PlatformCancel()
			{
				roleid = roleid,
				tid = tid,
				platform_type = platform_type
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(tid);
			os.marshal(platform_type);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref tid);
			os.unmarshal(ref platform_type);
			return os;
		}

		/// <summary>
		/// Decode refuses negative sizes before it calls this, so a received body is limited to
		/// 1024 bytes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
