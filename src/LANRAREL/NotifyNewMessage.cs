/*
 * Protocol 439 carries one long, opposite_roleid, naming the other role in an offline-message
 * notice; the message text is not part of this protocol.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// A friend left an offline message for the player.
	/// </summary>
	public class NotifyNewMessage : Protocol
	{
		public const int PROTOCOL_TYPE = 439;
		public long opposite_roleid;

		/// <summary>
		/// opposite_roleid starts at 0 until unmarshal fills it.
		/// </summary>
		public NotifyNewMessage() : base(439)
		{
			opposite_roleid = 0L;
		}

		public override object Clone()
		{
			return new NotifyNewMessage()
			{
				opposite_roleid = opposite_roleid
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(opposite_roleid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref opposite_roleid);
			return os;
		}

		/// <summary>
		/// Sizes up to 64 pass, as does any negative size.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
