// Stand-in for the game's servers: the referral (spread). A role's invite code is its role id, shown by the
// client from level 35. A role up to level 30 (the special config's spread_follower_level_max) binds an
// inviter's code once (BIND_SPREAD_CODE): the code must be a number naming another role of level 35 or
// more with fewer than 5 followers (spread_follower_count_max); the binding lasts 30 days
// (spread_living_days) and gives the invite gift (spread_gift_id, the BatchAward table's 2195) into the pack.
// A code that is no number, or the role's own, is refused with ERR_SPREAD_CODE, one no role has with
// ERR_SPREAD_NOEXIT, a low inviter with ERR_SPREAD_LEVEL, a full one with ERR_SPREAD_EXCEED, a second
// binding with ERR_SPREAD_ALREADY_BIND. The delivery server's spread info (GetSpreadInfo) is the role's
// inviter (unbound: no role, the time left to bind, from the role's creation) and its followers, with
// those of them online.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>The inviter whose code the role bound (0 for none), and when.</summary>
		public long SpreadLeader;
		public int SpreadTime;
		/// <summary>The roles that bound this role's code.</summary>
		public readonly List<long> SpreadFollowers = new List<long>();
	}

	static partial class World
	{
		/// <summary>The role of any account with that id, or null.</summary>
		public static Role FindRole(long id)
		{
			return accounts.Values.SelectMany(a => a.Roles).FirstOrDefault(r => r.Id == id);
		}
	}

	static class Referral
	{
		const int LeaderLevel = 35, FollowersMax = 5, LivingSeconds = 30 * 24 * 3600;
		/// <summary>The invite gift (the BatchAward table's, as the special config's spread_gift_id names it).</summary>
		const int Gift = 2195;

		static Role Find(Link link, long id)
		{
			Role r = Society.Find(link, id);
			return r != null ? r : World.FindRole(id);
		}

		/// <summary>The social jobs' other roles are online as they are set; a role of an account while a link plays it.</summary>
		static bool Online(Role r)
		{
			return r.Id >= Society.FirstId && r.Id <= Society.LastId ? r.Online : Link.InGame(r);
		}

		static SpreadMember Member(Role r, int since)
		{
			SpreadMember m = new SpreadMember();
			m.roleid = r.Id;
			m.name = Octets.wrap(r.Name, "UNICODE");
			m.level = r.Level;
			m.vip_level = r.VipLevel;
			m.timeout = since + LivingSeconds;
			m.prof = r.Prof;
			m.gender = r.Gender;
			return m;
		}

		[Protocol(LANRAREL.GetSpreadInfo.PROTOCOL_TYPE)]
		static void GetSpreadInfo(Link link, GetSpreadInfo p)
		{
			Role r = link.Role;
			GetSpreadInfo_Re re = new GetSpreadInfo_Re();
			Role leader = r.SpreadLeader != 0 ? Find(link, r.SpreadLeader) : null;
			if (leader != null)
			{
				re.info.leader = Member(leader, r.SpreadTime);
				if (Online(leader))
					re.online_members.Add(leader.Id);
			}
			else
				re.info.leader.timeout = r.CreateTime + LivingSeconds;
			foreach (long id in r.SpreadFollowers)
			{
				Role f = Find(link, id);
				if (f == null)
					continue;
				re.info.followers.Add(Member(f, f.SpreadTime));
				if (Online(f))
					re.online_members.Add(f.Id);
			}
			re.info.followers_capacity = FollowersMax;
			link.Send(re);
		}

		[Command(UEGSCmdC2S.BIND_SPREAD_CODE)]
		static void BindSpreadCode(Link link, OctetsStreamLE cmd)
		{
			byte[] code = cmd.unmarshal_bytes();
			Role r = link.Role;
			long id;
			if (r.SpreadLeader != 0)
			{
				Economy.Refuse(link, GS_ERROR.ERR_SPREAD_ALREADY_BIND);
				return;
			}
			if (!long.TryParse(Encoding.ASCII.GetString(code), out id) || id == r.Id)
			{
				Economy.Refuse(link, GS_ERROR.ERR_SPREAD_CODE);
				return;
			}
			Role leader = Find(link, id);
			if (leader == null)
				Economy.Refuse(link, GS_ERROR.ERR_SPREAD_NOEXIT);
			else if (leader.Level < LeaderLevel)
				Economy.Refuse(link, GS_ERROR.ERR_SPREAD_LEVEL);
			else if (leader.SpreadFollowers.Count >= FollowersMax)
				Economy.Refuse(link, GS_ERROR.ERR_SPREAD_EXCEED);
			else
			{
				r.SpreadLeader = leader.Id;
				r.SpreadTime = World.Now;
				leader.SpreadFollowers.Add(r.Id);
				link.Log("bound the invite code of " + leader.Name);
				Welfare.Award(link, Gift);
			}
		}
	}
}
