// Stand-in for the game's game server: who else is in the field with the role, moving, targeting
// and gathering. The field has its own residents: two other players, two NPCs (a wolf and a herbalist)
// near the place a role starts, a second wolf far off (in sight, out of reach), and a herb to gather.
// They come to the client once its full data is in (Enter). PLAYER_MOVE keeps the role's position;
// SELECT_TARGET takes a target within reach of it (the reach the client's own Tab uses) and refuses one
// farther (ERR_OUT_OF_RANGE, the selection staying as it was); GATHER_MATTER gathers the herb beside the
// role into its pack (the herb then cools down), or refuses when the pack has no room.
using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	/// <summary>One of the field's residents: another player, an NPC or a mine.</summary>
	sealed class Resident
	{
		public long Id;
		public uint Tid;
		public string Name;
		public byte Prof;
		/// <summary>A player's gender (0 male, 1 female).</summary>
		public byte Gender;
		public byte Level;
		public float X, Z;
		public int Hp, MaxHp;
		/// <summary>What a player resident has selected.</summary>
		public long Target;
		public uint Faction;
	}

	sealed partial class Role
	{
		/// <summary>Its camp bits: players are camp 0, the monsters camp 1 (the enemy faction config 17006).</summary>
		public uint Faction = 1;
		/// <summary>What the role has selected (0: nothing).</summary>
		public long Target;
		/// <summary>The mines it has gathered, cooling down until it next enters the world.</summary>
		public readonly HashSet<long> Gathered = new HashSet<long>();
	}

	static class Presence
	{
		const long NpcFlag = 1L << 56, MatterFlag = 2L << 56;
		/// <summary>How far a target may be to be selected: the client's own Tab reach (UEConfig.TAB_SELECT_DIST).</summary>
		const float Reach = 50f;
		const byte MineType = 8;

		public static readonly Resident[] Players =
		{
			new Resident { Id = 17001, Name = "Rowan", Prof = 1, Level = 5, X = -3f, Z = 2f, Hp = 180, MaxHp = 180, Faction = 1, Target = NpcFlag | 17013 },
			new Resident { Id = 17002, Name = "Ilsa", Prof = 3, Level = 4, X = -3f, Z = -2f, Hp = 120, MaxHp = 120, Faction = 1 },
		};
		public static readonly Resident[] Npcs =
		{
			new Resident { Id = NpcFlag | 17011, Tid = 17001, Level = 3, X = -6f, Z = 4f, Hp = 110, MaxHp = 110, Faction = 2, Target = 17001 },
			new Resident { Id = NpcFlag | 17012, Tid = 17002, Level = 10, X = -5f, Z = -4f, Hp = 500, MaxHp = 500, Faction = 1 },
			new Resident { Id = NpcFlag | 17013, Tid = 17001, Level = 3, X = -70f, Z = 30f, Hp = 110, MaxHp = 110, Faction = 2 },
		};
		/// <summary>The herb (MINE_CONFIG 17003) and what it yields (17004).</summary>
		public static readonly Resident Herb = new Resident { Id = MatterFlag | 17021, Tid = 17003, X = -7f, Z = 0f };
		const int HerbItem = 17004;

		/// <summary>The residents enter the client's world around the role (after its full data, or a transport), on the field map.</summary>
		public static void Enter(Link link)
		{
			if (link.Role.WorldTid != World.FieldMap)
				return;
			foreach (Resident p in Players)
			{
				OctetsStreamLE os = Replies.Command(UEGSCmdS2C.PLAYER_ENTER_WORLD);
				os.marshal(p.Id).marshal(p.X).marshal(0f).marshal(p.Z).marshal((ushort)0);
				os.marshal((byte)0).marshal(p.Prof).marshal((byte)0).marshal(p.Level);	// direction, profession, branch, level
				os.marshal((byte)0).marshal((byte)0).marshal(0).marshal(p.Faction);			// PK level, hidden equipment, power, faction
				os.marshal((ushort)0).marshal(0L).marshal((byte)0);						// skin, spouse, marriage
				os.marshal(0UL);															// state bits: none
				link.SendCommand(os);
				link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_INFO_0).marshal(p.Id).marshal((short)p.Level)
					.marshal(p.Hp).marshal(p.MaxHp).marshal(0).marshal(0).marshal(p.Target));
			}
			foreach (Resident n in Npcs)
			{
				n.Hp = n.MaxHp;
				OctetsStreamLE os = Replies.Command(UEGSCmdS2C.NPC_ENTER_WORLD);
				os.marshal(n.Id).marshal(n.Tid).marshal(n.Tid).marshal(n.X).marshal(0f).marshal(n.Z);
				os.marshal((ushort)0).marshal((byte)0).marshal(n.Level).marshal(1f);		// seed, direction, level, strength
				os.marshal(1).marshal(n.Faction).marshal((byte)0).marshal(0L).marshal(0UL);	// stand action, faction, in combat, portrait, state bits
				link.SendCommand(os);
				SendNpcInfo(link, n);
			}
			Role r = link.Role;
			r.Gathered.Clear();
			OctetsStreamLE herb = Replies.Command(UEGSCmdS2C.MATTER_ENTER_WORLD);
			herb.marshal(Herb.Id).marshal(Herb.Tid).marshal(Herb.X).marshal(0f).marshal(Herb.Z);
			herb.marshal((byte)0).marshal((byte)0).marshal(1f).marshal((byte)0).marshal((ushort)MineType);
			herb.marshal((byte)0).marshal((byte)0).marshal((byte)1);				// no loot, owned by no one
			link.SendCommand(herb);
		}

		public static void SendNpcInfo(Link link, Resident n)
		{
			link.SendCommand(Replies.Command(UEGSCmdS2C.NPC_INFO_0).marshal(n.Id).marshal(n.Hp).marshal(n.MaxHp)
				.marshal(0).marshal(0).marshal(0).marshal(0).marshal(n.Target));
		}

		/// <summary>The resident of that id, or null.</summary>
		public static Resident Find(long id)
		{
			foreach (Resident p in Players)
				if (p.Id == id) return p;
			foreach (Resident n in Npcs)
				if (n.Id == id) return n;
			if (Qte.Boss.Id == id) return Qte.Boss;
			return Herb.Id == id ? Herb : null;
		}

		public static float Distance(Role r, Resident o)
		{
			float dx = r.X - o.X, dz = r.Z - o.Z;
			return (float)Math.Sqrt(dx * dx + dz * dz);
		}

		public static void Error(Link link, GS_ERROR error)
		{
			link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)error).marshal((byte)0));
		}

		[Command(UEGSCmdC2S.PLAYER_MOVE)]
		static void PlayerMove(Link link, OctetsStreamLE cmd)
		{
			Role r = link.Role;
			r.X = cmd.unmarshal_float();
			r.Y = cmd.unmarshal_float();
			r.Z = cmd.unmarshal_float();
			link.Log(string.Format("the role is at {0:0.0} {1:0.0} {2:0.0}", r.X, r.Y, r.Z));
		}

		[Command(UEGSCmdC2S.SELECT_TARGET)]
		static void SelectTarget(Link link, OctetsStreamLE cmd)
		{
			long id = cmd.unmarshal_long();
			Resident o = Find(id);
			if (o == null || Distance(link.Role, o) > Reach)
			{
				link.Log("target " + id + " refused: " + (o == null ? "no such object" : "out of range"));
				Error(link, GS_ERROR.ERR_OUT_OF_RANGE);
				link.SendCommand(Replies.Command(UEGSCmdS2C.SELECT_TARGET).marshal(link.Role.Target));
				return;
			}
			link.Role.Target = id;
			link.SendCommand(Replies.Command(UEGSCmdS2C.SELECT_TARGET).marshal(id));
		}

		[Command(UEGSCmdC2S.UNSELECT)]
		static void Unselect(Link link, OctetsStreamLE cmd)
		{
			link.Role.Target = 0;
			link.SendCommand(Replies.Command(UEGSCmdS2C.UNSELECT));
		}

		[Protocol(GetPlayerBaseInfo.PROTOCOL_TYPE)]
		static void PlayerBaseInfo(Link link, GetPlayerBaseInfo p)
		{
			foreach (long id in p.playerlist)
			{
				Resident o = Find(id);
				if (o == null || o.Tid != 0)
					continue;
				GetPlayerBaseInfo_Re r = new GetPlayerBaseInfo_Re();
				r.roleid = link.Role.Id;
				r.uclient_sid = p.uclient_sid;
				r.player = new ElsePlayerBaseInfo { id = o.Id, name = Octets.wrap(o.Name, "UNICODE"), prof = o.Prof, gender = o.Gender, rename_time = 1 };
				link.Send(r);
			}
		}

		[Command(UEGSCmdC2S.GATHER_MATTER)]
		static void GatherMatter(Link link, OctetsStreamLE cmd)
		{
			long mid = cmd.unmarshal_long();
			Role r = link.Role;
			if (mid != Herb.Id || r.Gathered.Contains(mid) || Distance(r, Herb) > 5f)
			{
				Error(link, GS_ERROR.ERR_OUT_OF_RANGE);
				return;
			}
			Item herb;
			lock (World.Lock)
			{
				herb = r.AddItem(GameServer.Items.NormalPack, HerbItem, 1);
				if (herb == null)
				{
					link.Log("gather refused: the pack is full");
					Error(link, GS_ERROR.ERR_INVENTORY_IS_FULL);
					return;
				}
				r.Gathered.Add(mid);
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_GATHER_OP_START).marshal(r.Id).marshal(mid).marshal((byte)0));
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_GATHER_END).marshal(r.Id).marshal(mid));
			link.SendCommand(Replies.Command(UEGSCmdS2C.PICKUP_ITEM).marshal((uint)HerbItem).marshal(0u).marshal((ushort)1)
				.marshal((ushort)1).marshal(GameServer.Items.NormalPack).marshal(herb.Slot).marshal((byte)0));
			link.SendCommand(Replies.Command(UEGSCmdS2C.MINE_STATUS_NOTIRY).marshal(mid).marshal((byte)2).marshal(r.Id));
			link.Log("gathered the herb into slot " + herb.Slot);
		}
	}
}
