// Stand-in for the game's servers: the leagues' activities. The times are the app package's league
// activity config (5493): the banquet (dinner) runs all day, the league war on no weekday but the
// purgatory war, all day on the server's first day (GetLeagueActivityCfg gives the time till it, below 0
// once on; a week later once fought). A league founded while it is on is told (its notice); its chairman
// chooses the war's map (SetLeagueActivity): the league enters the war, the host gets the war's state and
// the leagues' scores (their members' levels and kill points), each league's kill ranking
// (GET_LEAGUE_KILLER_TOP_LIST), and after WarSeconds the result: the best score wins, each league gets the
// kill points of its place, and the host gains the war's experience (Combat.GainExp). Iron, whose chairman
// is a resident, then calls its boss, up for its
// boss_war_time; a role joining Iron meanwhile is told (the boss's notice and time). A league's dinner is
// declared by its chairman (SetLeagueActivity): till then GetLeagueActivity answers it is not ready;
// once declared, the league gets the declaration (LeagueBroadcast, which tells where it is) and the
// dinner's state (LEAGUE_DINNER_INFO: its cash and who donated how much), and each donation
// (LEAGUE_DINNER_DONATE) costs the donor diamonds. A member who knows of the declared dinner is given,
// each banquet_task_deliver_interval of config 5493 that it stands at the dinner, the experience of the
// banquet task (banquet_task_id), more by banquet_levelup_exp_enhance_ratio for each level the donations
// raised the dinner (RECEIVE_EXP with the task reason and the task's id, then Combat.GainExp). The altars
// (GET_SACRIFICE_DATA) each want items of the pack (sacrifice configs 20021-20025); a sacrifice (SACRIFICE)
// takes them and completes the altar.
// Aria lacks the herbs for two of her altars: she asks her league for help (a league chat line with its
// link, MSG_LEAGUE_HELP_SACRIFICE) as soon as another member is online in it (one joins). A member who taps
// the link is told what the altar wants (HelpSacrifice, only asking: ERR_LEAGUE_HELP_INFO_OK); helping gives
// the herbs of the helper's pack, completes her altar and is told to the league (MSG_LEAGUE_HELP_SACRIFICE_RE),
// once a day for each helper.
using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>The altars (by index) the role has completed this period.</summary>
		public readonly HashSet<int> Altars = new HashSet<int>();
		/// <summary>How often the role has helped others' altars today.</summary>
		public byte HelpsGiven;
		/// <summary>The link on which the league's dinner gives the role its experience, or null.</summary>
		public Link Feasting;
	}

	/// <summary>A member's call for help at one of its altars, known by its token.</summary>
	sealed class HelpCall
	{
		public Role Role;
		public int Altar, Token;
	}

	static class LeagueActivity
	{
		const byte Dinner = (byte)UELeagueActivityMan.LeagueActivityType.Dinner;
		/// <summary>Where the dinner is laid: the field map, near where roles start.</summary>
		const int DinnerMap = World.FieldMap;
		const float DinnerX = 4f, DinnerZ = 4f;
		/// <summary>How near the dinner's place a role stands to be at the dinner.</summary>
		const float DinnerReach = 3f;
		/// <summary>What a donation to the dinner costs in diamonds (banquet_levelup_cash_required of config 5493).</summary>
		const int DonationCash = 2;
		/// <summary>The altars' sacrifice configs, and what each wants (the herb of the pack, 2 of it).</summary>
		static readonly int[] Altars = { 20021, 20022, 20023, 20024, 20025 };
		const int AltarItem = 18003, AltarItemCount = 2;

		static readonly Dictionary<long, Dictionary<long, int>> donations = new Dictionary<long, Dictionary<long, int>>();
		/// <summary>How often a day a role may help (sacrifice_max_help_num of the special-id config 57).</summary>
		const int MaxHelps = 1;
		/// <summary>The calls for help not answered yet: Aria's, at her second and third altars.</summary>
		static readonly List<HelpCall> helpCalls = new List<HelpCall>
		{
			new HelpCall { Role = Society.Aria, Altar = 1, Token = 20031 },
			new HelpCall { Role = Society.Aria, Altar = 2, Token = 20032 },
		};

		[Protocol(LANRAREL.GetLeagueActivityCfg.PROTOCOL_TYPE)]
		static void GetLeagueActivityCfg(Link link, GetLeagueActivityCfg p)
		{
			link.Send(new GetLeagueActivityCfg_Re { roleid = link.Role.Id, remain_time = PurgatoryRemain() });
		}

		const byte War = (byte)UELeagueActivityMan.LeagueActivityType.War;
		const byte Boss = (byte)UELeagueActivityMan.LeagueActivityType.Boss;
		/// <summary>When the stand-in started: its first day is the server's first day.</summary>
		static readonly DateTime opened = System.Diagnostics.Process.GetCurrentProcess().StartTime;
		/// <summary>How many purgatory wars have been fought: the next is a week after the last.</summary>
		static int warsFought;
		/// <summary>How long a war lasts in the stand-in, which has no fighters: its scores stand as the leagues' strength.</summary>
		const int WarSeconds = 20;
		/// <summary>Each league in a war with the map it chose (SetLeagueActivity).</summary>
		static readonly Dictionary<long, uint> warTargets = new Dictionary<long, uint>();

		/// <summary>
		/// The seconds till the purgatory war starts (below 0 once it has): config 5493's purgatory_war_start_weekday
		/// counts the server's days (1 its first day), the war starting at freewar_start_time; a week later once fought.
		/// </summary>
		static int PurgatoryRemain()
		{
			LEAGUE_ACTIVITY_CONFIG c = AppData.Get<LEAGUE_ACTIVITY_CONFIG>(5493);
			DateTime start = opened.Date.AddDays(c.purgatory_war_start_weekday - 1 + 7 * warsFought).AddSeconds(UETimeUtil.GetWeekdayTotalSeconds(c.freewar_start_time));
			return (int)(start - DateTime.Now).TotalSeconds;
		}

		/// <summary>Whether the purgatory war is on now: its day, between the config's war times.</summary>
		static bool WarOn()
		{
			LEAGUE_ACTIVITY_CONFIG c = AppData.Get<LEAGUE_ACTIVITY_CONFIG>(5493);
			int remain = PurgatoryRemain();
			return remain <= 0 && -remain < UETimeUtil.GetWeekdayTotalSeconds(c.freewar_end_time) - UETimeUtil.GetWeekdayTotalSeconds(c.freewar_start_time);
		}

		/// <summary>
		/// A league that comes to be while the war is on: its chairman is told the war is on (GetLeagueActivity_Re
		/// of the war, its target not chosen yet), the war's notice.
		/// </summary>
		public static void WarNotice(Link link)
		{
			if (WarOn())
				link.Send(Activity(link, War, false));
		}

		/// <summary>The league's score in the war: the strength of its members (10 a level of each) and its kill points.</summary>
		static int Score(LeagueState l)
		{
			int score = l.Kp;
			foreach (Role m in l.Members)
				score += m.Level * 10;
			return score;
		}

		/// <summary>The leagues in the war on a map: those that chose it, and the one holding it (the first league, Iron).</summary>
		static List<LeagueState> Fighting(uint map)
		{
			List<LeagueState> list = new List<LeagueState>();
			foreach (KeyValuePair<long, uint> t in warTargets)
			{
				LeagueState l = t.Value == map ? Leagues.Find(t.Key) : null;
				if (l != null)
					list.Add(l);
			}
			LeagueState holder = Leagues.Find(20001);
			if (holder != null && !list.Contains(holder))
				list.Add(holder);
			list.Sort((a, b) => Score(b).CompareTo(Score(a)));
			return list;
		}

		/// <summary>
		/// The chairman chooses the war's map (a war map of GetLeagueWarMapList): the league hears it (LeagueBroadcast), its
		/// notice turns ready; the league enters the war: the host's war state, the leagues' scores (LEAGUE_FREEWAR_INFO)
		/// and its own (LEAGUE_FREEWAR_SELF); after WarSeconds the war ends (EndWar).
		/// </summary>
		static void ChooseWarMap(Link link, SetLeagueActivity p)
		{
			SetLeagueActivity_Re r = new SetLeagueActivity_Re { roleid = link.Role.Id, activity_type = p.activity_type };
			LeagueState l;
			LeagueMessageInfo note = null;
			lock (World.Lock)
			{
				l = Leagues.Of(link.Role);
				if (l == null || link.Role.Caste < (byte)LEAGUE_CASTES.CASTE_VICECHAIRMAN || !WarOn() || p.map_id != (uint)World.FieldMap)
					r.retcode = (int)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
				else
				{
					warTargets[l.Id] = p.map_id;
					note = l.Note(LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_SET_ACTIVITY, link.Role, null);
					note.data = new OctetsStream().marshal(World.Now).marshal(War).marshal((int)p.line_id).marshal(p.map_id)
						.marshal(0f).marshal(0f).marshal(0f).marshal(link.Role.Caste).marshal(link.Role.Caste);
					link.Log(l.Name + " goes to war on map " + p.map_id + ", line " + p.line_id);
				}
			}
			link.Send(r);
			if (note == null)
				return;
			link.Send(new LeagueBroadcast { msginfo = note });
			GetLeagueActivity_Re ready = Activity(link, War, true);
			ready.line_id = p.line_id;
			ready.map_id = p.map_id;
			link.Send(ready);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_ENTER_SPEC_STATE).marshal(link.Role.Id).marshal((byte)UENetDef.SPEC_STATE.LEAGUE_WAR).marshal(0));
			WarInfo(link, p.map_id);
			Arena.After(WarSeconds, () => EndWar(link, l, p.map_id));
		}

		/// <summary>The war's scores on the map (UEGSS2CLeagueFreeWarInfo), then the host league's own (LEAGUE_FREEWAR_SELF).</summary>
		static void WarInfo(Link link, uint map)
		{
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.LEAGUE_FREEWAR_INFO);
			OctetsStreamLE self = Replies.Command(UEGSCmdS2C.LEAGUE_FREEWAR_SELF);
			lock (World.Lock)
			{
				List<LeagueState> list = Fighting(map);
				os.marshal((short)list.Count);
				foreach (LeagueState f in list)
					os.marshal(f.Id).marshal(Score(f));
				LeagueState l = Leagues.Of(link.Role);
				self.marshal(l.Id).marshal(Score(l));
			}
			link.SendCommand(os);
			link.SendCommand(self);
		}

		/// <summary>
		/// A league's kill ranking in the war (UEGSS2CLeagueKillerTopList): its members by their score (10 a level);
		/// no one has killed in the stand-in.
		/// </summary>
		[Command(UEGSCmdC2S.GET_LEAGUE_KILLER_TOP_LIST)]
		static void GetLeagueKillerTopList(Link link, OctetsStreamLE cmd)
		{
			long id = cmd.unmarshal_long();
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.LEAGUE_KILLER_TOP_LIST).marshal(id);
			lock (World.Lock)
			{
				LeagueState l = Leagues.Find(id);
				List<Role> members = l != null ? new List<Role>(l.Members) : new List<Role>();
				members.Sort((a, b) => b.Level.CompareTo(a.Level));
				os.marshal((uint)members.Count);
				foreach (Role m in members)
					Replies.Name(os.marshal(m.Id), m.Name).marshal(m.Prof).marshal(m.Gender).marshal(0u).marshal((uint)(m.Level * 10));
			}
			link.SendCommand(os);
		}

		/// <summary>
		/// The war ends: the league of the highest score wins (and holds the map); the host leaves the war state and gets
		/// the result (LEAGUE_FREEWAR_RESULT): the winner, its experience (the war's exp task's, freewar_exp_task_id, none
		/// here: 100 a level, which it gains), its score, and the kill points its league won by its place
		/// (free_war_award_kp, once its score reaches free_war_award_threshold), which its league gains; the next
		/// purgatory war is a week later (GetLeagueActivityCfg_Re).
		/// </summary>
		static void EndWar(Link link, LeagueState l, uint map)
		{
			LEAGUE_ACTIVITY_CONFIG c = AppData.Get<LEAGUE_ACTIVITY_CONFIG>(5493);
			long winner, exp = link.Role.Level * 100;
			int score, kp = 0;
			lock (World.Lock)
			{
				if (!warTargets.ContainsKey(l.Id))
					return;
				List<LeagueState> list = Fighting(map);
				winner = list[0].Id;
				score = Score(l);
				for (int place = 0; place < list.Count; place++)
				{
					int won = Score(list[place]) >= c.free_war_award_threshold && place < c.free_war_award_kp.Length ? c.free_war_award_kp[place] : 0;
					list[place].Kp += won;
					if (list[place] == l)
						kp = won;
				}
				warTargets.Clear();
				warsFought++;
				link.Log("the league war ends: " + list[0].Name + " wins; " + l.Name + " scores " + score + ", wins " + kp + " kill points");
				foreach (LeagueState f in list)
					if (f.Chairman >= Society.FirstId && f.Chairman <= Society.LastId)
						CallBoss(link, f, c);
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_LEAVE_SPEC_STATE).marshal(link.Role.Id).marshal((byte)UENetDef.SPEC_STATE.LEAGUE_WAR));
			link.SendCommand(Replies.Command(UEGSCmdS2C.LEAGUE_FREEWAR_RESULT).marshal(winner).marshal(exp).marshal((uint)score).marshal((uint)kp));
			Combat.GainExp(link, exp);
			link.Send(new LeagueReputationNotify { leagueid = l.Id, category = 0, reputation = l.Reputation() });
			link.Send(new GetLeagueActivityCfg_Re { roleid = link.Role.Id, remain_time = PurgatoryRemain() });
		}

		/// <summary>The leagues whose boss is up: the boss (its index in config 5493) and when its time ends.</summary>
		static readonly Dictionary<long, KeyValuePair<int, DateTime>> bosses = new Dictionary<long, KeyValuePair<int, DateTime>>();
		/// <summary>Where a league's boss stands: the field map, past the dinner.</summary>
		const float BossX = -4f, BossZ = 6f;

		/// <summary>
		/// A league chaired by a resident of the server (Iron's Aria) calls its first boss once the war's kill points
		/// pay for it (cost_kp, and its funds cost_league_repu_money of config 5493): the boss is up for its
		/// boss_war_time.
		/// </summary>
		static void CallBoss(Link link, LeagueState l, LEAGUE_ACTIVITY_CONFIG c)
		{
			LEAGUE_ACTIVITY_CONFIG.LeagueBoss b = c.arr_league_boss[0];
			if (bosses.ContainsKey(l.Id) || l.Kp < b.cost_kp || l.Funds < b.cost_league_repu_money)
				return;
			l.Kp -= b.cost_kp;
			l.Funds -= b.cost_league_repu_money;
			bosses[l.Id] = new KeyValuePair<int, DateTime>(0, DateTime.Now.AddSeconds(b.boss_war_time));
			link.Log(l.Name + " calls its boss " + b.boss_id + " for " + b.boss_war_time + " s");
		}

		/// <summary>
		/// A role that has just joined a league whose boss is up is told of it: the boss's notice (GetLeagueActivity_Re of
		/// the boss, ready, where it stands) and its time left (LEAGUE_BOSS_ACTIVITY_INFO); when its time ends, that it
		/// is over (not ready).
		/// </summary>
		public static void BossNotice(Link link, LeagueState l)
		{
			LEAGUE_ACTIVITY_CONFIG c = AppData.Get<LEAGUE_ACTIVITY_CONFIG>(5493);
			KeyValuePair<int, DateTime> boss;
			lock (World.Lock)
				if (l == null || !bosses.TryGetValue(l.Id, out boss) || boss.Value <= DateTime.Now)
					return;
			int left = (int)(boss.Value - DateTime.Now).TotalSeconds;
			GetLeagueActivity_Re up = new GetLeagueActivity_Re { roleid = link.Role.Id, activity_type = Boss, map_id = (uint)World.FieldMap, pos_x = BossX, pos_z = BossZ, open_state = 1 };
			link.Send(up);
			link.SendCommand(Replies.Command(UEGSCmdS2C.LEAGUE_BOSS_ACTIVITY_INFO).marshal(c.arr_league_boss[boss.Key].boss_id).marshal((uint)left));
			link.Log("told of " + l.Name + "'s boss, " + left + " s left");
			Arena.After(left, () => link.Send(new GetLeagueActivity_Re { roleid = link.Role.Id, activity_type = Boss }));
		}

		[Protocol(LANRAREL.GetLeagueBriefInfo.PROTOCOL_TYPE)]
		static void GetLeagueBriefInfo(Link link, GetLeagueBriefInfo p)
		{
			GetLeagueBriefInfo_Re r = new GetLeagueBriefInfo_Re { roleid = link.Role.Id };
			lock (World.Lock)
			{
				LeagueState l = Leagues.Find(p.league_id);
				if (l == null)
					return;
				r.league_info = new LeagueBriefInfo { league_id = l.Id, league_name = Octets.wrap(l.Name, "UNICODE"), level = l.Level };
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.GetLeagueActivity.PROTOCOL_TYPE)]
		static void GetLeagueActivity(Link link, GetLeagueActivity p)
		{
			bool open;
			lock (World.Lock)
			{
				LeagueState l = Leagues.Of(link.Role);
				open = p.activity_type == Dinner && l != null && donations.ContainsKey(l.Id);
			}
			link.Send(Activity(link, p.activity_type, open));
			if (open)
			{
				DinnerInfo(link);
				Feast(link);
			}
		}

		static GetLeagueActivity_Re Activity(Link link, byte type, bool open)
		{
			return new GetLeagueActivity_Re { roleid = link.Role.Id, activity_type = type, map_id = open ? (uint)DinnerMap : 0, pos_x = DinnerX, pos_z = DinnerZ, open_state = (byte)(open ? 1 : 0) };
		}

		/// <summary>The chairman (or vice chairman) declares the league's dinner, or chooses the war's map.</summary>
		[Protocol(LANRAREL.SetLeagueActivity.PROTOCOL_TYPE)]
		static void SetLeagueActivity(Link link, SetLeagueActivity p)
		{
			if (p.activity_type == War)
			{
				ChooseWarMap(link, p);
				return;
			}
			SetLeagueActivity_Re r = new SetLeagueActivity_Re { roleid = link.Role.Id, activity_type = p.activity_type };
			LeagueMessageInfo note = null;
			lock (World.Lock)
			{
				LeagueState l = Leagues.Of(link.Role);
				if (l == null || p.activity_type != Dinner || link.Role.Caste < (byte)LEAGUE_CASTES.CASTE_VICECHAIRMAN)
					r.retcode = (int)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
				else
				{
					if (!donations.ContainsKey(l.Id))
						donations[l.Id] = new Dictionary<long, int>();
					// after the time: the activity, its line, its map, where, the declarer's caste (twice)
					note = l.Note(LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_SET_ACTIVITY, link.Role, null);
					note.data = new OctetsStream().marshal(World.Now).marshal(Dinner).marshal(0).marshal((uint)DinnerMap)
						.marshal(DinnerX).marshal(0f).marshal(DinnerZ).marshal(link.Role.Caste).marshal(link.Role.Caste);
					link.Log(l.Name + "'s dinner is declared");
				}
			}
			link.Send(r);
			if (note == null)
				return;
			link.Send(new LeagueBroadcast { msginfo = note });
			DinnerInfo(link);
			Feast(link);
		}

		/// <summary>The role knows of its league's dinner: from now on, each interval, the dinner feeds it (once a link).</summary>
		static void Feast(Link link)
		{
			Role r = link.Role;
			LEAGUE_ACTIVITY_CONFIG c = AppData.Get<LEAGUE_ACTIVITY_CONFIG>(5493);
			lock (World.Lock)
			{
				if (r.Feasting == link)
					return;
				r.Feasting = link;
			}
			Arena.After(c.banquet_task_deliver_interval, () => Feed(link, c));
		}

		/// <summary>Each interval while the link is the role's: the dinner feeds the role, then waits the next interval
		/// (till the client has gone).</summary>
		static void Feed(Link link, LEAGUE_ACTIVITY_CONFIG c)
		{
			if (link.Role.Feasting != link)
				return;
			Fed(link, c);
			Arena.After(c.banquet_task_deliver_interval, () => Feed(link, c));
		}

		/// <summary>
		/// One interval of the dinner: a role of its league standing at it gets the banquet task's experience, raised
		/// by the ratio for each level past the first (one level each DonationCash given, up to banquet_level_max).
		/// </summary>
		static void Fed(Link link, LEAGUE_ACTIVITY_CONFIG c)
		{
			Role r = link.Role;
			long exp = 0;
			lock (World.Lock)
			{
				LeagueState l = Leagues.Of(r);
				Dictionary<long, int> given;
				float dx = r.X - DinnerX, dz = r.Z - DinnerZ;
				if (l == null || !donations.TryGetValue(l.Id, out given) || r.WorldTid != DinnerMap || dx * dx + dz * dz > DinnerReach * DinnerReach)
					return;
				int cash = 0;
				foreach (int v in given.Values)
					cash += v;
				int level = Math.Min(1 + cash / DonationCash, (int)c.banquet_level_max);
				foreach (UETaskDef.UETask.TaskOperation op in Tasks.templates[(uint)c.banquet_task_id].taskFinishOps)
					if (op.expParam != null)
						exp += op.expParam.awardExp;
				exp = (long)(exp * (1 + c.banquet_levelup_exp_enhance_ratio * (level - 1)));
				link.Log(l.Name + "'s dinner (level " + level + ") gives " + r.Name + " " + exp + " exp");
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.RECEIVE_EXP).marshal((int)exp).marshal((byte)UEGSS2CReceiveExp.ReasonType.TASK).marshal(c.banquet_task_id));
			Combat.GainExp(link, exp);
		}

		/// <summary>The dinner's state (UEGSS2CLeagueDinnerInfo): its cash, then each donor and what he gave.</summary>
		static void DinnerInfo(Link link)
		{
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.LEAGUE_DINNER_INFO);
			lock (World.Lock)
			{
				LeagueState l = Leagues.Of(link.Role);
				Dictionary<long, int> given;
				if (l == null || !donations.TryGetValue(l.Id, out given))
					return;
				int cash = 0;
				foreach (int v in given.Values)
					cash += v;
				os.marshal(cash).marshal((short)given.Count);
				foreach (KeyValuePair<long, int> d in given)
					os.marshal(d.Key).marshal(d.Value);
			}
			link.SendCommand(os);
		}

		[Command(UEGSCmdC2S.LEAGUE_DINNER_DONATE)]
		static void LeagueDinnerDonate(Link link, OctetsStreamLE cmd)
		{
			lock (World.Lock)
			{
				LeagueState l = Leagues.Of(link.Role);
				Dictionary<long, int> given;
				if (l == null || !donations.TryGetValue(l.Id, out given) || link.Role.Cash < DonationCash)
				{
					Presence.Error(link, GS_ERROR.ERR_NOT_ENOUGH_CASH);
					return;
				}
				link.Role.Cash -= DonationCash;
				int had;
				given.TryGetValue(link.Role.Id, out had);
				given[link.Role.Id] = had + DonationCash;
				link.Log(link.Role.Name + " gives the dinner " + DonationCash + " diamonds");
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_CASH).marshal(link.Role.Cash));
			DinnerInfo(link);
		}

		[Protocol(LANRAREL.GetLeagueWarMapList.PROTOCOL_TYPE)]
		static void GetLeagueWarMapList(Link link, GetLeagueWarMapList p)
		{
			GetLeagueWarMapList_Re r = new GetLeagueWarMapList_Re();
			r.maps_tid.Add(World.FieldMap);
			link.Send(r);
		}

		/// <summary>The league altars (UEGSS2CSacrifiteData): the five altars, done or not, no help given.</summary>
		[Command(UEGSCmdC2S.GET_SACRIFICE_DATA)]
		static void GetSacrificeData(Link link, OctetsStreamLE cmd)
		{
			SacrificeData(link);
		}

		static void SacrificeData(Link link)
		{
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SACRIFICE_DATA);
			lock (World.Lock)
				for (int i = 0; i < Altars.Length; i++)
					os.marshal(Altars[i]).marshal((byte)(link.Role.Altars.Contains(i) ? 1 : 0)).marshal(0L);
			os.marshal(link.Role.HelpsGiven).marshal((long)World.Now).marshal((byte)0);
			link.SendCommand(os);
		}

		[Command(UEGSCmdC2S.SACRIFICE)]
		static void Sacrifice(Link link, OctetsStreamLE cmd)
		{
			int altar = cmd.unmarshal_int();	// the altar's index
			lock (World.Lock)
			{
				Role r = link.Role;
				int have = 0;
				foreach (Item it in r.Items)
					if (it.Pack == Items.NormalPack && it.Tid == AltarItem)
						have += it.Count;
				if (altar < 0 || altar >= Altars.Length || r.Altars.Contains(altar) || have < AltarItemCount)
				{
					Presence.Error(link, GS_ERROR.ERR_NOT_ENOUGH_MATERIAL);
					return;
				}
				int left = AltarItemCount;
				foreach (Item it in r.Items.FindAll(i => i.Pack == Items.NormalPack && i.Tid == AltarItem))
				{
					int take = System.Math.Min(left, it.Count);
					it.Count -= take;
					left -= take;
					if (it.Count == 0)
						r.Items.Remove(it);
				}
				r.Altars.Add(altar);
				link.Log("altar " + altar + " completed");
			}
			Items.SendPack(link, Items.NormalPack);
			link.SendCommand(Replies.Command(UEGSCmdS2C.SACRIFICE_RE).marshal(altar).marshal(0L));
			SacrificeData(link);
		}

		/// <summary>
		/// The league's calls for help, told to a member who has just joined it (one chat line each, as the
		/// league hears them): those of its online members.
		/// </summary>
		public static void CallsForHelp(Link link, LeagueState l)
		{
			List<ChatMessage> lines = new List<ChatMessage>();
			lock (World.Lock)
				foreach (HelpCall c in helpCalls)
					if (c.Role != link.Role && c.Role.Online && l.Members.Contains(c.Role))
						lines.Add(LeagueLine(CHAT_SRC_TYPE.MSG_LEAGUE_HELP_SACRIFICE, new OctetsStreamLE().marshal(c.Role.Id).marshal(c.Altar)
							.marshal(Altars[c.Altar]).marshal(c.Role.Id).marshal(Text(c.Role.Name)).marshal(c.Token)));
			foreach (ChatMessage m in lines)
			{
				link.Log("league chat: a call for help");
				link.Send(m);
			}
		}

		/// <summary>A text as OctetsStreamLE.unmarshal_String reads it: its UTF-8 length, then its bytes.</summary>
		static byte[] Text(string text)
		{
			byte[] b = System.Text.Encoding.UTF8.GetBytes(text);
			return new OctetsStreamLE().marshal((uint)b.Length).marshal(b).getBytes();
		}

		/// <summary>A line of the league channel of a special source (its data in the message).</summary>
		static ChatMessage LeagueLine(CHAT_SRC_TYPE source, OctetsStreamLE data)
		{
			return new ChatMessage { channel = (byte)UENetDef.ChatChannel.LEAGUE, src_roleid = (long)source, msg = new Octets(data.getBytes()), data = new Octets() };
		}

		/// <summary>
		/// A member answers a call for help: asking (only_query) tells the altar, helping pays its items from
		/// the helper's pack and completes it. An unknown call (answered already) is refused, and so is a helper
		/// past the day's helps or without the herbs (which the client checks first).
		/// </summary>
		[Protocol(LANRAREL.HelpSacrifice.PROTOCOL_TYPE)]
		static void HelpSacrifice(Link link, HelpSacrifice p)
		{
			Role host = link.Role;
			HelpSacrifice_Re r = new HelpSacrifice_Re { roleid = host.Id, target_rid = p.target_rid, token = p.token };
			HelpCall helped = null;
			lock (World.Lock)
			{
				LeagueState l = Leagues.Of(host);
				HelpCall c = helpCalls.Find(x => x.Role.Id == p.target_rid && x.Token == p.token && l != null && l.Members.Contains(x.Role));
				if (c == null)
					r.retcode = (int)NET_ERROR.ERR_LEAGUE_HELP_NOT_FOUND;
				else
				{
					r.altar_id = (byte)c.Altar;
					r.sacrifice_tid = Altars[c.Altar];
					if (p.only_query != 0)
						r.retcode = (int)NET_ERROR.ERR_LEAGUE_HELP_INFO_OK;
					else if (host.HelpsGiven >= MaxHelps || !Economy.Take(link, AltarItem, AltarItemCount))
						r.retcode = (int)NET_ERROR.ERR_LEAGUE_HELP_NOT_FOUND;
					else
					{
						c.Role.Altars.Add(c.Altar);
						helpCalls.Remove(c);
						host.HelpsGiven++;
						helped = c;
					}
				}
			}
			link.Send(r);
			if (helped == null)
				return;
			link.Log(host.Name + " helps " + helped.Role.Name + "'s altar " + helped.Altar);
			link.Send(LeagueLine(CHAT_SRC_TYPE.MSG_LEAGUE_HELP_SACRIFICE_RE, new OctetsStreamLE().marshal(helped.Role.Id).marshal(helped.Altar)
				.marshal(Altars[helped.Altar]).marshal(host.Id).marshal(Text(helped.Role.Name)).marshal(Text(host.Name))));
		}
	}
}
