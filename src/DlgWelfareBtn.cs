/*
 * Manages a row of welfare entry buttons: seven days, pushed activity and what's new. OnInit wires
 * the click handlers, shows the buttons and records their x positions in left-to-right order.
 * After each two seconds of summed frame time, CheckPushWelfare recomputes visibility from the
 * welfare manager. It then packs visible buttons into the leftmost recorded slots and hides
 * buttons past ShowBtnNumWithBuff while buffs exist. Clicks open the matching dialogs, and the
 * activity dialogs are refused while UEGlobal.IsServerCentral() is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgWelfareBtn : DlgChild 
{ 
	/// <summary>
	/// Period in milliseconds, compared against deltaTime scaled by 1000 in Tick, so the check runs
	/// about every two seconds.
	/// </summary>
	private const int SLOW_TICK_FRAME_INTERNAL = 2000;
	/// <summary>
	/// Each button paired with its original left-to-right rank; re-sorted on each position update.
	/// </summary>
	private List<ButtonIndex> welfareButtonPostions = new List<ButtonIndex>();
	/// <summary>
	/// Slot x positions captured at init, in rank order; the slots stay fixed while the buttons
	/// move among them.
	/// </summary>
	private List<float> buttonXpostion = new List<float>();
	public DlgButton WelfareSevenDaysBtn;
	public DlgButton WelfarePushBtn;
	public DlgButton WelfareWhatsNew;
	public UILabel WelfareName;
	/// <summary>
	/// Number of leading buttons that stay visible while buff icons are present.
	/// </summary>
	public int ShowBtnNumWithBuff = 2;
	
	private UEWelfareActivity mPushActivity;
	private UECounter mSlowTickCounter;
	
	public override void OnInit()
	{
		base.OnInit();
		mSlowTickCounter = new UECounter();
		mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;
		List<DlgButton> buttonCols = new List<DlgButton>();
		if (WelfareSevenDaysBtn )
		{
			WelfareSevenDaysBtn.SetOnClickCallback(WelfareSevenDaysBtnOnClick);
			WelfareSevenDaysBtn.Show();
			buttonCols.Add(WelfareSevenDaysBtn);
		}
		if (WelfarePushBtn )
		{
			WelfarePushBtn.SetOnClickCallback(WelfareFirstChargeBtnOnClick);
			WelfarePushBtn.Show();
			buttonCols.Add(WelfarePushBtn);
		}
		
		if (null != WelfareWhatsNew)
		{
			if(UEDistrictConf.Is3rdPartyWhatsNew())
			{
				WelfareWhatsNew.SetOnClickCallback(LineInGameNoticeBtnOnClick);
			}
			else
			{
				WelfareWhatsNew.SetOnClickCallback(LatestGameOnClick);
			}
			
			WelfareWhatsNew.Show();
			buttonCols.Add(WelfareWhatsNew);
		}
		// All buttons were just shown, so this sort orders them by x; rank i and slot i then both
		// mean the i-th button from the left.
		buttonCols.Sort(SortByPosition);
		buttonXpostion.Clear();
		welfareButtonPostions.Clear();
		for (int i = 0; i < buttonCols.Count; ++i )
		{
			ButtonIndex buttonIndex = new ButtonIndex();
			buttonIndex.button = buttonCols[i];
			buttonIndex.index = i;
			welfareButtonPostions.Add(buttonIndex);
			buttonXpostion.Add(buttonCols[i].transform.localPosition.x);
		}
		CheckPushWelfare();
	}
	
	/// <summary>
	/// Pairs a button with its initial rank, so the rank survives later moves.
	/// </summary>
	class ButtonIndex
	{
		public DlgButton button;
		public int index;
	}
	
	/// <summary>
	/// Visible buttons come first, then buttons sort by ascending x.
	/// </summary>
	private int SortByPosition(DlgButton a, DlgButton b)
	{
		if (a.IsShow()&&!b.IsShow())
		{
			return -1;
		}
		if (b.IsShow()&&!a.IsShow())
		{
			return 1;
		}
		if (a.transform.localPosition.x < b.transform.localPosition.x)
		{
			return -1;
		}
		return 1;
	}
	
	/// <summary>
	/// Visible buttons come first, then by original rank, so the visible buttons keep their
	/// relative order.
	/// </summary>
	private int SortByShow(ButtonIndex a, ButtonIndex b)
	{
		if (a.button.IsShow() && !b.button.IsShow())
		{
			return -1;
		}
		if (b.button.IsShow() && !a.button.IsShow())
		{
			return 1;
		}
		if (a.index < b.index)
		{
			return -1;
		}
		return 1;
	}
	
	/// <summary>
	/// Example: with ranks 0, 1 and 2 at x -100, 0 and 100, and button 0 hidden, buttons 1 and 2
	/// move to -100 and 0, and the hidden button takes 100. Only x changes.
	/// </summary>
	private void SetButtonPosition()
	{
		if ((null != welfareButtonPostions)&&(null != buttonXpostion))
		{
			welfareButtonPostions.Sort(SortByShow);
			for (int i = 0; i < welfareButtonPostions.Count; i++)
			{
				if (buttonXpostion.Count > i)
				{
					welfareButtonPostions[i].button.transform.localPosition = new UnityEngine.Vector3(buttonXpostion[i], welfareButtonPostions[i].button.transform.localPosition.y, welfareButtonPostions[i].button.transform.localPosition.z);
				}
			}
		}
	}
	
    // buttons are hidden when buff icons exsist.
	public void SetButtonShow()
	{
		DlgHostPlayerBuff buff = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
        if (null != welfareButtonPostions)
        {
            for (int i = 0; i < welfareButtonPostions.Count; i++)
            {
                // Example: with ShowBtnNumWithBuff at 2 and a non-empty buff dialog, buttons at
                // sorted positions 2 and beyond are hidden. They are shown again only by the Show
                // calls in a later CheckPushWelfare.
                if ((i >= ShowBtnNumWithBuff) && (null != buff) && !buff.isEmpty())
                {
                    welfareButtonPostions[i].button.Show(false);
                }
            }
        }
	}
	
	public override void OnShow()
    {
        base.OnShow();
		// Reset before playing, so the show tween starts from its beginning every time the dialog
		// is shown.
		UEUITools.ResetTween(this, (int)DialogSubTween.SHOW, true, false);
		UEUITools.PlayTween(this, (int)DialogSubTween.SHOW);
    }
	
	protected override void Tick()
    {
        base.Tick();
		if (mSlowTickCounter != null)
		{
			// Frame time is converted to milliseconds; Reset(false) after a full period starts the
			// next window.
			mSlowTickCounter.IncCounter((uint)(Time.deltaTime*1000));
			if (mSlowTickCounter.IsFull())
			{
				mSlowTickCounter.Reset(false);
				CheckPushWelfare();
			}
		}
    }
	
	public void CheckPushWelfare()
	{
		if (UEGlobal.GetWelfareMan() != null)
        {
			if(WelfareSevenDaysBtn != null)
			{
				UEWelfareActivity activity = UEGlobal.GetWelfareMan().GetActivityByID(UEWelfare.UEWelfareDef.ACTIVITY_ID_SEVEN_DAYS);
				if (activity != null)
				{
					// Hidden only when the activity is out of date; with no such activity, the
					// button's visibility is left as it is.
					WelfareSevenDaysBtn.Show(!(activity.GetState() == UEWelfareActivity.ActivityState.OutofDate));
				}
			}
			if (WelfarePushBtn != null && UEGlobal.GetWelfareMan() != null)
			{
				// Re-read on each pass. When it is null, the button is hidden and
				// HandleWelfareRedPoint turns off its Red point.
				mPushActivity = UEGlobal.GetWelfareMan().GetCurPushActivity();
				if (mPushActivity != null)
				{
					WelfarePushBtn.Show(true);
					if (WelfareName != null)
					{
						WelfareName.text = mPushActivity.GetPushName();
					}
				} 
				else
				{
					WelfarePushBtn.Show(false);
				}
				DlgWelfareCell.HandleWelfareRedPoint(mPushActivity, WelfarePushBtn);
			}
			if (WelfareWhatsNew != null)
			{
				if(UEGlobal.IsServerCentral())
				{
					WelfareWhatsNew.Show(false);
				}
				else
				{
					if (UEGlobal.GetLatestGame() != null)
					{
						// Shown when the district uses third-party what's new or all news display;
						// with no latest game, the visibility is unchanged.
						WelfareWhatsNew.Show((UEDistrictConf.Is3rdPartyWhatsNew() || UEGlobal.GetLatestGame().DoesAllNewsDisplay()) );
					}
				}
			}
			// Positions are packed before the buff hiding, so buttons hidden for buffs keep their
			// slots after the visible group.
			SetButtonPosition();
			SetButtonShow();
        }
	}
	private void LatestGameOnClick()
	{
		DlgWhatsNewMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgWhatsNewMain>(false);
	}
	private void WelfareSevenDaysBtnOnClick()
	{
		/// 跨服不能打开新服活动
		if(UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
			return;
		}
		UEGlobal.GetUIMan().OpenDialog<DlgWelfareSevenDays>(false);
	}
	private void WelfareFirstChargeBtnOnClick()
	{
		/// 跨服不能打开新服活动
		if(UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
			return;
		}
		if (mPushActivity != null)
		{
			// Opens the charge dialog on its welfare tab, then selects the pushed activity in the
			// welfare dialog if one exists.
			DlgChargeMain charge = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
			if (charge != null)
			{
				charge.ClickTab(DlgChargeMain.ChargeTab.WELFARE);
				DlgWelfare dialog = UEGlobal.GetUIMan().GetDialog<DlgWelfare>();
				if (dialog != null)
				{
					dialog.SelectActivity(mPushActivity.GetID());
				}
			}
		}
	}
	private void LineInGameNoticeBtnOnClick()
	{
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// After destroy, SetButtonPosition and SetButtonShow see null lists and do nothing.
		welfareButtonPostions = null;
		buttonXpostion = null;
	}
}
