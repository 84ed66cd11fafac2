/*
 * Defines message type 37, which holds an int channel_id followed by nine Octets buffers. marshal
 * and unmarshal walk the ten fields in the same fixed order; the wire carries no field names, so
 * swapping any two lines in only one method would misread every field after them. Clone copies
 * each buffer through its own Clone rather than sharing the reference.
 */
using LANRAREL.Common;

namespace LANRAREL
{
public class CommonResponse : Protocol
{
	public const int PROTOCOL_TYPE = 37;
	public int channel_id;
	public LANRAREL.Common.Octets uid;
	public LANRAREL.Common.Octets token;
	public LANRAREL.Common.Octets device;
	public LANRAREL.Common.Octets os_info;
	public LANRAREL.Common.Octets mac;
	public LANRAREL.Common.Octets device_token;
	public LANRAREL.Common.Octets app_id;
	public LANRAREL.Common.Octets provider_type;
	public LANRAREL.Common.Octets provider_key;

	/// <summary>
	/// Every buffer is created here because unmarshal passes them without ref and fills the
	/// existing instances in place.
	/// </summary>
	public CommonResponse() : base(37)
	{
		channel_id = 0;
		uid = new LANRAREL.Common.Octets();
		token = new LANRAREL.Common.Octets();
		device = new LANRAREL.Common.Octets();
		os_info = new LANRAREL.Common.Octets();
		mac = new LANRAREL.Common.Octets();
		device_token = new LANRAREL.Common.Octets();
		app_id = new LANRAREL.Common.Octets();
		provider_type = new LANRAREL.Common.Octets();
		provider_key = new LANRAREL.Common.Octets();
	}

	public override object Clone()
	{
		return new CommonResponse()
		{
			channel_id = channel_id,
			uid = (LANRAREL.Common.Octets)uid.Clone(),
			token = (LANRAREL.Common.Octets)token.Clone(),
			device = (LANRAREL.Common.Octets)device.Clone(),
			os_info = (LANRAREL.Common.Octets)os_info.Clone(),
			mac = (LANRAREL.Common.Octets)mac.Clone(),
			device_token = (LANRAREL.Common.Octets)device_token.Clone(),
			app_id = (LANRAREL.Common.Octets)app_id.Clone(),
			provider_type = (LANRAREL.Common.Octets)provider_type.Clone(),
			provider_key = (LANRAREL.Common.Octets)provider_key.Clone()
		};
	}

	public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
	{
		os.marshal(channel_id);
		os.marshal(uid);
		os.marshal(token);
		os.marshal(device);
		os.marshal(os_info);
		os.marshal(mac);
		os.marshal(device_token);
		os.marshal(app_id);
		os.marshal(provider_type);
		os.marshal(provider_key);
		return os;
	}

	/// <summary>
	/// This must mirror marshal line for line; for example, reading token before uid would put the
	/// uid bytes into token.
	/// </summary>
	public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
	{
		os.unmarshal(ref channel_id);
		os.unmarshal(uid);
		os.unmarshal(token);
		os.unmarshal(device);
		os.unmarshal(os_info);
		os.unmarshal(mac);
		os.unmarshal(device_token);
		os.unmarshal(app_id);
		os.unmarshal(provider_type);
		os.unmarshal(provider_key);
		return os;
	}

	/// <summary>
	/// A size of 2048 passes and 2049 fails; negative sizes pass as well.
	/// </summary>
	internal override bool SizePolicy(int size)
	{
		return size < 0 || size <= 2048;
	}
}
}
