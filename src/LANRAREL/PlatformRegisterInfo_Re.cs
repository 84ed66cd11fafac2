using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Reply to PlatformRegisterInfo; its handler reads nothing, so it carries no fields.
	/// </summary>
	public class PlatformRegisterInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 708;

		public PlatformRegisterInfo_Re() : base(708)
		{
		}

		public override object Clone()
		{
			return new PlatformRegisterInfo_Re();
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 65536;
		}
	}
}
