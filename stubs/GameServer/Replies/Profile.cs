// Stand-in for the game's game server: the role's profile. The full data brings its combat values
// (OWN_EXT_PROP, from its profession and level), its fight power (SELF_FIGHT_VALUE: the role and its
// worn equipment) and its stamina (VITAL_INFO).
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>Stamina, and how many times it was bought today.</summary>
		public int Vital = 60, VitalBought;
	}

	static class Profile
	{
		/// <summary>The combat values of a profession at level 1 and what a level adds: HP, damage low and high, defence.</summary>
		static int[] Base(byte prof)
		{
			return prof == 3 ? new[] { 90, 9, 10, 14, 4 } : new[] { 120, 12, 8, 12, 8 };
		}

		public static void SendAll(Link link)
		{
			SendExtProp(link, false);
			SendFightValue(link);
			SendVital(link, 0, 0);
		}

		/// <summary>The role's combat values (UEGSS2COwnExtProp); diffTip asks the client to show what rose.</summary>
		public static void SendExtProp(Link link, bool diffTip)
		{
			Role r = link.Role;
			int[] b = Base(r.Prof);
			int lv = r.Level - 1;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.OWN_EXT_PROP).marshal((byte)(diffTip ? 1 : 0));
			os.marshal(b[0] + b[1] * lv).marshal(40 + 4 * lv).marshal(100);	// max HP, MP, XP
			for (int i = 0; i < 2 + 2 + 2 + 5 + 5; i++)
				os.marshal(0);							// HP, MP, XP regeneration; element damage and defence
			os.marshal(0);								// luck heal rate
			for (int i = 0; i < 15 + 15; i++)
				os.marshal(0);							// masteries and resistances
			os.marshal(5f).marshal(8f).marshal(10f);	// run, mount and fly speed
			os.marshal(10 + lv).marshal(5 + lv);		// attack, armor
			os.marshal(b[2] + lv).marshal(b[3] + 2 * lv).marshal(b[4] + lv);	// damage low, high, defence
			os.marshal(0).marshal(0).marshal(1f);		// special damage and defence, damage ratio
			os.marshal(5).marshal(1.5f).marshal(0).marshal(0f);	// crit rate and damage, impair crit rate and damage
			os.marshal(0).marshal(0).marshal(0).marshal(0);		// luck damage, direct damage, exp and heal addons
			link.SendCommand(os);
		}

		/// <summary>The role's fight power: its own, by level, and its worn equipment's.</summary>
		public static void SendFightValue(Link link)
		{
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SELF_FIGHT_VALUE);
			os.marshal(100 * r.Level).marshal(Items.EquipPower(r)).marshal(0).marshal(0).marshal(0).marshal(0).marshal(0).marshal(0);
			link.SendCommand(os);
		}

		/// <summary>The role's stamina (UEGSS2CVitalInfo): what it has, bought today, what changed and why.</summary>
		public static void SendVital(Link link, int delta, byte reason)
		{
			Role r = link.Role;
			link.SendCommand(Replies.Command(UEGSCmdS2C.VITAL_INFO).marshal(r.Vital).marshal((short)r.VitalBought).marshal(delta).marshal(reason));
		}
	}
}
