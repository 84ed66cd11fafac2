using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// The player's place in the login queue; vip_queue is non-zero for the VIP queue.
	/// </summary>
	public class QueueInfo : Protocol
	{
		public const int PROTOCOL_TYPE = 2002;
		public byte vip_queue;
		public int index;

		public QueueInfo() : base(2002)
		{
			vip_queue = 0;
			index = 0;
		}

		public override object Clone()
		{
			return new QueueInfo()
			{
				vip_queue = vip_queue,
				index = index
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(vip_queue);
			os.marshal(index);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref vip_queue);
			os.unmarshal(ref index);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
