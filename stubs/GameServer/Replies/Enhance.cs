// Stand-in for the game's game server: equipment enhancement. Each piece of equipment the role holds
// keeps its reinforce level, its open gem slots and the gems in them; the client reads them from the
// item's info (UEIvtrEquipDynaData.SetItemInfo: an EQUIP record with the level, an INLAY record with
// the slots and gems). Reinforcing takes a forging stone from the equipment pack and gold and raises the
// level; inlaying takes a gem from the items pack and gold; removing puts the gem back. Composing takes
// iron ore from the equipment pack and gold and puts the new piece there.
using System.Collections.Generic;
using System.IO;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	/// <summary>What one piece of equipment keeps beside its template.</summary>
	sealed class EquipState
	{
		public sbyte Level;
		public byte Slots;
		public readonly uint[] Gems = new uint[4];
	}

	sealed partial class Role
	{
		public readonly Dictionary<Item, EquipState> Equips = new Dictionary<Item, EquipState>();
	}

	static class Enhance
	{
		/// <summary>The gem slots each equipment template opens with (gem_slot_num in data_base.txt).</summary>
		static readonly Dictionary<int, byte> GemSlots = new Dictionary<int, byte> { { 18001, 2 }, { 18002, 2 }, { 18005, 1 }, { 18006, 1 } };
		/// <summary>The reinforce data (ENHANCE_RATIO_CONFIG 18102): the stone, one a level, 10 gold a level more; ten levels.</summary>
		const int Stone = 18007, MaxLevel = 10;
		/// <summary>Gold an inlay and a removal cost (SPECIAL_ID_CONFIG gem_inlay_money, gem_unlay_money).</summary>
		const int InlayMoney = 10, UnlayMoney = 10;
		/// <summary>What composes (EQUIPMENT_COMPOSE_CONFIG 18021): the pieces, of two iron ore and 10 gold each.</summary>
		static readonly int[] Composed = { 18005, 18006, 18014 };
		const int Ore = 18009, OreCount = 2, ComposeMoney = 10;

		public static EquipState State(Role r, Item it)
		{
			EquipState s;
			byte slots;
			if (r.Equips.TryGetValue(it, out s))
				return s;
			if (!GemSlots.TryGetValue(it.Tid, out slots))
				return null;
			s = new EquipState { Slots = slots };
			r.Equips[it] = s;
			return s;
		}

		/// <summary>The item's info as the client reads it (none for what is not equipment).</summary>
		public static byte[] Info(Role r, Item it)
		{
			EquipState s = State(r, it);
			return s == null ? new byte[0] : Info(s.Level, s.Slots, s.Gems);
		}

		/// <summary>Equipment's info: count and size, then an EQUIP record (its level) and an INLAY record (slots, gems).</summary>
		public static byte[] Info(sbyte level, byte slots, uint[] gems)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write((ushort)2);
			w.Write((ushort)0);
			// EQUIP (1): name length, level, 7 ratios, flags, 6 refine add-ons, special group, suit, unused
			const sbyte equipLength = 1 + 1 + 7 * 4 + 4 + 6 * 6 + 2 + 4 + 4;
			w.Write((sbyte)1); w.Write(equipLength); w.Write((sbyte)0); w.Write(equipLength);
			w.Write((sbyte)0);
			w.Write(level);
			w.Write(new byte[equipLength - 2]);
			// INLAY (3): open slots, the four gems
			const sbyte inlayLength = 1 + 4 * 4;
			w.Write((sbyte)3); w.Write(inlayLength); w.Write((sbyte)0); w.Write(inlayLength);
			w.Write(slots);
			for (int i = 0; i < 4; i++)
				w.Write(i < gems.Length ? gems[i] : 0u);
			w.Flush();
			return ms.ToArray();
		}

		/// <summary>The item in that slot, in full (UEGSS2CSelfItemInfo), so the client takes its new info.</summary>
		static void SendItem(Link link, Item it)
		{
			byte[] info = Info(link.Role, it);
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SELF_ITEM_INFO).marshal(it.Pack).marshal((ushort)it.Slot).marshal(it.Tid).marshal((byte)0);
			os.marshal(0).marshal(0).marshal((uint)it.Count).marshal((ushort)0).marshal((ushort)info.Length);
			foreach (byte b in info)
				os.marshal(b);
			link.SendCommand(os);
		}

		static void Spend(Link link, long money)
		{
			link.Role.Money -= money;
			link.SendCommand(Replies.Command(UEGSCmdS2C.SPEND_MONEY).marshal(money).marshal((byte)0));
		}

		/// <summary>Reinforces the worn equipment in a slot: one stone and 10 gold a level, success always.</summary>
		[Command(UEGSCmdC2S.REINFORCE)]
		static void Reinforce(Link link, OctetsStreamLE cmd)
		{
			ushort index = cmd.unmarshal_ushort();
			Role r = link.Role;
			Item it = r.ItemAt(Items.Equipment, index);
			EquipState s = it == null ? null : State(r, it);
			Item stone = r.Items.Find(i => i.Pack == Items.EquipPack && i.Tid == Stone);
			long money = 10 * (s == null ? 0 : s.Level + 1);
			sbyte result = 0;
			if (s == null || s.Level >= MaxLevel || stone == null)
				result = -1;
			else if (r.Money < money)
				result = -2;
			if (result == 0)
			{
				Economy.TakeFrom(link, stone, 1);
				Spend(link, money);
				s.Level++;
				SendItem(link, it);
				Profile.SendFightValue(link);
			}
			else
				link.Log("REINFORCE refused");
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_REINFORCE_RESULT).marshal(index).marshal(s == null ? (sbyte)0 : s.Level).marshal(result));
		}

		/// <summary>Inlays a gem of the items pack into an open, empty slot of a worn piece.</summary>
		[Command(UEGSCmdC2S.GEM_INLAY)]
		static void GemInlay(Link link, OctetsStreamLE cmd)
		{
			byte where = cmd.unmarshal_byte();
			short index = cmd.unmarshal_short(), gemIndex = cmd.unmarshal_short();
			byte slot = cmd.unmarshal_byte();
			Role r = link.Role;
			Item it = r.ItemAt(where, index), gem = r.ItemAt(Items.NormalPack, gemIndex);
			EquipState s = it == null ? null : State(r, it);
			GS_ERROR result = GS_ERROR.ERR_SUCCESS;
			if (s == null || gem == null || gem.Tid != 18008 || slot >= s.Slots || s.Gems[slot] != 0)
				result = GS_ERROR.ERR_CAN_NOT_INLAY_GEM;
			else if (r.Money < InlayMoney)
				result = GS_ERROR.ERR_NOT_ENOUGH_MONEY;
			if (result == GS_ERROR.ERR_SUCCESS)
			{
				Economy.TakeFrom(link, gem, 1);
				Spend(link, InlayMoney);
				s.Gems[slot] = (uint)gem.Tid;
				SendItem(link, it);
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.INLAY_GEM_RESULT).marshal(where).marshal((uint)index).marshal((uint)gemIndex).marshal(slot).marshal((int)result));
		}

		/// <summary>Takes a gem out of a worn piece back into the items pack.</summary>
		[Command(UEGSCmdC2S.GEM_REMOVE)]
		static void GemRemove(Link link, OctetsStreamLE cmd)
		{
			byte where = cmd.unmarshal_byte();
			short index = cmd.unmarshal_short();
			byte slot = cmd.unmarshal_byte();
			Role r = link.Role;
			Item it = r.ItemAt(where, index);
			EquipState s = it == null ? null : State(r, it);
			int packSlot = r.FreeSlot(Items.NormalPack);
			GS_ERROR result = GS_ERROR.ERR_SUCCESS;
			if (s == null || slot >= s.Slots || s.Gems[slot] == 0 || packSlot < 0)
				result = GS_ERROR.ERR_CAN_NOT_REMOVE_GEM;
			else if (r.Money < UnlayMoney)
				result = GS_ERROR.ERR_NOT_ENOUGH_MONEY;
			if (result == GS_ERROR.ERR_SUCCESS)
			{
				Spend(link, UnlayMoney);
				Item gem = r.AddItem(Items.NormalPack, (int)s.Gems[slot], 1);
				s.Gems[slot] = 0;
				SendItem(link, it);
				SendItem(link, gem);
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.REMOVE_GEM_RESULT).marshal(where).marshal((uint)index).marshal(slot).marshal(packSlot).marshal((int)result));
		}

		/// <summary>Composes a piece from its materials into the equipment pack (the client lists the materials).</summary>
		[Command(UEGSCmdC2S.COMPOSE_EQUIP)]
		static void ComposeEquip(Link link, OctetsStreamLE cmd)
		{
			uint tid = cmd.unmarshal_uint();
			Role r = link.Role;
			Item ore = r.Items.Find(i => i.Pack == Items.EquipPack && i.Tid == Ore);
			GS_ERROR result = GS_ERROR.ERR_SUCCESS;
			if (System.Array.IndexOf(Composed, (int)tid) < 0 || ore == null || ore.Count < OreCount)
				result = GS_ERROR.ERR_NOT_ENOUGH_MATERIAL;
			else if (r.Money < ComposeMoney)
				result = GS_ERROR.ERR_NOT_ENOUGH_MONEY;
			else if (r.FreeSlot(Items.EquipPack) < 0)
				result = GS_ERROR.ERR_INVENTORY_IS_FULL;
			if (result == GS_ERROR.ERR_SUCCESS)
			{
				Economy.TakeFrom(link, ore, OreCount);
				Spend(link, ComposeMoney);
				SendItem(link, r.AddItem(Items.EquipPack, (int)tid, 1));
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.COMPOSE_EQUIP_RESULT).marshal((short)result).marshal(tid));
		}
	}
}
