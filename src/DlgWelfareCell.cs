/*
 * A list cell for one welfare activity in the welfare menu. Init fills text and icons, subscribes
 * to the activity's info-change callback, and sets the red point. Selecting the cell opens the
 * award panel or the buy panel, depending on qualification, and closes the other; it also clears
 * the new mark. Deselecting closes both panels. The static helpers are shared with other dialogs:
 * HandleWelfareRedPoint picks a red-point kind for any button, and OpenRefPanel reuses a shown
 * panel by name or opens it.
 */
using UnityEngine;

public class DlgWelfareCell : DlgScrollCell
{	
	public UILabel Name;
	public UILabel Title1;
	public UILabel Title2;
	public UISprite Icon;
	public UISprite Icon2;
	
	/// <summary>
	/// Set only by a non-null Init; the callback registered on it is cleared in OnDestroy.
	/// </summary>
	private UEWelfareActivity mActivity;
	
	public void Init(UEWelfareActivity activity)
	{
		if(activity == null)
		{
			return;
		}
		mActivity = activity;
		mActivity.SetOnInfoChangeCallback(OnActivityInfoChanged);
		if(Name != null)
		{
			Name.text = mActivity.GetName();
		}
		if(Title1 != null)
		{
			Title1.text = mActivity.GetTitle1();
		}
		if(Title2 != null)
		{
			Title2.text = mActivity.GetTitle2();
		}
		if(Icon != null)
		{
			Icon.spriteName = mActivity.GetIcon();
			// Each icon is hidden when the activity gives an empty or null sprite name.
			Icon.gameObject.SetActive(!string.IsNullOrEmpty(mActivity.GetIcon()));
		}
		if(Icon2 != null)
		{
			Icon2.spriteName = mActivity.GetIcon2();
			Icon2.gameObject.SetActive(!string.IsNullOrEmpty(mActivity.GetIcon2()));
		}
		HandleRedPoint();
	}
	
	private void OnActivityInfoChanged()
	{
		// Info changes refresh panels only for the selected cell that is still visible, so
		// unselected cells never open panels.
		if (Selected && IsShowInHierarchy())
		{
			OpenRefPanel();
			HandleRedPoint();
		}
	}
	
	private void HandleRedPoint()
	{
		HandleWelfareRedPoint(mActivity, this);
	}
	
	/// <summary>
	/// Priority is the New mark first, then Yellow for unclaimed awards, otherwise Yellow off and
	/// TimeLimit following IsTimeLimit. A missing activity only turns off the Red kind on the
	/// button.
	/// </summary>
	public static void HandleWelfareRedPoint(UEWelfareActivity mActivity, DlgButton btn)
	{
		if (mActivity == null || btn == null)
		{
			if (btn != null)
			{
				btn.ShowRedPoint(false, DlgButton.RedPointType.Red);
			}
			return;
		}
		
		if (mActivity.GetCondition() != UEWelfare.WelfareCondition.COND_SIGN_IN || mActivity.GetCondition() != UEWelfare.WelfareCondition.COND_SIGN_IN)
		{
			if (mActivity.IsNew())
			{
				btn.ShowRedPoint(true, DlgButton.RedPointType.New);
			}
			else
			{
				if (mActivity.HasUngetedAward())
				{
					btn.ShowRedPoint(true, DlgButton.RedPointType.Yellow);
				}
				else
				{
					btn.ShowRedPoint(false, DlgButton.RedPointType.Yellow);
					btn.ShowRedPoint(mActivity.IsTimeLimit(), DlgButton.RedPointType.TimeLimit);
				}
			}
		}
	}
	
	public override void OnSelected (bool isSelected)
	{
		base.OnSelected (isSelected);
		if(mActivity == null)
		{
			return;
		}
		if(isSelected)
		{
			OpenRefPanel();
            if (mActivity.IsNew())
            {
                // Clears the global welfare new red point together with the activity's own mark.
                UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Welfare, false);
                mActivity.ClearNewMark();
            }
		}
		else
		{
			CloseAllRefPanel();
		}
	}
	
	private void OpenRefPanel()
	{
		DlgWelfareBase showPanel = null;
		// Example: an activity without qualification closes its award panel and shows its buy
		// panel; once qualified, the next refresh swaps them.
		if(mActivity.HasQualification())
		{	// close buy panel
			UEGlobal.GetUIMan().CloseDialog(mActivity.GetRefBuyPanelName());
			showPanel = OpenRefPanel(mActivity.GetRefAwardPanelName());
		}
		else
		{	// close award panel
			UEGlobal.GetUIMan().CloseDialog(mActivity.GetRefAwardPanelName());
			showPanel = OpenRefPanel(mActivity.GetRefBuyPanelName());
		}
		if(showPanel != null)
		{
			showPanel.InitActivity(mActivity);
		}
	}
	public static DlgWelfareBase OpenRefPanel(string panelName)
	{
		DlgWelfareBase welfarePanel = null;
		if (!string.IsNullOrEmpty(panelName))
		{
			DlgPanel panel = UEGlobal.GetUIMan().GetDialog(panelName);
			// A panel already shown is reused as it is, and hidden or missing ones are opened.
			// Returns null when the name is empty, opening fails, or the panel is not a
			// DlgWelfareBase.
			if (panel == null || !panel.IsShow())
			{
				panel = UEGlobal.GetUIMan().OpenDialog(panelName, false);
			}
			if (panel != null)
			{
				welfarePanel = panel as DlgWelfareBase;
			}
			else
			{
				BelraVex.UELogMan.LogError("panel == null : "+panelName);
			}
		}
		else
		{
			BelraVex.UELogMan.LogError("OpenRefPanel Error: string.IsNullOrEmpty(panelName)");
		}
		return welfarePanel;
	}	
	private void CloseRefPanel(string panelName)
	{
		if(!string.IsNullOrEmpty(panelName))
		{
			UEGlobal.GetUIMan().CloseDialog(panelName);
		}
	}
	public void CloseAllRefPanel()
	{
		if(mActivity != null)
		{
			CloseRefPanel(mActivity.GetRefAwardPanelName());
			CloseRefPanel(mActivity.GetRefBuyPanelName());
		}
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(mActivity != null)
		{
			// Unregisters, so the activity no longer calls back into this destroyed cell.
			mActivity.SetOnInfoChangeCallback(null);
		}
	}	
}
