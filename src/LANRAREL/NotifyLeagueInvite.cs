/*
 * Protocol 954 brings a league invitation as six fields: league id and name, then inviter id,
 * name, inviter_prof and level; marshal and unmarshal walk them in the same order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// The player is invited into a league; league_id and inviter_id go back in the answer.
	/// </summary>
	public class NotifyLeagueInvite : Protocol
	{
		public const int PROTOCOL_TYPE = 954;
		public long league_id;
		public Octets league_name;
		public long inviter_id;
		public Octets inviter_name;
		public int inviter_prof;
		public int inviter_level;

		public NotifyLeagueInvite() : base(954)
		{
			league_id = 0L;
			league_name = new Octets();
			inviter_id = 0L;
			inviter_name = new Octets();
			inviter_prof = 0;
			inviter_level = 0;
		}

		/// <summary>
		/// The two Octets names are cloned through their own Clone, while the numeric fields copy
		/// by value.
		/// </summary>
		public override object Clone()
		{
			return new NotifyLeagueInvite()
			{
				league_id = league_id,
				league_name = (Octets)league_name.Clone(),
				inviter_id = inviter_id,
				inviter_name = (Octets)inviter_name.Clone(),
				inviter_prof = inviter_prof,
				inviter_level = inviter_level
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(league_id);
			os.marshal(league_name);
			os.marshal(inviter_id);
			os.marshal(inviter_name);
			os.marshal(inviter_prof);
			os.marshal(inviter_level);
			return os;
		}

		/// <summary>
		/// Reads in the order marshal writes: longs and Octets alternate, so swapping a pair would
		/// misread every later field.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref league_id);
			os.unmarshal(league_name);
			os.unmarshal(ref inviter_id);
			os.unmarshal(inviter_name);
			os.unmarshal(ref inviter_prof);
			os.unmarshal(ref inviter_level);
			return os;
		}

		/// <summary>
		/// Accepts sizes up to 1024 and any negative size.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
