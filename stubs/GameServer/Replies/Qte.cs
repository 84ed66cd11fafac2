// Stand-in for the game's game server: a boss's break and the role's QTE. Misty Vale (map 1701) has a
// boss near the place a transport arrives at, the Alpha Wolf (MONSTER_CONFIG 3461), which enters the
// client's world with the map. Each strike on it takes its damage from the boss's break points (the
// config's bp; BOSS_BREAK_NOTIFY keeps the client's bar); when they run out the boss is broken and the
// striker enters the QTE (PLAYER_QTE_NOTIFY with the boss): the client then casts its class config's
// qte_enter_skill_id, and at the end of each stage that stage's trigger_skill_id, which strikes for the
// damage the cast carries (the stage's ratings times its valuePerLevel, Combat.cs); the cast of the last
// stage's (qte_stage_num) ends the QTE and the break (both notifies with the leave flag), the break points
// whole again. A broken boss strikes no one back.
using LANRAREL.Common;

namespace GameServer
{
	static class Qte
	{
		/// <summary>Misty Vale, where the boss is.</summary>
		const int BossMap = 1701;
		/// <summary>The seconds a break lasts at most (the client's count-down on the boss).</summary>
		const byte BreakSeconds = 30;

		public static readonly Resident Boss = new Resident { Id = (1L << 56) | 3461, Tid = 3461, Level = 5, X = 8f, Z = 12f, Hp = 400, MaxHp = 400, Faction = 2 };
		/// <summary>The boss's break points left.</summary>
		static int bp = -1;
		/// <summary>The role that broke it, in its QTE.</summary>
		static Role breaker;

		/// <summary>The boss enters the client's world when the role is on its map.</summary>
		public static void Enter(Link link)
		{
			if (link.Role.WorldTid != BossMap)
				return;
			lock (World.Lock)
			{
				Boss.Hp = Boss.MaxHp;
				bp = AppData.Get<MONSTER_CONFIG>(Boss.Tid).bp;
				breaker = null;
			}
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.NPC_ENTER_WORLD);
			os.marshal(Boss.Id).marshal(Boss.Tid).marshal(Boss.Tid).marshal(Boss.X).marshal(0f).marshal(Boss.Z);
			os.marshal((ushort)0).marshal((byte)0).marshal(Boss.Level).marshal(1f);		// seed, direction, level, strength
			os.marshal(1).marshal(Boss.Faction).marshal((byte)0).marshal(0L).marshal(0UL);	// stand action, faction, in combat, portrait, state bits
			link.SendCommand(os);
			Presence.SendNpcInfo(link, Boss);
			BreakNotify(link, false);
		}

		/// <summary>
		/// The role's skill struck the NPC for that damage: the boss's break points fall, and their end
		/// breaks it and starts the role's QTE; the QTE's last skill ends it. True while the boss is
		/// broken (it does not strike back).
		/// </summary>
		public static bool Struck(Link link, Resident npc, int skill, int damage)
		{
			if (npc != Boss)
				return false;
			Role r = link.Role;
			CHARACTER_CLASS_CONFIG c = r.ClassConfig;
			if (breaker != null)
			{
				if (breaker == r && c.qte_stage_num > 0 && skill == c.qte_stage[c.qte_stage_num - 1].trigger_skill_id)
				{
					lock (World.Lock)
					{
						breaker = null;
						bp = AppData.Get<MONSTER_CONFIG>(Boss.Tid).bp;
					}
					link.Log("the QTE is over, the boss whole again");
					link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_QTE_NOTIFY).marshal(Boss.Id).marshal((byte)1));
					BreakNotify(link, false);
				}
				return true;
			}
			lock (World.Lock)
				bp = System.Math.Max(0, bp - damage);
			link.Log("the boss's break points: " + bp + " left");
			if (bp > 0)
			{
				BreakNotify(link, false);
				return false;
			}
			lock (World.Lock)
				breaker = r;
			link.Log("the boss is broken: the role's QTE");
			BreakNotify(link, true);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_QTE_NOTIFY).marshal(Boss.Id).marshal((byte)0));
			return true;
		}

		static void BreakNotify(Link link, bool broken)
		{
			link.SendCommand(Replies.Command(UEGSCmdS2C.BOSS_BREAK_NOTIFY).marshal(Boss.Id).marshal((byte)(broken ? 0 : 1))
				.marshal(broken ? BreakSeconds : (byte)0).marshal(bp));
		}
	}
}
