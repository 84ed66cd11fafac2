/*
 * Wraps one welfare activity. It is built from a display record and an optional award template,
 * plus a progress record that the server supplies later. Init parses the template's
 * comma-separated lists into BatchAward objects and its push lists into push conditions, then
 * records the starting state. Activity state comes from the template's time window through
 * GetTime, GetStateByTime and GetState. Each award's state is read from the bit fields of
 * ServerDataInfo, and every BatchAward calls back into its owning activity for its state and the
 * current value. SetServerData swaps the progress record and notifies the registered listeners.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class UEWelfareActivity
{
	UIDataWelfare mUIData;
	UIDataActivityAwardTempl mTempl;
	UEWelfare.BatchAward[] mAwards;
	/// <summary>
	/// Latest progress record. It is null until SetServerData supplies one. While it is null, every
	/// award reports Unfinished, and HasQualification falls back to checking for a buy dialog.
	/// </summary>
	ServerDataInfo mServerData;
    /// <summary>
    /// Multicast delegate, so several views can listen. It is invoked only by a SetServerData call
    /// with a non-null record.
    /// </summary>
    Action mOnInfoChanged;
	/// <summary>
	/// Stays null when no index entry parses, and MeetPushCondition treats that as always pushing.
	/// </summary>
	private PushAwardCondition[] mPushAwardConds;
	private bool mIsNew;
	/// <summary>
	/// Seeded by Init and advanced only by CheckNewMark while the activity remains out of date.
	/// </summary>
	private ActivityState mLastState;

    /// <summary>
    /// With add true the callback joins the existing listeners. With add false it replaces all of
    /// them, so passing null and false clears every listener.
    /// </summary>
    public void SetOnInfoChangeCallback(Action onInfoChanged, bool add = true)
    {
        if (add)
        {
            mOnInfoChanged += onInfoChanged;
        }
        else
        {
            mOnInfoChanged = onInfoChanged;
        }
    }

    /// <summary>
    /// Returns a fresh list each call, in template order, holding only awards that pass CanShow.
    /// Positions in the result shift when an award is hidden, so they cannot be used as award
    /// indices.
    /// </summary>
    public List<UEWelfare.BatchAward> GetAwards()
    {
        List<UEWelfare.BatchAward> res = new List<UEWelfare.BatchAward>();

        if (mAwards != null)
        {
            for (int i = 0; i < mAwards.Length; ++i)
            {
                if (mAwards[i] != null && mAwards[i].CanShow())
                {
                    res.Add(mAwards[i]);
                }
            }
        }

        return res;
    }

    /// <summary>
    /// Returns the first configured award whether or not it can show, or null when none were
    /// parsed.
    /// </summary>
    public UEWelfare.BatchAward GetSingleAward()
    {
        if (mAwards != null && mAwards.Length >= 1)
        {
            return mAwards[0];
        }

        return null;
    }

	/// <summary>
	/// Both records must be stored before parsing, because the Init helpers read them. mLastState
	/// is captured last so that CheckNewMark compares against the state at load time.
	/// </summary>
	public void Init(UIDataWelfare uiData, UIDataActivityAwardTempl templ)
	{
        mUIData = uiData;
        mTempl = templ;

		InitAwards();
		InitPushAwardConditions();
		this.mLastState = this.GetState();
	}

	/// <summary>
	/// Index and state strings are parallel comma lists. Index entries that do not parse are
	/// dropped, which shifts later states onto other indices. For example, indexes "0,x,2" with
	/// states "1,3" give conditions (0,1) and (2,3).
	/// </summary>
	void InitPushAwardConditions()
	{
		if (mUIData == null)
		{
			return;
		}

		if (!string.IsNullOrEmpty(mUIData.push_award_indexs))
		{
			string[] push_award_indexs = mUIData.push_award_indexs.Split(new char[]{','});
			string[] push_award_states = mUIData.push_award_states.Split(new char[]{','});

			if (push_award_indexs != null && push_award_indexs.Length > 0)
			{
				List<int> ids = new List<int>();

				for (int i = 0; i < push_award_indexs.Length; ++ i)
				{
					int id;
					if (int.TryParse(push_award_indexs[i], out id))
					{
						ids.Add(id);
					}
				}

				if (ids != null && ids.Count > 0)
				{
					mPushAwardConds = new PushAwardCondition[ids.Count];

					for (int j = 0; j < ids.Count; ++j)
					{
						// A position with no state entry, or an empty one, keeps 2. A present but
						// non-numeric entry becomes 0, because TryParse writes 0 when it fails.
						int _state = 2;

						if ((j >= 0) && (j < push_award_states.Length) && !(string.IsNullOrEmpty(push_award_states[j])))
						{
							int.TryParse(push_award_states[j], out _state);
						}

						mPushAwardConds[j] = new PushAwardCondition();
						mPushAwardConds[j].index = ids[j];
						mPushAwardConds[j].state = _state;
					}
				}
			}
		}
	}

	/// <summary>
	/// award_content_id_list sets the number of awards; the other four lists are read position by
	/// position. Short lists or empty entries give 0 (itemId null), and ids that fail to parse are
	/// dropped. For example, ids "101,102" with thresholds "10" give award 0 a threshold of 10 and
	/// award 1 a threshold of 0.
	/// </summary>
	void InitAwards()
	{
		if (mTempl == null)
		{
			return;
		}

	    if (!string.IsNullOrEmpty(this.mTempl.award_content_id_list))
	    {
	        string[] awardIDs = this.mTempl.award_content_id_list.Split(new char[] { ',' });
            string[] doubleVipStrs = this.mTempl.award_double_vip_list.Split(new char[] { ',' });
            string[] thresholdStrs = this.mTempl.threshold_list.Split(new char[] { ',' });
            string[] itemIDStrs = this.mTempl.award_charge_id_list.Split(new char[] { ',' });
            string[] limitVipStrs = this.mTempl.award_show_vip_level.Split(new char[] { ',' });

	        if (awardIDs != null && awardIDs.Length > 0)
	        {
	            List<int> ids = new List<int>();

                for (int i = 0; i < awardIDs.Length; ++i)
                {
                    int id;
                    if (int.TryParse(awardIDs[i], out id))
                    {
                        ids.Add(id);
                    }
                }

                if (ids != null && ids.Count > 0)
                {
                    this.mAwards = new UEWelfare.BatchAward[ids.Count];

                    for (int i = 0; i < ids.Count; ++i)
                    {
                        int doubleVip = 0;

                        if (i >= 0 && i < doubleVipStrs.Length && !string.IsNullOrEmpty(doubleVipStrs[i]))
                        {
                            int.TryParse(doubleVipStrs[i], out doubleVip);
                        }

                        int threshold = 0;
                        if (i >= 0 && i < thresholdStrs.Length && !string.IsNullOrEmpty(thresholdStrs[i]))
                        {
                            int.TryParse(thresholdStrs[i], out threshold);
                        }

                        // Unlike the numeric lists, an empty charge-ID entry is kept as an empty
                        // string rather than null.
                        string itemId = null;
                        if (i >= 0 && i < itemIDStrs.Length)
                        {
                            itemId = itemIDStrs[i];
                        }

                        int limitVip = 0;
                        if (i >= 0 && i < limitVipStrs.Length && !string.IsNullOrEmpty(limitVipStrs[i]))
                        {
                            int.TryParse(limitVipStrs[i], out limitVip);
                        }

                        // The position i passed here becomes the bit index that
                        // GetAwardStateByIndex reads for this award. InitAward then loads the
                        // batch record by its configured id.
                        this.mAwards[i] = new UEWelfare.BatchAward(this, i, doubleVip, threshold, itemId, limitVip);
                        this.mAwards[i].InitAward(ids[i]);
                    }
                }
	        }
	    }
	}

	public string GetName()
	{
        if (this.mUIData != null)
        {
            return this.mUIData.name;
        }

        return string.Empty;
	}

    public string GetTitle1()
    {
        if (this.mUIData != null)
        {
            return this.mUIData.title1;
        }

        return string.Empty;
    }

    public string GetTitle2()
    {
        if (this.mUIData != null)
        {
            return this.mUIData.title2;
        }

        return string.Empty;
    }

	public string GetIcon()
	{
        if (this.mUIData != null)
        {
            return this.mUIData.icon;
        }

        return string.Empty;
	}

    public string GetIcon2()
    {
        if (this.mUIData != null)
        {
            return this.mUIData.icon2;
        }

        return string.Empty;
    }

    public string GetDesc1()
    {
        if (this.mUIData != null)
        {
            return this.mUIData.desc1;
        }

        return string.Empty;
    }

    public string GetDesc2()
    {
        // Desc2 to Desc5 go through time substitution; Desc1 returns the raw text.
        return this.mUIData != null ? GetDescWithTime(this.mUIData.desc2) : string.Empty;
    }

    public string GetDesc3()
    {
        return this.mUIData != null ? GetDescWithTime(this.mUIData.desc3) : string.Empty;
    }

    public string GetDesc4()
    {
        return this.mUIData != null ? GetDescWithTime(this.mUIData.desc4) : string.Empty;
    }

    public string GetDesc5()
    {
        return this.mUIData != null ? GetDescWithTime(this.mUIData.desc5) : string.Empty;
    }

    /// <summary>
    /// Replaces "{0}" with the remaining-time text only when that text is non-empty; otherwise desc
    /// comes back unchanged. A format error, such as a "{1}" placeholder with only one argument, or
    /// a null desc failing on Contains, is logged, and desc is returned as is.
    /// </summary>
    string GetDescWithTime(string desc)
    {
        try
        {
            if(desc.Contains("{0}"))
            {
                if (!string.IsNullOrEmpty(this.GetLeftTimeDesc()))
                {
                    return string.Format(desc, this.GetLeftTimeDesc());
                }
            }
        }
        catch (Exception ex)
        {
            BelraVex.UELogMan.LogError("GetDesc Error : desc == " + desc + "\n" + ex.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
        }
        return desc;
    }

    public string GetBgIcon()
    {
        if (this.mUIData != null)
        {
            return UEUITools.GetTextByPlatfrom(this.mUIData.bg);
        }

        return string.Empty;
    }

    public int GetLinkID()
    {
        if (this.mUIData != null)
        {
            return this.mUIData.link_id;
        }

        return -1;
    }

    /// <summary>
    /// Prefers the template id and falls back to the display record's active_id. With neither
    /// record it returns -1.
    /// </summary>
    public int GetID()
    {
        if (this.mTempl != null)
        {
            return this.mTempl.id;
        }
        else if (this.mUIData != null)
        {
            return this.mUIData.active_id;
        }

        return -1;
    }

    /// <summary>
    /// Collects every index from 0 through award_idx whose state is Ungeted. Without server data
    /// the result is an empty array.
    /// </summary>
    public int[] GetUngetedAwardsIndex()
    {
        List<int> indexList = new List<int>();
        if (this.mServerData != null)
        {
            for (int i = 0; i <= this.mServerData.award_idx; ++i)
            {
                if (this.GetAwardStateByIndex(i) == UEWelfare.BatchAwardState.Ungeted)
                {
                    indexList.Add(i);
                }
            }
        }

        return indexList.ToArray();
    }

	/// <summary>
	/// Scans the same range but only below the award count, and returns the first Ungeted index, or
	/// -1.
	/// </summary>
	public int GetFirstUngetedAwardIndex()
	{
		if (this.mServerData != null)
		{
            for (int i = 0; i <= this.mServerData.award_idx; ++i)
            {
                if(i < this.GetAwardCount())
                {
                    if (this.GetAwardStateByIndex(i) == UEWelfare.BatchAwardState.Ungeted)
                    {
                        return i;
                    }
                }
		    }
		}
		
		return -1;
	}

	public bool HasUngetedAward()
	{
		return this.GetFirstUngetedAwardIndex() >= 0;
	}

	/// <summary>
	/// False when no award array exists. Null entries are skipped, so an array with no awards
	/// counts as all collected.
	/// </summary>
	public bool HasGetAllAwards()
	{
        if(this.mAwards == null)
        {
            return false;
        }

        for (int i = 0; i < this.mAwards.Length; ++i )
        {
            if(this.mAwards[i] != null && this.mAwards[i].GetState() != UEWelfare.BatchAwardState.Geted)
            {
                return false;
            }
        }

        return true;
	}

    public string GetRefAwardPanelName()
    {
        if (this.mUIData != null)
        {
            return this.mUIData.award_ui_name;
        }

        return string.Empty;
    }

    public string GetRefBuyPanelName()
    {
        if (this.mUIData != null)
        {
            return this.mUIData.buy_ui_name;
        }

        return string.Empty;
    }

    public void SetServerData(ServerDataInfo info)
    {
        // Passing null clears the progress record without notifying anyone.
        this.mServerData = info;

        if(this.mServerData != null && this.mOnInfoChanged != null)
        {
            this.mOnInfoChanged();
        }
    }

	public bool IsServerDataFormGS()
	{
		// Depends on the numeric order of WelfareCondition values: every condition numbered above
		// COND_ACC_SIGN_IN qualifies, and so does COND_NULL.
		return (this.GetCondition() > UEWelfare.WelfareCondition.COND_ACC_SIGN_IN) || (this.GetCondition() == UEWelfare.WelfareCondition.COND_NULL);
	}

	public bool HasServerData()
	{
		return !(this.mServerData == null);
	}

	/// <summary>
	/// Checks run in order. Without a template the result is true. With server data,
	/// award_qualification must be positive. Without server data, the result is true only when no
	/// buy dialog is configured.
	/// </summary>
	public bool HasQualification()
	{
        if (this.mTempl == null)
        {
            return true;
        }

        if (this.mServerData != null)
        {
            return this.mServerData.award_qualification > 0;
        }

        if(!this.HasSpecialBuyDlg())
        {
            return true;
        }

		return false;
	}

	public int GetLastAwardTime()
	{
        if (this.mServerData != null)
        {
            return this.mServerData.last_award_time;
        }

        return -1;
	}

	/// <summary>
	/// Applies only to COND_BUY_DAY. Param1 0 uses a 29-day span and 1 uses a 6-day span. Both
	/// times are shifted by the same TimeZonebias*60 offset. Any other case returns -1, as does a
	/// missing game object or a negative last award time.
	/// </summary>
	public int GetCardLeftDays()
	{
	    if (this.GetCondition() == UEWelfare.WelfareCondition.COND_BUY_DAY)
	    {
	        UEGame game = UEGlobal.GetGame();
	        int getCardTime = this.GetLastAwardTime();
	        if (this.GetParam1() == 0)
	        {
	            if (game != null && getCardTime >= 0)
	            {
	                return this.GetLeftDaysForCard(getCardTime - game.TimeZonebias*60, game.GetServGMTTime() - game.TimeZonebias*60, 29);
	            }
	        }
	        else if (this.GetParam1() == 1)
	        {
	            if (game != null && getCardTime >= 0)
	            {
	                return this.GetLeftDaysForCard(getCardTime - game.TimeZonebias*60, game.GetServGMTTime() - game.TimeZonebias*60, 6);
	            }
	        }
	    }

	    return -1;
	}

    /// <summary>
    /// Moves the end to start plus lastDays, and snaps the server time back to the most recent
    /// 05:00. The result is the whole days between them, truncated. Example: start D 10:00 plus 29
    /// gives D+29 10:00; server time D+3 08:00 snaps to D+3 05:00; the gap is 26 days 5 hours, so
    /// it returns 26.
    /// </summary>
    int GetLeftDaysForCard(int startTime, int curServerTime, int lastDays)
    {
        System.DateTime startDateTime;
        System.DateTime serverDateTime;

        startDateTime = UETimeUtil.MakeTime(startTime, System.DateTimeKind.Unspecified);
        startDateTime = startDateTime.AddDays(lastDays);

        serverDateTime = UETimeUtil.MakeTime(curServerTime, System.DateTimeKind.Unspecified);
        if (serverDateTime.Hour >= 5)
        {
            serverDateTime = new System.DateTime(serverDateTime.Year, serverDateTime.Month, serverDateTime.Day, 5, 0, 0);
        }
        else
        {
            serverDateTime = serverDateTime.AddDays(-1);
            serverDateTime = new System.DateTime(serverDateTime.Year, serverDateTime.Month, serverDateTime.Day, 5, 0, 0);
        }

        TimeSpan dif = startDateTime - serverDateTime;
        return dif.Days;
    }

	bool HasSpecialBuyDlg()
	{
        if (this.mUIData != null)
        {
            return !string.IsNullOrEmpty(this.mUIData.buy_ui_name);
        }

        return false;
	}

	bool IsHideIfAllAwardsGeted()
	{
		// The seven-days activity always hides once every award is collected. Other activities
		// follow the display flag.
		if (this.GetID() == UEWelfare.UEWelfareDef.ACTIVITY_ID_SEVEN_DAYS)
		{
			return true;
		}

        if (this.mUIData != null)
        {
            return this.mUIData.hide_if_all_awards_geted;
        }

        return false;
	}

	/// <summary>
	/// With no template, the gift-card id is Doing only while its function switch is on. Every
	/// other id without a template is Doing. Account sign-in is always Doing. Otherwise the
	/// time-based state applies, and a hide-when-done Doing activity becomes NotBuy without server
	/// data, or OutofDate once all awards are collected.
	/// </summary>
	public ActivityState GetState()
	{
		if (this.mTempl == null)
		{
            // GetID also returns -1 when neither record is set, and that equals
            // ACTIVITY_ID_GIFT_CARD, so such an activity takes this branch.
            if(this.GetID() == UEWelfare.UEWelfareDef.ACTIVITY_ID_GIFT_CARD)
            {
                if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_GIFT_CARD))
                {
                    return ActivityState.Doing;
                }
            }
            else
            {
                return ActivityState.Doing;
            }
			return ActivityState.OutofDate;
		}
		
		UEWelfare.WelfareCondition cond = this.GetCondition();
		if (cond == UEWelfare.WelfareCondition.COND_ACC_SIGN_IN)
		{
			return ActivityState.Doing;
		}

		ActivityState state = this.GetStateByTime();
		if ((state == ActivityState.Doing) && this.IsHideIfAllAwardsGeted() && state != ActivityState.Delay)
		{
            if(this.mServerData == null)
            {
                state = ActivityState.NotBuy;
            }
            else if(this.GetAwardCountByState(UEWelfare.BatchAwardState.Geted) == this.mAwards.Length)
            {
                state = ActivityState.OutofDate;
            }
		}
		return state;
	}

	/// <summary>
	/// The order of checks matters. Before preview or after end gives OutofDate, before begin gives
	/// Preview, and before the delay end gives Delay; after that, qualification picks Doing or
	/// NotBuy. With zero delay the delay end equals begin, so Delay cannot occur. Example: begin
	/// 10:00 with a 2-hour delay gives Delay at 11:00 and Doing or NotBuy at 13:00.
	/// </summary>
	ActivityState GetStateByTime()
	{
		System.DateTime curDateTime = UETimeUtil.GetServDateTime();
		System.DateTime beginDateTime;
		System.DateTime endDateTime;
		System.DateTime previewDateTime;
		System.DateTime delayEndDateTime;
		
		this.GetTime(out beginDateTime, out endDateTime, out previewDateTime, out delayEndDateTime);

		if (CommonUtility.CompareDateTime(curDateTime, previewDateTime) < 0 || CommonUtility.CompareDateTime(curDateTime, endDateTime) > 0)
		{
			return ActivityState.OutofDate;
		}

		if (CommonUtility.CompareDateTime(curDateTime, beginDateTime) < 0)
		{
			return ActivityState.Preview;
		}

		if (CommonUtility.CompareDateTime(curDateTime, delayEndDateTime) < 0)
		{
			return ActivityState.Delay;
		}

		if (this.HasQualification())
		{
			return ActivityState.Doing;
		}

		return ActivityState.NotBuy;
	}

	/// <summary>
	/// Under COND_BUY, award_idx is a bit set of reached awards; otherwise it is the highest
	/// reached index. A reached award is Ungeted when its award_mask bit is set and Geted when the
	/// bit is clear. Shift binds tighter than &amp;. Example: award_idx 2, mask 2, gives index 3
	/// Unfinished, index 1 Ungeted and index 0 Geted.
	/// </summary>
	public UEWelfare.BatchAwardState GetAwardStateByIndex(int index)
	{
		if (this.mServerData != null)
		{
			if (this.GetCondition() == UEWelfare.WelfareCondition.COND_BUY)
			{
				if ((1 << index & this.mServerData.award_idx) == 0)
				{
					return UEWelfare.BatchAwardState.Unfinished;
				}
			}
			else if (index > this.mServerData.award_idx)
			{
				return UEWelfare.BatchAwardState.Unfinished;
			}

			if ((1 << index & this.mServerData.award_mask) != 0)
			{
				return UEWelfare.BatchAwardState.Ungeted;
			}

			return UEWelfare.BatchAwardState.Geted;
		}

		return UEWelfare.BatchAwardState.Unfinished;
	}

	public int GetAwardIndex()
	{
        if (this.mServerData != null)
        {
            return this.mServerData.award_idx;
        }

        return 0;
	}

    /// <summary>
    /// Indices refer to positions in mAwards, not in the filtered GetAwards list. Out-of-range,
    /// null or hidden awards add nothing. Only entries with a positive awardID count as Item.
    /// </summary>
    public int GetItemAwardCount(int[] awardIndexArray)
    {
        int awardCount = 0;
        if (awardIndexArray == null || awardIndexArray.Length == 0)
            return 0;

        List<UEWelfare.BatchAward> batchAwards = GetAwards();
        if(batchAwards != null)
        {
            for(int i=0; i<awardIndexArray.Length; ++i)
            {
                int idx = awardIndexArray[i];
                if(this.mAwards != null && idx >= 0 && idx < this.mAwards.Length && this.mAwards[idx] != null && this.mAwards[idx].CanShow())
                {
                    awardCount += this.mAwards[idx].GetAwardCountByType(AwardType.Item);
                }
            }
        }
        return awardCount;
    }

    /// <summary>
    /// Unlimited keeps the MinValue to MaxValue defaults. AbsoluteTime parses the template strings.
    /// The relative types start at server open or role creation and end period hours later, where 0
    /// means no end. Preview is set only when a real start exists, and the delay end is always
    /// start plus delay hours.
    /// </summary>
    public void GetTime(out System.DateTime startTime, out System.DateTime endTime, out System.DateTime previewTime, out System.DateTime delayEndTime)
	{ //对什么时候开始什么时候结束进行了简单的处理
		startTime = System.DateTime.MinValue;
		endTime = System.DateTime.MaxValue;
		previewTime = System.DateTime.MinValue;

		if (this.mTempl != null)
		{
			switch (this.GetOpenTimeType())
			{
			case UEWelfare.OpenTimeType.Unlimited:
				break;
			case UEWelfare.OpenTimeType.AbsoluteTime:
				startTime = this.GetDateTimeByStr(this.mTempl.time_begin);
				endTime = this.GetDateTimeByStr(this.mTempl.time_end);
				break;
			case UEWelfare.OpenTimeType.RelativeToServerOpen:
			case UEWelfare.OpenTimeType.RelativeToRoleCreate:
			    if (this.GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToServerOpen)
			    {
			        startTime = UEWelfareUtil.GetServerOpenDateTime();
			    }
			    else if (this.GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToRoleCreate)
			    {
			        startTime = UEWelfareUtil.GetRoleCreateDateTime();
			    }

			    if (this.GetPeriodTime() == 0)
			    {
			        endTime = DateTime.MaxValue;
			    }
			    else
			    {
			        endTime = startTime.AddHours(this.GetPeriodTime());
			    }
			    break;
			}
		}

		if (this.mUIData != null && startTime != System.DateTime.MinValue)
		{
			previewTime = startTime.AddHours(- this.mUIData.pre_notice_time);
		}

		delayEndTime = startTime.AddHours(this.GetDelayTime());
	}

	/// <summary>
	/// Each distinct time string is parsed once per activity, and the cache lives as long as the
	/// instance.
	/// </summary>
	Dictionary<string, DateTime> mDataTimeCache = new Dictionary<string, DateTime>();
	System.DateTime GetDateTimeByStr(string timeStr)
	{
		DateTime result;
	    if (!this.mDataTimeCache.TryGetValue(timeStr, out result))
	    {
	        result = CommonUtility.ConverStringToDateTime(timeStr, true);
			this.mDataTimeCache.Add(timeStr, result);
	    }

	    return result;
	}

	public int GetDelayTime()
	{
		if (this.mTempl != null)
		{
			return this.mTempl.delay;
		}

		return 0;
	}

	public int GetPeriodTime()
	{
		if (this.mTempl != null)
		{
			return this.mTempl.period;
		}

		return 0;
	}

	public UEWelfare.OpenTimeType GetOpenTimeType()
	{
		if (this.mTempl != null)
		{
			return (UEWelfare.OpenTimeType)this.mTempl.open_time_type;
		}

		return UEWelfare.OpenTimeType.Unlimited;
	}

	/// <summary>
	/// Expects mAwards to exist, since it is read without a null check. Entries are counted through
	/// BatchAward.GetState, which reads the same bit fields.
	/// </summary>
	public int GetAwardCountByState(UEWelfare.BatchAwardState batchAwardState)
	{
		int count = 0;

		for (int i = 0; i < this.mAwards.Length; ++i)
		{
			if (this.mAwards[i] != null && this.mAwards[i].GetState() == batchAwardState)
			{
				++ count;
			}
		}

		return count;
	}

	public int GetAwardCount()
	{
        if (this.mAwards != null)
        {
            return this.mAwards.Length;
        }

		return 0;
	}

	public int GetParam1()
	{
		if (this.mTempl != null)
		{
			return this.mTempl.award_cond_param1;
		}

		return 0;
	}

	public int GetParam2()
	{
		if (this.mTempl != null)
		{
			return this.mTempl.award_cond_param2;
		}

		return 0;
	}
	public UEWelfare.WelfareCondition GetCondition()
	{
		if (this.mTempl != null)
		{
			return (UEWelfare.WelfareCondition)this.mTempl.award_cond;
		}

		return UEWelfare.WelfareCondition.COND_NULL;
	}

	public int GetDelayLeftSeconds()
	{
		System.DateTime startDateTime;
        System.DateTime endDateTime;
        System.DateTime previewDateTime;
        System.DateTime endDelayDateTime;

        // The result is negative once the delay end has passed.
        this.GetTime(out startDateTime, out endDateTime, out previewDateTime, out endDelayDateTime);

        TimeSpan dif = endDelayDateTime - UETimeUtil.GetServDateTime();

        return (int)dif.TotalSeconds;
	}

	public int GetLeftSeconds()
	{
	    System.DateTime startDateTime;
        System.DateTime endDateTime;
        System.DateTime previewDateTime;
        System.DateTime endDelayDateTime;

        this.GetTime(out startDateTime, out endDateTime, out previewDateTime, out endDelayDateTime);

        // The result is negative after the end time. The unbounded MaxValue end from Unlimited or
        // zero-period activities also flows through here.
        TimeSpan dif = endDateTime - UETimeUtil.GetServDateTime();

        return (int)dif.TotalSeconds;
	}

	public string GetLeftTimeDesc()
	{
        return UIUtility.TimeToString2(this.GetLeftSeconds(), true);
	}

	public string GetCondBtnText()
	{
		// The key uses the numeric condition value; for example, value 5 builds
		// "WELFARE_COND_5_BTN".
		return UEGlobal.GetString("WELFARE_COND_" + (int)this.GetCondition() + "_BTN");
	}

	public string GetCondLeftDesc()
	{
		return UEGlobal.GetString("WELFARE_COND_" + (int)this.GetCondition() + "_LEFT_DESC");
	}

	/// <summary>
	/// Positive link IDs go to the link manager with an empty parameter, so linkParam is not used
	/// there. A link ID of -2 buys the item named by linkParam, and any other ID does nothing.
	/// </summary>
	public void DoLink(string linkParam)
	{
        if (this.GetLinkID() > 0)
        {
            if (UEGlobal.GetLinkOperateMan() != null)
            {
                UEGlobal.GetLinkOperateMan().LinkOperate(this.GetLinkID(), string.Empty);
            }
        }
        else if (this.GetLinkID() == -2)
        {
            UEGlobal.BuyItem(linkParam);
        }
	}

	/// <summary>
	/// A negative award_value, or no server data, falls back to locally known values.
	/// </summary>
	public int GetCurValue()
	{
		if (this.mServerData != null && this.mServerData.award_value >= 0)
		{
			return this.mServerData.award_value;
		}

		return this.GetCurValueFromLocal();
	}

	/// <summary>
	/// Sign-in uses the collected-award count of the sign-in activity, and the fight-value and
	/// level conditions read the host player. Every other case gives 0.
	/// </summary>
	int GetCurValueFromLocal()
	{
		UEWelfareMan man = UEGlobal.GetWelfareMan();
		if (man != null)
		{
			switch (this.GetCondition())
			{
			case UEWelfare.WelfareCondition.COND_ACC_SIGN_IN:
			{
				UEWelfareActivity activity = man.GetSignInActivity();
				if (activity != null)
				{
					return activity.GetAwardCountByState(UEWelfare.BatchAwardState.Geted);
                }
                break;
			}
            case UEWelfare.WelfareCondition.COND_FIGHT_VALUE:
                {
                    if (UEGlobal.GetHostPlayer() != null)
                    {
                        return UEGlobal.GetHostPlayer().FightPower;
                    }
                    break;
                }
            case UEWelfare.WelfareCondition.COND_LEVEL:
                {
                    if (UEGlobal.GetHostPlayer() != null)
                    {
                        return UEGlobal.GetHostPlayer().Level;
                    }
                    break;
                }
            }
		}

		return 0;
	}

	public int GetBuyQualificationCost()
	{
		return this.GetParam2();
	}

    public int GetPushPriority()
    {
        if (this.mUIData != null)
        {
            return this.mUIData.push_priority;
        }

        return 0;
    }

	/// <summary>
	/// Out-of-date activities never push, and an empty condition list always pushes. A single
	/// condition with index -2 pushes. A single condition with index -1 needs every award state to
	/// satisfy it. Otherwise the method pushes as soon as one listed award's state fails its
	/// condition.
	/// </summary>
	public bool MeetPushCondition()
	{
        if(this.GetState() == ActivityState.OutofDate)
        {
            return false;
        }

        if(this.mPushAwardConds == null || this.mPushAwardConds.Length <= 0)
        {
            return true;
        }

        if(this.mPushAwardConds.Length == 1 && this.mPushAwardConds[0] != null)
        {
            if(this.mPushAwardConds[0].index == -2)
            {
                return true;
            }
            else if(this.mPushAwardConds[0].index == -1)
            {
                if(this.mServerData != null)
                {
                    for(int i=0; i<= this.GetAwardCount(); ++i)
                    {
                        if(!this.mPushAwardConds[0].MeetAwardState(this.GetAwardStateByIndex(i)))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        for(int i=0; i<this.mPushAwardConds.Length; ++i)
        {
            if(this.mPushAwardConds[i] != null && !this.mPushAwardConds[i].MeetAwardState(this.GetAwardStateByIndex(this.mPushAwardConds[i].index)))
            {
                return true;
            }
        }

		return false;
	}

	/// <summary>
	/// Falls back from name to title1 to title2, and returns null when all three are empty.
	/// </summary>
	public string GetPushName()
	{
		if (!string.IsNullOrEmpty(this.GetName()))
		{
			return this.GetName();
		}

		if (!string.IsNullOrEmpty(this.GetTitle1()))
		{
			return this.GetTitle1();
		}

		if (!string.IsNullOrEmpty(this.GetTitle2()))
		{
			return this.GetTitle2();
		}

		return null;
	}

	/// <summary>
	/// Only AbsoluteTime activities are marked. Once set, the mark keeps returning true until
	/// ClearNewMark. It is set when the state moves out of OutofDate after being recorded as
	/// OutofDate. An activity that was not out of date at Init is never marked.
	/// </summary>
	public bool CheckNewMark()
	{
		if (this.GetOpenTimeType() == UEWelfare.OpenTimeType.AbsoluteTime)
		{
			if (!this.mIsNew)
			{
				if (this.mLastState == UEWelfareActivity.ActivityState.OutofDate)
				{
					UEWelfareActivity.ActivityState newState = this.GetState();
					if (newState != UEWelfareActivity.ActivityState.OutofDate)
					{
						this.mIsNew = true;
						return true;
					}
					
					this.mLastState = newState;
				}
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	public bool IsNew()
	{
		return this.mIsNew;
	}

	public void ClearNewMark()
	{
		this.mIsNew = false;
	}

	public bool IsTimeLimit()
	{
		// AbsoluteTime is always limited. The relative types are unlimited only when their period
		// is 0.
		if (this.GetOpenTimeType() == UEWelfare.OpenTimeType.Unlimited)
		{
			return false;
		}

        if(this.GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToRoleCreate || this.GetOpenTimeType() == UEWelfare.OpenTimeType.RelativeToServerOpen)
        {
            if(this.GetPeriodTime() == 0)
            {
                return false;
            }
        }

		return true;
	}

    // Inner Class
	public class ServerDataInfo
	{
		public uint tid;
		public byte award_qualification;
		public int award_value;
		/// <summary>
		/// Read as the highest reached index, or as a bit set of reached awards under COND_BUY.
		/// </summary>
		public int award_idx;
		/// <summary>
		/// One bit per award index; a set bit means reached but not yet collected.
		/// </summary>
		public int award_mask;
		public int last_award_time;
	}

	private class PushAwardCondition
	{
		public int index;
		public int state;

		/// <summary>
		/// A state of 3 accepts Unfinished or Geted. Any other state must equal the numeric value
		/// of the award state.
		/// </summary>
		public bool MeetAwardState(UEWelfare.BatchAwardState awardState)
		{
			if (this.state == 3)
			{
                if (awardState == UEWelfare.BatchAwardState.Unfinished || awardState == UEWelfare.BatchAwardState.Geted)
				{
					return true;
				}

				return false;
			}

            return this.state == (int)awardState;
		}
	}

	public enum ActivityState
	{
		Preview = 0,
		NotBuy = 1,
		Delay = 2,
		Doing = 3,
		OutofDate = 4,
	}
}


namespace UEWelfare
{
    public class Award
    {
        public int awardID;
        public int awardAmount;
        public int awardProf;

        /// <summary>
        /// -2 maps to Money, -1 to BindCash and positive ids to Item. Zero and other negatives map
        /// to None.
        /// </summary>
        public AwardType GetAwardType()
        {
            if (this.awardID == -2)
            {
                return AwardType.Money;
            }
            else if (this.awardID == -1)
            {
                return AwardType.BindCash;
            }
            else if (this.awardID > 0)
            {
                return AwardType.Item;
            }

            return AwardType.None;
        }
    }


	public class BatchAward
	{
	    private UEWelfareActivity mActivity;
	    private int mIndex;
	    private UIDataBatchAward mUIData;
        private List<Award> mAwards = new List<Award>();
        private int mDoubleVip;
        private int mThreshold;
        private int mLimitVip;
        private string mChargeID;
        private List<Award> mProfAwards = null;
        /// <summary>
        /// Built on first access and then cached. It keeps awards with profession 0 or the host
        /// player's profession, needs a host player at that moment, and later changes are not
        /// reflected.
        /// </summary>
        public List<Award> ProfAwards
        {
            get
            {
                if (mProfAwards == null)
                {
                    mProfAwards = new List<Award>();
                    for (int i = 0; i < mAwards.Count; i++)
                    {
                        if (mAwards[i].awardProf == 0 || UEGlobal.GetHostPlayer().Profession == mAwards[i].awardProf)
                            mProfAwards.Add(mAwards[i]);
                    }
                }
                return mProfAwards;
            }
        }
        
        public BatchAward(UEWelfareActivity activity, int index, int doubleVip, int threshold, string itemID, int limitVip)
        {
            this.mActivity = activity;
            this.mIndex = index;
            this.mDoubleVip = doubleVip;
            this.mThreshold = threshold;
            this.mChargeID = itemID;
            this.mLimitVip = limitVip;
        }

		public string GetName()
		{
		    if (this.mUIData != null)
		    {
		        return UEUITools.GetTextByPlatfrom(this.mUIData.name);
		    }
			return null;
		}

		public int GetID()
		{
			if (this.mUIData != null)
			{
				return this.mUIData.id;
			}
			return -1;
		}

        public int GetAwardCountByType(AwardType awardType)
        {
            int count = 0;
            if (this.mAwards != null)
            {
                for (int i = 0; i < this.mAwards.Count; ++i)
                {
                    if (this.mAwards[i] != null && this.mAwards[i].GetAwardType() == awardType)
                    {
                        count++;
                    }
                }
            }

            return count;
        }
        
		/// <summary>
		/// mAwards is not cleared here, so a second call appends the slots again. Slots whose id is
		/// 0 are skipped.
		/// </summary>
		public void InitAward(int id)
		{
		    this.mUIData = (UEGlobal.GetWelfareMan() != null) ? UEGlobal.GetWelfareMan().GetUIDataBatchAwardByID(id) : null;

		    if (this.mUIData != null)
		    {
				this.AddAward(this.mUIData.award_id1, this.mUIData.award_mount1, this.mUIData.award_prof1);
                this.AddAward(this.mUIData.award_id2, this.mUIData.award_mount2, this.mUIData.award_prof2);
                this.AddAward(this.mUIData.award_id3, this.mUIData.award_mount3, this.mUIData.award_prof3);
                this.AddAward(this.mUIData.award_id4, this.mUIData.award_mount4, this.mUIData.award_prof4);
                this.AddAward(this.mUIData.award_id5, this.mUIData.award_mount5, this.mUIData.award_prof5);
				this.AddAward(this.mUIData.award_id6, this.mUIData.award_mount6, this.mUIData.award_prof6);
                this.AddAward(this.mUIData.award_id7, this.mUIData.award_mount7, this.mUIData.award_prof7);
                this.AddAward(this.mUIData.award_id8, this.mUIData.award_mount8, this.mUIData.award_prof8);
                this.AddAward(this.mUIData.award_id9, this.mUIData.award_mount9, this.mUIData.award_prof9);
                this.AddAward(this.mUIData.award_id10, this.mUIData.award_mount10, this.mUIData.award_prof10);
				this.AddAward(this.mUIData.award_id11, this.mUIData.award_mount11, this.mUIData.award_prof11);
                this.AddAward(this.mUIData.award_id12, this.mUIData.award_mount12, this.mUIData.award_prof12);
                this.AddAward(this.mUIData.award_id13, this.mUIData.award_mount13, this.mUIData.award_prof13);
                this.AddAward(this.mUIData.award_id14, this.mUIData.award_mount14, this.mUIData.award_prof14);
                this.AddAward(this.mUIData.award_id15, this.mUIData.award_mount15, this.mUIData.award_prof15);
                this.AddAward(this.mUIData.award_id16, this.mUIData.award_mount16, this.mUIData.award_prof16);
		    }
		}

        private void AddAward(int award_id, int award_mount, int award_prof)
        {
            if (award_id != 0)
            {
                Award award = new Award();
                award.awardID = award_id;
                award.awardAmount = award_mount;
                award.awardProf = award_prof;

                this.mAwards.Add(award);
            }
        }

	    public BatchAwardState GetState()
	    {
	        if (this.mActivity != null)
	        {
	            return this.mActivity.GetAwardStateByIndex(this.mIndex);
	        }
			return BatchAwardState.Unfinished;
	    }

        public UEWelfareActivity GetActivity()
        {
            return this.mActivity;
        }

        public int GetDoubleVipLevel()
        {
            return mDoubleVip;
        }

        public int GetThreshold()
        {
            return mThreshold;
        }

        public string GetChargeID()
        {
            return UEUITools.GetTextByPlatfrom(mChargeID);
        }

        public string GetIcon()
	    {
            if (this.mUIData != null)
            {
                return UIUtility.GetIconName((uint)this.mUIData.ico_path_id);
            }

            return string.Empty;
	    }

        /// <summary>
        /// Threshold minus the activity's current value. For example, threshold 50 and current 35
        /// give 15; zero or less means the threshold is met.
        /// </summary>
        public int GetCondNeedValue()
        {
            if(this.mActivity != null)
            {
                return this.mThreshold - this.mActivity.GetCurValue();
            }

            return 0;
        }

        bool VipLvValid()
        {
            // Missing VIP info counts as level 0, which hides any award with a positive VIP limit.
            int vipLv = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;
            return vipLv >= this.mLimitVip;
        }

        public bool CanShow()
        {
            if (!this.VipLvValid())
            {
                return false;
            }

            // Hidden when the switch is off and both the activity id and the raw charge ID match
            // the client special configuration.
            if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_SHOW_6YUAN_WELFARE)
                && UEGlobal.GetClientSpecialConf() != null
                && this.mActivity != null && UEGlobal.GetClientSpecialConf().Welfare6YuanConfID == this.mActivity.GetID()
                && UEGlobal.GetClientSpecialConf().Welfare6YuanConfChargeID == this.mChargeID)
            {
                return false;
            }

            return true;
        }
	}

    /// <summary>
    /// ACTIVITY_ID_GIFT_CARD shares its value with GetID's fallback of -1.
    /// </summary>
    public class UEWelfareDef
    {
        public const int ACTIVITY_ID_SEVEN_DAYS = 6;
        public const int ACTIVITY_ID_FIRST_CHARGE = 13;
        public const int ACTIVITY_ID_CONTI_LOGIN = 2;
        public const int ACTIVITY_ID_LEVEL_GIFT = 3;
        public const int ACTIVITY_ID_GIFT_CARD = -1;
    }
}
