/*
 * Shows the ranking of one battle faction. The caller sets the faction. RefreshInfo then filters
 * the result to that faction, sorts it by score with the highest first, and fills the scroll view,
 * scrolling to the host player's row when the host belongs to that faction. The header shows the
 * host's rank, kills and score, or the enemy view otherwise. OnShow hides the root until the first
 * result arrives, and while the panel is open Tick sends a new battle info request whenever the
 * counter reports that its period has elapsed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgBattleRank : DlgPanel
{
    public GameObject Root;

    public UILabel NameLabel;
    public UILabel RankLabel;
    public UILabel KillLabel;
    public UILabel ScoreLabel;

    public GameObject MyFactionRoot;
    public GameObject EnemyFactionRoot;

    public DlgScrollView ScrollView;


    /// <summary>
    /// Periodic refresh timer, created unpaused in OnInit with a period of 10000.
    /// </summary>
    UECounter mCounter;

    /// <summary>
    /// The faction whose members are listed. It holds the enum's zero value until SetFaction is
    /// called.
    /// </summary>
    UEBattleMan.BATTLE_FACTION mFaction;

    List<UEGSS2CBattleResult.battle_info> mInfos = new List<UEGSS2CBattleResult.battle_info>();

    public override void OnInit()
    {
        base.OnInit();

        mCounter = new UECounter();
        mCounter.period = 10000;
        mCounter.pause = false;
    }


    public void SetFaction(UEBattleMan.BATTLE_FACTION faction)
    {
        mFaction = faction;
    }

    public override void OnShow()
    {
        base.OnShow();
        if (Root != null)
            Root.SetActive(false);        
    }

    public void RefreshInfo(UEGSS2CBattleResult result)
    {
        if (Root != null)
            Root.SetActive(true);

        bool isMyFaction = false;
        // Stays a default struct when the host is not in the listed faction; it is read only when
        // isMyFaction is true.
        UEGSS2CBattleResult.battle_info myInfo = new UEGSS2CBattleResult.battle_info();
        mInfos.Clear();
        for (int i = 0; i < result.info.Length; i++)
        {
            if ((int)mFaction == result.info[i].battle_faction)
            {
                if (result.info[i].roleId == UEGlobal.GetHostPlayerID())
                {
                    myInfo = result.info[i];
                    isMyFaction = true;
                }
                mInfos.Add(result.info[i]);
            }
        }

        // Sorts by score with the highest first. List.Sort is not stable, so equal scores may come
        // out in any order.
        mInfos.Sort(Compare);

        if (NameLabel != null)
        {
            if ( isMyFaction)
                NameLabel.text = UEGlobal.GetString("BATTLE_MY_FACTION");
            else
                NameLabel.text = UEGlobal.GetString("BATTLE_ENEMY_FACTION");
        }
        

        if (MyFactionRoot != null)
            MyFactionRoot.SetActive(isMyFaction);
        if ( EnemyFactionRoot != null)
            EnemyFactionRoot.SetActive(!isMyFaction);

        // The rank is the host's position after sorting, so a host at index 2 shows rank 3. For
        // the enemy faction the view starts at row 0.
        int selIndex = 0;
        if (isMyFaction)
        {
            for (int i = 0; i < mInfos.Count; i++)
            {
                if (mInfos[i].roleId == UEGlobal.GetHostPlayerID())
                {
                    selIndex = i;
                    break;
                }
            }
        }
        

        if (ScrollView != null)
        {
            ScrollView.Init(mInfos.Count, CellCreate);
            ScrollView.UpdateView(selIndex);
        }

        if ( isMyFaction)
        {
            if (RankLabel != null)
                RankLabel.text = (selIndex + 1).ToString();
            if (KillLabel != null)
                KillLabel.text = myInfo.kill_player_num.ToString();
            if (ScoreLabel != null)
                ScoreLabel.text = myInfo.score.ToString();
        }
    }

    void CellCreate(DlgGridCell cell, int index)
    {
        DlgBattleRankCell rankCell = cell.GetComponent<DlgBattleRankCell>();
        if (rankCell != null)
        {
            rankCell.SetInfo(mInfos[index], index);
        }
    }


    /// <summary>
    /// Returns a negative value when info1 scores higher, which puts higher scores first.
    /// </summary>
    int Compare(UEGSS2CBattleResult.battle_info info1, UEGSS2CBattleResult.battle_info info2)
    {
        if (info1.score > info2.score)
            return -1;
        else if (info1.score < info2.score)
            return 1;
        return 0;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCounter == null)
            return;
        // Frame time is converted to whole milliseconds; the cast drops the fraction.
        uint dt = (uint)(Time.deltaTime * 1000);

        if (mCounter.IncCounter(dt))
        {
            UEC2SCmd.GetBattleInfo();
            mCounter.Reset(false);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mInfos.Clear();
        mInfos = null;
        mCounter = null;
    }
}
