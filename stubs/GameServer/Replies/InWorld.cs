// Stand-in for the game's game server: entering the world. EnterWorld gets the server's time, the
// role itself (SELF_INFO) and the kind of world it is in (WORLD_STATUS: the field, or the dungeon a
// team run's line change took it into), which opens the
// client's HUD. The full data the client then asks for (GET_ALL_DATA) ends with the role's skins
// (PLAYER_SKIN_DATA), which the client takes as the end of it.
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	static class InWorld
	{
		/// <summary>WORLD_STATUS's world type for a field map entered at login (UEGSCmdMisc).</summary>
		const byte FieldLogin = 4;

		[Protocol(LANRAREL.EnterWorld.PROTOCOL_TYPE)]
		static void EnterWorld(Link link, EnterWorld p)
		{
			if (link.Role == null || link.Role.Id != p.roleid)
			{
				link.Log("EnterWorld for a role not selected, ignored");
				return;
			}
			ServerTime(link);
			SelfInfo(link);
			if (!Dungeons.EnterInstance(link))
				link.SendCommand(Replies.Command(UEGSCmdS2C.WORLD_STATUS).marshal(FieldLogin).marshal(0).marshal(0).marshal(0L).marshal(0L));
		}

		public static void ServerTime(Link link)
		{
			link.SendCommand(Replies.Command(UEGSCmdS2C.SERVER_TIMESTAMP).marshal(World.Now)
				.marshal(-(int)System.TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes).marshal(0).marshal(0));
		}

		/// <summary>The role as the game server sends it to its own client (UEGSS2CSelfInfo).</summary>
		public static void SelfInfo(Link link)
		{
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SELF_INFO);
			os.marshal(r.Exp).marshal(r.Id).marshal(r.X).marshal(r.Y).marshal(r.Z);
			os.marshal((ushort)0);					// equipment CRC
			os.marshal(r.Dir).marshal(r.Prof).marshal(r.Branch).marshal(r.Level);
			os.marshal((byte)0).marshal((byte)0);	// PK level, hidden equipment
			os.marshal(r.Faction);					// faction (camp bits)
			os.marshal(r.Skin).marshal(0u);			// skin, flowers
			os.marshal((byte)0).marshal(0L).marshal((byte)0);	// sacrifice help, spouse, marriage
			os.marshal(0UL);						// state bits: none, so no state fields follow
			link.SendCommand(os);
		}

		[Command(UEGSCmdC2S.GET_ALL_DATA)]
		static void GetAllData(Link link, OctetsStreamLE cmd)
		{
			Items.SendAll(link);
			Servants.SendAll(link);
			Profile.SendAll(link);
			Titles.SendAll(link);
			Mounts.SendAll(link);
			Wings.SendAll(link);
			Tasks.SendList(link);
			Dungeons.SendAll(link);
			Economy.SendAll(link);
			// The role's skins end the full data.
			Skins.SendData(link);
			Combat.Stats(link);
			Presence.Enter(link);
		}
	}
}
