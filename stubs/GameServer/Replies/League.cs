// Stand-in for the game's servers: leagues. The server keeps two leagues of the other roles
// (Society): Iron (Aria, chairman, and Cara) and Oak (Dorn), ids 20001-20002. A role lists them
// (GetLeagueBasicInfoList), applies to one (an online chairman accepts at once), or creates its
// own (CreateLeague, inside LEAGUE_OP, paid in money or diamonds): it is the chairman, and Bran, who
// has no league, applies to it at once. The chairman accepts or refuses applications
// (LeagueAuditApply), changes the announcement (ModifyLeagueAnnounce, broadcast to the league);
// each such event goes into the league's record. The chairman may change the castes' rights. Leaving (WithdrawLeague) hands the chairmanship to
// the next member, or ends a league left empty. The chairman renames the league (LeagueRename, paid in
// diamonds; a name a league has is refused). A member donates once (the league tasks of DlgLeagueDonation):
// money or diamonds into the league's funds, and contribution for the member. The chairman dismisses the
// league (DismissLeague: it is marked as dismissing) or calls that off (UndoDismissLeague); another member
// is refused, and so is a dismissal already begun or a call-off of none.
using System.Collections.Generic;
using System.Linq;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>The role's league, or 0.</summary>
		public long LeagueId;
		public byte Caste;
		public int Contribution;
	}

	sealed class LeagueState
	{
		public long Id;
		public string Name;
		public string Announce = "";
		public byte Level = 1;
		/// <summary>The league's reputations (LEAGUE_REPUTATION_INDEX): activity, funds, kill points.</summary>
		public int Exp, Funds, Kp;
		public long Chairman;
		public readonly List<Role> Members = new List<Role>();
		public readonly List<Role> Applicants = new List<Role>();
		public readonly List<LeagueMessageInfo> Record = new List<LeagueMessageInfo>();
		/// <summary>The castes' rights as the chairman set them (LeagueModifyRights); null for the defaults.</summary>
		public RpcDataVector<LeagueRightsInfo> Rights;
		/// <summary>Whether the chairman is dismissing the league (DismissLeague, till UndoDismissLeague).</summary>
		public bool Dismissing;

		public LeagueBasicInfo Basic()
		{
			Role chairman = Members.Find(m => m.Id == Chairman);
			return new LeagueBasicInfo { league_id = Id, league_name = Octets.wrap(Name, "UNICODE"), level = Level, chairman_name = Octets.wrap(chairman != null ? chairman.Name : "", "UNICODE"), member_num = Members.Count };
		}

		public LeagueMemberInfo Member(Role r)
		{
			return new LeagueMemberInfo { roleid = r.Id, name = Octets.wrap(r.Name, "UNICODE"), caste = r.Caste, prof = r.Prof, level = r.Level, status = (byte)(r.Online ? 1 : 0), contribution = r.Contribution, contribution_total = r.Contribution, offline_time = r.Online ? 0 : World.Now - 7200 };
		}

		/// <summary>The league in detail, the asker's own entry first (the client reads it as the host's).</summary>
		public LeagueInfo Info(Role asker)
		{
			LeagueInfo i = new LeagueInfo();
			i.league_id = Id;
			i.league_name = Octets.wrap(Name, "UNICODE");
			i.announce = Octets.wrap(Announce, "UNICODE");
			i.level = Level;
			i.chairman_id = Chairman;
			i.status = Dismissing ? (uint)UELeague.STATUS_LEAGUE.STATUS_LEAGUE_DELETING : 0u;
			i.reputation = Reputation();
			i.full_members_num = Members.FindAll(m => m.Caste != (byte)LEAGUE_CASTES.CASTE_RESERVE).Count;
			i.reserve_members_num = Members.Count - i.full_members_num;
			if (Members.Contains(asker))
				i.members.Add(Member(asker));
			foreach (Role m in Members)
				if (m != asker)
					i.members.Add(Member(m));
			foreach (Role a in Applicants)
				i.applys.Add(Apply(a));
			// Each caste has the rights the chairman gave it, or those the client's table (UELeagueDef)
			// gives it by default.
			if (Rights != null)
				i.rights = Rights;
			else for (int caste = 1; caste < (int)LEAGUE_CASTES.CASTE_MAX; caste++)
			{
				LeagueRightsInfo r = new LeagueRightsInfo { caste = (byte)caste };
				for (int right = 0; right < UELeagueDef.LEAGUE_RIGHT_MASK.Length; right++)
					if (caste <= UELeagueDef.LEAGUE_RIGTH_DICT[right, 1] && caste >= UELeagueDef.LEAGUE_RIGTH_DICT[right, 2])
						r.rights += UELeagueDef.LEAGUE_RIGHT_MASK[right];
				i.rights.Add(r);
			}
			foreach (LeagueMessageInfo m in Record)
				i.messages.Add(m);
			return i;
		}

		/// <summary>The reputations as UELeagueDetail.SetReputation reads them: a minimum level, their count, each.</summary>
		public Octets Reputation()
		{
			return new OctetsStream().marshal(0).marshal(4).marshal(0).marshal(Exp).marshal(Funds).marshal(Kp);
		}

		public static LeagueApplyInfo Apply(Role r)
		{
			return new LeagueApplyInfo { roleid = r.Id, name = Octets.wrap(r.Name, "UNICODE"), prof = r.Prof, level = r.Level, fight_value = r.Level * 100, apply_time = World.Now };
		}

		/// <summary>An event of the league: its record, and the broadcast its online members get.</summary>
		public LeagueMessageInfo Note(LEAGUE_MESSAGE_CATEGORY category, Role who, Role affected, Octets extra = null)
		{
			OctetsStream data = new OctetsStream().marshal(World.Now);
			if (extra != null)
				data.marshal(extra);
			LeagueMessageInfo m = new LeagueMessageInfo { roleid = who.Id, role_name = Octets.wrap(who.Name, "UNICODE"), category = (byte)category, data = data };
			if (affected != null)
			{
				m.affect_id = affected.Id;
				m.affect_name = Octets.wrap(affected.Name, "UNICODE");
			}
			Record.Add(m);
			return m;
		}

		public void Join(Role r, byte caste)
		{
			r.LeagueId = Id;
			r.Caste = caste;
			Members.Add(r);
			Applicants.Remove(r);
		}
	}

	static class Leagues
	{
		static readonly List<LeagueState> all = new List<LeagueState>();
		static long nextId = 20002;

		static Leagues()
		{
			LeagueState iron = new LeagueState { Id = 20001, Name = "Iron", Level = 2, Chairman = Society.Aria.Id, Announce = "Raid every evening.", Exp = 1200, Funds = 8000, Kp = 40 };
			iron.Join(Society.Aria, (byte)LEAGUE_CASTES.CASTE_CHAIRMAN);
			iron.Join(Society.Cara, (byte)LEAGUE_CASTES.CASTE_ELITE);
			LeagueState oak = new LeagueState { Id = 20002, Name = "Oak", Chairman = Society.Dorn.Id };
			oak.Join(Society.Dorn, (byte)LEAGUE_CASTES.CASTE_CHAIRMAN);
			all.Add(iron);
			all.Add(oak);
		}

		public static LeagueState Of(Role r)
		{
			return r.LeagueId != 0 ? Find(r.LeagueId) : null;
		}

		/// <summary>The league of that id, or null.</summary>
		public static LeagueState Find(long id)
		{
			return all.Find(l => l.Id == id);
		}

		/// <summary>League requests come inside the game-server command LEAGUE_OP, as mail ones do in MAIL_OP.</summary>
		[Command(UEGSCmdC2S.LEAGUE_OP)]
		static void LeagueOp(Link link, OctetsStreamLE cmd)
		{
			Replies.AnswerInner(link, cmd);
		}

		[Protocol(LANRAREL.GetLeagueBasicInfoList.PROTOCOL_TYPE)]
		static void GetLeagueBasicInfoList(Link link, GetLeagueBasicInfoList p)
		{
			GetLeagueBasicInfoList_Re r = new GetLeagueBasicInfoList_Re { roleid = link.Role.Id, page_num = 0, page_total = 1 };
			lock (World.Lock)
				foreach (LeagueState l in all)
					r.leagues.Add(l.Basic());
			link.Send(r);
		}

		/// <summary>
		/// An application waits for the league's chairman; an online chairman (Aria) accepts it at once:
		/// the role joins as a reserve member and gets its league (JoinLeagueResult, LeagueGet_Re).
		/// </summary>
		[Protocol(LANRAREL.ApplyJoinLeague.PROTOCOL_TYPE)]
		static void ApplyJoinLeague(Link link, ApplyJoinLeague p)
		{
			LeagueGet_Re joined = null;
			lock (World.Lock)
			{
				Role host = link.Role;
				LeagueState l = all.Find(x => x.Id == p.league_id);
				if (l != null && host.LeagueId == 0 && !l.Applicants.Contains(host))
				{
					l.Applicants.Add(host);
					Role chairman = l.Members.Find(m => m.Id == l.Chairman);
					if (chairman != null && chairman.Online)
					{
						l.Join(host, (byte)LEAGUE_CASTES.CASTE_RESERVE);
						l.Note(LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_JOINED_BY_REQUEST, host, chairman);
						joined = new LeagueGet_Re { roleid = host.Id, league_info = l.Info(host) };
						link.Log(chairman.Name + " accepts the application to " + l.Name);
					}
					else
						link.Log("application to " + l.Name + " waits for its chairman");
				}
			}
			link.Send(new ApplyJoinLeague_Re { roleid = link.Role.Id, league_id = p.league_id });
			if (joined == null)
				return;
			link.Send(new JoinLeagueResult { roleid = link.Role.Id, bAgree = 1 });
			link.Send(joined);
			LeagueActivity.CallsForHelp(link, Of(link.Role));
			LeagueActivity.BossNotice(link, Of(link.Role));
		}

		[Protocol(LANRAREL.CreateLeague.PROTOCOL_TYPE)]
		static void CreateLeague(Link link, CreateLeague p)
		{
			CreateLeague_Re r = new CreateLeague_Re { roleid = link.Role.Id };
			lock (World.Lock)
			{
				Role host = link.Role;
				string name = UEDataUtil.UnmarshalString(p.league_name);
				if (host.LeagueId != 0 || all.Exists(l => l.Name == name))
				{
					r.retcode = (uint)NET_ERROR.ERR_LEAGUE_NAME_USED;
					link.Send(r);
					return;
				}
				if (p.cost_type == 1)
					host.Cash -= CostCash;
				else
					host.Money -= CostMoney;
				foreach (LeagueState other in all)
					other.Applicants.Remove(host);
				LeagueState league = new LeagueState { Id = ++nextId, Name = name, Chairman = host.Id };
				league.Join(host, (byte)LEAGUE_CASTES.CASTE_CHAIRMAN);
				league.Applicants.Add(Society.Bran);
				all.Add(league);
				r.league_info = league.Info(host);
				link.Log("league " + name + " created; Bran applies to it");
			}
			Items.SendMoney(link);
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_CASH).marshal(link.Role.Cash));
			link.Send(r);
			LeagueActivity.WarNotice(link);
		}

		/// <summary>What creating a league costs (the league config 1119 of the app package).</summary>
		const int CostMoney = 1000, CostCash = 3;

		[Protocol(LANRAREL.LeagueGet.PROTOCOL_TYPE)]
		static void LeagueGet(Link link, LeagueGet p)
		{
			LeagueGet_Re r = new LeagueGet_Re { roleid = link.Role.Id };
			lock (World.Lock)
			{
				LeagueState l = Of(link.Role);
				r.league_info = l != null ? l.Info(link.Role) : new LeagueInfo();
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.GetLeagueMemberInfo.PROTOCOL_TYPE)]
		static void GetLeagueMemberInfo(Link link, GetLeagueMemberInfo p)
		{
			GetLeagueMemberInfo_Re r = new GetLeagueMemberInfo_Re { roleid = link.Role.Id, page = 0, page_total = 1 };
			lock (World.Lock)
			{
				LeagueState l = Of(link.Role);
				if (l != null)
					foreach (Role m in l.Members)
						r.members.Add(l.Member(m));
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.GetLeagueApplyList.PROTOCOL_TYPE)]
		static void GetLeagueApplyList(Link link, GetLeagueApplyList p)
		{
			GetLeagueApplyList_Re r = new GetLeagueApplyList_Re { roleid = link.Role.Id, page_num = 0, page_total = 1 };
			lock (World.Lock)
			{
				LeagueState l = Of(link.Role);
				if (l != null)
					foreach (Role a in l.Applicants)
						r.applyinfos.Add(LeagueState.Apply(a));
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.LeagueAuditApply.PROTOCOL_TYPE)]
		static void LeagueAuditApply(Link link, LeagueAuditApply p)
		{
			LeagueAuditApply_Re r = new LeagueAuditApply_Re { roleid = link.Role.Id, apply_player_id = p.apply_player_id, bAgree = p.bAgree };
			LeagueMessageInfo joined = null;
			lock (World.Lock)
			{
				LeagueState l = Of(link.Role);
				Role a = l != null ? l.Applicants.Find(x => x.Id == p.apply_player_id) : null;
				if (a == null)
					r.retcode = (int)NET_ERROR.ERR_LEAGUE_ROLE_NOT_IN_APPLICANTS;
				else if (p.bAgree == 1)
				{
					l.Join(a, (byte)LEAGUE_CASTES.CASTE_RESERVE);
					joined = l.Note(LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_JOINED_BY_REQUEST, a, link.Role);
				}
				else
					l.Applicants.Remove(a);
			}
			link.Send(r);
			if (joined != null)
				link.Send(new LeagueBroadcast { msginfo = joined });
		}

		[Protocol(LANRAREL.ModifyLeagueAnnounce.PROTOCOL_TYPE)]
		static void ModifyLeagueAnnounce(Link link, ModifyLeagueAnnounce p)
		{
			LeagueMessageInfo note;
			lock (World.Lock)
			{
				LeagueState l = Of(link.Role);
				if (l == null)
					return;
				l.Announce = UEDataUtil.UnmarshalString(p.league_announce);
				note = l.Note(LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_ANNOUNCEMENT, link.Role, null, Octets.wrap(l.Announce, "UNICODE"));
			}
			link.Send(new ModifyLeagueAnnounce_Re());
			link.Send(new LeagueBroadcast { msginfo = note });
		}

		/// <summary>What renaming a league costs in diamonds (rename_league_cash of the special-id config 57).</summary>
		const int RenameCash = 3;

		/// <summary>
		/// The chairman renames the league (inside LEAGUE_OP), paid in diamonds: a name another league has is
		/// refused; else the league takes it (SyncLeagueName), the record and the members hear it (LeagueBroadcast).
		/// </summary>
		[Protocol(LANRAREL.LeagueRename.PROTOCOL_TYPE)]
		static void LeagueRename(Link link, LeagueRename p)
		{
			LeagueRename_Re r = new LeagueRename_Re { roleid = link.Role.Id };
			LeagueState l;
			LeagueMessageInfo note = null;
			lock (World.Lock)
			{
				l = Of(link.Role);
				string name = UEDataUtil.UnmarshalString(p.league_name);
				if (l == null || link.Role.Caste != (byte)LEAGUE_CASTES.CASTE_CHAIRMAN)
					r.retcode = (int)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
				else if (all.Exists(x => x.Name == name))
					r.retcode = (int)NET_ERROR.ERR_LEAGUE_NAME_USED;
				else if (!Economy.PayCash(link, RenameCash))
				{
					Presence.Error(link, GS_ERROR.ERR_NOT_ENOUGH_CASH);
					return;
				}
				else
				{
					link.Log("league " + l.Name + " renamed " + name);
					l.Name = name;
					note = l.Note(LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RENAME, link.Role, null, Octets.wrap(name, "UNICODE"));
				}
			}
			link.Send(r);
			if (note == null)
				return;
			link.Send(new SyncLeagueName { leagueid = l.Id, league_name = Octets.wrap(l.Name, "UNICODE") });
			link.Send(new LeagueBroadcast { msginfo = note });
		}

		[Protocol(LANRAREL.LeagueModifyRights.PROTOCOL_TYPE)]
		static void LeagueModifyRights(Link link, LeagueModifyRights p)
		{
			lock (World.Lock)
			{
				LeagueState l = Of(link.Role);
				if (l == null)
					return;
				l.Rights = p.rights;
			}
			link.Send(new LeagueModifyRights_Re { roleid = link.Role.Id, rights = p.rights });
		}

		/// <summary>
		/// The day's donation (DlgLeagueDonation): what each of its league tasks costs (the dialog's own prices, in
		/// money or diamonds) and brings the league's funds and the donor's contribution.
		/// </summary>
		static readonly Dictionary<uint, int[]> donations = new Dictionary<uint, int[]>
		{
			{ DlgLeagueDonation.TASKID1, new[] { (int)DlgLeagueDonation.MONEY1, 0, 5000, 50 } },
			{ DlgLeagueDonation.TASKID2, new[] { 0, (int)DlgLeagueDonation.MONEY2, 10000, 100 } },
			{ DlgLeagueDonation.TASKID3, new[] { 0, (int)DlgLeagueDonation.MONEY3, 100000, 1000 } },
		};

		/// <summary>
		/// A donation, taken by hand as its league task (TASK_NOTIFY); false for any other task. A member who
		/// has not donated yet pays, the league's funds and the member's contribution grow (LeagueReputationNotify,
		/// PLAYER_CHANGE_REPUTATION), and the task, which has no target, is done and ended at once (its finish
		/// counter, shared by the three, ends the day's donation).
		/// </summary>
		internal static bool Donate(Link link, UETaskDef.UETask task)
		{
			int[] d;
			if (!donations.TryGetValue(task.taskId, out d))
				return false;
			Role r = link.Role;
			LeagueState l;
			UETaskDef.TaskErrorCode error = UETaskDef.TaskErrorCode.TASK_ERR_SUCCESS;
			lock (World.Lock)
			{
				l = Of(r);
				if (l == null)
					error = UETaskDef.TaskErrorCode.TASK_ERR_LEAGUE_MEMBER;
				else if (donations.Keys.Any(tid => r.TasksDone.ContainsKey(tid)))
					error = UETaskDef.TaskErrorCode.TASK_ERR_FINISH_COUNT;
				else if (!(d[0] > 0 ? Economy.PayMoney(link, d[0]) : Economy.PayCash(link, d[1])))
					error = d[0] > 0 ? UETaskDef.TaskErrorCode.TASK_ERR_MONEY : UETaskDef.TaskErrorCode.TASK_ERR_CASH;
				else
				{
					l.Funds += d[2];
					r.Contribution += d[3];
					r.TasksDone[task.taskId] = 1;
				}
			}
			if (error != UETaskDef.TaskErrorCode.TASK_ERR_SUCCESS)
			{
				link.Log("donation refused: " + error);
				link.SendCommand(Tasks.Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_ERROR_CODE, task.taskId).marshal((uint)error));
				return true;
			}
			link.Log(r.Name + " donates to " + l.Name + ": its funds " + l.Funds + ", the donor's contribution " + r.Contribution);
			uint now = (uint)World.Now;
			const int success = (int)(UETaskDef.ActiveTask.StateFlag.TS_FINISHED | UETaskDef.ActiveTask.StateFlag.TS_SUCCESS);
			link.SendCommand(Tasks.Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_NEW, task.taskId).marshal(now).marshal(0u).marshal((byte)0));
			link.SendCommand(Tasks.Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISHED, task.taskId).marshal(now).marshal(success));
			link.SendCommand(Tasks.Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_COMPLETE, task.taskId));
			link.SendCommand(Tasks.Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISH_TIME, task.taskId).marshal(now).marshal(now).marshal(1u).marshal(now));
			link.Send(new LeagueReputationNotify { leagueid = l.Id, category = 0, reputation = l.Reputation() });
			foreach (UEHostDef.ReputationIndex index in new[] { UEHostDef.ReputationIndex.PLAYER_REPU_CONTRIBUTION, UEHostDef.ReputationIndex.PLAYER_REPU_CONTRIBUTION_TOTAL })
				link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_CHANGE_REPUTATION).marshal((int)index).marshal(r.Contribution).marshal((byte)1));
			return true;
		}

		[Protocol(LANRAREL.WithdrawLeague.PROTOCOL_TYPE)]
		static void WithdrawLeague(Link link, WithdrawLeague p)
		{
			lock (World.Lock)
			{
				Role host = link.Role;
				LeagueState l = Of(host);
				if (l != null)
				{
					l.Members.Remove(host);
					l.Note(LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_MEMBER_QUIT, host, null);
					if (l.Members.Count == 0)
						all.Remove(l);
					else if (l.Chairman == host.Id)
					{
						l.Chairman = l.Members[0].Id;
						l.Members[0].Caste = (byte)LEAGUE_CASTES.CASTE_CHAIRMAN;
					}
					link.Log(host.Name + " left " + l.Name + (l.Members.Count == 0 ? ", which ends" : ""));
				}
				host.LeagueId = 0;
				host.Caste = 0;
			}
			link.Send(new WithdrawLeague_Re { roleid = link.Role.Id });
		}

		/// <summary>
		/// The chairman marks the league as dismissing, or clears the mark: refused (ERR_LEAGUE_NO_RIGHT) to a role
		/// that is not its chairman, and to a league already dismissing, or not dismissing.
		/// </summary>
		static uint Dismiss(Link link, bool dismissing)
		{
			lock (World.Lock)
			{
				LeagueState l = Of(link.Role);
				if (l == null || link.Role.Caste != (byte)LEAGUE_CASTES.CASTE_CHAIRMAN || l.Dismissing == dismissing)
					return (uint)NET_ERROR.ERR_LEAGUE_NO_RIGHT;
				l.Dismissing = dismissing;
				link.Log("league " + l.Name + (dismissing ? " is being dismissed" : ": its dismissal is called off"));
			}
			return 0;
		}

		[Protocol(LANRAREL.DismissLeague.PROTOCOL_TYPE)]
		static void DismissLeague(Link link, DismissLeague p)
		{
			link.Send(new DismissLeague_Re { roleid = link.Role.Id, retcode = Dismiss(link, true) });
		}

		[Protocol(LANRAREL.UndoDismissLeague.PROTOCOL_TYPE)]
		static void UndoDismissLeague(Link link, UndoDismissLeague p)
		{
			link.Send(new UndoDismissLeague_Re { roleid = link.Role.Id, retcode = Dismiss(link, false) });
		}
	}
}
