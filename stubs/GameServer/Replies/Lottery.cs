// Stand-in for the game's game server: the lottery. Each role has two free crystal draws a day, one
// every ten minutes, and one free diamond draw a day (QueryLuckyDrawData -> LUCKY_DRAW_DATA). A draw
// (LuckyDraw) is paid as its pool asks - free, money, diamonds, or the justice chest's Lucky Charms -
// and draws one prize a time from its pool's four (the pools of data_base.txt's LOTTERY_CONFIG
// records), each with the pool's fixed prize; they go into the pack (a servant, the crystal pool's Ember
// Sprite, goes to the role's servants: Servants.Drawn) and LUCKY_DRAW_RESULT lists the prizes drawn.
// Without what it costs the draw is refused.
using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>Free crystal and diamond draws left today, and when the next one may be taken (seconds).</summary>
		public byte FreeMoneyDraws = Lottery.FreeMoneyDraws, FreeCashDraws = 1;
		public int NextFreeMoneyDraw, NextFreeCashDraw;
	}

	static class Lottery
	{
		public const byte FreeMoneyDraws = 2;
		const int FreeMoneyInterval = 600, FreeCashInterval = 86400;
		const int Money = 0, Cash = 1, Justice = 2, Honor = 3;
		const int FixedPrize = 21004, LuckyCharm = 21003;

		sealed class Pool
		{
			public int One, Ten;
			public int[] Tids, Counts;
		}

		/// <summary>The pools by fund type: their cost once and ten times, their prizes.</summary>
		static readonly Pool[] pools =
		{
			new Pool { One = 100, Ten = 900, Tids = new[] { 21001, 21002, 1913, 21003 }, Counts = new[] { 5, 3, 1, 1 } },
			new Pool { One = 10, Ten = 90, Tids = new[] { 21003, 21002, 21001, 21004 }, Counts = new[] { 2, 5, 10, 5 } },
			new Pool { One = 1, Ten = 10, Tids = new[] { 21002, 21004, 21001, 21003 }, Counts = new[] { 10, 10, 20, 3 } },
			new Pool { One = 5000, Ten = 45000, Tids = new[] { 21003, 21004, 21002, 21001 }, Counts = new[] { 5, 20, 20, 30 } },
		};
		static readonly Random random = new Random();

		static int Left(int at)
		{
			return Math.Max(0, at - World.Now);
		}

		[Command(UEGSCmdC2S.QUERY_LUCKY_DRAW_DATA)]
		static void QueryLuckyDrawData(Link link, OctetsStreamLE cmd)
		{
			Role r = link.Role;
			link.SendCommand(Replies.Command(UEGSCmdS2C.LUCKY_DRAW_DATA).marshal(r.FreeMoneyDraws).marshal(Left(r.NextFreeMoneyDraw))
				.marshal(r.FreeCashDraws).marshal(Left(r.NextFreeCashDraw)));
		}

		[Command(UEGSCmdC2S.LUCKY_DRAW)]
		static void LuckyDraw(Link link, OctetsStreamLE cmd)
		{
			int fund = cmd.unmarshal_byte();
			bool ten = cmd.unmarshal_byte() == 1;
			Role r = link.Role;
			if (fund < Money || fund > Honor)
				return;
			Pool pool = pools[fund];
			int cost = ten ? pool.Ten : pool.One;
			bool paid;
			if (fund == Money && !ten && r.FreeMoneyDraws > 0 && Left(r.NextFreeMoneyDraw) == 0)
			{
				r.FreeMoneyDraws--;
				r.NextFreeMoneyDraw = World.Now + FreeMoneyInterval;
				paid = true;
			}
			else if (fund == Cash && !ten && r.FreeCashDraws > 0 && Left(r.NextFreeCashDraw) == 0)
			{
				r.FreeCashDraws--;
				r.NextFreeCashDraw = World.Now + FreeCashInterval;
				paid = true;
			}
			else if (fund == Cash)
				paid = Economy.PayCash(link, cost);
			else if (fund == Justice)
				paid = Economy.Take(link, LuckyCharm, cost);
			else
				paid = Economy.PayMoney(link, cost);
			if (!paid)
			{
				Economy.Refuse(link, fund == Cash ? GS_ERROR.ERR_NOT_ENOUGH_CASH : fund == Justice ? GS_ERROR.ERR_ITEM_NOT_IN_INVENTORY : GS_ERROR.ERR_LUCKY_DRAW_MONEY);
				return;
			}
			int draws = ten ? 10 : 1;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.LUCKY_DRAW_RESULT).marshal((byte)fund).marshal((byte)draws);
			List<string> drawn = new List<string>();
			for (int i = 0; i < draws; i++)
			{
				int prize = random.Next(pool.Tids.Length);
				if (AppData.Get<SERVANT_CONFIG>((uint)pool.Tids[prize]) != null)
					Servants.Drawn(link, (uint)pool.Tids[prize]);
				else
					Economy.Give(link, pool.Tids[prize], pool.Counts[prize]);
				Economy.Give(link, FixedPrize, 1);
				os.marshal(pool.Tids[prize]).marshal((ushort)pool.Counts[prize]).marshal((short)prize);
				drawn.Add(pool.Tids[prize] + " x" + pool.Counts[prize]);
			}
			// The client reads the crystal draws' free state after a crystal draw, the diamond draws' after any other.
			bool money = fund == Money;
			os.marshal(money ? r.FreeMoneyDraws : r.FreeCashDraws).marshal(Left(money ? r.NextFreeMoneyDraw : r.NextFreeCashDraw));
			link.SendCommand(os);
			link.Log("drew " + string.Join(", ", drawn));
		}
	}
}
