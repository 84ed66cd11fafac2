/*
 * A private chat line in either direction: two byte fields, the sender's id and name, the
 * receiver's id, the text and the optional link data. marshal and unmarshal share one field order,
 * and unmarshal fills the three Octets in place, so the constructor allocates them.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// A private chat line. Sent with src_roleid and dst_roleid; received with the sender's name and
	/// vip level as well. data carries an optional item link (ChatEquipItemC2S).
	/// </summary>
	public class PrivateChat : Protocol
	{
		public const int PROTOCOL_TYPE = 111;
		public byte emotion;
		public byte src_vip;
		public long src_roleid;
		public Octets src_name;
		public long dst_roleid;
		public Octets msg;
		public Octets data;

		public PrivateChat() : base(111)
		{
			emotion = 0;
			src_vip = 0;
			src_roleid = 0L;
			src_name = new Octets();
			dst_roleid = 0L;
			msg = new Octets();
			data = new Octets();
		}

		public override object Clone()
		{
			return new PrivateChat()
			{
				emotion = emotion,
				src_vip = src_vip,
				src_roleid = src_roleid,
				src_name = (Octets)src_name.Clone(),
				dst_roleid = dst_roleid,
				msg = (Octets)msg.Clone(),
				data = (Octets)data.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(emotion);
			os.marshal(src_vip);
			os.marshal(src_roleid);
			os.marshal(src_name);
			os.marshal(dst_roleid);
			os.marshal(msg);
			os.marshal(data);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref emotion);
			os.unmarshal(ref src_vip);
			os.unmarshal(ref src_roleid);
			os.unmarshal(src_name);
			os.unmarshal(ref dst_roleid);
			os.unmarshal(msg);
			os.unmarshal(data);
			return os;
		}

		/// <summary>
		/// The 4096 bytes cover msg, src_name and data together; Decode already refuses negative
		/// sizes, so only the upper bound applies to a received message.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 4096;
		}
	}
}
