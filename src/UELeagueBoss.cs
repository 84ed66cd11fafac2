/*
 * Wraps one league boss by joining three sources: its rule config, its UI display text, and the
 * server's weekly call and kill counts. GetState combines these with the player's authority and
 * guide-task progress to pick the BossState the UI shows, and each getter falls back to empty or
 * zero when its source is missing.
 */
using LANRAREL;
using UnityEngine;

public class UELeagueBoss
{
	public enum BossState
	{
		Invilid = -1,
		ToTrane = 0,
		Trancing = 1,
		Doing = 2,
		NoAuthority = 3,
		Finish = 4,
	}

	private UEUIMiscConf.LeagueBossConf mXmlBossConf;

	private LEAGUE_ACTIVITY_CONFIG.LeagueBoss mBossConf;

	private LANRAREL.Rpcdata.LeagueBossInfo mBossInfo;

	public UELeagueBoss(LEAGUE_ACTIVITY_CONFIG.LeagueBoss bossConf, UEUIMiscConf.LeagueBossConf xmlBossConf)
	{
		mBossConf = bossConf;
		mXmlBossConf = xmlBossConf;
	}

	public void SetBossInfo(LANRAREL.Rpcdata.LeagueBossInfo bossInfo)
	{
		mBossInfo = bossInfo;
	}

	public string GetBossName()
	{
		if (mXmlBossConf != null)
		{
			return mXmlBossConf.bossName;
		}
		return string.Empty;
	}

	public string GetBossIconPath()
	{
		if (mXmlBossConf != null)
		{
			return mXmlBossConf.bossIconPath;
		}
		return string.Empty;
	}

	public string GetAwardDesc()
	{
		if (mXmlBossConf != null)
		{
			return mXmlBossConf.awardDesc;
		}
		return string.Empty;
	}

	public int GetCostKp()
	{
		if (mBossConf != null)
		{
			return mBossConf.cost_kp;
		}
		return 0;
	}

	public int GetCostLeagueRepuMoney()
	{
		if (mBossConf != null)
		{
			return mBossConf.cost_league_repu_money;
		}
		return 0;
	}

	public int GetCurCallCount()
	{
		if (mBossInfo != null)
		{
			return mBossInfo.call_nums;
		}
		return 0;
	}

	public int GetCurKillCount()
	{
		if (mBossInfo != null)
		{
			return mBossInfo.kill_nums;
		}
		return 0;
	}

	/// <summary>
	/// Finished once kills reach call_times_per_week; it is false without config.
	/// </summary>
	public bool IsFinish()
	{
		if (mBossConf != null)
		{
			return GetCurKillCount() >= mBossConf.call_times_per_week;
		}
		return false;
	}

	/// <summary>
	/// A call not yet matched by a kill counts as in progress. Example: 2 calls and 1 kill gives
	/// true, unless the weekly limit is already reached.
	/// </summary>
	public bool IsDoing()
	{
		if (IsFinish())
		{
			return false;
		}
		return GetCurCallCount() != GetCurKillCount();
	}

	public uint GetGuideTaskID()
	{
		if (mBossConf != null)
		{
			return mBossConf.guide_task_id;
		}
		return 0u;
	}

	public uint GetBossD()
	{
		if (mBossConf != null)
		{
			return mBossConf.boss_id;
		}
		return 0u;
	}

	public int GetBossWarTime()
	{
		if (mBossConf != null)
		{
			return mBossConf.boss_war_time;
		}
		return 0;
	}

	/// <summary>
	/// The checks run in priority order: finished, in progress, and no authority come before the
	/// guide task is consulted. A finished or running boss is therefore reported even to members
	/// without authority.
	/// </summary>
	public BossState GetState()
	{
		UEPlayer hostPlayer = UEGlobal.GetHostPlayer();
		UETaskMan taskMan = UEGlobal.GetTaskMan();
		UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
		if (hostTaskMan == null || taskMan == null || hostPlayer == null)
		{
			return BossState.Invilid;
		}
		if (IsFinish())
		{
			return BossState.Finish;
		}
		if (IsDoing())
		{
			return BossState.Doing;
		}
		if (!UELeagueActivityMan.HasAuthority())
		{
			return BossState.NoAuthority;
		}
		UEHostTask.TaskState taskState = hostTaskMan.GetTaskState(GetGuideTaskID());
		UETaskDef.UETask taskTempByID = taskMan.GetTaskTempByID(GetGuideTaskID());
		// A guide task with a prize waiting, or one completed whose template allows finishing,
		// both count as Finish.
		if (taskState == UEHostTask.TaskState.OnSelf_CanGetPrize)
		{
			return BossState.Finish;
		}
		if (taskState == UEHostTask.TaskState.NotSelf_Acceptable || taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_CanTracing)
		{
			return BossState.ToTrane;
		}
		if (taskState == UEHostTask.TaskState.OnSelf_CannotGetPrize_Tracing)
		{
			return BossState.Trancing;
		}
		if (taskState == UEHostTask.TaskState.NotOnSelf_Unacceptable_Completed && taskTempByID.maxFinishCount > 0)
		{
			return BossState.Finish;
		}
		// Any task state not handled above shows no state.
		return BossState.Invilid;
	}
}
