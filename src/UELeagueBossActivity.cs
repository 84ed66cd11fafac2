/// <summary>
/// Boss activity driven entirely by the server cmd. SetCmd resolves the matching boss by boss_id
/// and zeroes a millisecond accumulator, and Tick grows that accumulator. GetLeftSecond is
/// left_time minus the accumulated seconds: left_time 600 after 30000 ms gives 570. With no cmd it
/// returns int.MaxValue, so the manager never ends it for time. Total seconds come from the boss's
/// boss_war_time. It has no weekday window, task or self id.
/// </summary>
public class UELeagueBossActivity : UELeagueActivityBase
{
	private UEGSS2CLeagueBossActivityInfo mGsCmd;

	private UELeagueBoss mLeagueBoss;

	protected uint mAddedBeginTime;

	public UELeagueBossActivity(UELeagueActivityMan.LeagueActivityType type)
		: base(type)
	{
	}

	public override void SetCmd(UEGSCmd gsCmd)
	{
		mGsCmd = (gsCmd as UEGSS2CLeagueBossActivityInfo);
		if (mGsCmd != null && UEGlobal.GetLeagueBossMan() != null)
		{
			mLeagueBoss = UEGlobal.GetLeagueBossMan().GetBoss(mGsCmd.boss_id);
		}
		mAddedBeginTime = 0u;
	}

	public override uint GetRelateTaskID()
	{
		return 0u;
	}

	protected override WEEKDAY_TIME GetEndTime()
	{
		return default(WEEKDAY_TIME);
	}

	protected override WEEKDAY_TIME GetStartTime()
	{
		return default(WEEKDAY_TIME);
	}

	public override long GetSelfID()
	{
		return -1L;
	}

	public override string GetDlgName()
	{
		return "DlgLeagueBossActivity";
	}

	public override string GetPushDlgName()
	{
		return "DlgLeagueBossPush";
	}

	public override int GetLeftSecond()
	{
		if (mGsCmd != null)
		{
			return (int)(mGsCmd.left_time - mAddedBeginTime / 1000f);
		}
		return int.MaxValue;
	}

	public override int GetTotalSeconds()
	{
		if (mLeagueBoss != null)
		{
			return mLeagueBoss.GetBossWarTime();
		}
		return 0;
	}

	public override void Tick(uint deltime)
	{
		base.Tick(deltime);
		if (mGsCmd != null)
		{
			mAddedBeginTime += deltime;
		}
	}
}
