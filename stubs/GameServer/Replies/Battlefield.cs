// Stand-in for the game's game server: the battlefield and the chaos war, which have no fighters here.
// Their queues (PlatformRegister, Team.cs) are left 3 s after joining (PlatformCancel_Re) and the role
// is moved into the mode's instance (the chaos war takes its entry item, a War Token, first). The
// battlefield: the role and the field's two players attack, two of the ladder's fighters defend; 2 s
// in, the start (BATTLE_START, a 5 s count-down), then the sides' scores as they grow over the 10 s
// fight (BATTLE_BRIEF_INFO; GET_BATTLE_INFO is answered with the standings, a BATTLE_RESULT of no
// winner), a fighter scoring ten a level; at the end the side of the higher score wins, an even score
// is a draw (BATTLE_RESULT), and each gets the config's exp and War Tokens for its rank on its side
// (the winners' coefficients, else the losers'). The chaos war: the role, the field's players and three
// of the ladder's fighters, each for itself; 2 s in, the start (CHAOS_WAR_START, 5 s), then every 2 s
// the weakest left falls to the strongest (CHAOS_WAR_INFO, its rank the number left), until the role
// falls or stands alone (a tie goes to the role); its rank brings the config's tier of Chaos Crystals
// (at most the config's number a day) and its second item (CHAOS_WAR_RESULT). Each instance closes when
// its config's count-down on finish is out (or the role leaves, LEAVE_INSTANCE).
using System;
using System.Collections.Generic;
using System.Linq;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>When the battlefield's fight began; the chaos war's crystals won today.</summary>
		public int BattleBegun;
		public int ChaosCrystals;
	}

	static class Battlefield
	{
		const byte DungeonWorld = 2;
		const byte Attacker = (byte)BATTLE_INFO_FACTION.BATTLE_INFO_ATTACKER, Defender = (byte)BATTLE_INFO_FACTION.BATTLE_INFO_DEFENCER;
		const int StartDelay = 2, CountDown = 5, FightTime = 10, BriefTime = 3, KillTime = 2, ScorePerLevel = 10;

		/// <summary>The queue has found the match: the role goes into the battlefield's or the chaos war's instance.</summary>
		public static void Matched(Link link, int tid, int type)
		{
			Role r = link.Role;
			DYNAMIC_INSTANCE_CONFIG config = AppData.Get<DYNAMIC_INSTANCE_CONFIG>((uint)tid);
			bool chaos = type == (int)UETeamPlatformBaseMan.PlatformType.CHAORS_WAR_INSTANCE;
			lock (World.Lock)
			{
				if (!r.Queues.Remove(tid))
					return;
			}
			link.Send(new LANRAREL.PlatformCancel_Re { tid = tid, platform_type = type });
			lock (World.Lock)
			{
				if (config == null || r.Instance != 0 || chaos && !Economy.Take(link, config.premise_item.id, config.premise_item.cost))
				{
					link.Log((chaos ? "chaos war" : "battlefield") + " refused");
					return;
				}
				r.Instance = (uint)tid;
				r.InstanceEntered = World.Now;
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.INSTANCE_CREATE_RESULT).marshal((int)USRC_CODE.SRC_SUCCESS).marshal(tid).marshal(r.Id));
			link.Log((chaos ? "chaos war" : "battlefield") + ": entered");
			Dungeons.MoveTo(link, config.id_instance, DungeonWorld, (uint)tid, config.last_seconds + CountDown);
			if (chaos)
				Arena.After(StartDelay, () => ChaosStart(link, (uint)tid));
			else
				Arena.After(StartDelay, () => BattleStart(link, (uint)tid));
		}

		/// <summary>The battlefield's sides: the role and the field's players attack, two of the ladder's fighters defend.</summary>
		static List<ArenaFighter> Sides(Role r)
		{
			return Arena.Fighters(r, 2, Attacker, Defender);
		}

		static int Score(ArenaFighter f, int elapsed)
		{
			return f.Level * ScorePerLevel * Math.Max(0, Math.Min(elapsed, FightTime)) / FightTime;
		}

		static void BattleStart(Link link, uint tid)
		{
			Role r = link.Role;
			List<ArenaFighter> sides;
			lock (World.Lock)
			{
				if (r.Instance != tid)
					return;
				sides = Sides(r);
				r.BattleBegun = World.Now + CountDown;
			}
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.BATTLE_START).marshal(CountDown).marshal((sbyte)sides.Count);
			foreach (ArenaFighter f in sides)
				Arena.Fighter(os, f);
			link.SendCommand(os);
			link.Log("battlefield: starts in " + CountDown + " s");
			for (int t = BriefTime; t < FightTime; t += BriefTime)
				Arena.After(CountDown + t, () => Brief(link, tid));
			Arena.After(CountDown + FightTime, () => BattleEnd(link, tid));
		}

		/// <summary>The scores so far (BATTLE_BRIEF_INFO): the role's own, each side's.</summary>
		static void Brief(Link link, uint tid)
		{
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.BATTLE_BRIEF_INFO);
			lock (World.Lock)
			{
				if (r.Instance != tid)
					return;
				int elapsed = World.Now - r.BattleBegun;
				List<ArenaFighter> sides = Sides(r);
				os.marshal(Attacker).marshal(Score(sides[0], elapsed)).marshal((byte)0).marshal((byte)(Score(sides[0], elapsed) / 50)).marshal((byte)0).marshal((byte)0).marshal((byte)2);
				foreach (byte side in new[] { Attacker, Defender })
					os.marshal(side).marshal(sides.Where(f => f.Faction == side).Sum(f => Score(f, elapsed) / 50)).marshal(sides.Where(f => f.Faction == side).Sum(f => Score(f, elapsed)));
			}
			link.SendCommand(os);
		}

		[Command(UEGSCmdC2S.GET_BATTLE_INFO)]
		static void GetBattleInfo(Link link, OctetsStreamLE cmd)
		{
			Role r = link.Role;
			int elapsed;
			lock (World.Lock)
			{
				if (r.Instance != UEBattleMan.BATTLE_INSTANCEID)
					return;
				elapsed = World.Now - r.BattleBegun;
			}
			link.SendCommand(Result(r, (sbyte)BATTLE_RESULT_WIN_FACTION.BATTLE_RESULT_SAME, elapsed, null));
		}

		/// <summary>
		/// A BATTLE_RESULT: each fighter's rank on its side by score, and, when awards is given, the exp
		/// and War Tokens of its rank's tier (a fighter of the winning side by the winners' coefficients).
		/// </summary>
		static OctetsStreamLE Result(Role r, sbyte winner, int elapsed, Dictionary<long, KeyValuePair<long, int>> awards)
		{
			BATTLE_FIELD_CONFIG config = AppData.Get<BATTLE_FIELD_CONFIG>(UEBattleMan.BATTLE_ID);
			TASK_FIX_CONFIG fix = AppData.Get<TASK_FIX_CONFIG>((uint)config.exp_fix_config);
			List<ArenaFighter> sides = Sides(r);
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.BATTLE_RESULT).marshal(winner).marshal((byte)sides.Count);
			foreach (ArenaFighter f in sides)
			{
				int score = Score(f, elapsed);
				int rank = sides.Count(o => o.Faction == f.Faction && Score(o, elapsed) > score) + 1;
				long exp = 0;
				int items = 0;
				if (awards != null)
				{
					bool won = f.Faction == winner;
					int tier = Array.FindIndex(config.award_infos, a => a.threshold >= rank);
					float factor = f.Level <= fix.task_factor.Length ? fix.task_factor[f.Level - 1] : 0f;
					exp = (long)(config.base_exp * (won ? config.win_exp_coef : config.lose_exp_coef) * factor);
					items = tier < 0 ? 0 : (int)(config.award_infos[tier].award_item_num * (won ? config.win_item_coef : config.lose_item_coef));
					awards[f.Id] = new KeyValuePair<long, int>(exp, items);
				}
				Arena.Fighter(os, f)
					.marshal((byte)rank).marshal(score).marshal((byte)0).marshal((byte)(score / 50)).marshal((byte)0).marshal((byte)0)
					.marshal((long)score * 100).marshal(exp).marshal(items);
			}
			return os;
		}

		/// <summary>The fight is over: the higher score wins, an even one is a draw; the role gets its award.</summary>
		static void BattleEnd(Link link, uint tid)
		{
			Role r = link.Role;
			Dictionary<long, KeyValuePair<long, int>> awards = new Dictionary<long, KeyValuePair<long, int>>();
			OctetsStreamLE os;
			sbyte winner;
			lock (World.Lock)
			{
				if (r.Instance != tid)
					return;
				List<ArenaFighter> sides = Sides(r);
				int attack = sides.Where(f => f.Faction == Attacker).Sum(f => Score(f, FightTime)), defence = sides.Where(f => f.Faction == Defender).Sum(f => Score(f, FightTime));
				winner = (sbyte)(attack > defence ? Attacker : attack < defence ? Defender : (byte)BATTLE_RESULT_WIN_FACTION.BATTLE_RESULT_SAME);
				os = Result(r, winner, FightTime, awards);
			}
			Brief(link, tid);
			link.SendCommand(os);
			KeyValuePair<long, int> award = awards[r.Id];
			link.Log("battlefield: " + (winner == Attacker ? "won" : winner == Defender ? "lost" : "a draw") + ", " + award.Key + " exp, " + award.Value + " War Tokens");
			if (award.Value > 0)
				lock (World.Lock)
					Economy.Give(link, AppData.Get<BATTLE_FIELD_CONFIG>(UEBattleMan.BATTLE_ID).award_item_tid, award.Value);
			Combat.GainExp(link, award.Key);
			DYNAMIC_INSTANCE_CONFIG config = AppData.Get<DYNAMIC_INSTANCE_CONFIG>(tid);
			Arena.After((int)config.count_down_on_finish, () => Dungeons.Close(link, tid));
		}

		/// <summary>The chaos war's fighters, each for itself: the role, the field's players, three of the ladder's fighters.</summary>
		static List<ArenaFighter> ChaosFighters(Role r)
		{
			return Arena.Fighters(r, 1, 0, 0);
		}

		/// <summary>The order they fall in: the weakest first, the role after others of its level.</summary>
		static List<ArenaFighter> FallOrder(Role r)
		{
			return ChaosFighters(r).OrderBy(f => f.Level).ThenBy(f => f.Id == r.Id ? 1 : 0).ToList();
		}

		static void ChaosStart(Link link, uint tid)
		{
			Role r = link.Role;
			List<ArenaFighter> all;
			lock (World.Lock)
			{
				if (r.Instance != tid)
					return;
				all = ChaosFighters(r);
			}
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.CHAOS_WAR_START).marshal(CountDown).marshal((sbyte)all.Count);
			foreach (ArenaFighter f in all)
				Replies.Name(os.marshal(f.Id), f.Name).marshal(f.Level).marshal(f.Prof).marshal(f.Gender).marshal(World.ClusterId);
			link.SendCommand(os);
			link.Log("chaos war: starts in " + CountDown + " s");
			Arena.After(CountDown + KillTime, () => ChaosKill(link, tid, 0));
		}

		/// <summary>The n-th fall: the weakest left falls to the strongest; the war ends for the role when it falls or stands alone.</summary>
		static void ChaosKill(Link link, uint tid, int n)
		{
			Role r = link.Role;
			ArenaFighter victim, killer;
			int left;
			lock (World.Lock)
			{
				if (r.Instance != tid)
					return;
				List<ArenaFighter> order = FallOrder(r);
				left = order.Count - n;
				victim = order[n];
				killer = order[order.Count - 1].Id == victim.Id ? null : order[order.Count - 1];
			}
			if (left == 1)
			{
				ChaosEnd(link, tid, 1);
				return;
			}
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.CHAOS_WAR_INFO);
			Replies.Name(os.marshal(victim.Id), victim.Name).marshal(victim.Level).marshal(victim.Prof).marshal(victim.Gender).marshal(World.ClusterId).marshal((sbyte)left);
			Replies.Name(os.marshal(killer.Id), killer.Name).marshal(killer.Level).marshal(killer.Prof).marshal(killer.Gender).marshal(World.ClusterId);
			link.SendCommand(os);
			link.Log("chaos war: " + killer.Name + " slew " + victim.Name + ", rank " + left);
			if (victim.Id == r.Id)
				ChaosEnd(link, tid, left);
			else
				Arena.After(KillTime, () => ChaosKill(link, tid, n + 1));
		}

		/// <summary>The role's war is over at that rank: its tier's crystals (within the day's most) and second item.</summary>
		static void ChaosEnd(Link link, uint tid, int rank)
		{
			Role r = link.Role;
			CHAOS_WAR_CONFIG config = AppData.Get<CHAOS_WAR_CONFIG>(UEChaorsWarMan.CHAORS_WAR_ID);
			int tier = Array.FindIndex(config.awardInfos, a => a.threshold >= rank);
			int crystals = 0, remain, item = 0, count = 0;
			lock (World.Lock)
			{
				if (tier >= 0)
				{
					crystals = Math.Min(config.awardInfos[tier].award_chaos_war_item_num, config.chaos_war_item_max_num - r.ChaosCrystals);
					item = config.awardInfos[tier].award_item_tid;
					count = config.awardInfos[tier].award_item_num;
				}
				r.ChaosCrystals += crystals;
				remain = config.chaos_war_item_max_num - r.ChaosCrystals;
				if (crystals > 0)
					Economy.Give(link, config.chaos_war_item_tid, crystals);
				if (count > 0)
					Economy.Give(link, item, count);
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.CHAOS_WAR_RESULT).marshal(r.Id).marshal((sbyte)rank).marshal(config.chaos_war_item_tid)
				.marshal(crystals).marshal(remain).marshal(item).marshal(count));
			link.Log("chaos war: rank " + rank + ", " + crystals + " crystals, " + count + " of " + item);
			DYNAMIC_INSTANCE_CONFIG instance = AppData.Get<DYNAMIC_INSTANCE_CONFIG>(tid);
			Arena.After((int)instance.count_down_on_finish, () => Dungeons.Close(link, tid));
		}
	}
}
