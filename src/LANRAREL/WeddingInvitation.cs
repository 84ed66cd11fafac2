/*
 * Message of protocol type 890 from roleid to receiver, carrying title and context bytes, a
 * location plus attach_obj_pos and attach_obj_num, both names, a time and vdata. Five of the
 * twelve fields are Octets, which Clone clones and unmarshal fills in place. The rest are values
 * read through ref.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class WeddingInvitation : Protocol
	{
		public const int PROTOCOL_TYPE = 890;
		public long roleid;
		public uint uclient_sid;
		public long receiver;
		public Octets title;
		public Octets context;
		public int location;
		public int attach_obj_pos;
		public int attach_obj_num;
		public Octets receiver_name;
		public Octets sender_name;
		public long time;
		public Octets vdata;
		public WeddingInvitation() : base(890)
		{
			roleid = 0;
			uclient_sid = 0;
			receiver = 0;
			title = new LANRAREL.Common.Octets();
			context = new LANRAREL.Common.Octets();
			location = 0;
			attach_obj_pos = 0;
			attach_obj_num = 0;
			receiver_name = new LANRAREL.Common.Octets();
			sender_name = new LANRAREL.Common.Octets();
			time = 0;
			vdata = new LANRAREL.Common.Octets();
		}
		public override object Clone()
		{
			return new WeddingInvitation()
			{
				roleid = roleid,
				uclient_sid = uclient_sid,
				receiver = receiver,
				title = (LANRAREL.Common.Octets)title.Clone(),
				context = (LANRAREL.Common.Octets)context.Clone(),
				location = location,
				attach_obj_pos = attach_obj_pos,
				attach_obj_num = attach_obj_num,
				receiver_name = (LANRAREL.Common.Octets)receiver_name.Clone(),
				sender_name = (LANRAREL.Common.Octets)sender_name.Clone(),
				time = time,
				vdata = (LANRAREL.Common.Octets)vdata.Clone()
			};
		}
		/// <summary>
		/// Octets and value fields are interleaved rather than grouped. Keeping this exact sequence
		/// in step with unmarshal below is what lets a written record be read back field for field.
		/// </summary>
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(receiver);
			os.marshal(title);
			os.marshal(context);
			os.marshal(location);
			os.marshal(attach_obj_pos);
			os.marshal(attach_obj_num);
			os.marshal(receiver_name);
			os.marshal(sender_name);
			os.marshal(time);
			os.marshal(vdata);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref receiver);
			os.unmarshal(title);
			os.unmarshal(context);
			os.unmarshal(ref location);
			os.unmarshal(ref attach_obj_pos);
			os.unmarshal(ref attach_obj_num);
			os.unmarshal(receiver_name);
			os.unmarshal(sender_name);
			os.unmarshal(ref time);
			os.unmarshal(vdata);
			return os;
		}
		/// <summary>
		/// The 409600 limit is the largest in these messages, and this message has the most Octets
		/// fields (five). A size of 409601 returns false, while a negative size returns true.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			if (size < 0)
				return true;
			if (size > 409600)
				return false;
			return true;
		}
	}
}
