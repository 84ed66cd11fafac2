// Stand-in for the game's game server: the role's packs, money and cash. The full data (GET_ALL_DATA)
// brings the money, the cash, the packs in detail and the cool-downs of arranging; a new role gets its
// first items then. Moving, swapping, sorting, selling and unlocking slots change what the server keeps
// for the role and are answered with what the client's pack handlers (UEGSCmdIvtr) read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>The slots of each pack, by IVTR_TYPE: normal, equip, minion, the worn equipment.</summary>
		public readonly int[] PackSize = { 48, 48, 48, 10 };
		/// <summary>Diamonds (cash) and bound diamonds.</summary>
		public int Cash = 5, BindCash;
		/// <summary>Set once the role has been given its first items.</summary>
		public bool Equipped;

		public Item ItemAt(int pack, int slot)
		{
			return Items.FirstOrDefault(i => i.Pack == pack && i.Slot == slot);
		}

		/// <summary>The first free slot of the pack, or -1 when it is full.</summary>
		public int FreeSlot(int pack)
		{
			for (short s = 0; s < PackSize[pack]; s++)
				if (ItemAt(pack, s) == null)
					return s;
			return -1;
		}

		/// <summary>Puts count of tid into the first free slot of the pack; null when it is full.</summary>
		public Item AddItem(int pack, int tid, int count)
		{
			int slot = FreeSlot(pack);
			if (slot < 0)
				return null;
			Item it = new Item { Tid = tid, Count = count, Pack = (byte)pack, Slot = (short)slot };
			Items.Add(it);
			return it;
		}
	}

	static class Items
	{
		public const byte NormalPack = 0, EquipPack = 1, MinionPack = 2, Equipment = 3;
		/// <summary>The cool-downs of merging and sorting a pack (UEHostPackSet.IsArrangeCoolingdown), ms.</summary>
		const short MergeCoolDown = 10, SortCoolDown = 11;
		const int ArrangeTime = 3000;
		/// <summary>The item templates the packs hold (data_base.txt) and what one sells for.</summary>
		static readonly Dictionary<int, int> SellPrice = new Dictionary<int, int> { { 18001, 20 }, { 18002, 20 }, { 18003, 5 }, { 18004, 12 }, { 18005, 30 }, { 18006, 30 }, { 18007, 8 }, { 18008, 15 }, { 18009, 3 },
			{ 1655, 10 }, { 18010, 10 }, { 18011, 2 }, { 18012, 5 }, { 18013, 10 }, { 18014, 10 }, { 18015, 40 } };

		/// <summary>The fight power of the equipment templates (data_base.txt).</summary>
		static readonly Dictionary<int, int> FightPower = new Dictionary<int, int> { { 18001, 30 }, { 18002, 30 }, { 18005, 40 }, { 18006, 40 } };

		/// <summary>The fight power of the role's worn equipment.</summary>
		public static int EquipPower(Role r)
		{
			int power, sum = 0;
			foreach (Item it in r.Items)
				if (it.Pack == Equipment && FightPower.TryGetValue(it.Tid, out power))
					sum += power;
			return sum;
		}

		/// <summary>
		/// What a new role carries: a weapon and a leather vest worn, another weapon for its profession, an iron
		/// helm, two forging stones and four iron ore in the equipment pack, two rubies, two stamina potions, a
		/// horse whistle, a fodder, a feather and three stacks of materials in the items pack (two of one herb,
		/// for arranging to merge), and 100 gold.
		/// </summary>
		static void FirstItems(Role r)
		{
			r.Equipped = true;
			r.Items.Add(new Item { Tid = r.Prof == 3 ? 18002 : 18001, Count = 1, Pack = Equipment, Slot = 0 });
			r.AddItem(EquipPack, r.Prof == 3 ? 18006 : 18005, 1);
			r.Items.Add(new Item { Tid = 18013, Count = 1, Pack = Equipment, Slot = 4 });
			r.AddItem(EquipPack, 18014, 1);
			r.AddItem(EquipPack, 18007, 2);
			r.AddItem(EquipPack, 18009, 4);
			r.AddItem(NormalPack, 18003, 10);
			r.AddItem(NormalPack, 18004, 3);
			r.AddItem(NormalPack, 18008, 2);
			r.AddItem(NormalPack, Profile.StaminaPotion, 2);
			r.AddItem(NormalPack, 18010, 1);
			r.AddItem(NormalPack, 18011, 1);
			r.AddItem(NormalPack, 18012, 1);
			// the second stack of herbs, a slot apart from the rest
			r.Items.Add(new Item { Tid = 18003, Count = 4, Pack = NormalPack, Slot = (short)(r.FreeSlot(NormalPack) + 1) });
			r.Money += 100;
		}

		/// <summary>The role's money, cash and packs, as the full data brings them.</summary>
		public static void SendAll(Link link)
		{
			Role r = link.Role;
			if (!r.Equipped)
				FirstItems(r);
			SendMoney(link);
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_CASH).marshal(r.Cash));
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_BIND_CASH).marshal(r.BindCash).marshal(0).marshal(0).marshal(0));
			for (byte pack = 0; pack <= Equipment; pack++)
				SendPack(link, pack);
			OctetsStreamLE cd = Replies.Command(UEGSCmdS2C.COOLDOWN_DATA).marshal((short)2);
			cd.marshal(MergeCoolDown).marshal(0).marshal(ArrangeTime).marshal(SortCoolDown).marshal(0).marshal(ArrangeTime);
			link.SendCommand(cd);
		}

		public static void SendMoney(Link link)
		{
			link.SendCommand(Replies.Command(UEGSCmdS2C.GET_HOST_MONEY).marshal(link.Role.Money).marshal(100000000L));
		}

		/// <summary>A pack in detail (UEInventory.ResetWithDetailData): each item with its slot and its info.</summary>
		public static void SendPack(Link link, byte pack)
		{
			Role r = link.Role;
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			List<Item> items = r.Items.Where(i => i.Pack == pack).OrderBy(i => i.Slot).ToList();
			w.Write(items.Count);
			foreach (Item it in items)
			{
				byte[] info = Enhance.Info(r, it);
				w.Write((int)it.Slot);
				w.Write(it.Tid);
				w.Write(0u);
				w.Write(0u);
				w.Write(it.Count);
				w.Write((short)info.Length);
				w.Write(info);
			}
			w.Flush();
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SELF_INVENTORY_DETAIL_DATA);
			os.marshal(pack).marshal((ushort)r.PackSize[pack]).marshal((byte)0).marshal((byte)0).marshal((byte)0);
			os.marshal((uint)ms.Length);
			foreach (byte b in ms.ToArray())
				os.marshal(b);
			link.SendCommand(os);
		}

		[Command(UEGSCmdC2S.GET_INVENTORY_DATA)]
		static void GetInventoryData(Link link, OctetsStreamLE cmd)
		{
			SendPack(link, cmd.unmarshal_byte());
		}

		/// <summary>Merges stacks (arranging a pack): each move carries amount from one slot to another of the same item.</summary>
		[Command(UEGSCmdC2S.MOVE_MULTI_ITEM)]
		static void MoveMultiItem(Link link, OctetsStreamLE cmd)
		{
			byte where = cmd.unmarshal_byte();
			ushort count = cmd.unmarshal_ushort();
			Role r = link.Role;
			List<ushort[]> done = new List<ushort[]>();
			for (int i = 0; i < count; i++)
			{
				ushort src = cmd.unmarshal_ushort(), dst = cmd.unmarshal_ushort(), amount = cmd.unmarshal_ushort();
				Item from = r.ItemAt(where, src), to = r.ItemAt(where, dst);
				if (from == null || to == null || from.Tid != to.Tid || amount == 0 || amount > from.Count)
					continue;
				to.Count += amount;
				from.Count -= amount;
				if (from.Count == 0)
					r.Items.Remove(from);
				done.Add(new[] { src, dst, amount });
			}
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.MOVE_MULTI_ITEM).marshal(where).marshal(count).marshal((ushort)done.Count);
			foreach (ushort[] m in done)
				os.marshal(m[0]).marshal(m[1]).marshal(m[2]);
			link.SendCommand(os);
			link.SendCommand(Replies.Command(UEGSCmdS2C.SET_COOLDOWN).marshal(MergeCoolDown).marshal(ArrangeTime));
		}

		/// <summary>Swaps two slots, within a pack or between a pack and the worn equipment (equipping), then resends the fight value and the welfare's tiers, which count it.</summary>
		[Command(UEGSCmdC2S.SWAP_ITEM)]
		static void SwapItem(Link link, OctetsStreamLE cmd)
		{
			byte where1 = cmd.unmarshal_byte(), where2 = cmd.unmarshal_byte();
			ushort index1 = cmd.unmarshal_ushort(), index2 = cmd.unmarshal_ushort();
			Role r = link.Role;
			if (where1 > Equipment || where2 > Equipment || index1 >= r.PackSize[where1] || index2 >= r.PackSize[where2])
			{
				link.Log("SWAP_ITEM refused");
				return;
			}
			Item a = r.ItemAt(where1, index1), b = r.ItemAt(where2, index2);
			if (a != null)
			{
				a.Pack = where2;
				a.Slot = (short)index2;
			}
			if (b != null)
			{
				b.Pack = where1;
				b.Slot = (short)index1;
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.SWAP_ITEM).marshal(where1).marshal(where2).marshal(index1).marshal(index2).marshal((byte)0));
			Profile.SendFightValue(link);
			Welfare.SendInfo(link);
		}

		/// <summary>Sorts a pack as the client asks (pairs of source and destination slots), then starts the cool-down.</summary>
		[Command(UEGSCmdC2S.SORT_INVENTORY)]
		static void SortInventory(Link link, OctetsStreamLE cmd)
		{
			byte where = cmd.unmarshal_byte();
			ushort count = cmd.unmarshal_ushort();
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SORT_INVENTORY).marshal(where).marshal(count);
			Dictionary<Item, short> moved = new Dictionary<Item, short>();
			for (int i = 0; i < count; i++)
			{
				ushort src = cmd.unmarshal_ushort(), dst = cmd.unmarshal_ushort();
				Item it = r.ItemAt(where, src);
				if (it != null)
					moved[it] = (short)dst;
				os.marshal(src).marshal(dst);
			}
			foreach (KeyValuePair<Item, short> m in moved)
				m.Key.Slot = m.Value;
			link.SendCommand(os);
			link.SendCommand(Replies.Command(UEGSCmdS2C.SET_COOLDOWN).marshal(SortCoolDown).marshal(ArrangeTime));
		}

		/// <summary>Sells a stack: the item leaves the pack and its price is added to the role's money.</summary>
		[Command(UEGSCmdC2S.ITEM_TO_MONEY)]
		static void ItemToMoney(Link link, OctetsStreamLE cmd)
		{
			byte location = cmd.unmarshal_byte();
			ushort index = cmd.unmarshal_ushort();
			uint tid = cmd.unmarshal_uint();
			int count = cmd.unmarshal_int();
			Role r = link.Role;
			Item it = r.ItemAt(location, index);
			int price;
			if (it == null || it.Tid != tid || count <= 0 || count > it.Count || !SellPrice.TryGetValue(it.Tid, out price))
			{
				link.Log("ITEM_TO_MONEY refused");
				return;
			}
			it.Count -= count;
			if (it.Count == 0)
				r.Items.Remove(it);
			long money = (long)price * count;
			r.Money += money;
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_DROP_ITEM).marshal(location).marshal(index).marshal((ushort)count)
				.marshal((int)tid).marshal((byte)0).marshal(0L));
			link.SendCommand(Replies.Command(UEGSCmdS2C.ITEM_TO_MONEY).marshal(tid).marshal(count).marshal(money));
		}

		/// <summary>
		/// Unlocks slots: those past the first 48 cost 1 diamond each up to 96, then 2 (DlgInventoryUnlock's
		/// price), bound diamonds first.
		/// </summary>
		[Command(UEGSCmdC2S.SET_INVENTORY_SIZE)]
		static void SetInventorySize(Link link, OctetsStreamLE cmd)
		{
			byte location = cmd.unmarshal_byte();
			int size = cmd.unmarshal_int();
			Role r = link.Role;
			if (location > MinionPack || size <= r.PackSize[location] || size > 240)
			{
				link.Log("SET_INVENTORY_SIZE refused");
				return;
			}
			int cost = 0;
			for (int s = r.PackSize[location] + 1; s <= size; s++)
				cost += s <= 48 ? 0 : s <= 96 ? s - 48 : (s - 48) * 2;
			if (cost > r.Cash + r.BindCash)
			{
				link.Log("SET_INVENTORY_SIZE refused: " + cost + " diamonds wanted");
				return;
			}
			int bound = Math.Min(cost, r.BindCash);
			r.BindCash -= bound;
			r.Cash -= cost - bound;
			r.PackSize[location] = size;
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_CASH).marshal(r.Cash));
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_BIND_CASH).marshal(r.BindCash).marshal(-bound).marshal(0).marshal(0));
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_CHANGE_INVENTORY_SIZE).marshal(location).marshal(size));
		}
	}
}
