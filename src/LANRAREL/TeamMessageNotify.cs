/*
 * Serializes protocol 626, made of two bytes (channel and message_type), an Octets data block and
 * uclient_sid. data is the only field Clone handles through a Clone call.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class TeamMessageNotify : Protocol {
		public const int PROTOCOL_TYPE = 626;
		public byte channel;
		public byte message_type;
		public Octets data;
		public uint uclient_sid;
		public TeamMessageNotify() : base(PROTOCOL_TYPE) {
			channel = 0;
			message_type = 0;
			data = new Octets();
			uclient_sid = 0u;
		}

		public override object Clone() {
			TeamMessageNotify _protocol = new TeamMessageNotify();
			_protocol.channel = channel;
			_protocol.message_type = message_type;
			// The copy receives the result of data.Clone, not the same Octets reference.
			_protocol.data = (Octets)data.Clone();
			_protocol.uclient_sid = uclient_sid;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(channel);
			os.marshal(message_type);
			// data is written between the two leading bytes and uclient_sid. unmarshal fills the
			// existing Octets object at that same position.
			os.marshal(data);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref channel);
			os.unmarshal(ref message_type);
			os.unmarshal(data);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 1024, which caps the total size of the message
			// including data.
			return size <= 1024;
		}
	}
}
