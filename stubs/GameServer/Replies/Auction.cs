// Stand-in for the game's servers: the auction house. Its listings are the server's, shared by every role:
// at start the social jobs' other roles sell a few goods (Aria two Healing Potions, Bran three Gold Ore,
// Cara a Lucky Charm). The client's requests come inside the game-server command AUCTION_OP (the protocol's
// type, its length, its body) and are answered as the protocols they carry. A search
// (AuctionListWithFilters) gives a page of the listings of the chosen kind (the AuctionType table's: all
// goods, potions, charms and ores), or whose item or seller has the name searched, by price; a bid
// (AuctionBid) buys a listing at its price in diamonds (a unit's price times the count): the item goes
// into the buyer's pack and the seller is paid; a listing (AuctionOpen) takes the item from the pack and
// the deposit in money (per unit, by quality), and lasts a day. The stall (AuctionOpenSelfShop) is the
// role's own listings.
using System;
using System.Collections.Generic;
using System.Linq;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	static class Auction
	{
		sealed class Listing
		{
			public uint Id;
			public Role Seller;
			public int Tid, Count;
			public uint Price;
			public long End;
		}

		const int PageSize = 6, Duration = 86400;
		/// <summary>The kinds of goods (AuctionType's type1), and the deposit a unit of each quality (SPECIAL_ID_CONFIG).</summary>
		static readonly Dictionary<int, int> kinds = new Dictionary<int, int> { { 21001, 1 }, { 21002, 1 }, { 21003, 2 }, { 21004, 2 } };
		static readonly Dictionary<int, int> qualities = new Dictionary<int, int> { { 21001, 1 }, { 21002, 2 }, { 21003, 3 }, { 21004, 2 } };
		static readonly int[] deposits = { 0, 10, 20, 50, 0, 0 };
		static readonly Dictionary<int, string> names = new Dictionary<int, string>
		{
			{ 21001, "Healing Potion" }, { 21002, "Mana Potion" }, { 21003, "Lucky Charm" }, { 21004, "Gold Ore" },
		};
		static uint nextId = 21000;
		static readonly List<Listing> listings = new List<Listing>
		{
			new Listing { Id = ++nextId, Seller = Society.Aria, Tid = 21001, Count = 2, Price = 1, End = World.Now + Duration },
			new Listing { Id = ++nextId, Seller = Society.Bran, Tid = 21004, Count = 3, Price = 2, End = World.Now + Duration },
			new Listing { Id = ++nextId, Seller = Society.Cara, Tid = 21003, Count = 1, Price = 8, End = World.Now + Duration },
		};

		static AuctionDetail Detail(Listing l)
		{
			AuctionDetail d = new AuctionDetail();
			d.info.auction_id = l.Id;
			d.info.roleid = l.Seller.Id;
			d.info.item_id = (uint)l.Tid;
			d.info.end_time = l.End;
			d.info.price = l.Price;
			d.info.count = (uint)l.Count;
			d.info.role_name = Octets.wrap(l.Seller.Name, "UNICODE");
			d.item.id = l.Tid;
			d.item.total_count = l.Count;
			d.item.max_count = 99;
			return d;
		}

		/// <summary>Auction requests come inside AUCTION_OP, and are answered as if they had come alone.</summary>
		[Command(UEGSCmdC2S.AUCTION_OP)]
		static void AuctionOp(Link link, OctetsStreamLE cmd)
		{
			Replies.AnswerInner(link, cmd);
		}

		[Protocol(LANRAREL.AuctionListWithFilters.PROTOCOL_TYPE)]
		static void AuctionListWithFilters(Link link, AuctionListWithFilters p)
		{
			List<Listing> found;
			string text = p.filter_namesubstr.size() > 0 ? p.filter_namesubstr.getString("UNICODE") : string.Empty;
			lock (World.Lock)
				found = listings.Where(l => l.End > World.Now
					&& ((p.filter_mask & UEAuctionMan.AUCTIONLIST_FILTERMASK_CLASS) == 0 || p.filter_info.item_class0 == 0 || kinds[l.Tid] == p.filter_info.item_class0)
					&& ((p.filter_mask & UEAuctionMan.AUCTIONLIST_FILTERMASK_NAME) == 0 || names[l.Tid].IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
					&& ((p.filter_mask & UEAuctionMan.AUCTIONLIST_FILTERMASK_NAME_SELLER) == 0 || l.Seller.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
					.OrderBy(l => p.sort_type.price_sort == (byte)UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW ? -l.Price : l.Price).ThenBy(l => l.Id).ToList();
			AuctionListWithFilters_Re re = new AuctionListWithFilters_Re { roleid = link.Role.Id, begin = p.begin };
			re.total = (uint)((found.Count + PageSize - 1) / PageSize);
			foreach (Listing l in found.Skip((int)p.begin * PageSize).Take(PageSize))
				re.auction_details.Add(Detail(l));
			link.Send(re);
			link.Log(found.Count + " listings of kind " + p.filter_info.item_class0 + (text.Length > 0 ? " named \"" + text + "\"" : "") + " found");
		}

		[Protocol(LANRAREL.AuctionBid.PROTOCOL_TYPE)]
		static void AuctionBid(Link link, AuctionBid p)
		{
			Role r = link.Role;
			Listing l;
			lock (World.Lock)
				l = listings.FirstOrDefault(x => x.Id == p.auction_id && x.End > World.Now);
			AuctionBid_Re re = new AuctionBid_Re { roleid = r.Id };
			if (l == null || l.Seller == r || !Economy.PayCash(link, (int)l.Price * l.Count))
			{
				// The listing is gone (sold, taken off, run out), is the buyer's own, or costs more
				// diamonds than the buyer has.
				re.retcode = (ushort)NET_ERROR.ERR_AUCTION_BID_FAILED;
				link.Send(re);
				link.Log("bid on " + p.auction_id + " refused");
				return;
			}
			lock (World.Lock)
				listings.Remove(l);
			l.Seller.Cash += (int)l.Price * l.Count;
			Economy.Give(link, l.Tid, l.Count);
			re.info = Detail(l).info;
			re.info.buyer = r.Id;
			link.Send(re);
			link.Log("bought " + l.Tid + " x" + l.Count + " of " + l.Seller.Name + " for " + l.Price * l.Count + " diamonds");
		}

		[Protocol(LANRAREL.AuctionOpen.PROTOCOL_TYPE)]
		static void AuctionOpen(Link link, AuctionOpen p)
		{
			Role r = link.Role;
			int tid = (int)p.info.item_id, count = (int)p.info.count;
			Item it = r.ItemAt(p.info.item_location, (int)p.info.item_pos);
			AuctionOpen_Re re = new AuctionOpen_Re { roleid = r.Id };
			int quality;
			qualities.TryGetValue(tid, out quality);
			long deposit = (long)deposits[quality] * count;
			if (it == null || it.Tid != tid || count <= 0 || count > it.Count || !kinds.ContainsKey(tid) || deposit > r.Money)
			{
				re.retcode = (uint)NET_ERROR.ERR_AUCTION_OPEN_FAILED;
				link.Send(re);
				link.Log("listing refused");
				return;
			}
			Economy.PayMoney(link, deposit);
			Economy.TakeFrom(link, it, count);
			Listing l = new Listing { Seller = r, Tid = tid, Count = count, Price = p.info.price, End = World.Now + Duration };
			lock (World.Lock)
			{
				l.Id = ++nextId;
				listings.Add(l);
			}
			re.auction_detail = Detail(l);
			link.Send(re);
			link.Log("listed " + tid + " x" + count + " at " + l.Price + " a unit");
		}

		[Protocol(LANRAREL.AuctionOpenSelfShop.PROTOCOL_TYPE)]
		static void AuctionOpenSelfShop(Link link, AuctionOpenSelfShop p)
		{
			AuctionOpenSelfShop_Re re = new AuctionOpenSelfShop_Re { roleid = link.Role.Id };
			lock (World.Lock)
				foreach (Listing l in listings.Where(x => x.Seller == link.Role))
					re.auction_details.Add(Detail(l));
			link.Send(re);
		}
	}
}
