// Stand-in for the game's servers: the leagues' activities. The times are the app package's league
// activity config (5493): the banquet (dinner) runs all day, the league war on no day of this week
// (GetLeagueActivityCfg gives the purgatory war's remaining time, three days). A league's dinner is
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
			link.Send(new GetLeagueActivityCfg_Re { roleid = link.Role.Id, remain_time = 3 * 24 * 3600 });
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

		/// <summary>The chairman (or vice chairman) declares the league's dinner.</summary>
		[Protocol(LANRAREL.SetLeagueActivity.PROTOCOL_TYPE)]
		static void SetLeagueActivity(Link link, SetLeagueActivity p)
		{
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
