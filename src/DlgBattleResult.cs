/*
 * Shows the end-of-battle screen. Init finds the host's faction in the result and shows the win or
 * lose root by comparing it with the winning faction. It then splits the entries into own-faction
 * members and enemies, sorts the members and fills the member view. Other code sets the countdown
 * label through SetCounterInfo; Init only clears it. The leave button clears the host's target,
 * asks the server to leave the instance and ends the local dungeon.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgBattleResult : DlgPanel
{
    public GameObject WinRoot;
    public GameObject LoseRoot;
    public DlgScrollView MemberView;    
    public UILabel CountDownLabel;
    public DlgButton LeaveBtn;

    List<UEGSS2CBattleResult.battle_info> mMemberInfos = new List<UEGSS2CBattleResult.battle_info>();

    List<UEGSS2CBattleResult.battle_info> mEnemyInfos = new List<UEGSS2CBattleResult.battle_info>();

    public void Init(UEGSS2CBattleResult result)
    {
        // Stays 0 when the host is not in the result, so faction 0 is then treated as the host's.
        byte myFaction = 0;
        for (int i = 0; i < result.info.Length; i++)
        {
            if ( result.info[i].roleId == UEGlobal.GetHostPlayerID())
            {
                myFaction = result.info[i].battle_faction;
                break;
            }
        }


        if (WinRoot != null)
            WinRoot.SetActive(myFaction == (byte)result.win_faction);
        if (LoseRoot != null)
            LoseRoot.SetActive(myFaction != (byte)result.win_faction);

        if (LeaveBtn != null)
            LeaveBtn.SetOnClickCallback(LeaveBtnOnClick);


        mMemberInfos.Clear();
        mEnemyInfos.Clear();
        // Each entry goes into exactly one of the two lists, decided by comparing its faction with
        // the host's.
        for (int i = 0; i < result.info.Length; i++)
        {
            if (myFaction == result.info[i].battle_faction)
                mMemberInfos.Add(result.info[i]);
            else
                mEnemyInfos.Add(result.info[i]);
        }

        mMemberInfos.Sort(Compare);

        if (MemberView != null)
        {
            MemberView.Init(mMemberInfos.Count, MemberCellCreate);
            MemberView.UpdateView();
        }

        if (CountDownLabel != null)
            CountDownLabel.text = string.Empty;
    }

    /// <summary>
    /// Higher score comes first. Equal scores order by rank ascending, so two entries with score 80
    /// and ranks 2 and 1 put rank 1 first.
    /// </summary>
    int Compare(UEGSS2CBattleResult.battle_info info1, UEGSS2CBattleResult.battle_info info2)
    {
        if (info1.score > info2.score)
            return -1;
        else if (info1.score < info2.score)
            return 1;
        else if (info1.score == info2.score)
        {
            if (info1.rank > info2.rank)
                return 1;
            else if (info1.rank < info2.rank)
                return -1;
        }
        return 0;
    }


    void MemberCellCreate(DlgGridCell cell, int index)
    {
        DlgBattleResultCell resultCell = cell.GetComponent<DlgBattleResultCell>();
        if (resultCell != null)
        {
            resultCell.Init(mMemberInfos[index], index);
        }
    }

    public void SetCounterInfo(string strInfo)
    {
        if (CountDownLabel != null)
            CountDownLabel.text = strInfo;
    }

    void LeaveBtnOnClick()
    {
        UEHostPlayer hp = UEGlobal.GetHostPlayer();
        if (hp != null)
            hp.UNSelectTarget();
        // The leave command is sent before the local dungeon is ended.
        UEC2SCmd.CmdLeaveInstance();
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null)
            dungeon.EndDungeon();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mMemberInfos.Clear();
        mMemberInfos = null;
        mEnemyInfos.Clear();
        mEnemyInfos = null;
    }

}
