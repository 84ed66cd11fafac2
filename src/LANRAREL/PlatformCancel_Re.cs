/*
 * Reply to a queue cancel, carrying retcode, tid and platform_type. marshal and unmarshal walk the
 * three ints in one shared order, so reordering either side alone misreads every field.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// The player left a matchmaking queue; retcode gives the reason.
	/// </summary>
	public class PlatformCancel_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 706;
		public int retcode;
		public int tid;
		public int platform_type;

		public PlatformCancel_Re() : base(706)
		{
			retcode = 0;
			tid = 0;
			platform_type = 0;
		}

		/// <summary>
		/// Create calls this on the registered instance for every incoming 706, so each message
		/// gets its own fresh copy.
		/// </summary>
		public override object Clone()
		{
			return new PlatformCancel_Re()
			{
				retcode = retcode,
				tid = tid,
				platform_type = platform_type
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(tid);
			os.marshal(platform_type);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref tid);
			os.unmarshal(ref platform_type);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
