// Stand-in for the game's game server: tasks. The task templates are the app package's
// (Data&tasks, read with the game's own UETask reader). A new role holds the main task, a side
// task, two daily tasks, a weekly one and two bounties; the full data sends them (TASK_LIST). A
// task the client asks to take (TASK_NOTIFY, manually delivered) is checked against its level conditions
// and the tasks held, then given (TASK_VAR_DATA NEW); a target of waiting is done by the server
// when its time is up (SUB_FINISHED, FINISHED with success). Asking for the award of a task done
// gives its experience and money (TASK_DELIVER_EXP, then the level-ups and the exp as the combat job's
// kills give them: Combat.GainExp; DELIVER_MONEY), ends it (COMPLETE) and counts it (FINISH_TIME).
using System;
using System.Collections.Generic;
using System.IO;
using LANRAREL.Common;
using UnityEngine;
using UETask = UETaskDef.UETask;

namespace GameServer
{
	/// <summary>A task the role holds: its template id, when it was taken, its state flags.</summary>
	sealed class HeldTask
	{
		public uint Tid;
		public uint Received;
		/// <summary>UETaskDef.ActiveTask.StateFlag bits: finished, success.</summary>
		public int State;
		/// <summary>Its quality (a bounty's, UETaskDef.TaskQuality) and its current target (a bounty's: the bounty target's index).</summary>
		public uint Quality, Target;
	}

	sealed partial class Role
	{
		/// <summary>The tasks the role holds, by template id.</summary>
		public readonly Dictionary<uint, HeldTask> Tasks = GameServer.Tasks.FirstTasks();
		/// <summary>The tasks the role has ended, with how often.</summary>
		public readonly Dictionary<uint, uint> TasksDone = new Dictionary<uint, uint>();
	}

	static class Tasks
	{
		/// <summary>The tasks a new role holds: the main task, a side task, two daily tasks, a weekly one and two bounties.</summary>
		static readonly uint[] First = { 19001, 19002, 19012, 19013, 19014, 19031, 19032 };
		/// <summary>The bounties' quality (B, C) and their targets (the bounty targets 0 and 1).</summary>
		static readonly Dictionary<uint, uint[]> FirstBounties = new Dictionary<uint, uint[]> { { 19031, new uint[] { 3, 0 } }, { 19032, new uint[] { 2, 1 } } };

		const byte NotifyGetAward = (byte)UETaskDef.ClientNotification.TASK_CLT_NOTIFY_GET_AWARD;
		const byte NotifyManuallyDeliver = (byte)UETaskDef.ClientNotification.TASK_CLT_NOTIFY_MANUALLY_DELV;
		const int Success = (int)(UETaskDef.ActiveTask.StateFlag.TS_FINISHED | UETaskDef.ActiveTask.StateFlag.TS_SUCCESS);

		internal static readonly Dictionary<uint, UETask> templates = Load();

		/// <summary>The task templates of the app package, read as UETaskMan.LoadData reads them.</summary>
		static Dictionary<uint, UETask> Load()
		{
			Dictionary<uint, UETask> all = new Dictionary<uint, UETask>();
			string file = Path.Combine(Application.streamingAssetsPath, "Data.bundle", "Data", "tasks.bytes");
			using (BinaryReader br = new BinaryReader(File.OpenRead(file)))
			{
				br.ReadUInt32();
				br.ReadUInt32();
				int count = br.ReadInt32();
				br.ReadInt32();
				br.ReadInt32();
				br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					UETask t = new UETask();
					t.ReadData(br);
					all[t.taskId] = t;
				}
			}
			return all;
		}

		public static Dictionary<uint, HeldTask> FirstTasks()
		{
			Dictionary<uint, HeldTask> held = new Dictionary<uint, HeldTask>();
			foreach (uint tid in First)
			{
				uint[] bounty;
				FirstBounties.TryGetValue(tid, out bounty);
				held[tid] = new HeldTask { Tid = tid, Received = (uint)World.Now, Quality = bounty != null ? bounty[0] : 0, Target = bounty != null ? bounty[1] : 0 };
			}
			return held;
		}

