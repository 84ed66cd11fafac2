// Stand-in for the game's servers: teams and the match queues. A player of the field's residents who
// is invited (TeamInvite) joins at once: the role's team is made with the role as its leader, and the
// client is told the invite went through (TeamInvite_Re) and who is in the team (TeamListNotify); one
// already in the team is refused (ERR_TEAM_ALREADY_MEMBER). Leaving (TeamLeave) ends the role's part
// in it (TeamLeave_Re). A queue for a team dungeon (PlatformRegister) is joined (PlatformRegister_Re)
// and, 3 s later, matched with the residents (PlatformTeamInvite); accepting the match
// (PlatformTeamInvite_Re) is answered with who has accepted (PlatformTeamInviteStatusNotify) and, for
// a team dungeon, the queue is left (PlatformCancel_Re) and the run begins (Dungeons.Enter); leaving a
// queue (PlatformCancel) is answered with PlatformCancel_Re. The 3v3 arena's queue is matched as a team
// dungeon's is, with the two sides of its match (Arena.cs), and accepting it begins the match; the
// battlefield's and the chaos war's queues ask no answer: 3 s after joining, the role is in (Battlefield.cs).
using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>The role's team (0: none) and its other members, by id.</summary>
		public long TeamId;
		public readonly List<long> TeamMembers = new List<long>();
		/// <summary>The match queues the role is in: the instance and the platform type.</summary>
		public readonly Dictionary<int, int> Queues = new Dictionary<int, int>();
	}

	static class Teams
	{
		static long nextTeamId = 19000;
		/// <summary>The queue's match pool, and how long the match waits for answers, s.</summary>
		const int Pool = 1, MatchTimeout = 30, MatchTime = 3;

		static TeamMember Member(Role r)
		{
			return new TeamMember { roleid = r.Id, name = Octets.wrap(r.Name, "UNICODE"), gender = r.Gender, prof = r.Prof, level = r.Level, weapon = new RoleItem(), line_id = World.DefaultLine };
		}

		static TeamMember Member(Resident p)
		{
			return new TeamMember { roleid = p.Id, name = Octets.wrap(p.Name, "UNICODE"), prof = p.Prof, level = p.Level, weapon = new RoleItem(), line_id = World.DefaultLine };
		}

		[Protocol(LANRAREL.TeamInvite.PROTOCOL_TYPE)]
		static void TeamInvite(Link link, TeamInvite p)
		{
			Role r = link.Role;
			Resident who = Array.Find(Presence.Players, x => x.Id == p.invitee_id);
			TeamListNotify list = null;
			int error = (int)NET_ERROR.ERR_SUCCESS;
			lock (World.Lock)
			{
				if (who == null)
					error = (int)NET_ERROR.ERR_FRIEND_ROLE_NOT_FOUND;
				else if (r.TeamMembers.Contains(who.Id))
					error = (int)NET_ERROR.ERR_TEAM_ALREADY_MEMBER;
				else
				{
					if (r.TeamId == 0)
						r.TeamId = ++nextTeamId;
					r.TeamMembers.Add(who.Id);
					list = new TeamListNotify { team_id = r.TeamId, leader_id = r.Id };
					list.members.Add(Member(r));
					foreach (long id in r.TeamMembers)
						list.members.Add(Member(Presence.Find(id)));
				}
			}
			link.Send(new TeamInvite_Re { retcode = error, invitee_id = p.invitee_id });
			if (list == null)
			{
				link.Log("team invite refused: " + (NET_ERROR)error);
				return;
			}
			link.Log("team " + r.TeamId + ": " + who.Name + " joined");
			link.Send(list);
		}

		[Protocol(LANRAREL.TeamLeave.PROTOCOL_TYPE)]
		static void TeamLeave(Link link, TeamLeave p)
		{
			Role r = link.Role;
			TeamLeave_Re re;
			lock (World.Lock)
			{
				if (r.TeamId == 0 || p.team_id != r.TeamId)
					return;
				re = new TeamLeave_Re { team_id = r.TeamId, leaver_id = r.Id, new_leader_id = r.TeamMembers[0], reason = 0 };
				r.TeamId = 0;
				r.TeamMembers.Clear();
			}
			link.Log("team " + re.team_id + ": left");
			link.Send(re);
		}

		[Protocol(LANRAREL.PlatformRegister.PROTOCOL_TYPE)]
		static void PlatformRegister(Link link, PlatformRegister p)
		{
			Role r = link.Role;
			lock (World.Lock)
				r.Queues[p.tid] = p.platform_type;
			link.Send(new PlatformRegister_Re { roleid = r.Id, team_id = p.team_id, tid = p.tid, pool_id = Pool, random_register = p.random_register, platform_type = p.platform_type });
			link.Log("queue " + p.tid + " joined");
			if (p.platform_type == (int)UETeamPlatformBaseMan.PlatformType.BATTLE_INSTANCE || p.platform_type == (int)UETeamPlatformBaseMan.PlatformType.CHAORS_WAR_INSTANCE)
				Arena.After(MatchTime, () => Battlefield.Matched(link, p.tid, p.platform_type));
			else
				Arena.After(MatchTime, () => Matched(link, p.tid));
		}

		internal static PlatformMemberInfo Entry(long id, string name, byte prof, byte level)
		{
			return new PlatformMemberInfo { accountid = new Octets(), roleid = id, name = Octets.wrap(name, "UNICODE"), prof = prof, level = level };
		}

		/// <summary>The queue has found a team: the role and the field's players.</summary>
		static void Matched(Link link, int tid)
		{
			Role r = link.Role;
			PlatformTeamInvite match;
			lock (World.Lock)
			{
				int type;
				if (!r.Queues.TryGetValue(tid, out type))
					return;
				match = new PlatformTeamInvite { tid = tid, platform_type = type, pool_id = Pool, wait_team_id = r.Id, timeout = MatchTimeout };
				foreach (PlatformMemberInfo m in MatchedWith(r, type))
					match.member_list.Add(m);
			}
			link.Log("queue " + tid + " matched");
			link.Send(match);
		}

		[Protocol(LANRAREL.PlatformTeamInvite_Re.PROTOCOL_TYPE)]
		static void PlatformTeamInviteRe(Link link, PlatformTeamInvite_Re p)
		{
			Role r = link.Role;
			lock (World.Lock)
				if (!r.Queues.Remove(p.tid))
					return;
			if (p.retcode != 0)
			{
				link.Log("queue " + p.tid + " match refused");
				return;
			}
			// the residents have accepted already, and now the role
			PlatformTeamInviteStatusNotify status = new PlatformTeamInviteStatusNotify { tid = p.tid, platform_type = p.platform_type, pool_id = p.pool_id };
			lock (World.Lock)
				foreach (PlatformMemberInfo m in MatchedWith(r, p.platform_type))
					status.accept_list.Add(m);
			link.Log("queue " + p.tid + " match accepted");
			link.Send(status);
			// all have accepted: a team dungeon's run begins, its queue entry dropped (PlatformCancel_Re:
			// the client drops its entry and the match it shows, which the line change into the
			// instance leaves, so the dungeon can be queued again)
			if (p.platform_type == (int)UETeamPlatformBaseMan.PlatformType.TEAM_INSTANCE)
			{
				link.Send(new PlatformCancel_Re { tid = p.tid, platform_type = p.platform_type });
				Dungeons.Enter(link, (uint)p.tid, AppData.Get<DYNAMIC_INSTANCE_CONFIG>((uint)p.tid));
			}
			else if (p.platform_type == (int)UETeamPlatformBaseMan.PlatformType.ARENA_INSTANCE)
			{
				link.Send(new PlatformCancel_Re { tid = p.tid, platform_type = p.platform_type });
				Arena.Enter3v3(link);
			}
		}

		/// <summary>Who a queue's match holds: a team dungeon's, the role and the field's players; the 3v3 arena's, its two sides.</summary>
		static List<PlatformMemberInfo> MatchedWith(Role r, int type)
		{
			List<PlatformMemberInfo> list = new List<PlatformMemberInfo>();
			if (type == (int)UETeamPlatformBaseMan.PlatformType.ARENA_INSTANCE)
			{
				foreach (ArenaFighter f in Arena.Sides(r))
					list.Add(Entry(f.Id, f.Name, f.Prof, f.Level));
				return list;
			}
			list.Add(Entry(r.Id, r.Name, r.Prof, r.Level));
			foreach (Resident p in Presence.Players)
				list.Add(Entry(p.Id, p.Name, p.Prof, p.Level));
			return list;
		}

		[Protocol(LANRAREL.PlatformCancel.PROTOCOL_TYPE)]
		static void PlatformCancel(Link link, PlatformCancel p)
		{
			lock (World.Lock)
				link.Role.Queues.Remove(p.tid);
			link.Send(new PlatformCancel_Re { tid = p.tid, platform_type = p.platform_type });
			link.Log("queue " + p.tid + " left");
		}
	}
}
