// Stand-in for the game's game server: what the economy's replies share. Items a role gains go into
// its normal pack (onto a stack of the same item, else into the first free slot) and the client is
// told with OBTAIN_ITEM; items it spends leave their stacks with PLAYER_DROP_ITEM; its money and
// diamonds are sent whole after a change. A refused request is answered with ERROR_MESSAGE, whose
// code the client shows from its gs_error table.
using System;
using System.Linq;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	static class Economy
	{
		/// <summary>What the full data brings of the economy: the shops' counts and offers, the VIP state.</summary>
		public static void SendAll(Link link)
		{
			Shops.SendAll(link);
			Vip.SendInfo(link);
		}

		/// <summary>The most of one item a stack holds (the items' pile_num_max).</summary>
		const int StackMax = 99;

		public static int Count(Role r, int tid)
		{
			return r.Items.Where(i => i.Pack == Items.NormalPack && i.Tid == tid).Sum(i => i.Count);
		}

		/// <summary>Puts count of tid into the normal pack; false when it has no room.</summary>
		public static bool Give(Link link, int tid, int count)
		{
			Role r = link.Role;
			while (count > 0)
			{
				Item it = r.Items.FirstOrDefault(i => i.Pack == Items.NormalPack && i.Tid == tid && i.Count < StackMax);
				int n;
				if (it != null)
				{
					n = Math.Min(count, StackMax - it.Count);
					it.Count += n;
				}
				else
				{
					n = Math.Min(count, StackMax);
					it = r.AddItem(Items.NormalPack, tid, n);
					if (it == null)
						return false;
				}
				count -= n;
				link.SendCommand(Replies.Command(UEGSCmdS2C.OBTAIN_ITEM).marshal((uint)tid).marshal(0u).marshal((ushort)n)
					.marshal((ushort)it.Count).marshal(Items.NormalPack).marshal((ushort)it.Slot).marshal((byte)0));
			}
			return true;
		}

		/// <summary>Takes count of tid from the normal pack's stacks; false (nothing taken) when it holds fewer.</summary>
		public static bool Take(Link link, int tid, int count)
		{
			Role r = link.Role;
			if (Count(r, tid) < count)
				return false;
			foreach (Item it in r.Items.Where(i => i.Pack == Items.NormalPack && i.Tid == tid).OrderBy(i => i.Slot).ToList())
			{
				int n = Math.Min(count, it.Count);
				TakeFrom(link, it, n);
				count -= n;
				if (count == 0)
					break;
			}
			return true;
		}

		/// <summary>Takes count of an item from its slot, as the client's pack is told (PLAYER_DROP_ITEM).</summary>
		public static void TakeFrom(Link link, Item it, int count)
		{
			it.Count -= count;
			if (it.Count == 0)
				link.Role.Items.Remove(it);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_DROP_ITEM).marshal(it.Pack).marshal((ushort)it.Slot).marshal((ushort)count)
				.marshal(it.Tid).marshal((byte)0).marshal(0L));
		}

		/// <summary>Pays cost in diamonds, bound ones first; false (nothing paid) when the role has fewer.</summary>
		public static bool PayCash(Link link, int cost)
		{
			Role r = link.Role;
			if (cost > r.Cash + r.BindCash)
				return false;
			int bound = Math.Min(cost, r.BindCash);
			r.BindCash -= bound;
			r.Cash -= cost - bound;
			SendCash(link, -bound);
			return true;
		}

		public static void SendCash(Link link, int boundChange = 0)
		{
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_CASH).marshal(link.Role.Cash));
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_BIND_CASH).marshal(link.Role.BindCash).marshal(boundChange).marshal(0).marshal(0));
		}

		/// <summary>Pays money; false (nothing paid) when the role has less.</summary>
		public static bool PayMoney(Link link, long cost)
		{
			if (cost > link.Role.Money)
				return false;
			link.Role.Money -= cost;
			Items.SendMoney(link);
			return true;
		}

		public static void Refuse(Link link, GS_ERROR error)
		{
			link.Log("refused: " + error);
			link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)error).marshal((byte)0));
		}
	}
}
