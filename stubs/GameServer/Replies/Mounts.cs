// Stand-in for the game's game server: the role's mounts. The full data brings the mounts it has unlocked
// with their stage, the stars of each value and the blessing, and the one it calls (MOUNT_INFO), and the
// cool-downs of upgrading and breaking. Unlocking (MOUNT_UNLOCK) takes the mount's whistles from the items
// pack; upgrading (MOUNT_UPGRADE) takes fodder and gold and adds a star to the first open value not full;
// choosing the mount to call (MOUNT_RIDE 2) is told back as MOUNT_INFO, mounting and dismounting (1, 0) as
// MOUNT_RIDE. The templates and what each costs are the MOUNT_CONFIG and MOUNT_STAGE_CONFIG records of
// data_base.txt.
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed class MountState
	{
		public byte Stage = 1;
		public readonly byte[] Stars = new byte[8];
		public int Bless;
	}

	sealed partial class Role
	{
		public readonly SortedDictionary<int, MountState> Mounts = new SortedDictionary<int, MountState>();
		/// <summary>The mount the role calls (0: none) and the one it rides (0: on foot).</summary>
		public int ActiveMount, RidingMount;
	}

	static class Mounts
	{
		/// <summary>What unlocks each mount (MOUNT_CONFIG unlock_req_item): the whistle, and how many.</summary>
		static readonly Dictionary<int, int> WhistlesNeeded = new Dictionary<int, int> { { 18401, 1 }, { 18402, 2 } };
		const int Whistle = 18010, Fodder = 18011, UpgradeMoney = 10;
		/// <summary>The values open at stage 1 (MOUNT_STAGE_CONFIG attrs[].is_open_attr) and a value's most stars.</summary>
		const int OpenValues = 2, MaxStars = 10;
		const short UpgradeCoolDown = 13, BreakCoolDown = 14;

		static void SendStars(OctetsStreamLE os, MountState m)
		{
			foreach (byte s in m.Stars)
				os.marshal(s);
		}

		public static void SendAll(Link link)
		{
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.MOUNT_INFO).marshal(r.RidingMount).marshal(r.ActiveMount).marshal((byte)1).marshal((short)r.Mounts.Count);
			foreach (KeyValuePair<int, MountState> m in r.Mounts)
			{
				os.marshal(m.Key).marshal(m.Value.Stage);
				SendStars(os, m.Value);
				os.marshal(m.Value.Bless);
			}
			link.SendCommand(os);
			link.SendCommand(Replies.Command(UEGSCmdS2C.COOLDOWN_DATA).marshal((short)2)
				.marshal(UpgradeCoolDown).marshal(0).marshal(500).marshal(BreakCoolDown).marshal(0).marshal(500));
		}

		static Item Find(Role r, int tid)
		{
			return r.Items.Find(i => i.Pack == Items.NormalPack && i.Tid == tid);
		}

		[Command(UEGSCmdC2S.MOUNT_UNLOCK)]
		static void MountUnlock(Link link, OctetsStreamLE cmd)
		{
			int tid = cmd.unmarshal_int();
			Role r = link.Role;
			Item whistle = Find(r, Whistle);
			int needed;
			if (!WhistlesNeeded.TryGetValue(tid, out needed) || r.Mounts.ContainsKey(tid) || whistle == null || whistle.Count < needed)
			{
				link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)GS_ERROR.ERR_MOUNT_UNLOCK_NOT_AVAILABLE).marshal((byte)0));
				return;
			}
			Economy.TakeFrom(link, whistle, needed);
			MountState m = new MountState();
			for (int i = 0; i < OpenValues; i++)
				m.Stars[i] = 0;
			r.Mounts[tid] = m;
			if (r.ActiveMount == 0)
				r.ActiveMount = tid;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.MOUNT_UNLOCK_RE).marshal(r.ActiveMount).marshal(tid).marshal(m.Stage);
			SendStars(os, m);
			link.SendCommand(os.marshal(m.Bless));
		}

		/// <summary>A star for the first open value not full: one fodder and 10 gold (refused without them).</summary>
		[Command(UEGSCmdC2S.MOUNT_UPGRADE)]
		static void MountUpgrade(Link link, OctetsStreamLE cmd)
		{
			int tid = cmd.unmarshal_int();
			Role r = link.Role;
			MountState m;
			if (!r.Mounts.TryGetValue(tid, out m))
			{
				link.Log("MOUNT_UPGRADE of a mount not unlocked");
				return;
			}
			Item fodder = Find(r, Fodder);
			int slot = System.Array.FindIndex(m.Stars, 0, OpenValues, s => s < MaxStars);
			GS_ERROR error = slot < 0 ? GS_ERROR.ERR_MOUNT_UPGRADE_FULL : fodder == null ? GS_ERROR.ERR_NOT_ENOUGH_MATERIAL
				: r.Money < UpgradeMoney ? GS_ERROR.ERR_NOT_ENOUGH_MONEY : GS_ERROR.ERR_SUCCESS;
			if (error != GS_ERROR.ERR_SUCCESS)
			{
				link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)error).marshal((byte)0));
				return;
			}
			Economy.TakeFrom(link, fodder, 1);
			r.Money -= UpgradeMoney;
			link.SendCommand(Replies.Command(UEGSCmdS2C.SPEND_MONEY).marshal((long)UpgradeMoney).marshal((byte)0));
			m.Stars[slot]++;
			link.SendCommand(Replies.Command(UEGSCmdS2C.SET_COOLDOWN).marshal(UpgradeCoolDown).marshal(500));
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.MOUNT_UPGRADE).marshal(tid).marshal((byte)slot).marshal((byte)0);
			SendStars(os, m);
			link.SendCommand(os);
		}

		/// <summary>0 dismounts, 1 mounts the mount called, 2 makes a mount the one called.</summary>
		[Command(UEGSCmdC2S.MOUNT_RIDE)]
		static void MountRide(Link link, OctetsStreamLE cmd)
		{
			int tid = cmd.unmarshal_int();
			byte ride = cmd.unmarshal_byte();
			Role r = link.Role;
			MountState m;
			if (!r.Mounts.TryGetValue(tid, out m))
			{
				link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)GS_ERROR.ERR_DO_MOUNT_NOT_AVAILABLE).marshal((byte)0));
				return;
			}
			if (ride == 2)
			{
				r.ActiveMount = tid;
				link.SendCommand(Replies.Command(UEGSCmdS2C.MOUNT_INFO).marshal(r.RidingMount).marshal(r.ActiveMount).marshal((byte)0));
				return;
			}
			r.RidingMount = ride == 1 ? tid : 0;
			link.SendCommand(Replies.Command(UEGSCmdS2C.MOUNT_RIDE).marshal(r.Id).marshal(tid).marshal(m.Stage).marshal(ride).marshal((byte)1));
		}
	}
}
