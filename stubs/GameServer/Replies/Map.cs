// Stand-in for the game's game server: the maps and going from one to another. TRANSPORT takes the
// role to the other field map's transport point (NOTIFY_HOSTPOS with the teleport reason: the client
// loads that world and puts the host there; the world's status then opens the HUD in it), or refuses a transport to the map the role is already on
// (ERR_CANNOT_TRANSPORT); TRANSPORT_RE ends the client's transporting state either way. The lines and
// changing line are in Connection.cs.
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	static class Map
	{
		/// <summary>The field maps (InstanceInfoConfig) and the place a transport arrives at (their transPoint 1).</summary>
		static readonly Dictionary<int, float[]> Arrival = new Dictionary<int, float[]>
		{
			{ World.FieldMap, new[] { 0f, 0f, 0f } },
			{ 1701, new[] { 10f, 0f, 10f } },
		};
		const byte Teleport = 1;
		/// <summary>WORLD_STATUS's world type for a field map (UEGSCmdMisc).</summary>
		const byte FieldPve = 4;

		[Command(UEGSCmdC2S.TRANSPORT)]
		static void Transport(Link link, OctetsStreamLE cmd)
		{
			int instance = cmd.unmarshal_int();
			Role r = link.Role;
			float[] at;
			if (instance == r.WorldTid || !Arrival.TryGetValue(instance, out at))
			{
				link.Log("transport to " + instance + " refused: the role is on map " + r.WorldTid);
				Presence.Error(link, GS_ERROR.ERR_CANNOT_TRANSPORT);
				link.SendCommand(Replies.Command(UEGSCmdS2C.TRANSPORT_RE).marshal((byte)1));
				return;
			}
			lock (World.Lock)
			{
				r.WorldTid = instance;
				r.X = at[0];
				r.Y = at[1];
				r.Z = at[2];
				r.Target = 0;
			}
			link.Log("transported to map " + instance);
			link.SendCommand(Replies.Command(UEGSCmdS2C.NOTIFY_HOSTPOS).marshal(r.X).marshal(r.Y).marshal(r.Z)
				.marshal(r.Dir).marshal(instance).marshal(Teleport));
			link.SendCommand(Replies.Command(UEGSCmdS2C.TRANSPORT_RE).marshal((byte)0));
			// the new world's status opens the HUD again (the jump closed the dialogs)
			link.SendCommand(Replies.Command(UEGSCmdS2C.WORLD_STATUS).marshal(FieldPve).marshal(0).marshal(0).marshal(0L).marshal(0L));
			Presence.Enter(link);
			Qte.Enter(link);
		}
	}
}
