// Stand-in for the game's game server: welfare. The activities of the Welfare and ActivityAwardTempl UI
// tables are kept for each role: the level gifts (a tier at level 1, 5 and 10), the daily sign-in (today's
// award; a missed day for a diamond) and the signed-in days (a tier at 3 and 7 days), the growth fund (bought for 2 diamonds, then a
// tier at level 1, 10 and 20), the level pass (bought for 3 diamonds, a tier at level 1, 5 and 10), the
// welcome gift (level 1), the first charge (any diamonds charged) and the charge return (60, 300 and 980
// charged: charging pays nothing here, so neither is reached), the fight power's tiers (100, 300, 1000: the
// profile's fight power), and the days in the world: the seven days (a tier a day, 1 to 7), the loyalty
// gifts (1, 3 and 5 days) and the login streak (1 to 5 days in a row); a day counts once the role has asked
// for its activities that day (GetChargeAwardInfo, sent as it enters the world). Their state comes from the
// delivery server, as the client asks for it
// (GetChargeAwardInfo -> ChargeAwardNotify: the tiers reached, and of those the ones not taken; the fund and
// the pass only once bought, the notice marking every activity in it as qualified) and again after each change (also when a
// level is gained or equipment worn, which its tiers count); AcceptActivityAward takes reached tiers not taken yet, their
// batch awards (the BatchAward table) going into the pack; PayActivityAward buys the fund or the pass. A gift code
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
		/// <summary>The activities bought (the fund, the pass), and the days the role was in the world (days since 0001-01-01).</summary>
		public readonly HashSet<int> WelfareBought = new HashSet<int>();
		public readonly HashSet<int> WorldDays = new HashSet<int>();
		public readonly HashSet<string> GiftCodes = new HashSet<string>();
	}

	static class Welfare
	{
		const int LevelGifts = 3, SignIn = 2141, SignedDays = 2142, Fund = 2143, PatchPrice = 1;
		const int FirstCharge = 13, LoginStreak = 2, SevenDays = 6, Loyalty = 34521, FightPower = 34522, ChargeReturn = 34523, LevelPass = 34524, WelcomeGift = 34525;
		/// <summary>The activities the delivery server reports, and the prices in diamonds of those that are bought first.</summary>
		static readonly int[] activities = { LevelGifts, SignIn, SignedDays, Fund, FirstCharge, LoginStreak, SevenDays, Loyalty, FightPower, ChargeReturn, LevelPass, WelcomeGift };
		static readonly Dictionary<int, int> prices = new Dictionary<int, int> { { Fund, 2 }, { LevelPass, 3 } };
		const int Money = -2, BindCash = -1;
		/// <summary>The tiers' thresholds (level or days signed) and their batch awards.</summary>
		static readonly Dictionary<int, int[]> thresholds = new Dictionary<int, int[]>
		{
			{ LevelGifts, new[] { 1, 5, 10 } }, { SignedDays, new[] { 3, 7 } }, { Fund, new[] { 1, 10, 20 } },
			{ FirstCharge, new[] { 1 } }, { LoginStreak, new[] { 1, 2, 3, 4, 5 } }, { SevenDays, new[] { 1, 2, 3, 4, 5, 6, 7 } },
			{ Loyalty, new[] { 1, 3, 5 } }, { FightPower, new[] { 100, 300, 1000 } }, { ChargeReturn, new[] { 60, 300, 980 } },
			{ LevelPass, new[] { 1, 5, 10 } }, { WelcomeGift, new[] { 1 } },
		};
		static readonly Dictionary<int, int[]> batches = new Dictionary<int, int[]>
		{
			{ LevelGifts, new[] { 2150, 2151, 2152 } }, { SignedDays, new[] { 2155, 2156 } }, { Fund, new[] { 2157, 2158, 2159 } },
			{ FirstCharge, new[] { 34541 } }, { LoginStreak, new[] { 34542, 34543, 34544, 34545, 34546 } },
			{ SevenDays, new[] { 34547, 34548, 34549, 34550, 34551, 34552, 34553 } }, { Loyalty, new[] { 34554, 34555, 34556 } },
			{ FightPower, new[] { 34557, 34558, 34559 } }, { ChargeReturn, new[] { 34560, 34561, 34562 } },
			{ LevelPass, new[] { 34563, 34564, 34565 } }, { WelcomeGift, new[] { 34566 } },
		};
		/// <summary>The batch awards: (item, count) pairs, -2 money and -1 bound diamonds.</summary>
		static readonly Dictionary<int, int[]> awards = new Dictionary<int, int[]>
		{
			{ 2150, new[] { 21001, 5, Money, 500 } }, { 2151, new[] { 21002, 5, Money, 1000 } }, { 2152, new[] { 21003, 2, Money, 2000 } },
			{ 2153, new[] { 21001, 2 } }, { 2154, new[] { 21004, 2 } }, { 2155, new[] { 21002, 3 } }, { 2156, new[] { 21003, 1 } },
			{ 2157, new[] { BindCash, 10 } }, { 2158, new[] { BindCash, 20 } }, { 2159, new[] { BindCash, 30 } },
			{ 34541, new[] { 21003, 5, 21001, 20, Money, 10000 } },
			{ 34542, new[] { 21001, 2 } }, { 34543, new[] { 21002, 2 } }, { 34544, new[] { 21004, 2 } }, { 34545, new[] { 21003, 1 } }, { 34546, new[] { BindCash, 5 } },
			{ 34547, new[] { Money, 1000 } }, { 34548, new[] { 21001, 5 } }, { 34549, new[] { 21002, 5 } }, { 34550, new[] { 21004, 3 } },
			{ 34551, new[] { 21003, 1 } }, { 34552, new[] { BindCash, 5 } }, { 34553, new[] { 21003, 3, BindCash, 10 } },
			{ 34554, new[] { 21001, 3 } }, { 34555, new[] { 21002, 3 } }, { 34556, new[] { 21003, 1 } },
			{ 34557, new[] { Money, 500 } }, { 34558, new[] { Money, 1000 } }, { 34559, new[] { 21003, 2 } },
			{ 34560, new[] { BindCash, 6 } }, { 34561, new[] { BindCash, 30 } }, { 34562, new[] { BindCash, 98 } },
			{ 34563, new[] { BindCash, 5 } }, { 34564, new[] { BindCash, 10 } }, { 34565, new[] { BindCash, 20 } },
			{ 34566, new[] { 21001, 5, Money, 200 } },
			{ 2195, new[] { 21001, 5, 21003, 1, Money, 2000 } },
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

		static int Day
		{
			get { return (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay); }
		}

		/// <summary>The days in a row the role was in the world, up to today.</summary>
		static int Streak(Role r)
		{
			int days = 0;
			while (r.WorldDays.Contains(Day - days))
				days++;
			return days;
		}

		/// <summary>What an activity's tiers are reached by: days signed, diamonds charged, days in the world, fight power or level.</summary>
		static int Value(Role r, int activity)
		{
			switch (activity)
			{
				case SignIn:
				case SignedDays:
					return Signed(r);
				case FirstCharge:
				case ChargeReturn:
					return r.CashCharged;
				case LoginStreak:
					return Streak(r);
				case SevenDays:
				case Loyalty:
					return r.WorldDays.Count;
				case FightPower:
					return Profile.FightPower(r);
				default:
					return r.Level;
			}
		}

		static int Taken(Role r, int activity)
		{
			int taken;
			r.WelfareTaken.TryGetValue(activity, out taken);
			return taken;
		}

		/// <summary>The tiers reached by the activity's value, the fund's and the pass's only once bought; the sign-in's the days so far.</summary>
		static int Reached(Role r, int activity)
		{
			if (activity == SignIn)
				return (int)((1L << Today) - 1);
			if (prices.ContainsKey(activity) && !r.WelfareBought.Contains(activity))
				return 0;
			int value = Value(r, activity);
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
			Signed(r);
			int reached = Reached(r, activity);
			int taken = activity == SignIn ? r.SignedDays : Taken(r, activity);
			int highest = -1;
			for (int i = 0; i < 31; i++)
				if ((reached & 1 << i) != 0)
					highest = i;
			ChargeAwardInfo info = new ChargeAwardInfo();
			info.tid = activity;
			info.roleid = r.Id;
			info.award_value = Value(r, activity);
			info.award_idx = highest;
			info.award_mask = reached & ~taken;
			return info;
		}

		/// <summary>The activities' state, all of them (the client takes the notice as the whole list).</summary>
		internal static void SendInfo(Link link)
		{
			Role r = link.Role;
			ChargeAwardNotify notify = new ChargeAwardNotify();
			notify.accountid = new Octets(link.Account.Name);
			notify.roleid = r.Id;
			notify.cash_add = r.CashCharged;
			foreach (int a in activities)
				if (!prices.ContainsKey(a) || r.WelfareBought.Contains(a))
					notify.award.Add(Info(r, a));
			link.Send(notify);
		}

		[Protocol(LANRAREL.GetChargeAwardInfo.PROTOCOL_TYPE)]
		static void GetChargeAwardInfo(Link link, GetChargeAwardInfo p)
		{
			link.Role.WorldDays.Add(Day);
			SendInfo(link);
		}

		/// <summary>A batch award into the role's pack, money and bound diamonds (also the referral's invite gift, Referral).</summary>
		internal static void Award(Link link, int batch)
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
			int activity = (int)cmd.unmarshal_uint(), price;
			if (!prices.TryGetValue(activity, out price) || link.Role.WelfareBought.Contains(activity))
				return;
			if (!Economy.PayCash(link, price))
			{
				Economy.Refuse(link, GS_ERROR.ERR_NOT_ENOUGN_CASH_PAY_ACTIVITY);
				return;
			}
			link.Role.WelfareBought.Add(activity);
			SendInfo(link);
			link.Log(activity == Fund ? "bought the growth fund" : "bought the level pass");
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
