/*
 * Tracks the host player's one current league activity (war, dinner or boss) and drives it from
 * the game loop. Server replies and region events create or reuse that activity through
 * CreateLeagueActivity and open its dialog. Tick advances it and ends it when its left seconds
 * reach zero or when the war state drops. Every 10 s of tick time it compares the configured
 * weekday windows with server time to request activity pushes. Once per manager instance, shortly
 * after the war window ends, it re-requests map owners and the activity config after a random
 * 30–40 s delay.
 */
using LANRAREL;
using System.Collections.Generic;
using UnityEngine;

public class UELeagueActivityMan
{
	public enum LeagueActivityType
	{
		None = -1,
		War = 0,
		Dinner = 1,
		Boss = 2,
	}

	/// <summary>
	/// Length in seconds of the post-war window; IsLeagueWarTimeEnd uses the same 120 as a literal.
	/// </summary>
	private const int LEAGUE_WAR_END_STILL = 120;

	/// <summary>
	/// The one live activity. It is replaced when an activity of a different type is created and
	/// set to null by OnLeagueActivityEnd.
	/// </summary>
	private UELeagueActivityBase mCurLeagueActivity;

	/// <summary>
	/// Set when a war request is sent and cleared when OnGetLeagueActivityRe answers for war, so
	/// the periodic check sends at most one request per reply.
	/// </summary>
	private bool mIsLastCheckInWarTime;

	private bool mIsLastCheckInDinnerTime;

	private UECounter mCheckCounter = new UECounter();

	private UECounter mRefreshCounter = new UECounter();

	/// <summary>
	/// Armed by LeagueWarEndRefresh when the war window has just ended; it stays set until the
	/// refresh counter fills.
	/// </summary>
	private bool mIsPrepareRefresh;

	/// <summary>
	/// Starts true and is cleared the first time the post-war window is seen, so the delayed
	/// refresh runs only once.
	/// </summary>
	private bool mIsRefreshAllLeagueOnce = true;

	private GetLeagueActivityCfg_Re mActivityConfig;

	/// <summary>
	/// Server stamp taken when mActivityConfig arrived; GetLeagueWarLeftSeconds subtracts the time
	/// elapsed since then from remain_time.
	/// </summary>
	private int mReceiveConfigTimeStamp;

	/// <summary>
	/// Instance ids of the war maps that are currently active; each map-list reply replaces the
	/// whole list.
	/// </summary>
	private List<int> mLeagueWarMapList = new List<int>();

