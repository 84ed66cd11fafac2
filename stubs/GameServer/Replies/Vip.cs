// Stand-in for the game's game server: VIP. A role's VIP level follows the diamonds charged to it
// (VIP_CONFIG's need_charge); charging goes through the channel's store, which pays nothing here, so
// every role stays at VIP 0. The full data brings the VIP state (VIP_INFO); a level's gift
// (BuyVipGift, VIP_CONFIG's award_content_id and price) can be bought once the role has that level,
// once: its batch award (the BatchAward UI table: a Lucky Charm, Healing Potions and money a level)
// goes into the pack.
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		public byte VipLevel;
		/// <summary>The diamonds charged, and the levels whose gift was bought (bit n for level n).</summary>
		public int CashCharged, VipGifts;
	}

	static class Vip
	{
		const int LuckyCharm = 21003, HealingPotion = 21001;

		public static void SendInfo(Link link)
		{
			Role r = link.Role;
			link.SendCommand(Replies.Command(UEGSCmdS2C.VIP_INFO).marshal(r.VipLevel).marshal(r.CashCharged).marshal(r.VipGifts));
		}

		[Command(UEGSCmdC2S.VIP_AWARD_GIFT)]
		static void BuyVipGift(Link link, OctetsStreamLE cmd)
		{
			int level = cmd.unmarshal_byte();
			Role r = link.Role;
			if (level < 1 || level > 20)
				return;
			if (level > r.VipLevel)
			{
				Economy.Refuse(link, GS_ERROR.ERR_LOW_VIP_LEVEL);
				return;
			}
			if ((r.VipGifts & 1 << level) != 0)
			{
				Economy.Refuse(link, GS_ERROR.ERR_VIP_GIFT_AWARDED);
				return;
			}
			if (!Economy.PayCash(link, level * 5))
			{
				Economy.Refuse(link, GS_ERROR.ERR_NOT_ENOUGH_CASH_VIP_GIFT);
				return;
			}
			r.VipGifts |= 1 << level;
			Economy.Give(link, LuckyCharm, level);
			Economy.Give(link, HealingPotion, 10 * level);
			r.Money += 1000 * level;
			Items.SendMoney(link);
			SendInfo(link);
		}
	}
}
