// Stand-in for the game's game server: the role's profile. The full data brings its fight power
// (SELF_FIGHT_VALUE: the role and its worn equipment; sent again, with the welfare's tiers, when its level or worn equipment changes)
// and its stamina (VITAL_INFO); its combat values
// are the combat job's (Combat.Stats). Stamina is bought (PAY_ADD_VITAL) with a stamina potion or with
// diamonds, more each time (VITAL_BUY_CONFIG 1465). Renaming (RENAME_ROLE) costs the diamonds of the special ids'
// record and is answered by the link server's RenameRole_Re.
using System.Text;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>Stamina, and how many times it was bought today.</summary>
		public int Vital = 60, VitalBought;
		/// <summary>How often the role was renamed; a role named by the server alone (0) shows no name.</summary>
		public ushort RenameTime;
	}

	static class Profile
	{
		public static void SendAll(Link link)
		{
			SendFightValue(link);
			SendVital(link, 0, 0);
		}

		/// <summary>The role's fight power: its own, by level, and its worn equipment's.</summary>
		public static int FightPower(Role r)
		{
			return 100 * r.Level + Items.EquipPower(r);
		}

		/// <summary>The role's fight power's parts (SELF_FIGHT_VALUE): by level, and its worn equipment's.</summary>
		public static void SendFightValue(Link link)
		{
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SELF_FIGHT_VALUE);
			os.marshal(100 * r.Level).marshal(Items.EquipPower(r)).marshal(0).marshal(0).marshal(0).marshal(0).marshal(0).marshal(0);
			link.SendCommand(os);
		}

		/// <summary>The role's stamina (UEGSS2CVitalInfo): what it has, bought today, what changed and why.</summary>
		public static void SendVital(Link link, int delta, byte reason)
		{
			Role r = link.Role;
			link.SendCommand(Replies.Command(UEGSCmdS2C.VITAL_INFO).marshal(r.Vital).marshal((short)r.VitalBought).marshal(delta).marshal(reason));
		}
	

		/// <summary>The stamina potion (VITAL_BUY_CONFIG's item), what a purchase adds and the most a role holds at level 1.</summary>
		public const int StaminaPotion = 1655;
		const int VitalAdd = 20, VitalMax = 100;
		/// <summary>The reasons of VITAL_INFO (PktUpdateVital.DType): bought with an item, with diamonds.</summary>
		const byte ByItem = 2, ByCash = 3;

		/// <summary>Buys stamina: 1 with a stamina potion of the items pack, 0 with diamonds (10 more each time), bound ones first.</summary>
		[Command(UEGSCmdC2S.PAY_ADD_VITAL)]
		static void PayAddVital(Link link, OctetsStreamLE cmd)
		{
			bool useItem = cmd.unmarshal_byte() != 0;
			Role r = link.Role;
			Item potion = r.Items.Find(i => i.Pack == Items.NormalPack && i.Tid == StaminaPotion);
			int price = 10 * (System.Math.Min(r.VitalBought, 19) + 1);
			GS_ERROR error = GS_ERROR.ERR_SUCCESS;
			if (r.Vital >= VitalMax)
				error = GS_ERROR.ERR_VITAL_FULL;
			else if (useItem && potion == null)
				error = GS_ERROR.ERR_NOT_ENOUGH_ITEM_PAY_VITAL;
			else if (!useItem && r.Cash + r.BindCash < price)
				error = GS_ERROR.ERR_NOT_ENOUGH_CASH_PAY_VITAL;
			if (error != GS_ERROR.ERR_SUCCESS)
			{
				link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)error).marshal((byte)0));
				return;
			}
			if (useItem)
			{
				Economy.TakeFrom(link, potion, 1);
			}
			else
			{
				int bound = System.Math.Min(price, r.BindCash);
				r.BindCash -= bound;
				r.Cash -= price - bound;
				link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_CASH).marshal(r.Cash));
				link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_BIND_CASH).marshal(r.BindCash).marshal(-bound).marshal(0).marshal(0));
			}
			int delta = System.Math.Min(VitalAdd, VitalMax - r.Vital);
			r.Vital += delta;
			r.VitalBought++;
			SendVital(link, delta, useItem ? ByItem : ByCash);
		}

		/// <summary>Diamonds a rename costs (SPECIAL_ID_CONFIG rename_role_cash).</summary>
		const int RenameCash = 5;

		/// <summary>Renames the role: the random-name flag, then the name (its UTF-16 byte count and bytes).</summary>
		[Command(UEGSCmdC2S.RENAME_ROLE)]
		static void Rename(Link link, OctetsStreamLE cmd)
		{
			cmd.unmarshal_byte();
			int length = cmd.unmarshal_int();
			byte[] bytes = new byte[length];
			for (int i = 0; i < length; i++)
				bytes[i] = cmd.unmarshal_byte();
			string name = Encoding.Unicode.GetString(bytes).Trim();
			Role r = link.Role;
			if (name.Length < 2 || r.Cash < RenameCash)
			{
				link.Log("RENAME_ROLE refused");
				return;
			}
			r.Cash -= RenameCash;
			r.Name = name;
			r.RenameTime++;
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_CASH).marshal(r.Cash));
			link.Send(new RenameRole_Re { retcode = 0, roleid = r.Id, new_name = Octets.wrap(name, "UNICODE") });
		}
	}
}
