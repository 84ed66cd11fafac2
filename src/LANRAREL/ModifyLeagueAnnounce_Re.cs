/*
 * Protocol 961 carries the single int retcode that answers an announcement change, marshalled and
 * unmarshalled as the only field.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Result of ModifyLeagueAnnounce; the new text arrives in the league broadcast.
	/// </summary>
	public class ModifyLeagueAnnounce_Re : Protocol
	{
		/// <summary>
		/// The same number is passed to the base constructor below.
		/// </summary>
		public const int PROTOCOL_TYPE = 961;
		public int retcode;

		public ModifyLeagueAnnounce_Re() : base(961)
		{
			retcode = 0;
		}

		public override object Clone()
		{
			return new ModifyLeagueAnnounce_Re()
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
		/// Sizes up to 64 are accepted, negative sizes too.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
