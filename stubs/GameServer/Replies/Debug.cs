// Stand-in for the game's game server: the debug (GM) commands of the client's console (UEDebugCmd).
// The console sends a command's own id with its integer arguments ("gs ID ARGS", or a named command
// such as "money N", id 1987). The stand-in answers the money command (the role's money becomes N)
// and its own level command, id 1700 ("gs 1700 N": the role goes up to level N, when that is above its level, as a level-up from
// the server: LEVEL_UP, its fight value, its stats) and its adventure level command, id 1701 ("gs 1701 N": the role's adventure
// level becomes N, PLAYER_CHANGE_REPUTATION of PLAYER_REPU_ADVENTURE_LEVEL); other ids get no reply.
using LANRAREL.Common;

namespace GameServer
{
	static class Debug
	{
		/// <summary>The console's "money" command.</summary>
		const ushort SetMoney = 1987;
		/// <summary>The stand-in's level command.</summary>
		const ushort SetLevel = 1700;
		/// <summary>The stand-in's adventure level command.</summary>
		const ushort SetAdventureLevel = 1701;

		[Command(SetMoney)]
		static void Money(Link link, OctetsStreamLE cmd)
		{
			long money = cmd.unmarshal_int();
			lock (World.Lock)
				link.Role.Money = System.Math.Max(0, money);
			link.Log("GM: money " + link.Role.Money);
			Items.SendMoney(link);
		}

		[Command(SetLevel)]
		static void Level(Link link, OctetsStreamLE cmd)
		{
			int level = cmd.unmarshal_int();
			Role r = link.Role;
			if (level <= r.Level)
				return;
			long exp = 0;
			for (int l = r.Level; l < level; l++)
				exp += Combat.LevelExp(l);
			link.Log("GM: level " + level);
			Combat.GainExp(link, exp - r.Exp);
		}

		[Command(SetAdventureLevel)]
		static void AdventureLevel(Link link, OctetsStreamLE cmd)
		{
			int level = System.Math.Max(0, cmd.unmarshal_int());
			link.Role.AdventureLevel = level;
			link.Log("GM: adventure level " + level);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_CHANGE_REPUTATION).marshal((int)UEHostDef.ReputationIndex.PLAYER_REPU_ADVENTURE_LEVEL).marshal(level).marshal((byte)1));
		}
	}
}
