using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Reply to RemoveEngagement; no handler reads it, so it carries no fields.
	/// </summary>
	public class RemoveEngagement_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 878;

		public RemoveEngagement_Re() : base(878)
		{
		}

		public override object Clone()
		{
			return new RemoveEngagement_Re();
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
			return size < 0 || size <= 1024;
		}
	}
}
