// Stand-in for the game's game server: the shops. The exchange's offers (the ITEM_EXCHANGE_CONFIG records of
// data_base.txt: what each gives and costs, how many a day) are exchanged with PlayerExchange: paid in
// money, diamonds or items, the item goes into the pack, and the role's count of that offer is sent
// (LONG_COOLDOWN_DATA, SET_LONG_COOL_DOWN). The travelling merchant (the random store) offers two of its
// three, the next two in turn after each paid refresh (RefreshRandomStore,
// RANDOM_STORE_DATA). The quick buy (FastShopping) sells at ItemPriceConfig's prices in diamonds; the gold
// conversion (GetMidasInfo, PlayerMidas) turns diamonds into money, its conversions a day set by the VIP
// level (MIDAS_CONFIG, VIP_CONFIG).
using System;
using System.Collections.Generic;
using System.Linq;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>How many times the role has taken each exchange offer (by its id).</summary>
		public readonly Dictionary<int, int> Exchanged = new Dictionary<int, int>();
		/// <summary>The random store's offers the role is shown, and how many times it was refreshed.</summary>
		public int[] RandomOffers;
		public int RandomRefreshes;
		/// <summary>The gold conversions made today.</summary>
		public short MidasToday;
	}

	static class Shops
	{
		sealed class Offer
		{
			public int Tid, Count, Limit, Money, Cash, CostTid, CostCount;
		}

		/// <summary>The exchange's stores and their offers, by id.</summary>
		static readonly Dictionary<int, int[]> stores = new Dictionary<int, int[]>
		{
			{ 21050, new[] { 21060, 21061, 21062 } }, { 21051, new[] { 21063, 21064 } }, { RandomStore, new[] { 21065, 21066, 21067 } },
		};
		static readonly Dictionary<int, Offer> offers = new Dictionary<int, Offer>
		{
			{ 21060, new Offer { Tid = 21001, Count = 1, Money = 50, Limit = 10 } },
			{ 21061, new Offer { Tid = 21002, Count = 1, Money = 80, Limit = 10 } },
			{ 21062, new Offer { Tid = 21004, Count = 5, Money = 200, Limit = 2 } },
			{ 21063, new Offer { Tid = 21003, Count = 1, Cash = 20 } },
			{ 21064, new Offer { Tid = 21002, Count = 10, CostTid = 21004, CostCount = 3 } },
			{ 21065, new Offer { Tid = 21003, Count = 2, Money = 300, Limit = 1 } },
			{ 21066, new Offer { Tid = 21001, Count = 10, Money = 400, Limit = 1 } },
			{ 21067, new Offer { Tid = 21004, Count = 10, Cash = 8, Limit = 1 } },
		};
		/// <summary>ClientSpecialConf's RandomStoreID, its refresh's price, the offers it shows.</summary>
		const int RandomStore = 21052, RefreshPrice = 2, RandomShown = 2;
		/// <summary>ItemPriceConfig: the quick buy's price of an item in diamonds.</summary>
		static readonly Dictionary<int, int> prices = new Dictionary<int, int> { { 21001, 1 } };
		/// <summary>MIDAS_CONFIG: each conversion's diamonds and money, the money a level adds; VIP_CONFIG's conversions a day.</summary>
		static readonly int[] midasCash = { 2, 4, 6, 8, 10, 12 };
		static readonly long[] midasMoney = { 1000, 1500, 2000, 2500, 3000, 3500 };
		const int GoldFactor = 10;

		/// <summary>What the full data brings of the shops: the exchange counts and the merchant's offers.</summary>
		public static void SendAll(Link link)
		{
			SendCounts(link);
			if (link.Role.RandomOffers == null)
				DrawRandomOffers(link.Role);
			SendRandomStore(link, false);
		}

		static void SendCounts(Link link)
		{
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.LONG_COOLDOWN_DATA).marshal((ushort)link.Role.Exchanged.Count);
			foreach (KeyValuePair<int, int> e in link.Role.Exchanged)
				os.marshal(e.Key).marshal(0).marshal((byte)1).marshal((byte)e.Value).marshal(0);
			link.SendCommand(os);
		}

		/// <summary>The merchant shows two of its offers in turn, the next two after each refresh.</summary>
		static void DrawRandomOffers(Role r)
		{
			int[] all = stores[RandomStore];
			r.RandomOffers = Enumerable.Range(r.RandomRefreshes, RandomShown).Select(i => all[i % all.Length]).ToArray();
		}

		static void SendRandomStore(Link link, bool refreshed)
		{
			int[] shown = link.Role.RandomOffers;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.RANDOM_STORE_DATA).marshal((byte)0).marshal(1u);
			os.marshal((uint)RandomStore).marshal((uint)shown.Length);
			foreach (int o in shown)
				os.marshal((uint)o);
			link.SendCommand(os);
			if (refreshed)
				link.Log("the merchant offers " + string.Join(", ", shown));
		}

		[Command(UEGSCmdC2S.PLAYER_EXCHANGE)]
		static void PlayerExchange(Link link, OctetsStreamLE cmd)
		{
			int store = cmd.unmarshal_int(), id = cmd.unmarshal_int();
			Role r = link.Role;
			Offer o;
			int done;
			r.Exchanged.TryGetValue(id, out done);
			bool offered = stores.ContainsKey(store) && stores[store].Contains(id) && (store != RandomStore || r.RandomOffers.Contains(id));
			if (!offered || !offers.TryGetValue(id, out o) || o.Limit > 0 && done >= o.Limit)
			{
				Economy.Refuse(link, offered ? GS_ERROR.ERR_EXCHANGE_COST_COUNT_MAX : GS_ERROR.ERR_EXCHANGE_STORE_NOT_OPEN);
				return;
			}
			if (o.Money > r.Money || o.Cash > r.Cash + r.BindCash || o.CostCount > Economy.Count(r, o.CostTid))
			{
				Economy.Refuse(link, o.Money > r.Money ? GS_ERROR.ERR_NOT_ENOUGH_MONEY : o.Cash > 0 ? GS_ERROR.ERR_NOT_ENOUGH_CASH_EXCHANGE : GS_ERROR.ERR_EXCHANGE_FAILED);
				return;
			}
			if (o.Money > 0)
				Economy.PayMoney(link, o.Money);
			if (o.Cash > 0)
				Economy.PayCash(link, o.Cash);
			if (o.CostCount > 0)
				Economy.Take(link, o.CostTid, o.CostCount);
			Economy.Give(link, o.Tid, o.Count);
			r.Exchanged[id] = done + 1;
			SendCounts(link);
			link.SendCommand(Replies.Command(UEGSCmdS2C.SET_LONG_COOL_DOWN).marshal(id).marshal((byte)1).marshal((byte)(done + 1)).marshal(0));
			link.Log("exchanged offer " + id + ": " + o.Tid + " x" + o.Count);
		}

		[Command(UEGSCmdC2S.REFRESH_RANDOM_STORE)]
		static void RefreshRandomStore(Link link, OctetsStreamLE cmd)
		{
			if (cmd.unmarshal_int() != RandomStore)
				return;
			if (!Economy.PayCash(link, RefreshPrice))
			{
				Economy.Refuse(link, GS_ERROR.ERR_NOT_ENOUGH_CASH_REFRESH_STORE);
				return;
			}
			// New offers, none taken yet: the counts sent anew make the client show them.
			Role r = link.Role;
			r.RandomRefreshes++;
			foreach (int o in stores[RandomStore])
				r.Exchanged.Remove(o);
			DrawRandomOffers(r);
			SendRandomStore(link, true);
			SendCounts(link);
		}

		[Command(UEGSCmdC2S.FAST_SHOPPING)]
		static void FastShopping(Link link, OctetsStreamLE cmd)
		{
			int tid = (int)cmd.unmarshal_uint(), count = cmd.unmarshal_int();
			int price;
			if (count <= 0 || !prices.TryGetValue(tid, out price))
				return;
			if (!Economy.PayCash(link, price * count))
			{
				Economy.Refuse(link, GS_ERROR.ERR_NOT_ENOUGH_CASH_FAST_SHOPPING);
				return;
			}
			Economy.Give(link, tid, count);
			link.SendCommand(Replies.Command(UEGSCmdS2C.FAST_SHOPPING_RE).marshal(tid).marshal((uint)count));
			link.Log("sold " + tid + " x" + count + " for " + price * count + " diamonds");
		}

		[Command(UEGSCmdC2S.GET_MIDAS_INFO)]
		static void GetMidasInfo(Link link, OctetsStreamLE cmd)
		{
			link.SendCommand(Replies.Command(UEGSCmdS2C.MIDAS_INFO).marshal(link.Role.MidasToday));
		}

		[Command(UEGSCmdC2S.PLAYER_MIDAS)]
		static void PlayerMidas(Link link, OctetsStreamLE cmd)
		{
			Role r = link.Role;
			int times = r.MidasToday, allowed = 3 + Math.Min((int)r.VipLevel, 3);
			if (times >= allowed || times >= midasCash.Length)
			{
				Economy.Refuse(link, GS_ERROR.ERR_LOW_VIP_LEVEL);
				return;
			}
			int cost = midasCash[times], bound = Math.Min(cost, r.BindCash);
			if (!Economy.PayCash(link, cost))
			{
				Economy.Refuse(link, GS_ERROR.ERR_NOT_ENOUGH_CASH_MIDAS);
				return;
			}
			long money = midasMoney[times] + r.Level * GoldFactor;
			r.Money += money;
			r.MidasToday++;
			link.SendCommand(Replies.Command(UEGSCmdS2C.MIDAS_GET_MONEY).marshal(cost - bound).marshal(bound).marshal(money).marshal(r.MidasToday));
			link.Log("converted " + cost + " diamonds into " + money + " money");
		}
	}
}
