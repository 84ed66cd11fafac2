/*
 * Fills one league row from a LeagueBasicInfo: the name, members against the maximum for the
 * league's level, the chairman and the level. It then picks between the join button, the applied
 * marker and the full marker. Clicking join sends a request with the row's league id and switches
 * the row to applied. DisableJoinBtn gives the same result for one-key join, but a full row does
 * not get the applied marker.
 */
using System;
using UnityEngine;
using LANRAREL;

public class DlgLeagueJoinCell : DlgScrollCell
{
    public UILabel LeagueName;
    public UILabel MemberNum;
    public UILabel ChairmanName;
    public UILabel Level;
    public DlgButton JoinBtn;

    public GameObject AppliedObj;
    public GameObject FullObj;

    public GameObject Back1;
    public GameObject Back2;

    private LANRAREL.Rpcdata.LeagueBasicInfo mLeague;
    /// <summary>
    /// Set in Init and read again in DisableJoinBtn to keep the applied marker off full rows.
    /// </summary>
    private bool isFull = false;

    public void Init(LANRAREL.Rpcdata.LeagueBasicInfo league)
    {
        mLeague = league;

        // A null league returns early and leaves the labels from the cell's previous use in place.
        if (mLeague == null)
        {
            return;
        }

        if (LeagueName != null)
        {
            LeagueName.text = UEDataUtil.UnmarshalString(mLeague.league_name);
        }

        // Without a league manager the maximum is 0. Then 0 members against 0 already counts as
        // full.
        int maxNum = UEGlobal.GetLeagueMan() != null ? UEGlobal.GetLeagueMan().GetMaxAllNum(mLeague.level) : 0;

        // For example, 20 of 20 members is full and 19 of 20 is not.
        isFull = (mLeague.member_num >= maxNum);

        if (MemberNum != null)
        {
            MemberNum.text = UIUtility.GetProgressText(mLeague.member_num, maxNum);
            // The join button and the markers are set in this block only when the MemberNum label
            // exists.
            if (mLeague.member_num < maxNum)
            {
                MemberNum.color = Color.green;
                if (JoinBtn != null)
                {
                    JoinBtn.Show(true);
                }

                if (AppliedObj != null)
                {
                    AppliedObj.SetActive(true);
                }

                if (FullObj != null)
                {
                    FullObj.SetActive(false);
                }
            }
            else
            {
                MemberNum.color = Color.red;
                if (JoinBtn != null)
                {
                    JoinBtn.Show(false);
                }

                if (AppliedObj != null)
                {
                    AppliedObj.SetActive(false);
                }

                if (FullObj != null)
                {
                    FullObj.SetActive(true);
                }
            }
        }

        if (ChairmanName != null)
        {
            ChairmanName.text = UEDataUtil.UnmarshalString(mLeague.chairman_name);
        }

        if (Level != null)
        {
            Level.text = UIUtility.GetLevelText(mLeague.level);
        }

        if (JoinBtn != null)
        {
            JoinBtn.SetOnClickCallback(JoinBtnOnClick);
        }
        // For rows that are not full, the GS_JGROUP status bit overrides the earlier choice. When
        // it is set, the applied marker shows and the join object is hidden; when it is clear, the
        // reverse.
        if (AppliedObj != null && isFull == false)
        {
            UInt32 group_status = mLeague.status;
            if ((group_status & (UInt32)Protocol.GProtoDef.group_status.GS_JGROUP) != 0)
            {
                AppliedObj.SetActive(true);
                JoinBtn.gameObject.SetActive(false);
            }
            else
            {
                AppliedObj.SetActive(false);
                JoinBtn.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sends the join request when a manager exists. The row is switched to applied whenever a
    /// league is set.
    /// </summary>
    void JoinBtnOnClick()
    {
        if (mLeague != null)
        {
            if (UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().RequestJoinLeague(mLeague.league_id);
            }

            AppliedObj.SetActive(true);
            JoinBtn.Hide();
        }
    }

    /// <summary>
    /// Used by one-key join. Every row loses its join button, but full rows do not get the applied
    /// marker.
    /// </summary>
    public void DisableJoinBtn()
    {
        if (isFull == false)
        {
            AppliedObj.SetActive(true);
        }
        JoinBtn.gameObject.SetActive(false);
    }
}
