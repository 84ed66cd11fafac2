/*
 * Describes a mail header of eight fields of mixed types and serializes them in declaration order;
 * marshal and unmarshal must stay aligned field for field.
 */
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
public class MailHeader : MarshalData
{
	/// <summary>
	/// The overload each marshal call picks follows the field's declared type, so changing id from
	/// ushort or send_time from int changes what goes on the stream for every reader.
	/// </summary>
	public ushort id;
	public long sender;
	public byte sender_type;
	public long receiver;
	public Octets title;
	public int send_time;
	public byte attribute;
	public Octets sender_name;
	public MailHeader()
	{
		id = 0;
		sender = 0L;
		sender_type = 0;
		receiver = 0L;
		title = new Octets();
		send_time = 0;
		attribute = 0;
		sender_name = new Octets();
	}
	public override object Clone()
	{
		return new MailHeader{ id = id,sender = sender,sender_type = sender_type,receiver = receiver,title = (Octets)title.Clone(),send_time = send_time,attribute = attribute,sender_name = (Octets)sender_name.Clone() };
	}
	public override OctetsStream marshal(OctetsStream os)
	{
		os.marshal(id);
		os.marshal(sender);
		os.marshal(sender_type);
		os.marshal(receiver);
		os.marshal(title);
		os.marshal(send_time);
		os.marshal(attribute);
		os.marshal(sender_name);
		return os;
	}
	public override OctetsStream unmarshal(OctetsStream os)
	{
		os.unmarshal(ref id);
		os.unmarshal(ref sender);
		os.unmarshal(ref sender_type);
		os.unmarshal(ref receiver);
		os.unmarshal(title);
		os.unmarshal(ref send_time);
		os.unmarshal(ref attribute);
		os.unmarshal(sender_name);
		return os;
	}
}
}
