/*
 * Message of protocol type 112 carrying three single-byte fields (channel, emotion, src_vip), a
 * roleid, and three Octets: name, msg and data. Clone copies the bytes and the id and clones each
 * Octets. marshal and unmarshal keep declaration order, and the Octets are passed without ref, so
 * the empty instances from the constructor are filled in place.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class WorldChat : Protocol
	{
		public const int PROTOCOL_TYPE = 112;
		public byte channel;
		public byte emotion;
		public byte src_vip;
		public long roleid;
		public Octets name;
		public Octets msg;
		public Octets data;
		public WorldChat() : base(112)
		{
			channel = 0;
			emotion = 0;
			src_vip = 0;
			roleid = 0;
			name = new LANRAREL.Common.Octets();
			msg = new LANRAREL.Common.Octets();
			data = new LANRAREL.Common.Octets();
		}
		public override object Clone()
		{
			return new WorldChat()
			{
				channel = channel,
				emotion = emotion,
				src_vip = src_vip,
				roleid = roleid,
				name = (LANRAREL.Common.Octets)name.Clone(),
				msg = (LANRAREL.Common.Octets)msg.Clone(),
				data = (LANRAREL.Common.Octets)data.Clone()
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(channel);
			os.marshal(emotion);
			os.marshal(src_vip);
			os.marshal(roleid);
			os.marshal(name);
			os.marshal(msg);
			os.marshal(data);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref channel);
			os.unmarshal(ref emotion);
			os.unmarshal(ref src_vip);
			os.unmarshal(ref roleid);
			os.unmarshal(name);
			os.unmarshal(msg);
			os.unmarshal(data);
			return os;
		}
		/// <summary>
		/// Uses the same limit as TeamPickup: 1024 passes, 1025 returns false, and a negative size
		/// returns true.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			if (size < 0)
				return true;
			if (size > 1024)
				return false;
			return true;
		}
	}
}
