// Stand-in for the game's game server: the arenas. The proving ring is a ladder of fighters' images:
// four fighters stand above a new role, which starts last; the ladder's data (QUERY_PVPLADDER_DATA)
// is the role's challenges left today (PVPLADDER_CHALLENGE_DATA) and the three fighters just above
// it (GetPvpTopSpec_Re). A challenge (CREATE_INSTANCE of the ring's template, the rival and its rank)
// takes the role into the ring; when the client starts the fight (ENTER_PVPLADDER_COMBA) the ring
// opens (PVPLADDER_COMBAT_OPEN), and as an image does not fight back the challenger wins after 3 s
// (PVPLADDER_CHALLENGE_AWARD): the two swap ranks, a best rank brings diamonds, and both fights are
// logged (GetPvpladderRecord); the ladder's rank list (list 8001 of GetIntimeTop, Ranks) is the role's
// ladder. Leaving the ring (PVPLADDER_LEAVE), or 10 s after the fight, takes the role back to the field.
// The 3v3 arena's record (GetArenaInfo) shows whether the role holds a ticket, which it buys with gold or
// diamonds at the arena config's price (PAY_ARENA_TICKET), and its wins and matches today and this week.
// The 3v3 queue (Team.cs) matches the role and the field's two players against three of the ladder's
// fighters; once the role accepts, it is moved into the 3v3 instance (4301), the match opens 2 s later
// (ARENA_BATTLE_START, a 5 s count-down), the first kill is told 2 s into the fight (ARENA_KILL_INFO),
// and 10 s in the stand-in ends it (ARENA_BATTLE_RESULT): the side whose levels add up to more wins (the
// role's side at a tie), each fighter's damage its level's. A win brings the gold the arena config gives
// for the day's wins; the instance closes when the config's count-down on finish is out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	/// <summary>A fighter of the ladder: a role's image, or the role itself.</summary>
	sealed class LadderFighter
	{
		public long Id;
		public string Name;
		public byte Prof, Gender, Level;
		public uint FightValue;
	}

	/// <summary>A fighter of a 3v3 match: its side (faction 0 or 1, the attack and the defence as the client colours them).</summary>
	sealed class ArenaFighter
	{
		public long Id;
		public string Name;
		public byte Prof, Gender, Level, Faction;
	}

	sealed partial class Role
	{
		/// <summary>The 3v3 arena's record: wins and matches today and this week.</summary>
		public int ArenaDayWin, ArenaDayTotal, ArenaWeekWin, ArenaWeekTotal;
		/// <summary>The ladder as this role sees it, best first; the role is in it.</summary>
		public List<LadderFighter> Ladder;
		public int LadderBest;
		public int LadderChallenges = Arena.DailyChallenges;
		/// <summary>The rival of the fight under way, and its rank.</summary>
		public long LadderRival;
		public int LadderRivalRank;
		public readonly List<PlayerPvpLadderEvent> LadderLog = new List<PlayerPvpLadderEvent>();
		/// <summary>The 3v3 arena's ticket (UEArenaMan.TICKET_STATUS): none, paid in gold or in diamonds.</summary>
		public int ArenaTicket;
	}

	static class Arena
	{
		/// <summary>The ring's template, as DlgArenaOffLine asks for it.</summary>
		public const uint RingTemplate = 1447;
		public const int DailyChallenges = 5;
		const byte ArenaWorld = 6, FieldWorld = 4, Teleport = 1;
		const int FightTime = 3, LeaveTime = 10;
		/// <summary>The diamonds a new best rank brings, a rank climbed.</summary>
		const int BestRankCash = 10;

		static readonly LadderFighter[] Images = {
			new LadderFighter { Id = (1L << 52) + 19001, Name = "Garrick", Prof = 1, Gender = 0, Level = 12, FightValue = 900 },
			new LadderFighter { Id = (1L << 52) + 19002, Name = "Ysolde", Prof = 3, Gender = 1, Level = 10, FightValue = 700 },
			new LadderFighter { Id = (1L << 52) + 19003, Name = "Brannoc", Prof = 1, Gender = 0, Level = 8, FightValue = 500 },
			new LadderFighter { Id = (1L << 52) + 19004, Name = "Mira", Prof = 3, Gender = 1, Level = 6, FightValue = 300 },
		};

		/// <summary>The role's ladder, made the first time it is asked for: the images, then the role, whose level and fight power are its own as they are now.</summary>
		static List<LadderFighter> Ladder(Role r)
		{
			if (r.Ladder == null)
			{
				r.Ladder = Images.Select(f => new LadderFighter { Id = f.Id, Name = f.Name, Prof = f.Prof, Gender = f.Gender, Level = f.Level, FightValue = f.FightValue }).ToList();
				r.Ladder.Add(new LadderFighter { Id = r.Id, Name = r.Name, Prof = r.Prof, Gender = r.Gender });
				r.LadderBest = r.Ladder.Count;
			}
			LadderFighter self = r.Ladder.Find(f => f.Id == r.Id);
			self.Level = r.Level;
			self.FightValue = (uint)Profile.FightPower(r);
			return r.Ladder;
		}

		[Command(UEGSCmdC2S.QUERY_PVPLADDER_DATA)]
		static void QueryPvpLadderData(Link link, OctetsStreamLE cmd)
		{
			Role r = link.Role;
			GetPvpTopSpec_Re re = new GetPvpTopSpec_Re { roleid = r.Id, tid = (int)RingTemplate };
			lock (World.Lock)
			{
				List<LadderFighter> ladder = Ladder(r);
				int rank = ladder.FindIndex(f => f.Id == r.Id) + 1;
				re.selfrank = rank;
				re.high_rank = r.LadderBest;
				re.maxsize = ladder.Count;
				for (int i = Math.Max(0, rank - 4); i < rank - 1; i++)
				{
					re.items.Add(Item(ladder[i]));
					re.poslist.Add(i + 1);
				}
				link.SendCommand(Replies.Command(UEGSCmdS2C.PVPLADDER_CHALLENGE_DATA).marshal(r.LadderChallenges).marshal(0).marshal(DailyChallenges));
			}
			link.Send(re);
			link.Log("ladder: rank " + re.selfrank + ", " + re.items.Count + " rivals");
		}

		/// <summary>A fighter as a rank list's row: its name, profession and gender, and its image's level, fight power and gender (PvpLadderBrief).</summary>
		static TopItem Item(LadderFighter f)
		{
			PvpLadderBrief brief = new PvpLadderBrief { level = f.Level, fight_value = f.FightValue, gender = f.Gender, league_name = new Octets() };
			return new TopItem { roleid = f.Id, name = Octets.wrap(f.Name, "UNICODE"), prof = f.Prof, gender = f.Gender, extdata = brief.marshal(new OctetsStream()) };
		}

		/// <summary>The ladder's rank list (GetIntimeTop of list 8001, Ranks): a page of the role's ladder, best first, and the role's rank.</summary>
		public static GetIntimeTop_Re LadderPage(Role r, GetIntimeTop p, int pageSize)
		{
			GetIntimeTop_Re re = new GetIntimeTop_Re { tid = p.tid, pageid = p.pageid };
			lock (World.Lock)
			{
				List<LadderFighter> ladder = Ladder(r);
				re.maxsize = ladder.Count;
				re.selfrank = ladder.FindIndex(f => f.Id == r.Id) + 1;
				foreach (LadderFighter f in ladder.Skip(p.pageid * pageSize).Take(pageSize))
					re.items.Add(Item(f));
			}
			return re;
		}

		/// <summary>A challenge (from Dungeons' CREATE_INSTANCE of the ring): the role goes into the ring.</summary>
		public static void Challenge(Link link, DYNAMIC_INSTANCE_CONFIG ring, long rival, int rank)
		{
			Role r = link.Role;
			int result = (int)USRC_CODE.SRC_SUCCESS;
			lock (World.Lock)
			{
				List<LadderFighter> ladder = Ladder(r);
				if (r.LadderChallenges <= 0)
					result = (int)USRC_CODE.SRC_INST_NO_HP;
				else if (r.Instance != 0 || rank < 1 || rank > ladder.Count || ladder[rank - 1].Id != rival)
					result = -1;
				else
				{
					r.LadderChallenges--;
					r.LadderRival = rival;
					r.LadderRivalRank = rank;
					r.Instance = RingTemplate;
				}
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.INSTANCE_CREATE_RESULT).marshal(result).marshal(RingTemplate).marshal(r.Id));
			if (result != (int)USRC_CODE.SRC_SUCCESS)
			{
				link.Log("ladder challenge refused: " + result);
				return;
			}
			link.Log("ladder: challenges rank " + rank);
			link.SendCommand(Replies.Command(UEGSCmdS2C.NOTIFY_HOSTPOS).marshal(r.X).marshal(r.Y).marshal(r.Z)
				.marshal(r.Dir).marshal(ring.id_instance).marshal(Teleport));
			link.SendCommand(Replies.Command(UEGSCmdS2C.WORLD_STATUS).marshal(ArenaWorld).marshal((int)RingTemplate)
				.marshal(0).marshal(0L).marshal(0L));
		}

		[Command(UEGSCmdC2S.ENTER_PVPLADDER_COMBA)]
		static void EnterPvpLadderCombat(Link link, OctetsStreamLE cmd)
		{
			if (link.Role.Instance != RingTemplate)
				return;
			DYNAMIC_INSTANCE_CONFIG ring = AppData.Get<DYNAMIC_INSTANCE_CONFIG>(RingTemplate);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PVPLADDER_COMBAT_OPEN).marshal(ring.last_seconds));
			After(FightTime, () => Fought(link));
		}

		/// <summary>Runs act after some seconds, unless the client has gone.</summary>
		internal static void After(int seconds, Action act)
		{
			Timer timer = null;
			timer = new Timer(_ =>
			{
				timer.Dispose();
				try
				{
					act();
				}
				catch (Exception e) when (e is System.Net.Sockets.SocketException || e is ObjectDisposedException)
				{
					// the client has gone
				}
			}, null, seconds * 1000, Timeout.Infinite);
		}

		/// <summary>The fight is won: the role and its rival swap ranks, both are logged.</summary>
		static void Fought(Link link)
		{
			Role r = link.Role;
			int oldRank, newRank, lastBest, cash;
			lock (World.Lock)
			{
				if (r.Instance != RingTemplate || r.LadderRival == 0)
					return;
				List<LadderFighter> ladder = Ladder(r);
				oldRank = ladder.FindIndex(f => f.Id == r.Id) + 1;
				newRank = r.LadderRivalRank;
				LadderFighter rival = ladder[newRank - 1];
				ladder[newRank - 1] = ladder[oldRank - 1];
				ladder[oldRank - 1] = rival;
				lastBest = r.LadderBest;
				cash = newRank < lastBest ? (lastBest - newRank) * BestRankCash : 0;
				r.LadderBest = Math.Min(r.LadderBest, newRank);
				r.BindCash += cash;
				r.LadderRival = 0;
				r.LadderLog.Add(new PlayerPvpLadderEvent { isattacker = 1, iswin = 1, target_id = rival.Id, target_name = Octets.wrap(rival.Name, "UNICODE"),
					newrank = newRank, oldrank = oldRank, timestamp = (uint)World.Now, level = rival.Level, fight_value = rival.FightValue, prof = rival.Prof });
			}
			link.Log("ladder: won, rank " + oldRank + " -> " + newRank);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PVPLADDER_CHALLENGE_AWARD).marshal(newRank).marshal((sbyte)1).marshal(FightTime)
				.marshal(cash).marshal(lastBest));
			After(LeaveTime, () => Leave(link));
		}

		[Command(UEGSCmdC2S.PVPLADDER_LEAVE)]
		static void PvpLadderLeave(Link link, OctetsStreamLE cmd)
		{
			Leave(link);
		}

		static void Leave(Link link)
		{
			Role r = link.Role;
			lock (World.Lock)
			{
				if (r.Instance != RingTemplate)
					return;
				r.Instance = 0;
			}
			link.Log("ladder: left the ring");
			link.SendCommand(Replies.Command(UEGSCmdS2C.NOTIFY_HOSTPOS).marshal(r.X).marshal(r.Y).marshal(r.Z)
				.marshal(r.Dir).marshal(r.WorldTid).marshal(Teleport));
			link.SendCommand(Replies.Command(UEGSCmdS2C.WORLD_STATUS).marshal(FieldWorld).marshal(0).marshal(0).marshal(0L).marshal(0L));
		}

		[Protocol(LANRAREL.GetPvpladderRecord.PROTOCOL_TYPE)]
		static void GetPvpladderRecord(Link link, GetPvpladderRecord p)
		{
			GetPvpladderRecord_Re re = new GetPvpladderRecord_Re { roleid = link.Role.Id };
			lock (World.Lock)
			{
				foreach (PlayerPvpLadderEvent e in link.Role.LadderLog)
					re.events.Add(e);
				re.combo = link.Role.LadderLog.Count;
			}
			link.Send(re);
		}

		[Protocol(LANRAREL.GetArenaInfo.PROTOCOL_TYPE)]
		static void GetArenaInfo(Link link, GetArenaInfo p)
		{
			lock (World.Lock)
				link.Send(new GetArenaInfo_Re { roleid = link.Role.Id, arena_status = link.Role.ArenaTicket, arena_day_win = link.Role.ArenaDayWin,
					arena_day_total = link.Role.ArenaDayTotal, arena_week_win = link.Role.ArenaWeekWin, arena_week_total = link.Role.ArenaWeekTotal });
		}

		[Command(UEGSCmdC2S.PAY_ARENA_TICKET)]
		static void PayArenaTicket(Link link, OctetsStreamLE cmd)
		{
			UEArenaMan.TICKET_TYPE type = (UEArenaMan.TICKET_TYPE)cmd.unmarshal_sbyte();
			ARENA_CONFIG config = AppData.Get<ARENA_CONFIG>(5470);
			Role r = link.Role;
			bool paid = false;
			lock (World.Lock)
			{
				if (config != null && r.ArenaTicket == (int)UEArenaMan.TICKET_STATUS.TICKET_STATUS_NULL)
				{
					if (type == UEArenaMan.TICKET_TYPE.MONEY && r.Money >= config.money_ticket_price)
					{
						r.Money -= config.money_ticket_price;
						r.ArenaTicket = (int)UEArenaMan.TICKET_STATUS.TICKET_STATUS_MONEY;
						paid = true;
					}
					else if (type == UEArenaMan.TICKET_TYPE.CASH && r.Cash >= config.cash_ticket_price)
					{
						r.Cash -= config.cash_ticket_price;
						r.ArenaTicket = (int)UEArenaMan.TICKET_STATUS.TICKET_STATUS_CASH;
						paid = true;
					}
				}
			}
			link.Log("arena ticket " + type + (paid ? " paid" : " refused"));
			if (!paid)
				return;
			Items.SendMoney(link);
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_CASH).marshal(r.Cash));
			GetArenaInfo(link, null);
		}
	
		/// <summary>The 3v3 arena's instance, as UEArenaMan names it.</summary>
		public const uint Arena3v3Template = UEArenaMan.ARENA3V3_INSTANCEID;
		const int StartDelay = 2, CountDown = 5, FirstKill = 2, MatchTime3v3 = 10;

		/// <summary>
		/// The fighters of a match with no fighters of its own: the role and the field's players on one side, the
		/// ladder's fighters but the first few (skipped) on the other (the battlefield's, the chaos war's and the 3v3's).
		/// </summary>
		internal static List<ArenaFighter> Fighters(Role r, int skipped, byte side, byte otherSide)
		{
			List<ArenaFighter> sides = new List<ArenaFighter> { new ArenaFighter { Id = r.Id, Name = r.Name, Prof = r.Prof, Gender = r.Gender, Level = r.Level, Faction = side } };
			foreach (Resident p in Presence.Players)
				sides.Add(new ArenaFighter { Id = p.Id, Name = p.Name, Prof = p.Prof, Gender = p.Gender, Level = p.Level, Faction = side });
			foreach (LadderFighter f in Images.Skip(skipped))
				sides.Add(new ArenaFighter { Id = f.Id, Name = f.Name, Prof = f.Prof, Gender = f.Gender, Level = f.Level, Faction = otherSide });
			return sides;
		}

		/// <summary>The 3v3 match's sides: the role and the field's players (faction 0), three of the ladder's fighters (1).</summary>
		public static List<ArenaFighter> Sides(Role r)
		{
			return Fighters(r, 1, 0, 1);
		}

		/// <summary>A fighter in a match's command: its id, name, side, level, profession, gender and server.</summary>
		internal static OctetsStreamLE Fighter(OctetsStreamLE os, ArenaFighter f)
		{
			return Replies.Name(os.marshal(f.Id), f.Name).marshal(f.Faction).marshal(f.Level).marshal(f.Prof).marshal(f.Gender).marshal(World.ClusterId);
		}

		/// <summary>All have accepted the 3v3 match (Team.cs): the role is moved into the arena's instance.</summary>
		public static void Enter3v3(Link link)
		{
			Role r = link.Role;
			DYNAMIC_INSTANCE_CONFIG config = AppData.Get<DYNAMIC_INSTANCE_CONFIG>(Arena3v3Template);
			lock (World.Lock)
			{
				if (config == null || r.Instance != 0)
					return;
				r.Instance = Arena3v3Template;
				r.InstanceEntered = World.Now;
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.INSTANCE_CREATE_RESULT).marshal((int)USRC_CODE.SRC_SUCCESS).marshal(Arena3v3Template).marshal(r.Id));
			link.Log("3v3: entered the arena");
			Dungeons.MoveTo(link, config.id_instance, ArenaWorld, Arena3v3Template, config.last_seconds + CountDown);
			After(StartDelay, () => Start3v3(link));
		}

		static void Start3v3(Link link)
		{
			List<ArenaFighter> sides;
			lock (World.Lock)
			{
				if (link.Role.Instance != Arena3v3Template)
					return;
				sides = Sides(link.Role);
			}
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.ARENA_BATTLE_START).marshal(CountDown).marshal((sbyte)sides.Count);
			foreach (ArenaFighter f in sides)
				Fighter(os, f);
			link.SendCommand(os);
			link.Log("3v3: the match starts in " + CountDown + " s");
			After(CountDown + FirstKill, () => Kill3v3(link));
			After(CountDown + MatchTime3v3, () => Result3v3(link));
		}

		/// <summary>The side of more levels wins (the role's at a tie).</summary>
		static byte Winner(List<ArenaFighter> sides)
		{
			return (byte)(sides.Where(f => f.Faction == 0).Sum(f => f.Level) >= sides.Where(f => f.Faction == 1).Sum(f => f.Level) ? 0 : 1);
		}

		/// <summary>The first kill: the winning side's strongest slays the other side's weakest.</summary>
		static void Kill3v3(Link link)
		{
			ArenaFighter killer, victim;
			lock (World.Lock)
			{
				if (link.Role.Instance != Arena3v3Template)
					return;
				List<ArenaFighter> sides = Sides(link.Role);
				byte winner = Winner(sides);
				killer = sides.Where(f => f.Faction == winner).OrderByDescending(f => f.Level).First();
				victim = sides.Where(f => f.Faction != winner).OrderBy(f => f.Level).First();
			}
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.ARENA_KILL_INFO);
			foreach (ArenaFighter f in new[] { victim, killer })
				Replies.Name(os.marshal(f.Id).marshal((int)f.Faction), f.Name).marshal(f.Level).marshal(f.Prof).marshal(f.Gender).marshal(World.ClusterId);
			link.SendCommand(os);
			link.Log("3v3: " + killer.Name + " slew " + victim.Name);
		}

		/// <summary>The match is over: the record counts it, a win brings the arena config's gold for the day's wins.</summary>
		static void Result3v3(Link link)
		{
			Role r = link.Role;
			List<ArenaFighter> sides;
			byte winner;
			int gold = 0;
			lock (World.Lock)
			{
				if (r.Instance != Arena3v3Template)
					return;
				sides = Sides(r);
				winner = Winner(sides);
				r.ArenaDayTotal++;
				r.ArenaWeekTotal++;
				if (winner == 0)
				{
					r.ArenaDayWin++;
					r.ArenaWeekWin++;
					ARENA_CONFIG config = AppData.Get<ARENA_CONFIG>(5470);
					ARENA_CONFIG.Award_Item award = config.moneyAwards[Math.Min(r.ArenaDayWin, config.moneyAwards.Length - 1)].awards[0];
					if (award.id == -2)
						gold = award.mount;
					r.Money += gold;
				}
			}
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.ARENA_BATTLE_RESULT).marshal((sbyte)winner).marshal((sbyte)sides.Count);
			foreach (ArenaFighter f in sides)
				Fighter(os, f).marshal((byte)(f.Faction == winner ? 1 : 0)).marshal((long)f.Level * 1000);
			link.SendCommand(os);
			link.Log("3v3: " + (winner == 0 ? "won, " + gold + " gold" : "lost"));
			if (gold > 0)
				Items.SendMoney(link);
			GetArenaInfo(link, null);
			DYNAMIC_INSTANCE_CONFIG instance = AppData.Get<DYNAMIC_INSTANCE_CONFIG>(Arena3v3Template);
			After((int)instance.count_down_on_finish, () => Dungeons.Close(link, Arena3v3Template));
		}
	}
}
