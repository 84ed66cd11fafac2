/*
 * Carries the result of sending flowers as protocol type 155, serializing its four fields in
 * declaration order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Result of sending flowers: the receiver's name, the flowers sent and the money it cost.
	/// </summary>
	public class SendFlowers_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 155;
		public int retcode;
		public Octets name;
		public int send_flowers;
		public int money;

		/// <summary>
		/// name starts as an empty Octets because unmarshal fills that object in place rather than
		/// replacing it.
		/// </summary>
		public SendFlowers_Re() : base(155)
		{
			retcode = 0;
			name = new Octets();
			send_flowers = 0;
			money = 0;
		}

		public override object Clone()
		{
			return new SendFlowers_Re()
			{
				retcode = retcode,
				name = (Octets)name.Clone(),
				send_flowers = send_flowers,
				money = money
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(name);
			os.marshal(send_flowers);
			os.marshal(money);
			return os;
		}

		/// <summary>
		/// The read order mirrors marshal, and name is filled without ref, so it must not be null.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(name);
			os.unmarshal(ref send_flowers);
			os.unmarshal(ref money);
			return os;
		}

		/// <summary>
		/// Accepts any negative size and any size up to 1024. A size of 1025 is rejected.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
