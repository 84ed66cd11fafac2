/*
 * Holds one flag byte, the only field that marshal writes and unmarshal reads. The type number
 * passed to the base constructor is the same 441 as PROTOCOL_TYPE.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Answer to QueryNewNotify: flag holds NEW_NOTIFY_FLAG bits.
	/// </summary>
	public class QueryNewNotify_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 441;
		public byte flag;

		public QueryNewNotify_Re() : base(441)
		{
			flag = 0;
		}

		public override object Clone()
		{
			return new QueryNewNotify_Re()
			{
				flag = flag
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(flag);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref flag);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts every size up to 64. Negative sizes pass as well, since they already meet
			// the second test.
			return size < 0 || size <= 64;
		}
	}
}
