/*
 * Dinner activity built from the server dinner cmd. SetCmd rebuilds the base info list with one
 * DonationInfo per donation entry, and the dinner level is derived from the accumulated cash.
 * Times and the related task come from the shared activity config through the manager.
 */
using LANRAREL;

public class UELeagueDinner : UELeagueActivityBase
{
	/// <summary>
	/// Adapts one server donation entry to the shared info interface: player id, display name and
	/// donated amount. Each getter falls back to null or 0 before data is set.
	/// </summary>
	public class DonationInfo : UELeagueActivityBase.ActivityInfoBase
	{
		private UEGSS2CLeagueDinnerInfo.DonationInfo mDonationInfo;

		public DonationInfo(UELeagueActivityBase activity)
		{
			mLeagueActivity = activity;
		}

		public void SetCmdData(UEGSS2CLeagueDinnerInfo.DonationInfo donationInfo)
		{
			mDonationInfo = donationInfo;
		}

		public override string GetName()
		{
			if (mDonationInfo != null)
			{
				return UEGlobal.GetPlayerName(mDonationInfo.player_id, true);
			}
			return null;
		}

		public override long GetID()
		{
			if (mDonationInfo != null)
			{
				return mDonationInfo.player_id;
			}
			return 0L;
		}

		public override int GetValue()
		{
			if (mDonationInfo != null)
			{
				return mDonationInfo.donation;
			}
			return 0;
		}
	}

	private UEGSS2CLeagueDinnerInfo mGsCmd;

	/// <summary>
	/// Consumed by the manager's OnGetLeagueActivityRe, which starts navigation from the next push
	/// dialog opened.
	/// </summary>
	public static bool IsWaitingNav = false;

	public UELeagueDinner(UELeagueActivityMan.LeagueActivityType type)
		: base(type)
	{
	}

	/// <summary>
	/// A cmd with infos replaces the donation list. A cmd without infos keeps the list and shows a
	/// level-up notice once the level is above 1.
	/// </summary>
	public override void SetCmd(UEGSCmd gsCmd)
	{
		mGsCmd = (gsCmd as UEGSS2CLeagueDinnerInfo);
		if (mGsCmd.infos != null)
		{
			mInfos.Clear();
			for (int i = 0; i < mGsCmd.infos.Length; i++)
			{
				DonationInfo donationInfo = new DonationInfo(this);
				donationInfo.SetCmdData(mGsCmd.infos[i]);
				mInfos.Add(donationInfo);
			}
		}
		else if (GetDinnerLevel() > 1)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_DINNER_LEVEL_UP"), DlgTipMan.MessageType.SUCCES, false);
		}
	}

	public override uint GetRelateTaskID()
	{
		return UELeagueActivityMan.GetLeagueRelateTaskID(UELeagueActivityMan.LeagueActivityType.Dinner);
	}

	protected override WEEKDAY_TIME GetEndTime()
	{
		return UELeagueActivityMan.GetEndTime(UELeagueActivityMan.LeagueActivityType.Dinner);
	}

	protected override WEEKDAY_TIME GetStartTime()
	{
		return UELeagueActivityMan.GetStartTime(UELeagueActivityMan.LeagueActivityType.Dinner);
	}

	public override long GetSelfID()
	{
		return UEGlobal.GetHostPlayerID();
	}

	public override string GetDlgName()
	{
		return "DlgLeagueDinner";
	}

	/// <summary>
	/// Level is 1 plus whole multiples of the levelup cost: cash 2500 at cost 1000 gives 3. It is 0
	/// without a cmd.
	/// </summary>
	public int GetDinnerLevel()
	{
		if (mGsCmd != null)
		{
			return 1 + (int)(mGsCmd.dinner_cash / GetDonateCost());
		}
		return 0;
	}

	public uint GetDonateCost()
	{
		LEAGUE_ACTIVITY_CONFIG leagueActivityConfig = UEDataUtil.GetLeagueActivityConfig();
		if (leagueActivityConfig != null)
		{
			return leagueActivityConfig.banquet_levelup_cash_required;
		}
		return 0u;
	}

	public override string GetPushDlgName()
	{
		return "DlgLeagueDinnerPush";
	}
}
