// Stand-in for the game's game server: observing another player. The players near the role (the field's
// residents, Presence.Players) each wear a weapon; what they wear comes to the client as it sees them
// (GET_ELSEPLAYER_EQUIP -> EQUIP_DATA) and, asked to observe one (GET_PLAYER_EQUIP_DETAIL), in full:
// its worn pieces (PLAYER_EQUIP_DETAIL), its values (PLAYER_EXT_PROP) and who it is (PLAYER_INFO_FOR_OBSERVE),
// after which the client opens DlgObserveMain.
using LANRAREL.Common;

namespace GameServer
{
	static class Observe
	{
		/// <summary>The weapon a resident wears, by profession (data_base.txt), and its reinforce level.</summary>
		static int Weapon(Resident p)
		{
			return p.Prof == 3 ? 18002 : 18001;
		}

		static Resident Find(long id)
		{
			foreach (Resident p in Presence.Players)
				if (p.Id == id)
					return p;
			return null;
		}

		[Command(UEGSCmdC2S.GET_ELSEPLAYER_EQUIP)]
		static void GetElsePlayerEquip(Link link, OctetsStreamLE cmd)
		{
			ushort count = cmd.unmarshal_ushort();
			for (int i = 0; i < count; i++)
			{
				Resident p = Find(cmd.unmarshal_long());
				if (p != null)
					link.SendCommand(Replies.Command(UEGSCmdS2C.EQUIP_DATA).marshal((ushort)0).marshal(p.Id).marshal((byte)0).marshal((uint)Weapon(p)));
			}
		}

		[Command(UEGSCmdC2S.GET_PLAYER_EQUIP_DETAIL)]
		static void GetPlayerEquipDetail(Link link, OctetsStreamLE cmd)
		{
			Resident p = Find(cmd.unmarshal_long());
			if (p == null)
			{
				link.Log("GET_PLAYER_EQUIP_DETAIL of no one near");
				return;
			}
			// the worn pieces, ten slots: the weapon (reinforced to the resident's level less one), none else
			OctetsStreamLE eq = Replies.Command(UEGSCmdS2C.PLAYER_EQUIP_DETAIL).marshal(p.Id).marshal(1u).marshal(10u);
			byte[] info = Enhance.Info((sbyte)(p.Level - 1), 2, new uint[0]);
			eq.marshal(Weapon(p)).marshal((uint)Weapon(p)).marshal(0).marshal(0).marshal(1u).marshal((ushort)1).marshal((short)info.Length);
			foreach (byte b in info)
				eq.marshal(b);
			for (int i = 1; i < 10; i++)
				eq.marshal(-1);
			link.SendCommand(eq);
			// its values (UEGSS2CPlayerExtProp): the own values' layout, then fatigue
			OctetsStreamLE ext = Replies.Command(UEGSCmdS2C.PLAYER_PROPERTY).marshal((byte)0).marshal(p.MaxHp).marshal(40).marshal(100);
			for (int i = 0; i < 2 + 2 + 2 + 5 + 5 + 1 + 15 + 15; i++)
				ext.marshal(0);
			ext.marshal(5f).marshal(8f).marshal(10f);
			ext.marshal(10 * p.Level).marshal(5 * p.Level).marshal(8 + 2 * p.Level).marshal(12 + 2 * p.Level).marshal(5 * p.Level);
			ext.marshal(0).marshal(0).marshal(1f).marshal(5).marshal(1.5f).marshal(0).marshal(0f);
			ext.marshal(0).marshal(0).marshal(0).marshal(0).marshal(0f);
			link.SendCommand(ext);
			// who it is (InfoPlayer, then effect level, gender, league, rank in it)
			OctetsStreamLE who = Replies.Command(UEGSCmdS2C.PLAYER_BASE_INFO_OBSERVE);
			who.marshal(p.Id).marshal(p.X).marshal(0f).marshal(p.Z).marshal((ushort)0);
			who.marshal((byte)0).marshal(p.Prof).marshal((byte)0).marshal(p.Level);
			who.marshal((byte)0).marshal((byte)0).marshal(100 * p.Level + 30).marshal(p.Faction);
			who.marshal((ushort)0).marshal(0L).marshal((byte)0).marshal(0UL);
			who.marshal((byte)0).marshal((byte)(p.Prof == 3 ? 1 : 0)).marshal(0L).marshal((byte)0);
			link.SendCommand(who);
		}
	}
}
