// Stand-in for the game's game server: dungeons. The role's runs today and resets bought are sent
// with the full data (PLAYER_INSTANCE_TIMES_DATA, PLAYER_INSTANCE_GRADES_DATA). Entering a dungeon
// (CREATE_INSTANCE) is checked against its config (Data&data_base: daily_limit, level), counted, and
// answered with the result, the move into its instance (NOTIFY_HOSTPOS) and its world status (the
// proving ring's template is the ladder's challenge, Arena.cs); a team run's instance is entered by a
// line change into its world (PlayerChangeLine_Re), whose world status comes as the client enters it; the
// stand-in has no monsters to fight, so it grades the run itself after a while (INSTANCE_GRADE, three
// stars, the config's evaluation exp, gained as the combat job's kills give it, and money). Leaving takes the role back to the field,
// as does the close of a team run's instance when the config's count-down on finish is out (INSTANCE_LEAVE_TIME_NOTIFY); a reset
// (RESET_INSTANCE_TIMES) clears the dungeon's runs and counts the reset.
using System;
using System.Collections.Generic;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>Today's runs of each dungeon instance.</summary>
		public readonly Dictionary<uint, ushort> InstanceRuns = new Dictionary<uint, ushort>();
		/// <summary>The resets bought today, by difficulty.</summary>
		public readonly Dictionary<byte, ushort> InstanceResets = new Dictionary<byte, ushort>();
		/// <summary>The best grade of each dungeon instance.</summary>
		public readonly Dictionary<uint, byte> InstanceGrades = new Dictionary<uint, byte>();
		/// <summary>The dungeon (its template) the role is in, or 0 on the field; when it entered.</summary>
		public uint Instance;
		public int InstanceEntered;
	}

	static class Dungeons
	{
		/// <summary>WORLD_STATUS world types (UEGSCmdMisc): a dungeon, the field entered from elsewhere.</summary>
		const byte DungeonWorld = 2, FieldWorld = 4;
		/// <summary>NOTIFY_HOSTPOS reason: a teleport.</summary>
		const byte Teleport = 1;
		/// <summary>How long the stand-in's run of a dungeon takes, s.</summary>
		const int RunTime = 5;

		public static void SendAll(Link link)
		{
			SendTimes(link);
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.PLAYER_INSTANCE_GRADES_DATA);
			lock (World.Lock)
			{
				os.marshal(link.Role.InstanceGrades.Count);
				foreach (KeyValuePair<uint, byte> g in link.Role.InstanceGrades)
					os.marshal(g.Key).marshal(g.Value);
			}
			link.SendCommand(os);
		}

		static void SendTimes(Link link)
		{
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.PLAYER_INSTANCE_TIMES_DATA);
			lock (World.Lock)
			{
				os.marshal((ushort)r.InstanceRuns.Count).marshal((ushort)r.InstanceResets.Count);
				foreach (KeyValuePair<uint, ushort> t in r.InstanceRuns)
					os.marshal(t.Key).marshal(t.Value);
				foreach (KeyValuePair<byte, ushort> t in r.InstanceResets)
					os.marshal(t.Key).marshal(t.Value);
			}
			link.SendCommand(os);
		}

		/// <summary>
		/// The role is moved into the map at its start, and told what world it is: a dungeon (its
		/// template and count-down) or the field.
		/// </summary>
		internal static void MoveTo(Link link, int map, byte worldType, uint template, int countDown)
		{
			Role r = link.Role;
			link.SendCommand(Replies.Command(UEGSCmdS2C.NOTIFY_HOSTPOS).marshal(r.X).marshal(r.Y).marshal(r.Z)
				.marshal(r.Dir).marshal(map).marshal(Teleport));
			WorldStatus(link, worldType, template, countDown);
		}

		static void WorldStatus(Link link, byte worldType, uint template, int countDown)
		{
			link.SendCommand(Replies.Command(UEGSCmdS2C.WORLD_STATUS).marshal(worldType).marshal((int)template)
				.marshal(countDown).marshal(0L).marshal(0L));
		}

		/// <summary>
		/// The role enters the world in its dungeon's instance (after the line change into a team
		/// run's): the dungeon's world status, with the count-down left. False on the field.
		/// </summary>
		public static bool EnterInstance(Link link)
		{
			Role r = link.Role;
			DYNAMIC_INSTANCE_CONFIG config = AppData.Get<DYNAMIC_INSTANCE_CONFIG>(r.Instance);
			if (r.Instance == 0 || config == null)
				return false;
			WorldStatus(link, DungeonWorld, r.Instance, config.last_seconds - (World.Now - r.InstanceEntered));
			return true;
		}

		[Command(UEGSCmdC2S.CREATE_INSTANCE)]
		static void CreateInstance(Link link, OctetsStreamLE cmd)
		{
			uint tid = (uint)cmd.unmarshal_int();
			long param1 = cmd.unmarshal_long(), param2 = cmd.unmarshal_long();
			DYNAMIC_INSTANCE_CONFIG config = AppData.Get<DYNAMIC_INSTANCE_CONFIG>(tid);
			// the proving ring: a challenge of the ladder (the rival, its rank)
			if (tid == Arena.RingTemplate && config != null)
			{
				Arena.Challenge(link, config, param1, (int)param2);
				return;
			}
			Enter(link, tid, config);
		}

		/// <summary>
		/// The role enters the dungeon of that template, if it may (its level, a run left today):
		/// the run is counted, the client told (INSTANCE_CREATE_RESULT) and moved into the map; the
		/// stand-in grades the run after RunTime. False when refused.
		/// </summary>
		public static bool Enter(Link link, uint tid, DYNAMIC_INSTANCE_CONFIG config)
		{
			Role r = link.Role;
			int result = (int)USRC_CODE.SRC_SUCCESS;
			lock (World.Lock)
			{
				ushort runs;
				r.InstanceRuns.TryGetValue(tid, out runs);
				if (config == null || r.Level < config.level || r.Instance != 0)
					result = -1;
				else if (runs >= config.daily_limit)
					result = (int)USRC_CODE.SRC_INST_NO_HP;
				else
				{
					r.InstanceRuns[tid] = (ushort)(runs + 1);
					r.Instance = tid;
					r.InstanceEntered = World.Now;
				}
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.INSTANCE_CREATE_RESULT).marshal(result).marshal(tid).marshal(r.Id));
			if (result != (int)USRC_CODE.SRC_SUCCESS)
			{
				link.Log("dungeon " + tid + " refused: " + result);
				return false;
			}
			link.Log("dungeon " + tid + " entered");
			// the team is moved into its instance by a line change into the instance's world (the
			// client drops its queue entries then), and enters that world (InWorld.EnterWorld)
			if (config.type == (int)UEDungeon.DUNGEON_TYPE.TEAM)
				link.Send(new LANRAREL.PlayerChangeLine_Re { line_id = link.Line, world_tid = config.id_instance,
					world_pos = new LANRAREL.Rpcdata.UCoordinate { world_id = (uint)config.id_instance, x = r.X, y = r.Y, z = r.Z } });
			else
				MoveTo(link, config.id_instance, DungeonWorld, tid, config.last_seconds);
			SendTimes(link);
			Arena.After(RunTime, () => Grade(link, tid, config));
			return true;
		}

		/// <summary>The stand-in's run is over: three stars, the config's first evaluation's exp and money.</summary>
		static void Grade(Link link, uint tid, DYNAMIC_INSTANCE_CONFIG config)
		{
			Role r = link.Role;
			const byte grade = 3;
			bool first;
			long exp = config.instance_evaluate[0].eva_exp, money = config.instance_evaluate[0].eva_money;
			lock (World.Lock)
			{
				if (r.Instance != tid)
					return;
				byte best;
				first = !r.InstanceGrades.TryGetValue(tid, out best) || best < grade;
				r.InstanceGrades[tid] = grade;
				r.Money += money;
			}
			link.Log("dungeon " + tid + " cleared: " + grade + " stars");
			Combat.GainExp(link, exp);
			Items.SendMoney(link);
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.INSTANCE_GRADE).marshal(tid).marshal(grade).marshal((byte)(first ? 1 : 0))
				.marshal(exp).marshal(money).marshal(RunTime);
			if (first)
			{
				os.marshal(config.first_3star_reward_bind_cash).marshal((long)config.first_3star_reward_bind_money);
				for (int i = 0; i < 3; i++)
					os.marshal(0u).marshal(0);
			}
			link.SendCommand(os);
			// a team run has no result to leave from: its instance closes when the count-down on finish is out
			if (config.type == (int)UEDungeon.DUNGEON_TYPE.TEAM)
				Arena.After((int)config.count_down_on_finish, () => Close(link, tid));
		}

		/// <summary>The team run's instance closes: the client ends the dungeon (INSTANCE_LEAVE_TIME_NOTIFY: no time left, won) and the role is moved back to the field.</summary>
		internal static void Close(Link link, uint tid)
		{
			lock (World.Lock)
			{
				if (link.Role.Instance != tid)
					return;
				link.Role.Instance = 0;
			}
			link.Log("dungeon " + tid + " closed");
			link.SendCommand(Replies.Command(UEGSCmdS2C.INSTANCE_LEAVE_TIME_NOTIFY).marshal(0)
				.marshal((int)UEGSS2CInstanceLeaveTimeNotify.LEAVE_TYPE.KICKOUT_WIN));
			MoveTo(link, link.Role.WorldTid, FieldWorld, 0, 0);
		}

		[Command(UEGSCmdC2S.LEAVE_INSTANCE)]
		static void LeaveInstance(Link link, OctetsStreamLE cmd)
		{
			lock (World.Lock)
			{
				if (link.Role.Instance == 0)
					return;
				link.Role.Instance = 0;
			}
			link.Log("dungeon left");
			MoveTo(link, link.Role.WorldTid, FieldWorld, 0, 0);
		}

		[Command(UEGSCmdC2S.RESET_INSTANCE_TIMES)]
		static void ResetInstanceTimes(Link link, OctetsStreamLE cmd)
		{
			uint tid = cmd.unmarshal_uint();
			DYNAMIC_INSTANCE_CONFIG config = AppData.Get<DYNAMIC_INSTANCE_CONFIG>(tid);
			if (config == null)
				return;
			lock (World.Lock)
			{
				ushort resets;
				link.Role.InstanceResets.TryGetValue((byte)config.difficulty, out resets);
				link.Role.InstanceResets[(byte)config.difficulty] = (ushort)(resets + 1);
				link.Role.InstanceRuns[tid] = 0;
			}
			link.Log("dungeon " + tid + " runs reset");
			SendTimes(link);
		}
	}
}
