using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Reply to PreserveMail; no handler reads it, so it carries no fields.
	/// </summary>
	public class PreserveMail_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 411;

		public PreserveMail_Re() : base(411)
		{
		}

		public override object Clone()
		{
			return new PreserveMail_Re();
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
