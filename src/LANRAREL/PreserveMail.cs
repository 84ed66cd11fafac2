using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Mail request registered with the mail protocols; the client sends none of it, so it carries
	/// no fields.
	/// </summary>
	public class PreserveMail : Protocol
	{
		public const int PROTOCOL_TYPE = 410;

		public PreserveMail() : base(410)
		{
		}

		public override object Clone()
		{
			return new PreserveMail();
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
