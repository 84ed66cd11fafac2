/*
 * Protocol 936 carries one int result, retcode, which marshal and unmarshal write and read as the
 * message's only field.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Result of LeagueUpgrade.
	/// </summary>
	public class LeagueUpgrade_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 936;
		public int retcode;

		public LeagueUpgrade_Re() : base(936)
		{
			retcode = 0;
		}

		public override object Clone()
		{
			return new LeagueUpgrade_Re()
			{
				retcode = retcode
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			return os;
		}

		/// <summary>
		/// Accepts sizes up to 64; the size &lt; 0 test lets any negative size through as well.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
