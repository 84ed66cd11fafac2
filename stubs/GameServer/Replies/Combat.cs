// Stand-in for the game's game server: the role in combat. Its stats (OWN_EXT_PROP: the most HP and MP,
// attack, run speed) and its state (SELF_INFO_0: level, HP, MP) come with its full data, reckoned from
// its profession and level as the class configs of the app package give them (warrior 120 HP and
// 12 more a level, mage 90 and 9).
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		public int Hp = -1, Mp = -1;
		/// <summary>Fighting: attacked or attacking since it last rested.</summary>
		public bool Fighting;

		public int MaxHp
		{
			get { return Prof == 3 ? 90 + 9 * (Level - 1) : 120 + 12 * (Level - 1); }
		}

		public int MaxMp
		{
			get { return Prof == 3 ? 80 + 4 * (Level - 1) : 40 + 2 * (Level - 1); }
		}
	}

	static class Combat
	{
		const float RunSpeed = 5f;

		/// <summary>The role's stats and state, as its full data brings them (and after a change of level).</summary>
		public static void Stats(Link link)
		{
			Role r = link.Role;
			if (r.Hp < 0 || r.Hp > r.MaxHp) r.Hp = r.MaxHp;
			if (r.Mp < 0 || r.Mp > r.MaxMp) r.Mp = r.MaxMp;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.OWN_EXT_PROP);
			os.marshal((byte)0).marshal(r.MaxHp).marshal(r.MaxMp).marshal(100);	// no tips; the most HP, MP, XP
			for (int i = 0; i < 2 + 2 + 2 + 5 + 5 + 1 + 15 + 15; i++)			// regeneration, damage and defence
				os.marshal(0);													// corrections, luck, masteries, resistances
			os.marshal(RunSpeed).marshal(RunSpeed).marshal(RunSpeed);			// run, mount, fly
			os.marshal(10 * r.Level).marshal(5 * r.Level).marshal(8 + 2 * r.Level).marshal(12 + 2 * r.Level);	// attack, armour, damage
			os.marshal(5 * r.Level).marshal(0).marshal(0);						// defence, spell damage and defence
			os.marshal(0f).marshal(0).marshal(0f).marshal(0).marshal(0f);		// damage ratio, critical rates
			os.marshal(0).marshal(0).marshal(0).marshal(0);						// luck, direct damage, exp and heal add-ons
			link.SendCommand(os);
			State(link);
		}

		/// <summary>The role's level, HP and MP (SELF_INFO_0).</summary>
		public static void State(Link link)
		{
			Role r = link.Role;
			link.SendCommand(Replies.Command(UEGSCmdS2C.SELF_INFO_0).marshal((short)r.Level).marshal((byte)(r.Fighting ? 1 : 0))
				.marshal(r.Hp).marshal(r.MaxHp).marshal(r.Mp).marshal(r.MaxMp).marshal(0).marshal(100));
		}
	}
}
