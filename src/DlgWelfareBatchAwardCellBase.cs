/*
 * A scroll-list cell that shows one batch award of a welfare activity. Init copies the award's
 * name, icon, button text and condition text into labels, switches on the one state object that
 * matches the award's state, and may play a tween for that state. The state remembered from the
 * previous Init decides whether the change hook and the tween run. The two button clicks then act
 * on that remembered state: an unfinished award follows the activity's link, and a claimable award
 * sends a claim command. Subclasses fill in the award contents through OnInitAward and can react
 * to state changes through OnStateChanged.
 */
using UnityEngine;

public class DlgWelfareBatchAwardCellBase : DlgScrollCell
{
	public UILabel Name;
	public UISprite Icon;
	/// <summary>
	/// AwardStates and AwardStatesTween are indexed by the integer value of BatchAwardState; a zero
	/// tween entry means that state plays no tween.
	/// </summary>
	public GameObject[] AwardStates;
	public int[] AwardStatesTween;
	public DlgButton GetPrizeBtn;
	public DlgButton GoToBtn;
	public GameObject VipRoot;
	public UILabel VipLabel;
	public UILabel NeedDesc;
	public UILabel BtnLabel;
	/// <summary>
	/// When true, a tween plays only on a real state change between two Init calls; when false, it
	/// also plays on the first Init and when the state is unchanged.
	/// </summary>
	public bool PlayOnlyStateChanged = true;
	public bool AllowGetMultiPrize = false;
	protected UEWelfare.BatchAward mBatchAward;
	protected UEWelfareActivity mActivity;
	/// <summary>
	/// Starts at None, so the first Init never counts as a state change.
	/// </summary>
	protected UEWelfare.BatchAwardState mState = UEWelfare.BatchAwardState.None;
	
	public override void  OnInit ()
	{
		base.OnInit ();
		if(GoToBtn != null)
		{
			GoToBtn.SetOnClickCallback(GoToBtnOnClick);
		}
		if(GetPrizeBtn != null)
		{
			GetPrizeBtn.SetOnClickCallback(GetPrizeBtnOnClick);
		}
	}
	private void GoToBtnOnClick()
	{
		if(mState == UEWelfare.BatchAwardState.Unfinished && mActivity != null && mBatchAward != null)
		{
			mActivity.DoLink(mBatchAward.GetChargeID());
		}
	}
	private void GetPrizeBtnOnClick()
	{
		// Claiming works only from the Ungeted state. With AllowGetMultiPrize, all indexes
		// returned by the activity's GetUngetedAwardsIndex go in one command; otherwise only this
		// cell's Index is sent.
		if(mState == UEWelfare.BatchAwardState.Ungeted && mBatchAward != null && mActivity != null)
		{
			if(AllowGetMultiPrize)
			{
				UEC2SCmd.CmdAcceptActivityAward(mActivity.GetID(), mActivity.GetUngetedAwardsIndex());
			}
			else
			{
				UEC2SCmd.CmdAcceptActivityAward(mActivity.GetID(), new int[1]{this.Index});
			}
		}
	}
	
	public void Init(UEWelfare.BatchAward batchAward)
	{
		mBatchAward = batchAward;
		// Returns early on a null award or activity, so the labels and the remembered state keep
		// their previous values.
		if(mBatchAward == null)
		{
			return;
		}
		mActivity = mBatchAward.GetActivity();
		if(mActivity == null)
		{
			return;
		}
		if(Name != null)
		{
			Name.text = mBatchAward.GetName();
		}
		if(Icon != null)
		{
			Icon.spriteName = mBatchAward.GetIcon();
		}
		if(BtnLabel != null)
		{
			BtnLabel.text = mActivity.GetCondBtnText();
		}		
		if(NeedDesc != null)
		{
			// The activity's condition text is used as a format string, with the award's needed
			// value as its argument.
			NeedDesc.text = string.Format(mActivity.GetCondLeftDesc(), mBatchAward.GetCondNeedValue());
		}
		UEWelfare.BatchAwardState newState = mBatchAward.GetState();
		int stateIdx = (int)newState;
		ShowAwardStates(stateIdx);
		// Example: a cell last shown as Unfinished that now reads Ungeted runs OnStateChanged and
		// plays the Ungeted tween. The same cell inited again as Ungeted plays nothing, unless
		// PlayOnlyStateChanged is false.
		if(mState != UEWelfare.BatchAwardState.None && mState != newState)
		{
			OnStateChanged(newState);
			PlayStateTween(newState);
		}
		else if(!PlayOnlyStateChanged)
		{
			PlayStateTween(newState);
		}
		// Stored after the comparison, so the next Init compares against this state.
		mState = newState;
		if(VipRoot != null)
		{
			// The VIP root is shown only when the award has a positive double-VIP level, while the
			// label text below is filled either way.
			VipRoot.SetActive(mBatchAward.GetDoubleVipLevel() > 0);
		}
		if(VipLabel != null)
		{
			string format = UEGlobal.GetString("WELFARE_DOUBLE_VIP");
			string vipText = string.Format(format, mBatchAward.GetDoubleVipLevel());
			VipLabel.text = UIUtility.FormatVipText(vipText);
		}
		OnInitAward();
	}
	
	public void ShowAwardStates(int stateIndex)
	{
		if(AwardStates == null)
		{
			return;
		}
		// Every non-null state object except the requested one is hidden first, so an out-of-range
		// index such as -1 leaves them all hidden.
		for(int i = 0; i < AwardStates.Length; i++)
		{
			if(AwardStates[i] != null && stateIndex != i)
			{
				AwardStates[i].SetActive(false);
			}
		}
		if(stateIndex >= 0 && stateIndex < AwardStates.Length && AwardStates[stateIndex] != null)
		{
			AwardStates[stateIndex].SetActive(true);
		}
	}
	
	protected virtual void OnStateChanged(UEWelfare.BatchAwardState newState)
	{
	}
	
	protected virtual void PlayStateTween(UEWelfare.BatchAwardState state)
	{
		if(AwardStatesTween != null)
		{
			int idx = (int)state;
			// An index outside the array, or a zero entry, skips the tween.
			if(idx >=0 && idx < AwardStatesTween.Length && AwardStatesTween[idx] != 0)
			{
				UEUITools.PlayTween(this, AwardStatesTween[idx], true);
			}
		}
	}
	
	protected virtual void OnInitAward()
	{
	}
	
	protected void InitAwardCell(DlgAwardCell awardCell, UEWelfare.Award award)
	{
		if(awardCell != null && award != null)
		{
			awardCell.InitAward(award.GetAwardType(), award.awardAmount, (uint)award.awardID);
		}
	}
	public UEWelfare.BatchAward GetBatchAward()
	{
		return mBatchAward;
	}
}
