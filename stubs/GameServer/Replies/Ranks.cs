// Stand-in for the game's servers: the rank lists (GetIntimeTop -> GetIntimeTop_Re), made when asked
// from the roles the server holds (of every account, deleted ones left out, and the social jobs' others), a page of 20 at a time,
// with the asker's own place. A list is ordered by the value it ranks; the level lists rank the
// level, this week's flowers list the flowers each role was given (Society), and the lists of a
// value the server keeps nothing of (fight power, last week's flowers, ...) rank every role
// at 0, then by level; the arena list is the asker's ladder of the proving ring (Arena). The
// profession lists hold the roles of one profession. The league list ranks leagues, and the server
// holds none.
using System.Collections.Generic;
using System.Linq;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	static partial class World
	{
		/// <summary>Every role of every account, and the other roles the server keeps (Society).</summary>
		public static List<Role> AllRoles()
		{
			return accounts.Values.SelectMany(a => a.Roles).Concat(new[] { Society.Aria, Society.Bran, Society.Cara, Society.Dorn }).ToList();
		}
	}

	static class Ranks
	{
		/// <summary>Rows a page (DlgRankingBase.PAGE_CELL_COUNT).</summary>
		const int PageSize = 20;
		const int Level = 2001, LeagueList = 2101, Flowers = 13, ArenaLadder = 8001;
		/// <summary>The profession of each profession's level list (DlgRanksMainCell: its sub-lists 1-4).</summary>
		static readonly Dictionary<int, byte> professionLists = new Dictionary<int, byte> { { 2008, 1 }, { 2010, 2 }, { 2009, 3 }, { 2011, 4 } };
		/// <summary>The lists whose rows show the level in show1 (their cells' level label).</summary>
		static readonly int[] levelInShow1 = { 2012, 13, 6013, 2014, 2015 };

		static long Value(int list, Role r)
		{
			return list == Level || professionLists.ContainsKey(list) ? r.Level : list == Flowers ? r.Flowers : 0;
		}

		[Protocol(LANRAREL.GetIntimeTop.PROTOCOL_TYPE)]
		static void GetIntimeTop(Link link, GetIntimeTop p)
		{
			if (p.tid == ArenaLadder)
			{
				GetIntimeTop_Re ladder = Arena.LadderPage(link.Role, p, PageSize);
				link.Send(ladder);
				link.Log("list " + p.tid + " page " + p.pageid + ": " + ladder.items.Count + " of the ladder's " + ladder.maxsize + ", the asker's place " + ladder.selfrank);
				return;
			}
			List<Role> roles;
			lock (World.Lock)
				roles = p.tid == LeagueList ? new List<Role>() : World.AllRoles().Where(r => r.DeleteTime == 0
					&& (!professionLists.ContainsKey(p.tid) || professionLists[p.tid] == r.Prof))
					.OrderByDescending(r => Value(p.tid, r)).ThenByDescending(r => r.Level).ThenByDescending(r => r.Exp)
					.ThenBy(r => r.Id).ToList();
			GetIntimeTop_Re re = new GetIntimeTop_Re { tid = p.tid, pageid = p.pageid, maxsize = roles.Count };
			re.selfrank = roles.FindIndex(r => r.Id == link.Role.Id) + 1;
			foreach (Role r in roles.Skip(p.pageid * PageSize).Take(PageSize))
			{
				TopItem item = new TopItem();
				item.roleid = r.Id;
				item.name = Octets.wrap(r.Name, "UNICODE");
				item.prof = r.Prof;
				item.gender = r.Gender;
				item.value = Value(p.tid, r);
				if (levelInShow1.Contains(p.tid))
					item.show1 = r.Level;
				re.items.Add(item);
			}
			link.Send(re);
			link.Log("list " + p.tid + " page " + p.pageid + ": " + re.items.Count + " of " + roles.Count + ", the asker's place " + re.selfrank);
		}
	}
}
