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
// diamonds at the arena config's price (PAY_ARENA_TICKET).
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

	sealed partial class Role
	{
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

		/// <summary>The role's ladder, made the first time it is asked for: the images, then the role.</summary>
		static List<LadderFighter> Ladder(Role r)
		{
			if (r.Ladder == null)
			{
				r.Ladder = Images.Select(f => new LadderFighter { Id = f.Id, Name = f.Name, Prof = f.Prof, Gender = f.Gender, Level = f.Level, FightValue = f.FightValue }).ToList();
				r.Ladder.Add(new LadderFighter { Id = r.Id, Name = r.Name, Prof = r.Prof, Gender = r.Gender, Level = r.Level });
				r.LadderBest = r.Ladder.Count;
			}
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
				link.Send(new GetArenaInfo_Re { roleid = link.Role.Id, arena_status = link.Role.ArenaTicket });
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
	}
}
