/*
 * Asks for the player's queue registrations and carries nothing: marshal and unmarshal write and
 * read no bytes, so Decode checks an empty body against the 1024-byte limit and only the type id
 * identifies the message.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Asks for the player's matchmaking registrations; it carries nothing.
	/// </summary>
	public class PlatformRegisterInfo : Protocol
	{
		public const int PROTOCOL_TYPE = 707;

		public PlatformRegisterInfo() : base(707)
		{
		}

		public override object Clone()
		{
			return new PlatformRegisterInfo();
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
