/*
 * Defines message type 113, which holds three single-byte fields, a 64-bit src_roleid and two
 * Octets buffers. marshal writes the fields to an OctetsStream in declaration order, and unmarshal
 * reads them back in that same order, so the two methods must change together. Clone copies the
 * value fields directly and copies each buffer through Octets.Clone.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class ChatMessage : Protocol
{
	public const int PROTOCOL_TYPE = 113;
	public byte channel;
	public byte emotion;
	public byte src_vip;
	public long src_roleid;
	public LANRAREL.Common.Octets msg;
	public LANRAREL.Common.Octets data;

	public ChatMessage() : base(113)
	{
		channel = 0;
		emotion = 0;
		src_vip = 0;
		src_roleid = 0L;
		msg = new LANRAREL.Common.Octets();
		data = new LANRAREL.Common.Octets();
	}

	public override object Clone()
	{
		return new ChatMessage()
		{
			channel = channel,
			emotion = emotion,
			src_vip = src_vip,
			src_roleid = src_roleid,
			msg = (LANRAREL.Common.Octets)msg.Clone(),
			data = (LANRAREL.Common.Octets)data.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(channel);
		os.marshal(emotion);
		os.marshal(src_vip);
		os.marshal(src_roleid);
		os.marshal(msg);
		os.marshal(data);
		return os;
	}

	/// <summary>
	/// msg and data are passed without ref, so the stream can only fill the instances already held;
	/// this is why the constructor must create them first.
	/// </summary>
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref channel);
		os.unmarshal(ref emotion);
		os.unmarshal(ref src_vip);
		os.unmarshal(ref src_roleid);
		os.unmarshal(msg);
		os.unmarshal(data);
		return os;
	}

	/// <summary>
	/// A size of 1024 passes and 1025 fails; any negative size also passes.
	/// </summary>
	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 1024;
	}
}
}
