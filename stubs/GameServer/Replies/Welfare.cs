// Stand-in for the game's game server: welfare. The activities of the Welfare and ActivityAwardTempl UI
// tables are kept for each role: the level gifts (a tier at level 1, 5 and 10), the daily sign-in (today's
// award; a missed day for a diamond) and the signed-in days (a tier at 3 and 7 days), the growth fund (bought for 2 diamonds, then a
// tier at level 1, 10 and 20). Their state comes from the delivery server, as the client asks for it
// (GetChargeAwardInfo -> ChargeAwardNotify: the tiers reached, and of those the ones not taken; the fund only
// once bought, the notice marking every activity in it as qualified) and again after each change; AcceptActivityAward takes reached tiers not taken yet, their
// batch awards (the BatchAward table) going into the pack; PayActivityAward buys the fund. A gift code
// (UseGiftCard) is redeemed once a role: its items go into the pack; an unknown code, or one used, is
// refused.
using System;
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
		/// <summary>The welfare tiers taken, by activity (bit n for tier n).</summary>
		public readonly Dictionary<int, int> WelfareTaken = new Dictionary<int, int>();
		/// <summary>The days of the month signed in, and the month they belong to.</summary>
		public int SignedDays, SignMonth;
		public bool FundBought;
		public readonly HashSet<string> GiftCodes = new HashSet<string>();
	}

	static class Welfare
	{
		const int LevelGifts = 3, SignIn = 2141, SignedDays = 2142, Fund = 2143, FundPrice = 2, PatchPrice = 1;
		const int Money = -2, BindCash = -1;
		/// <summary>The tiers' thresholds (level or days signed) and their batch awards.</summary>
		static readonly Dictionary<int, int[]> thresholds = new Dictionary<int, int[]>
		{
			{ LevelGifts, new[] { 1, 5, 10 } }, { SignedDays, new[] { 3, 7 } }, { Fund, new[] { 1, 10, 20 } },
		};
		static readonly Dictionary<int, int[]> batches = new Dictionary<int, int[]>
		{
			{ LevelGifts, new[] { 2150, 2151, 2152 } }, { SignedDays, new[] { 2155, 2156 } }, { Fund, new[] { 2157, 2158, 2159 } },
		};
		/// <summary>The batch awards: (item, count) pairs, -2 money and -1 bound diamonds.</summary>
		static readonly Dictionary<int, int[]> awards = new Dictionary<int, int[]>
		{
			{ 2150, new[] { 21001, 5, Money, 500 } }, { 2151, new[] { 21002, 5, Money, 1000 } }, { 2152, new[] { 21003, 2, Money, 2000 } },
			{ 2153, new[] { 21001, 2 } }, { 2154, new[] { 21004, 2 } }, { 2155, new[] { 21002, 3 } }, { 2156, new[] { 21003, 1 } },
			{ 2157, new[] { BindCash, 10 } }, { 2158, new[] { BindCash, 20 } }, { 2159, new[] { BindCash, 30 } },
		};
		static readonly Dictionary<string, int[]> giftCodes = new Dictionary<string, int[]> { { "WELCOME21", new[] { 21003, 1, 21001, 5 } } };

		static int Today
		{
			get { return DateTime.Now.Day; }
		}

		static int Month
		{
			get { return DateTime.Now.Year * 12 + DateTime.Now.Month; }
		}

		static int Taken(Role r, int activity)
		{
			int taken;
			r.WelfareTaken.TryGetValue(activity, out taken);
			return taken;
		}

		/// <summary>The tiers reached: the level's (or the days'), the fund's only once bought; the sign-in's the days so far.</summary>
		static int Reached(Role r, int activity)
		{
			if (activity == SignIn)
				return (int)((1L << Today) - 1);
			if (activity == Fund && !r.FundBought)
				return 0;
			int value = activity == SignedDays ? Signed(r) : r.Level;
			int[] t = thresholds[activity];
			return Enumerable.Range(0, t.Length).Where(i => value >= t[i]).Aggregate(0, (m, i) => m | 1 << i);
		}

		/// <summary>The days signed this month (a new month starts none signed).</summary>
		static int Signed(Role r)
		{
			if (r.SignMonth != Month)
			{
				r.SignMonth = Month;
				r.SignedDays = 0;
			}
			return Enumerable.Range(0, 31).Count(d => (r.SignedDays & 1 << d) != 0);
		}

		static ChargeAwardInfo Info(Role r, int activity)
		{
			int signed = Signed(r);
			int reached = Reached(r, activity);
			int taken = activity == SignIn ? r.SignedDays : Taken(r, activity);
			int highest = -1;
			for (int i = 0; i < 31; i++)
				if ((reached & 1 << i) != 0)
					highest = i;
			ChargeAwardInfo info = new ChargeAwardInfo();
			info.tid = activity;
			info.roleid = r.Id;
			info.award_value = activity == SignedDays || activity == SignIn ? signed : r.Level;
			info.award_idx = highest;
			info.award_mask = reached & ~taken;
			return info;
		}

		/// <summary>The activities' state, all of them (the client takes the notice as the whole list).</summary>
		static void SendInfo(Link link)
		{
			Role r = link.Role;
			ChargeAwardNotify notify = new ChargeAwardNotify();
			notify.accountid = new Octets(link.Account.Name);
			notify.roleid = r.Id;
			notify.cash_add = r.CashCharged;
			foreach (int a in new[] { LevelGifts, SignIn, SignedDays, Fund })
				if (a != Fund || r.FundBought)
					notify.award.Add(Info(r, a));
			link.Send(notify);
		}

		[Protocol(LANRAREL.GetChargeAwardInfo.PROTOCOL_TYPE)]
		static void GetChargeAwardInfo(Link link, GetChargeAwardInfo p)
		{
			SendInfo(link);
		}

		static void Award(Link link, int batch)
		{
			int[] a = awards[batch];
			for (int i = 0; i < a.Length; i += 2)
			{
				if (a[i] == Money)
				{
					link.Role.Money += a[i + 1];
					Items.SendMoney(link);
				}
				else if (a[i] == BindCash)
				{
					link.Role.BindCash += a[i + 1];
					Economy.SendCash(link, a[i + 1]);
				}
				else
					Economy.Give(link, a[i], a[i + 1]);
			}
		}

		[Command(UEGSCmdC2S.ACCEPT_ACTIVITY_AWARD)]
		static void AcceptActivityAward(Link link, OctetsStreamLE cmd)
		{
			int activity = (int)cmd.unmarshal_uint(), mask = cmd.unmarshal_int();
			Role r = link.Role;
			if (activity != SignIn && !thresholds.ContainsKey(activity))
				return;
			Signed(r);
			int open = Reached(r, activity) & ~(activity == SignIn ? r.SignedDays : Taken(r, activity));
			if (mask == 0 || (mask & ~open) != 0)
			{
				Economy.Refuse(link, GS_ERROR.ERR_PAY_AWARD_RAND);
				return;
			}
			// Signing a missed day (a patch) costs diamonds; today's is free.
			int patches = activity == SignIn ? Enumerable.Range(0, Today - 1).Count(d => (mask & 1 << d) != 0) : 0;
			if (patches > 0 && !Economy.PayCash(link, patches * PatchPrice))
			{
				Economy.Refuse(link, GS_ERROR.ERR_ACTIVITY_NOT_ENOUGH_CASH_SIGN_IN);
				return;
			}
			for (int i = 0; i < 31; i++)
				if ((mask & 1 << i) != 0)
				{
					if (activity == SignIn)
						Award(link, i % 2 == 0 ? 2153 : 2154);
					else
						Award(link, batches[activity][i]);
				}
			if (activity == SignIn)
				r.SignedDays |= mask;
			else
				r.WelfareTaken[activity] = Taken(r, activity) | mask;
			SendInfo(link);
			link.Log("took the awards " + mask + " of activity " + activity);
		}

		[Command(UEGSCmdC2S.PAY_ACTIVITY_AWARD)]
		static void PayActivityAward(Link link, OctetsStreamLE cmd)
		{
			if (cmd.unmarshal_uint() != Fund || link.Role.FundBought)
				return;
			if (!Economy.PayCash(link, FundPrice))
			{
				Economy.Refuse(link, GS_ERROR.ERR_NOT_ENOUGN_CASH_PAY_ACTIVITY);
				return;
			}
			link.Role.FundBought = true;
			SendInfo(link);
			link.Log("bought the growth fund");
		}

		[Command(UEGSCmdC2S.USE_GIFT_CARD)]
		static void UseGiftCard(Link link, OctetsStreamLE cmd)
		{
			uint size = cmd.unmarshal_uint();
			byte[] code = new byte[size];
			for (int i = 0; i < size; i++)
				code[i] = cmd.unmarshal_byte();
			string text = Encoding.ASCII.GetString(code);
			Role r = link.Role;
			int[] items;
			if (!giftCodes.TryGetValue(text, out items))
			{
				Economy.Refuse(link, GS_ERROR.ERR_BILLING_GIFT_CARD_INVALID);
				return;
			}
			if (!r.GiftCodes.Add(text))
			{
				Economy.Refuse(link, GS_ERROR.ERR_BILLING_GIFT_CARD_USED_SELF);
				return;
			}
			for (int i = 0; i < items.Length; i += 2)
				Economy.Give(link, items[i], items[i + 1]);
			link.Log("redeemed the gift code " + text);
		}
	}
}
