using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Registered with the login protocols; no handler reads it, so it carries no fields.
	/// </summary>
	public class NotifyCachedEquipInfo : Protocol
	{
		public const int PROTOCOL_TYPE = 2001;

		public NotifyCachedEquipInfo() : base(2001)
		{
		}

		public override object Clone()
		{
			return new NotifyCachedEquipInfo();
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
