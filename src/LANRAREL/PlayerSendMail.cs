/*
 * Player mail: the ids, three Octets for receiver name, title and text, the attachment slot and
 * count, then vdata. marshal and unmarshal handle the ten fields in one order and fill the Octets
 * in place, so the constructor must allocate each Octets before unmarshal can fill it.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// A player mail, sent through the GS MailOP command (UEC2SCmd.CmdMailOp). vdata holds the
	/// attached item's template id when an item is attached.
	/// </summary>
	public class PlayerSendMail : Protocol
	{
		public const int PROTOCOL_TYPE = 412;
		public long roleid;
		public uint uclient_sid;
		public long receiver;
		public Octets receiver_name;
		public Octets title;
		public Octets context;
		public int location;
		public int attach_obj_pos;
		public int attach_obj_num;
		public Octets vdata;

		public PlayerSendMail() : base(412)
		{
			roleid = 0L;
			uclient_sid = 0u;
			receiver = 0L;
			receiver_name = new Octets();
			title = new Octets();
			context = new Octets();
			location = 0;
			attach_obj_pos = 0;
			attach_obj_num = 0;
			vdata = new Octets();
		}

		/// <summary>
		/// The four Octets fields go through their own Clone and are not assigned, because
		/// unmarshal fills them in place.
		/// </summary>
		public override object Clone()
		{
			return new PlayerSendMail()
			{
				roleid = roleid,
				uclient_sid = uclient_sid,
				receiver = receiver,
				receiver_name = (Octets)receiver_name.Clone(),
				title = (Octets)title.Clone(),
				context = (Octets)context.Clone(),
				location = location,
				attach_obj_pos = attach_obj_pos,
				attach_obj_num = attach_obj_num,
				vdata = (Octets)vdata.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(receiver);
			os.marshal(receiver_name);
			os.marshal(title);
			os.marshal(context);
			os.marshal(location);
			os.marshal(attach_obj_pos);
			os.marshal(attach_obj_num);
			os.marshal(vdata);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref receiver);
			os.unmarshal(receiver_name);
			os.unmarshal(title);
			os.unmarshal(context);
			os.unmarshal(ref location);
			os.unmarshal(ref attach_obj_pos);
			os.unmarshal(ref attach_obj_num);
			os.unmarshal(vdata);
			return os;
		}

		/// <summary>
		/// At 8192 bytes this limit is higher than that of the other mail messages; the three text
		/// fields and vdata vary in length and all count toward it.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 8192;
		}
	}
}