		/// <summary>The tasks the role holds (UEGSS2CTaskList), sent with the full data.</summary>
		public static void SendList(Link link)
		{
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.TASK_LIST);
			lock (World.Lock)
			{
				os.marshal((uint)link.Role.Tasks.Count);
				foreach (HeldTask t in link.Role.Tasks.Values)
				{
					os.marshal(t.Tid).marshal(t.State).marshal(t.Quality).marshal(t.Received).marshal(0u).marshal(0u).marshal(0u).marshal(0L);
					os.marshal(0u);						// finished sub-targets
					os.marshal(1u).marshal(t.Target);	// the current sub-target
					os.marshal(0u).marshal(0u);			// summoned units, slots
				}
			}
			os.marshal(0u).marshal(0u);					// achievements to claim, bounty states
			os.marshal(0u);								// the finished tasks' record: count, then its bits
			os.marshal(new byte[2000]);
			os.marshal(0u);								// finish counters
			link.SendCommand(os);
		}

		/// <summary>A TASK_VAR_DATA of that reason for the task, its payload to follow.</summary>
		internal static OctetsStreamLE Notify(UETaskDef.ServerNotification reason, uint tid)
		{
			return Replies.Command(UEGSCmdS2C.TASK_VAR_DATA).marshal((byte)reason).marshal(tid);
		}

		[Command(UEGSCmdC2S.TASK_NOTIFY)]
		static void TaskNotify(Link link, OctetsStreamLE cmd)
		{
			byte reason = cmd.unmarshal_byte();
			uint tid = cmd.unmarshal_uint();
			UETask task;
			if (!templates.TryGetValue(tid, out task))
			{
				link.Log("task " + tid + " unknown");
				return;
			}
			if (reason == NotifyManuallyDeliver)
			{
				if (!Leagues.Donate(link, task))
					Take(link, task);
			}
			else if (reason == NotifyGetAward)
				Award(link, task);
			else
				link.Log("task notify " + reason + " not answered");
		}

		internal static void Take(Link link, UETask task)
		{
			Role r = link.Role;
			UETaskDef.TaskErrorCode error = UETaskDef.TaskErrorCode.TASK_ERR_SUCCESS;
			lock (World.Lock)
			{
				if (r.Tasks.ContainsKey(task.taskId))
					error = UETaskDef.TaskErrorCode.TASK_ERR_SAME_TASK;
				foreach (UETask.TaskCond c in task.taskDeliverConds)
					if (c.lvParam != null && (r.Level < c.lvParam.premLvMin || (c.lvParam.premLvMax > 0 && r.Level > c.lvParam.premLvMax)))
						error = UETaskDef.TaskErrorCode.TASK_ERR_LEVEL;
				if (error == UETaskDef.TaskErrorCode.TASK_ERR_SUCCESS)
					r.Tasks[task.taskId] = new HeldTask { Tid = task.taskId, Received = (uint)World.Now };
			}
			if (error != UETaskDef.TaskErrorCode.TASK_ERR_SUCCESS)
			{
				link.Log("task " + task.taskId + " refused: " + error);
				link.SendCommand(Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_ERROR_CODE, task.taskId).marshal((uint)error));
				return;
			}
			link.Log("task " + task.taskId + " taken");
			// the current sub-target: the first
			link.SendCommand(Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_NEW, task.taskId)
				.marshal((uint)World.Now).marshal(0u).marshal((byte)1).marshal((byte)0));
			if (task.taskTargets.Count > 0 && task.taskTargets[0].waitParam != null)
			{
				uint tid = task.taskId;
				Arena.After((int)task.taskTargets[0].waitParam.waitTime, () => Waited(link, tid));
			}
		}

		/// <summary>The wait of the task's target is over: the target and the task are done.</summary>
		static void Waited(Link link, uint tid)
		{
			lock (World.Lock)
			{
				HeldTask held;
				if (!link.Role.Tasks.TryGetValue(tid, out held))
					return;
				held.State = Success;
			}
			link.Log("task " + tid + " done");
			link.SendCommand(Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_SUB_FINISHED, tid).marshal((uint)World.Now).marshal(0u));
			link.SendCommand(Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISHED, tid).marshal((uint)World.Now).marshal(Success));
		}

		static void Award(Link link, UETask task)
		{
			Role r = link.Role;
			long exp = 0, money = 0;
			uint done;
			lock (World.Lock)
			{
				HeldTask held;
				if (!r.Tasks.TryGetValue(task.taskId, out held) || held.State != Success)
				{
					link.Log("task " + task.taskId + " not done, no award");
					return;
				}
				foreach (UETask.TaskOperation op in task.taskFinishOps)
				{
					if (op.expParam != null)
						exp += op.expParam.awardExp;
					if (op.moneyParam != null)
						money += op.moneyParam.money;
				}
				r.Tasks.Remove(task.taskId);
				uint times;
				r.TasksDone.TryGetValue(task.taskId, out times);
				r.TasksDone[task.taskId] = done = times + 1;
				r.Money += money;
			}
			link.Log("task " + task.taskId + " awarded: " + exp + " exp, " + money + " money");
			if (exp > 0)
			{
				link.SendCommand(Replies.Command(UEGSCmdS2C.TASK_DELIVER_EXP).marshal(exp).marshal(0));
				Combat.GainExp(link, exp);
			}
			if (money > 0)
				link.SendCommand(Replies.Command(UEGSCmdS2C.DELIVER_MONEY).marshal(money).marshal(r.Money)
					.marshal((int)UENetDef.MoneyChangeReason.MONEY_CHANGE_REASON_TASK));
			link.SendCommand(Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_COMPLETE, task.taskId));
			// the task's finish counter: when it was handed in and ended, how often
			link.SendCommand(Notify(UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISH_TIME, task.taskId)
				.marshal((uint)World.Now).marshal((uint)World.Now).marshal(done).marshal((uint)World.Now));
		}
	}
}
