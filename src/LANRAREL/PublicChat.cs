/*
 * A channel chat line: the channel and emotion bytes, the sender's roleid, then msg and the
 * optional link data as Octets. Both directions use one field order, and unmarshal fills the two
 * Octets the constructor created.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// A chat line to a channel; data carries an optional item link (ChatEquipItemC2S).
	/// </summary>
	public class PublicChat : Protocol
	{
		public const int PROTOCOL_TYPE = 114;
		public byte channel;
		public byte emotion;
		public long roleid;
		public Octets msg;
		public Octets data;

		public PublicChat() : base(114)
		{
			channel = 0;
			emotion = 0;
			roleid = 0L;
			msg = new Octets();
			data = new Octets();
		}

		public override object Clone()
		{
			return new PublicChat()
			{
				channel = channel,
				emotion = emotion,
				roleid = roleid,
				msg = (Octets)msg.Clone(),
				data = (Octets)data.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(channel);
			os.marshal(emotion);
			os.marshal(roleid);
			os.marshal(msg);
			os.marshal(data);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref channel);
			os.unmarshal(ref emotion);
			os.unmarshal(ref roleid);
			os.unmarshal(msg);
			os.unmarshal(data);
			return os;
		}

		/// <summary>
		/// The same 4096-byte bound as PrivateChat, applied to the two variable Octets together
		/// with the fixed fields.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 4096;
		}
	}
}
