/*
 * Result of a mail send: a retcode with the receiver and the attachment slot and count. The four
 * fields are marshalled and unmarshalled in declaration order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Result of PlayerSendMail, with the receiver and the attachment that was sent.
	/// </summary>
	public class PlayerSendMail_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 413;
		public int retcode;
		public long receiver;
		public int attach_obj_pos;
		public int attach_obj_num;

		public PlayerSendMail_Re() : base(413)
		{
			retcode = 0;
			receiver = 0L;
			attach_obj_pos = 0;
			attach_obj_num = 0;
		}

		public override object Clone()
		{
			return new PlayerSendMail_Re()
			{
				retcode = retcode,
				receiver = receiver,
				attach_obj_pos = attach_obj_pos,
				attach_obj_num = attach_obj_num
			};
		}

		/// <summary>
		/// This order matches unmarshal below; attach_obj_pos comes before attach_obj_num as it
		/// does in PlayerSendMail, so the two messages line up field for field.
		/// </summary>
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(receiver);
			os.marshal(attach_obj_pos);
			os.marshal(attach_obj_num);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref receiver);
			os.unmarshal(ref attach_obj_pos);
			os.unmarshal(ref attach_obj_num);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