	/// <summary>
	/// Requires a host league and a caste ordered above CASTE_MEMBER. On a purgatory day it also
	/// needs a received config and returns IsLeagueOccupation for the host league; on other days
	/// the caste test is enough.
	/// </summary>
	private bool HasJoinWarQualification()
	{
		if (UEGlobal.GetHostLeague() != null && UEGlobal.GetHostPlayer().LeagueCaste > LEAGUE_CASTES.CASTE_MEMBER)
		{
			if (IsPurgatoryDay())
			{
				if (mActivityConfig != null)
				{
					return UEGlobal.IsLeagueOccupation(UEGlobal.GetHostLeague().GetId());
				}
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Tick deltime accumulates into these periods. Unity's integer Random.Range excludes its
	/// maximum, so the refresh delay is 30000–39999, which spreads the post-war requests.
	/// </summary>
	public bool Init()
	{
		mCheckCounter.period = 10000u;
		mRefreshCounter.period = (uint)UnityEngine.Random.Range(30000, 40000);
		mIsLastCheckInWarTime = false;
		mIsLastCheckInDinnerTime = false;
		return true;
	}

	/// <summary>
	/// The type is acted on only while the host is in league war state; otherwise entering the
	/// region does nothing.
	/// </summary>
	public void OnEnterLeagueRegion(LeagueActivityType type)
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null && hostPlayer.IsInLeagueWarState())
		{
			OnLeagueActivityBegin(type);
		}
	}

	/// <summary>
	/// Only hides the dialog and keeps the activity, so re-entering reuses its data through
	/// CreateLeagueActivity.
	/// </summary>
	public void OnLeaveLeagueRegion(LeagueActivityType type)
	{
		if (mCurLeagueActivity != null)
		{
			UEGlobal.GetUIMan().HideDialog(mCurLeagueActivity.GetDlgName());
		}
	}

	/// <summary>
	/// Creates or reuses the activity, then opens and refreshes its dialog. A war start also
	/// requests the map list, which refreshes the list that IsLeagueMapActived reads. War and
	/// dinner starts send a guild analytics event with the league id and level.
	/// </summary>
	public void OnLeagueActivityBegin(LeagueActivityType type)
	{
		CreateLeagueActivity(type);
		DlgLeagueActivityBase dlgLeagueActivityBase = UEGlobal.GetUIMan().OpenDialog(mCurLeagueActivity.GetDlgName(), false) as DlgLeagueActivityBase;
		if (dlgLeagueActivityBase != null)
		{
			dlgLeagueActivityBase.Refresh();
		}
		if (type == LeagueActivityType.War)
		{
			UEC2SDlv.GetLeagueWarMapList();
			UELeague hostLeague = UEGlobal.GetHostLeague();
			if (hostLeague != null)
			{
				UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.GUILD_ACTIVITY, hostLeague.GetId(), hostLeague.GetLevel());
			}
		}
		else if (type == LeagueActivityType.Dinner)
		{
			UELeague hostLeague = UEGlobal.GetHostLeague();
			if (hostLeague != null)
			{
				UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.MEMORIAL_SERVICE, hostLeague.GetId(), hostLeague.GetLevel());
			}
		}
	}

	/// <summary>
	/// An existing activity of the same type is kept, so its stored cmd and exp survive repeated
	/// calls. A different type discards it. A type that matches no branch, such as None, leaves it
	/// null.
	/// </summary>
	private void CreateLeagueActivity(LeagueActivityType type)
	{
		if (mCurLeagueActivity != null && mCurLeagueActivity.GetActivityType() != type)
		{
			mCurLeagueActivity = null;
		}
		if (mCurLeagueActivity == null)
		{
			if (type == LeagueActivityType.War)
			{
				mCurLeagueActivity = new UELeagueWar(type);
			}
			else if (type == LeagueActivityType.Dinner)
			{
				mCurLeagueActivity = new UELeagueDinner(type);
			}
			else if (type == LeagueActivityType.Boss)
			{
				mCurLeagueActivity = new UELeagueBossActivity(type);
			}
		}
	}

	/// <summary>
	/// Does nothing unless the given type matches the current activity. It sends a play-end event:
	/// the mode is guild-vs-guild for war and guild play for every other type. It then closes both
	/// the main and push dialogs and clears the activity.
	/// </summary>
	public void OnLeagueActivityEnd(LeagueActivityType activityType)
	{
		if (mCurLeagueActivity != null && mCurLeagueActivity.GetActivityType() == activityType)
		{
			string leagueName = (UEGlobal.GetHostLeague() != null) ? UEGlobal.GetHostLeague().GetName() : string.Empty;
			UEPlayEndParam param = default(UEPlayEndParam);
			param.ULV = UEGlobal.GetHostPlayerLevel().ToString();
			param.PlayedStage = leagueName;
			param.LTG = GROWTHY_PLAYEND_TAG.PLAYEND.ToString();
			if (mCurLeagueActivity.GetActivityType() == LeagueActivityType.War)
			{
				param.Mod = GROWTHY_PLAYEND_GMOD.PVP_GUILD_VS_GUILD;
			}
			else
			{
				param.Mod = GROWTHY_PLAYEND_GMOD.GUILD_PLAY;
			}
			UEGrowthyMan.SendGrowthyPlayEndEvent(param);
			UEGlobal.GetUIMan().CloseDialog(mCurLeagueActivity.GetDlgName(), false);
			UEGlobal.GetUIMan().CloseDialog(mCurLeagueActivity.GetPushDlgName(), false);
			mCurLeagueActivity = null;
		}
	}

	public UELeagueActivityBase GetCurActivity()
	{
		return mCurLeagueActivity;
	}

	/// <summary>
	/// The as-cast yields null when the current activity is of another type.
	/// </summary>
	public UELeagueWar GetLeagueWar()
	{
		if (mCurLeagueActivity != null)
		{
			return mCurLeagueActivity as UELeagueWar;
		}
		return null;
	}

	public UELeagueDinner GetLeagueDinner()
	{
		if (mCurLeagueActivity != null)
		{
			return mCurLeagueActivity as UELeagueDinner;
		}
		return null;
	}

	/// <summary>
	/// Stores the server info cmd on the created or reused activity, then shows its dialog with
	/// fresh data.
	/// </summary>
	public void On_GSCmd_LEAGUE_ACTIVITY_INFO(LeagueActivityType type, UEGSCmd gsCmd)
	{
		CreateLeagueActivity(type);
		if (mCurLeagueActivity != null)
		{
			mCurLeagueActivity.SetCmd(gsCmd);
			DlgLeagueActivityBase dlgLeagueActivityBase = UEGlobal.GetUIMan().OpenDialog(mCurLeagueActivity.GetDlgName(), false) as DlgLeagueActivityBase;
			if (dlgLeagueActivityBase != null)
			{
				dlgLeagueActivityBase.Refresh();
			}
		}
	}

	/// <summary>
	/// Passes true to AddTaskExp; the task-id overload below passes false.
	/// </summary>
	public void OnReceiveTaskExp(long exp, LeagueActivityType activityType)
	{
		CreateLeagueActivity(activityType);
		if (mCurLeagueActivity != null)
		{
			mCurLeagueActivity.AddTaskExp(exp, true);
		}
	}

	/// <summary>
	/// The task id chooses which activity to create or reuse. If it matches neither configured id,
	/// whatever activity is current gets the exp. Without config both ids are 0, so a taskID of 0
	/// selects War.
	/// </summary>
	public void OnReceiveTaskExp(long exp, int taskID)
	{
		if ((long)GetLeagueRelateTaskID(LeagueActivityType.War) == taskID)
		{
			CreateLeagueActivity(LeagueActivityType.War);
		}
		else if ((long)GetLeagueRelateTaskID(LeagueActivityType.Dinner) == taskID)
		{
			CreateLeagueActivity(LeagueActivityType.Dinner);
		}
		if (mCurLeagueActivity != null)
		{
			mCurLeagueActivity.AddTaskExp(exp, false);
		}
	}

	/// <summary>
	/// The post-war refresh runs first, even for players with no league. Every later step needs a
	/// league.
	/// </summary>
	public void Tick(uint deltime)
	{
		LeagueWarEndRefresh(deltime);
		if (UEGlobal.GetHostPlayer() == null || UEGlobal.GetHostPlayer().GetLeague() == null)
		{
			return;
		}
		if (mCurLeagueActivity != null)
		{
			mCurLeagueActivity.Tick(deltime);
			// A boss activity with no cmd reports int.MaxValue, so it is never ended here.
			if (mCurLeagueActivity.GetLeftSecond() <= 0)
			{
				OnLeagueActivityEnd(mCurLeagueActivity.GetActivityType());
			}
		}
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			// Keeps the war activity in step with the player's war state. It starts the war once
			// the host is in a war region and ends it when the state is gone.
			if (hostPlayer.IsInLeagueWarState())
			{
				if (UEPlayerUtil.IsHostInLeagueWarRegion() && GetLeagueWar() == null)
				{
					OnLeagueActivityBegin(LeagueActivityType.War);
				}
			}
			else if (GetLeagueWar() != null)
			{
				OnLeagueActivityEnd(LeagueActivityType.War);
			}
		}
		// The counter fills after 10000 units of deltime, and then the start and stop checks both
		// run.
		if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().GetLeague() != null && mCheckCounter != null)
		{
			mCheckCounter.IncCounter(deltime);
			if (mCheckCounter.IsFull())
			{
				mCheckCounter.Reset(false);
				CheckActivityStartPush();
				CheckActivityStopPush();
			}
		}
	}

	/// <summary>
	/// Returns 0 for Boss and None, or when no config is loaded.
	/// </summary>
	public static uint GetLeagueRelateTaskID(LeagueActivityType type)
	{
		LEAGUE_ACTIVITY_CONFIG leagueActivityConfig = UEDataUtil.GetLeagueActivityConfig();
		if (leagueActivityConfig != null)
		{
			if (type == LeagueActivityType.War)
			{
				return (uint)leagueActivityConfig.freewar_exp_task_id;
			}
			if (type == LeagueActivityType.Dinner)
			{
				return (uint)leagueActivityConfig.banquet_task_id;
			}
		}
		return 0u;
	}

	/// <summary>
	/// War needs qualification and no outstanding request. Dinner has no qualification check, only
	/// the flag and the window.
	/// </summary>
	private void CheckActivityStartPush()
	{
		if (HasJoinWarQualification() && !mIsLastCheckInWarTime && IsInActivityTime(LeagueActivityType.War))
		{
			UEC2SDlv.GetLeagueActivity(LeagueActivityType.War);
			UEC2SDlv.GetLeagueWarMapList();
			mIsLastCheckInWarTime = true;
		}
		if (!mIsLastCheckInDinnerTime && IsInActivityTime(LeagueActivityType.Dinner))
		{
			UEC2SDlv.GetLeagueActivity(LeagueActivityType.Dinner);
			mIsLastCheckInDinnerTime = true;
		}
	}

	/// <summary>
	/// Closes a push dialog that is still shown after its activity window has passed.
	/// </summary>
	private void CheckActivityStopPush()
	{
		DlgLeagueDinnerPush dinnerPush = UEGlobal.GetUIMan().GetDialog<DlgLeagueDinnerPush>();
		if (dinnerPush != null && dinnerPush.IsShow() && !IsInActivityTime(LeagueActivityType.Dinner))
		{
			dinnerPush.Close();
		}
		DlgLeagueWarPush warPush = UEGlobal.GetUIMan().GetDialog<DlgLeagueWarPush>();
		if (warPush != null && warPush.IsShow() && !IsInActivityTime(LeagueActivityType.War))
		{
			warPush.Close();
		}
	}

	/// <summary>
	/// Example: with the war ending at 72000 s of the day, a tick at 72005 arms the refresh. About
	/// 35000 ms of ticks later the map-owner and config requests go out, and the once-flag keeps it
	/// from arming again.
	/// </summary>
	private void LeagueWarEndRefresh(uint time)
	{
		if (mIsRefreshAllLeagueOnce && IsLeagueWarTimeEnd())
		{
			mIsRefreshAllLeagueOnce = false;
			mIsPrepareRefresh = true;
		}
		if (mIsPrepareRefresh && mRefreshCounter != null)
		{
			mRefreshCounter.IncCounter(time);
			if (mRefreshCounter.IsFull())
			{
				mRefreshCounter.Reset(false);
				mIsPrepareRefresh = false;
				UEC2SDlv.GetAllMapOwnerLeagueID();
				UEC2SDlv.GetLeagueActivityConfig();
			}
		}
	}

	/// <summary>
	/// True in [end, end+120) on a war day. Example: with end 72000, it is true from 72000 up to
	/// just before 72120.
	/// </summary>
	public bool IsLeagueWarTimeEnd()
	{
		if (IsInRightWeek(LeagueActivityType.War))
		{
			float todayPassSeconds = UETimeUtil.GetTodayPassSeconds(false);
			float endSeconds = UETimeUtil.GetWeekdayTotalSeconds(GetEndTime(LeagueActivityType.War));
			return todayPassSeconds >= endSeconds && todayPassSeconds < endSeconds + 120f;
		}
		return false;
	}

	public bool IsInActivityTime(LeagueActivityType type)
	{
		return IsInActivityTime(type, UETimeUtil.GetTodayPassSeconds(false));
	}

	/// <summary>
	/// Returns false if war or dinner is running now, or would be running at now plus bossWarTime.
	/// It also returns true when the global manager is missing. Example: now 71000 and war
	/// 72000–75600 with bossWarTime 1800 gives 72800, which is inside the window, so the result is
	/// false.
	/// </summary>
	public bool IsInCallBossTime(float bossWarTime)
	{
		if (UEGlobal.GetLeagueActivityMan() != null)
		{
			float bossEndSeconds = bossWarTime + UETimeUtil.GetTodayPassSeconds(false);
			if (UEGlobal.GetLeagueActivityMan().IsInActivityTime(LeagueActivityType.War) || UEGlobal.GetLeagueActivityMan().IsInActivityTime(LeagueActivityType.Dinner) || UEGlobal.GetLeagueActivityMan().IsInActivityTime(LeagueActivityType.War, bossEndSeconds) || UEGlobal.GetLeagueActivityMan().IsInActivityTime(LeagueActivityType.Dinner, bossEndSeconds))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Both bounds are exclusive: a passSeconds exactly at start or end counts as outside.
	/// </summary>
	public bool IsInActivityTime(LeagueActivityType type, float passSeconds)
	{
		if (IsInRightWeek(type))
		{
			float endSeconds = UETimeUtil.GetWeekdayTotalSeconds(GetEndTime(type));
			float startSeconds = UETimeUtil.GetWeekdayTotalSeconds(GetStartTime(type));
			return passSeconds > startSeconds && passSeconds < endSeconds;
		}
		return false;
	}

	/// <summary>
	/// Dinner is allowed any day. War is allowed on a configured weekday or on a purgatory day.
	/// </summary>
	private bool IsInRightWeek(LeagueActivityType type)
	{
		int servWeekDay = UETimeUtil.GetServWeekDay(false);
		if (type == LeagueActivityType.War)
		{
			if (IsNormalLeagueWarWeekday(servWeekDay))
			{
				return true;
			}
			if (IsPurgatoryDay())
			{
				return true;
			}
		}
		else if (type == LeagueActivityType.Dinner)
		{
			return true;
		}
		return false;
	}

	private bool IsNormalLeagueWarWeekday(int dayOfWeek)
	{
		LEAGUE_ACTIVITY_CONFIG leagueActivityConfig = UEDataUtil.GetLeagueActivityConfig();
		if (leagueActivityConfig != null)
		{
			for (int i = 0; i < leagueActivityConfig.freewar_start_week.Length; i++)
			{
				if (dayOfWeek == leagueActivityConfig.freewar_start_week[i])
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Missing config and types other than War or Dinner yield a default WEEKDAY_TIME.
	/// </summary>
	public static WEEKDAY_TIME GetEndTime(LeagueActivityType type)
	{
		LEAGUE_ACTIVITY_CONFIG leagueActivityConfig = UEDataUtil.GetLeagueActivityConfig();
		if (leagueActivityConfig != null)
		{
			if (type == LeagueActivityType.War)
			{
				return leagueActivityConfig.freewar_end_time;
			}
			if (type == LeagueActivityType.Dinner)
			{
				return leagueActivityConfig.banquet_end_time;
			}
		}
		return default(WEEKDAY_TIME);
	}

	public static WEEKDAY_TIME GetStartTime(LeagueActivityType type)
	{
		LEAGUE_ACTIVITY_CONFIG leagueActivityConfig = UEDataUtil.GetLeagueActivityConfig();
		if (leagueActivityConfig != null)
		{
			if (type == LeagueActivityType.War)
			{
				return leagueActivityConfig.freewar_start_time;
			}
			if (type == LeagueActivityType.Dinner)
			{
				return leagueActivityConfig.banquet_start_time;
			}
		}
		return default(WEEKDAY_TIME);
	}

	/// <summary>
	/// The reply opens the push dialog for the type. War and dinner replies clear their in-time
	/// flag so the next window can request again. A ready boss begins the boss activity, and a boss
	/// that is not ready ends it.
	/// </summary>
	public void OnGetLeagueActivityRe(LeagueActivityType activityType, bool isReady, int line, int mapID, Vector3 pos)
	{
		DlgLeagueActivityPush dlgLeagueActivityPush = null;
		if (activityType == LeagueActivityType.War)
		{
			dlgLeagueActivityPush = UEGlobal.GetUIMan().OpenDialog<DlgLeagueWarPush>(false);
			mIsLastCheckInWarTime = false;
			InstanceInfo instanceInfo;
			// The instance's leagueWarPoint replaces the server position when the instance config
			// knows mapID.
			if (UEGlobal.GetInsanceConf() != null && (instanceInfo = UEGlobal.GetInsanceConf().GetInstanceInfo(mapID)) != null)
			{
				pos = instanceInfo.leagueWarPoint;
			}
		}
		else if (activityType == LeagueActivityType.Dinner)
		{
			dlgLeagueActivityPush = UEGlobal.GetUIMan().OpenDialog<DlgLeagueDinnerPush>(false);
			mIsLastCheckInDinnerTime = false;
		}
		else if (activityType == LeagueActivityType.Boss)
		{
			if (isReady)
			{
				dlgLeagueActivityPush = UEGlobal.GetUIMan().OpenDialog<DlgLeagueBossPush>(false);
				OnLeagueActivityBegin(LeagueActivityType.Boss);
			}
			else if (UEGlobal.GetLeagueActivityMan() != null)
			{
				UEGlobal.GetLeagueActivityMan().OnLeagueActivityEnd(activityType);
			}
		}
		if (dlgLeagueActivityPush != null)
		{
			dlgLeagueActivityPush.Init(isReady, line, mapID, pos);
			// A pending navigation request is consumed by whichever push dialog opens next, and
			// runs once.
			if (UELeagueDinner.IsWaitingNav)
			{
				UELeagueDinner.IsWaitingNav = false;
				dlgLeagueActivityPush.StartNavgate();
			}
		}
	}

	/// <summary>
	/// Only vice chairmen and chairmen have authority.
	/// </summary>
	public static bool HasAuthority()
	{
		if (UEGlobal.GetHostPlayer() != null)
		{
			if (UEGlobal.GetHostPlayer().LeagueCaste != LEAGUE_CASTES.CASTE_VICECHAIRMAN)
			{
				return UEGlobal.GetHostPlayer().LeagueCaste == LEAGUE_CASTES.CASTE_CHAIRMAN;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns a new list, empty when nothing matches, of the war instances whose InstID appears in
	/// the latest map-list reply.
	/// </summary>
	public List<InstanceInfo> GetActivedWarInstanceInfos()
	{
		List<InstanceInfo> list = new List<InstanceInfo>();
		List<InstanceInfo> warInstanceInfos = UELeagueWar.GetWarInstanceInfos();
		if (warInstanceInfos != null)
		{
			for (int i = 0; i < warInstanceInfos.Count; i++)
			{
				if (warInstanceInfos[i] != null && IsLeagueMapActived(warInstanceInfos[i].InstID))
				{
					list.Add(warInstanceInfos[i]);
				}
			}
		}
		return list;
	}

	public bool IsLeagueMapActived(int instID)
	{
		if (mLeagueWarMapList != null)
		{
			for (int i = 0; i < mLeagueWarMapList.Count; i++)
			{
				if (mLeagueWarMapList[i] == instID)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void OnGetLeagueActivityConfigRe(GetLeagueActivityCfg_Re p)
	{
		mActivityConfig = p;
		if (UEGlobal.GetGame() != null)
		{
			mReceiveConfigTimeStamp = UEGlobal.GetGame().GetCurServStampTime();
		}
	}

	/// <summary>
	/// Compares the purgatory seconds remaining with the war start time of day. Without config the
	/// remaining value is int.MaxValue, so the result is false. Example: 3000 remaining and a start
	/// of 72000 gives true.
	/// </summary>
	public bool IsPurgatoryDay()
	{
		float startSeconds = UETimeUtil.GetWeekdayTotalSeconds(GetStartTime(LeagueActivityType.War));
		return GetLeagueWarLeftSeconds(true) < startSeconds;
	}

	/// <summary>
	/// Purgatory mode ages remain_time by the server time since the config arrived: 3600 received
	/// at stamp 1000, read at 1600, gives 3000. Without config it returns int.MaxValue.
	/// </summary>
	public int GetLeagueWarLeftSeconds(bool isPurgatoryWar)
	{
		if (isPurgatoryWar)
		{
			if (mActivityConfig != null && UEGlobal.GetGame() != null)
			{
				return mActivityConfig.remain_time - (UEGlobal.GetGame().GetCurServStampTime() - mReceiveConfigTimeStamp);
			}
		}
		else
		{
			int servWeekDay = UETimeUtil.GetServWeekDay(false);
			int daysAhead = 0;
			// Counts days until the next configured war weekday, from 0 to 7. It reaches 7 when no
			// weekday is configured.
			for (int i = 0; i < 7; i++)
			{
				if (!IsNormalLeagueWarWeekday((servWeekDay + i) % 7))
				{
					daysAhead++;
					continue;
				}
				break;
			}
			// If today is a war day but its end has passed, the next war is a week ahead.
			if (daysAhead == 0 && UETimeUtil.GetTodayPassSeconds(false) > UETimeUtil.GetWeekdayTotalSeconds(GetEndTime(LeagueActivityType.War)))
			{
				daysAhead = 7;
			}
			// Example: the next war day is two days ahead, the start is 72000 and 36000 s have
			// passed, which gives 2*86400+72000-36000 = 208800. The result is negative while
			// today's window is running.
			return daysAhead * UETimeUtil.GetOneDayTotalSeconds() + UETimeUtil.GetWeekdayTotalSeconds(GetStartTime(LeagueActivityType.War)) - UETimeUtil.GetTodayPassSeconds(false);
		}
		return int.MaxValue;
	}

	/// <summary>
	/// A null reply or null map list keeps the previous list.
	/// </summary>
	public void OnGetLeagueWarMapList_Re(GetLeagueWarMapList_Re p)
	{
		if (p != null && p.maps_tid != null)
		{
			mLeagueWarMapList.Clear();
			for (int i = 0; i < p.maps_tid.Count; i++)
			{
				mLeagueWarMapList.Add((int)p.maps_tid[i]);
			}
		}
	}
}
