/*
 * One ranking row: Init stores the info and fills the value, rank and self/other markers, and each
 * tick refreshes the name label from the stored info.
 */
using System;
using UnityEngine;

public class DlgLeagueActivityCellBase : DlgGridCell
{
    public UILabel Name;
    public UILabel Value;
    public UILabel Rank;
	public GameObject SelfObj;
	public GameObject OtherObj;
    private UELeagueActivityBase.ActivityInfoBase mInfo;

    public void Init(UELeagueActivityBase.ActivityInfoBase info)
    {
        mInfo = info;
        if (mInfo == null) return;
        if (Value != null)
        {
            Value.text = mInfo.GetValue().ToString();
        }
        if(Rank != null)
        {
            // Rank is the 1-based grid index, so the order of the info list sets the ranking.
            Rank.text = (Index + 1).ToString();
        }
		if (mInfo.GetActivity () != null && SelfObj != null && OtherObj != null) {
			// The row whose ID matches the activity's self ID shows SelfObj; every other row shows
			// OtherObj.
			if(mInfo.GetID()==mInfo.GetActivity().GetSelfID())
			{
				SelfObj.SetActive(true);
				OtherObj.SetActive(false);
			}		
			else
			{
				SelfObj.SetActive(false);
				OtherObj.SetActive(true);
			}
		}
    }

    protected override void Tick()
    {
        base.Tick();
        if (Name != null && mInfo != null)
        {
            Name.text = mInfo.GetName();
        }
    }
}
