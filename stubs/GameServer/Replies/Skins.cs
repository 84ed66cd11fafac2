// Stand-in for the game's game server: the role's skins. The full data ends with the skins it has unlocked
// (PLAYER_SKIN_DATA, each never running out); the skin it wears comes with the role itself (SELF_INFO).
// Unlocking a skin (PLAYER_UNLOCK_SKIN) needs every piece of equipment its SKIN_CONFIG names worn, as the
// client counts it; wearing one (PLAYER_SWITCH_SKIN) needs it unlocked (or 0, the profession's own look) and
// is told back as PLAYER_SWITCH_SKIN_RE. A new role wears its profession's default skin.
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		public readonly List<ushort> Skins = new List<ushort>();
		/// <summary>The skin worn: at first the profession's default (Skins.Default); 0 for none.</summary>
		public ushort Skin;
	}

	static class Skins
	{
		/// <summary>The skin a new role wears, its profession's default (CHARRACTER_CLASS_CONFIG default_skin_id).</summary>
		public static readonly Dictionary<byte, ushort> Default = new Dictionary<byte, ushort> { { 1, 201 }, { 3, 203 } };

		/// <summary>The equipment each skin's unlocking needs (SKIN_CONFIG unlock_equip_ids in data_base.txt).</summary>
		static readonly Dictionary<ushort, int[]> EquipNeeded = new Dictionary<ushort, int[]>
		{
			{ 18601, new[] { 18013, 18014 } }, { 18602, new[] { 18013, 18015 } }, { 18603, new[] { 18013, 18014 } },
		};

		public static void SendData(Link link)
		{
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.PLAYER_SKIN_DATA).marshal((ushort)r.Skins.Count);
			foreach (ushort s in r.Skins)
				os.marshal(s).marshal(-1L);
			link.SendCommand(os);
		}

		[Command(UEGSCmdC2S.PLAYER_UNLOCK_SKIN)]
		static void UnlockSkin(Link link, OctetsStreamLE cmd)
		{
			ushort skin = cmd.unmarshal_ushort();
			Role r = link.Role;
			int[] needed;
			if (!EquipNeeded.TryGetValue(skin, out needed) || r.Skins.Contains(skin)
				|| !System.Array.TrueForAll(needed, tid => r.Items.Exists(i => i.Tid == tid && i.Pack == Items.Equipment)))
			{
				link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)GS_ERROR.ERR_SKIN_UNLOCK_FAIL).marshal((byte)0));
				return;
			}
			r.Skins.Add(skin);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_UNLOCK_SKIN).marshal(skin).marshal(-1L));
		}

		[Command(UEGSCmdC2S.PLAYER_SWITCH_SKIN)]
		static void SwitchSkin(Link link, OctetsStreamLE cmd)
		{
			ushort skin = cmd.unmarshal_ushort();
			Role r = link.Role;
			if (skin != 0 && !r.Skins.Contains(skin))
			{
				link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)GS_ERROR.ERR_SKIN_UNLOCK_FAIL).marshal((byte)0));
				return;
			}
			r.Skin = skin;
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_SWITCH_SKIN_RE).marshal(r.Id).marshal(skin).marshal((byte)0));
		}
	}
}
