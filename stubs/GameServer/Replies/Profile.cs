// Stand-in for the game's game server: the role's profile. The full data brings its fight power
// (SELF_FIGHT_VALUE: the role and its worn equipment) and its stamina (VITAL_INFO); its combat values
// are the combat job's (Combat.Stats).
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
		public static void SendAll(Link link)
		{
			SendFightValue(link);
			SendVital(link, 0, 0);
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
