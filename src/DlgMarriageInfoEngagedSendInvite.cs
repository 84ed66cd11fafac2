/*
 * Lets the host player of an engaged couple pick a wedding date and time and send an invitation,
 * where the first send is free and later sends cost cash. OnShow loads the marriage config and
 * couple data, then Refresh fills the couple labels and decides between first send and resend from
 * the host's *_first flag. Refresh also builds a 20-day picker starting at mBaseDate, plus hour
 * and minute pickers. A resend goes through a cost prompt and PopUpCall before reaching SendMail.
 * SendMail turns the picked values into seconds since the Unix epoch, sends the command and locks
 * the inputs again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgMarriageInfoEngagedSendInvite : DlgPanel
{
	private const int MAX_SELECT_DAY = 20;

	public GameObject WeddingTypeBg0;

	public GameObject WeddingTypeBg1;

	public UILabel BrideProfLabel;

	public UILabel BrideLvLabel;

	public UILabel BrideNameLabel;

	public UILabel GroomProfLabel;

	public UILabel GroomLvLabel;

	public UILabel GroomNameLabel;

	public UIInput InputLabel;

	public GameObject SendFlag;

	public DlgEndlessCenterScrollView DayScrollView;

	public DlgEndlessCenterScrollView HourScrollView;

	public DlgEndlessCenterScrollView MinuteScrollView;

	public DlgButton SendBtn;

	public DlgButton ReSendBtn;

	public DlgButton NextBtn;

	public DlgButton PreBtn;

	public UILabel ReSendCostLabel;

	public GameObject InputCover;

	public GameObject DayCover;

	public GameObject HourCover;

	public GameObject MinCover;

	private UEHostMarry mHostMarry;

	private MARRIED_CONFIG mConfig;

	/// <summary>
	/// The first day of the day picker and the source of the pickers' starting hour and minute;
	/// each day index is an offset from this date.
	/// </summary>
	private DateTime mBaseDate;

	/// <summary>
	/// Formatted labels for the day picker, rebuilt by Refresh and read by index in DayCellCreate.
	/// </summary>
	private List<string> mDayList = new List<string>();

	/// <summary>
	/// The first-send state that Refresh last drew, so RefreshFirstState can redraw only when it
	/// changes.
	/// </summary>
	private bool mIsFirstSend;

	public override void OnInit()
	{
		base.OnInit();
		if (SendBtn != null)
		{
			SendBtn.SetOnClickCallback(OnSendClick);
		}
		if (NextBtn != null)
		{
			// The Next button returns to the EngagedOpen tab through OnCancelClick.
			NextBtn.SetOnClickCallback(OnCancelClick);
		}
		if (PreBtn != null)
		{
			PreBtn.SetOnClickCallback(OnPreClick);
		}
		if (ReSendBtn != null)
		{
			ReSendBtn.SetOnClickCallback(OnReSendClick);
		}
	}

	public override void OnShow()
	{
		base.OnShow();
		mConfig = UEDataUtil.GetMarryConfig();
		mHostMarry = UEGlobal.GetHostMerry();
		Refresh();
	}

	private void Refresh()
	{
		// Without config or couple data the panel keeps whatever it showed before.
		if (mConfig == null || mHostMarry == null || mHostMarry.CoupleInfo == null)
		{
			return;
		}
		if (WeddingTypeBg0 != null)
		{
			WeddingTypeBg0.SetActive(mHostMarry.CoupleInfo.wedding_index == 0);
		}
		if (WeddingTypeBg1 != null)
		{
			WeddingTypeBg1.SetActive(mHostMarry.CoupleInfo.wedding_index == 1);
		}
		if (GroomLvLabel != null)
		{
			GroomLvLabel.text = string.Empty + UEGlobal.GetString("LEVEL") + mHostMarry.CoupleInfo.husband_level;
		}
		if (GroomProfLabel != null)
		{
			GroomProfLabel.text = UEPlayerUtil.GetProfessionName(mHostMarry.CoupleInfo.husband_prof);
		}
		if (GroomNameLabel != null)
		{
			GroomNameLabel.text = mHostMarry.CoupleInfo.husband_name.getString("UNICODE");
		}
		if (BrideLvLabel != null)
		{
			BrideLvLabel.text = string.Empty + UEGlobal.GetString("LEVEL") + mHostMarry.CoupleInfo.wife_level;
		}
		if (BrideProfLabel != null)
		{
			BrideProfLabel.text = UEPlayerUtil.GetProfessionName(mHostMarry.CoupleInfo.wife_prof);
		}
		if (BrideNameLabel != null)
		{
			BrideNameLabel.text = mHostMarry.CoupleInfo.wife_name.getString("UNICODE");
		}
		// The cost label is only updated for a valid wedding index; otherwise it keeps its old
		// text.
		if (mHostMarry.CoupleInfo.wedding_index >= 0 && mHostMarry.CoupleInfo.wedding_index < mConfig.weddings.Length)
		{
			MARRIED_CONFIG.wedding wedding = mConfig.weddings[mHostMarry.CoupleInfo.wedding_index];
			if (ReSendCostLabel != null)
			{
				ReSendCostLabel.text = wedding.invitation_cost.ToString();
			}
		}
		// If the host is neither wife nor husband this stays false and the panel opens in resend
		// mode; if both IDs match, the husband check runs last and wins.
		bool isFirstSend = false;
		if (mHostMarry.CoupleInfo.wife == UEGlobal.GetHostPlayerID())
		{
			isFirstSend = mHostMarry.CoupleInfo.wife_first == 0;
			// When the stored time is zero, mBaseDate keeps the value it held before this call.
			if (!isFirstSend && mHostMarry.CoupleInfo.wife_time > 0)
			{
				mBaseDate = UETimeUtil.MakeTime((int)mHostMarry.CoupleInfo.wife_time);
			}
		}
		if (mHostMarry.CoupleInfo.husband == UEGlobal.GetHostPlayerID())
		{
			isFirstSend = mHostMarry.CoupleInfo.husband_first == 0;
			if (!isFirstSend && mHostMarry.CoupleInfo.husband_time > 0)
			{
				mBaseDate = UETimeUtil.MakeTime((int)mHostMarry.CoupleInfo.husband_time);
			}
		}
		if (isFirstSend)
		{
			if (InputLabel != null)
			{
				InputLabel.value = GetDefaultMailContent();
			}
		}
		else if (InputLabel != null)
		{
			InputLabel.value = " ";
		}
		mDayList.Clear();
		if (isFirstSend)
		{
			// A first send starts the picker from the current server local time.
			mBaseDate = UEGlobal.GetGame().GetServLocalTime();
		}
		mIsFirstSend = isFirstSend;
		int dayIndex = 0;
		DateTime day;
		// AddDays rolls over month ends, so a base of the 30th of January lists the 30th, the
		// 31st, then the 1st of February, and so on for 20 entries.
		while (dayIndex < 20)
		{
			day = mBaseDate.AddDays(dayIndex);
			string item = string.Format(UEGlobal.GetString("STRING_DATE_MONTH_DAY"), day.Month, day.Day);
			mDayList.Add(item);
			dayIndex++;
		}
		if (DayScrollView != null)
		{
			DayScrollView.Init(mDayList.Count, DayCellCreate);
			DayScrollView.UpdateView();
		}
		if (HourScrollView != null)
		{
			HourScrollView.Init(24, HourCellCreate);
			// The hour and minute pickers open on the base time's own hour and minute.
			HourScrollView.UpdateView(mBaseDate.Hour);
		}
		if (MinuteScrollView != null)
		{
			MinuteScrollView.Init(60, MinuteCellCreate);
			MinuteScrollView.UpdateView(mBaseDate.Minute);
		}
		// In resend mode the covers block editing until the ReSend button is pressed.
		ShowSendCover(!isFirstSend);
	}

	/// <summary>
	/// Expects mHostMarry and its CoupleInfo to be set, as they are after OnShow, since neither is
	/// checked here.
	/// </summary>
	public void RefreshFirstState()
	{
		bool isFirstSend = false;
		if (mHostMarry.CoupleInfo.wife == UEGlobal.GetHostPlayerID())
		{
			isFirstSend = mHostMarry.CoupleInfo.wife_first == 0;
		}
		if (mHostMarry.CoupleInfo.husband == UEGlobal.GetHostPlayerID())
		{
			isFirstSend = mHostMarry.CoupleInfo.husband_first == 0;
		}
		if (isFirstSend != mIsFirstSend)
		{
			Refresh();
		}
	}

	/// <summary>
	/// When true, this covers the input and all three pickers, shows the ReSend button and the sent
	/// flag, and hides Send; when false, it does the reverse.
	/// </summary>
	private void ShowSendCover(bool reSend)
	{
		if (InputCover != null)
		{
			InputCover.SetActive(reSend);
		}
		if (DayCover != null)
		{
			DayCover.SetActive(reSend);
		}
		if (HourCover != null)
		{
			HourCover.SetActive(reSend);
		}
		if (MinCover != null)
		{
			MinCover.SetActive(reSend);
		}
		if (SendBtn != null)
		{
			SendBtn.Show(!reSend);
		}
		if (ReSendBtn != null)
		{
			ReSendBtn.Show(reSend);
		}
		if (SendFlag != null)
		{
			SendFlag.SetActive(reSend);
		}
	}

	private void DayCellCreate(DlgGridCell cell, int index)
	{
		UILabel cellComponent = cell.GetCellComponent<UILabel>(0);
		if (cellComponent != null)
		{
			cellComponent.text = mDayList[index];
		}
	}

	private void HourCellCreate(DlgGridCell cell, int index)
	{
		UILabel cellComponent = cell.GetCellComponent<UILabel>(0);
		if (cellComponent != null)
		{
			// The index 0 to 23 is the hour itself, matching the 24 cells set up in Refresh.
			cellComponent.text = string.Format(UEGlobal.GetString("STRING_TIME_HOUR_SHORT"), index);
		}
	}

	private void MinuteCellCreate(DlgGridCell cell, int index)
	{
		UILabel cellComponent = cell.GetCellComponent<UILabel>(0);
		if (cellComponent != null)
		{
			cellComponent.text = string.Format(UEGlobal.GetString("STRING_TIME_MINUTE_SHORT"), index);
		}
	}

	private void OnSendClick()
	{
		if (mHostMarry == null || mHostMarry.CoupleInfo == null || mConfig == null)
		{
			return;
		}
		bool isFirstSend = false;
		if (mHostMarry.CoupleInfo.husband == UEGlobal.GetHostPlayerID())
		{
			isFirstSend = mHostMarry.CoupleInfo.husband_first == 0;
		}
		else if (mHostMarry.CoupleInfo.wife == UEGlobal.GetHostPlayerID())
		{
			isFirstSend = mHostMarry.CoupleInfo.wife_first == 0;
		}
		// A resend first checks the wedding index, then asks for confirmation with the cost passed
		// as user data, which comes back to PopUpCall.
		if (!isFirstSend)
		{
			if (mHostMarry.CoupleInfo.wedding_index < 0 || mHostMarry.CoupleInfo.wedding_index >= mConfig.weddings.Length)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_MAIL_ERRO_WEDDING"), DlgTipMan.MessageType.ERROR, false);
				return;
			}
			int invitation_cost = mConfig.weddings[mHostMarry.CoupleInfo.wedding_index].invitation_cost;
			string message = string.Format(UEGlobal.GetString("MARRY_RE_INVITE_COST"), invitation_cost);
			UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, message, UEGlobal.GetString("MARRY_INVITE_TITLE"), PopUpCall, invitation_cost);
		}
		else
		{
			SendMail();
		}
	}

	/// <summary>
	/// The cost arrives boxed as the int passed to PopupMsgBox; Cancel does nothing.
	/// </summary>
	private void PopUpCall(DlgMsgBox.MB_BUTTON whichBtn, object cost, object info2, object info3)
	{
		if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
		{
			int amount = (int)cost;
			UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
			long lack_ = 0L;
			// SendMail runs only if CheckCash reports enough cash, and SendMail then checks the
			// cash again itself.
			if (hostTreasure != null && hostTreasure.CheckCash(amount, ref lack_, true, true))
			{
				SendMail();
			}
		}
	}

	private void SendMail()
	{
		if (mHostMarry == null || mHostMarry.CoupleInfo == null || mConfig == null)
		{
			return;
		}
		if (mHostMarry.CoupleInfo.wedding_index < 0 || mHostMarry.CoupleInfo.wedding_index >= mConfig.weddings.Length)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_MAIL_ERRO_WEDDING"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		bool isFirstSend = false;
		if (mHostMarry.CoupleInfo.husband == UEGlobal.GetHostPlayerID())
		{
			isFirstSend = mHostMarry.CoupleInfo.husband_first == 0;
		}
		else if (mHostMarry.CoupleInfo.wife == UEGlobal.GetHostPlayerID())
		{
			isFirstSend = mHostMarry.CoupleInfo.wife_first == 0;
		}
		// Only a resend is charged. A first send (isFirstSend true) skips the cash check.
		if (!isFirstSend)
		{
			int invitation_cost = mConfig.weddings[mHostMarry.CoupleInfo.wedding_index].invitation_cost;
			UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
			long lack_ = 0L;
			if (hostTreasure != null && !hostTreasure.CheckCash(invitation_cost, ref lack_, true, true))
			{
				return;
			}
		}
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		DateTime t = default(DateTime);
		if (DayScrollView != null)
		{
			// The day offset keeps the base date's time of day, so the next two steps replace the
			// hour and minute by adding the difference.
			t = mBaseDate.AddDays(DayScrollView.CurSelectlIndex);
		}
		if (HourScrollView != null)
		{
			// Example: base 14:37 with picked hour 9 adds -5 hours, giving 09:37; a picked minute
			// of 5 then adds -32 minutes, giving 09:05.
			t = t.AddHours(HourScrollView.CurSelectlIndex - t.Hour);
		}
		if (MinuteScrollView != null)
		{
			t = t.AddMinutes(MinuteScrollView.CurSelectlIndex - t.Minute);
		}
		string inviteText = string.Empty;
		if (InputLabel != null)
		{
			inviteText = InputLabel.value;
		}
		// The formatted date goes into the MARRY_INVITE text along with the typed message and both
		// names.
		string buff = string.Format(UEGlobal.GetString("STRING_FORMAT_DATA"), t.Year, t.Month, t.Day, t.Hour, t.Minute);
		string informationMessage = string.Format(UEGlobal.GetString("MARRY_INVITE"), inviteText, mHostMarry.CoupleInfo.wife_name.getString("UNICODE"), mHostMarry.CoupleInfo.husband_name.getString("UNICODE"), buff);
		// DateTime subtraction ignores Kind, so the picked wall-clock value is counted from the
		// epoch with no time-zone shift.
		TimeSpan timeSpan = t - epoch;
		long invite_utc = (long)timeSpan.TotalSeconds;
		// The wedding index, as text, is sent as the service description.
		string cur_service_desc = mHostMarry.CoupleInfo.wedding_index.ToString();
		UEC2SCmd.SendInvitation(isFirstSend, mHostMarry.CoupleInfo.wedding_index, invite_utc, cur_service_desc, informationMessage);
		// After sending, the panel locks into resend mode whether or not this was the first send.
		ShowSendCover(true);
	}

	private void OnCancelClick()
	{
		DlgMarriageInfoEngagedMain dialog = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedMain>();
		if (dialog != null)
		{
			dialog.TabSelect(DlgMarriageInfoEngagedMain.ENGAGED_MAIN_CHILD.EngagedOpen);
		}
	}

	private void OnPreClick()
	{
		DlgMarriageInfoEngagedMain dialog = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedMain>();
		if (dialog != null)
		{
			dialog.TabSelect(DlgMarriageInfoEngagedMain.ENGAGED_MAIN_CHILD.EngagedDress);
		}
	}

	private void OnReSendClick()
	{
		// Unlocks the inputs and pickers and resets the text to the wedding type's default
		// invitation.
		ShowSendCover(false);
		if (InputLabel != null && InputLabel != null)
		{
			InputLabel.value = GetDefaultMailContent();
		}
	}

	/// <summary>
	/// Only wedding indexes 0 and 1 have default texts, looked up by each wedding's invitation_str
	/// ID; any other case returns a single space, the same placeholder Refresh uses for resend
	/// mode.
	/// </summary>
	private string GetDefaultMailContent()
	{
		if (mHostMarry != null && mConfig != null)
		{
			if (mHostMarry.CoupleInfo.wedding_index == 0)
			{
				return UEGlobal.GetDataMan().GetTextByID((uint)mConfig.weddings[0].invitation_str);
			}
			if (mHostMarry.CoupleInfo.wedding_index == 1)
			{
				return UEGlobal.GetDataMan().GetTextByID((uint)mConfig.weddings[1].invitation_str);
			}
		}
		return " ";
	}
}
