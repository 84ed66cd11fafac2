/*
 * Fills the chaos war result panel for the host player and starts the dungeon's countdown, and the
 * leave button exits the instance. Init ignores results for other role ids and shows the win or
 * lose root by comparing rank with WinRank. SetCounterInfo writes whatever countdown text it is
 * given.
 */
using System.Text;
using UnityEngine;

public class DlgChaosBattleResult : DlgPanel
{
    public GameObject WinRoot;
    public GameObject LoseRoot;
    public UILabel RankLabel;
    public UILabel itemMainNum;
    public UILabel itemSeconaryNum;
    public UILabel itemMainRemaining;
    public UILabel CountDownLabel;
    public DlgButton LeaveBtn;
    public int stayTime = 5000;

    public const int WinRank = 1;
    public void Init(UEGSS2CChaosWarResult result)
    {
        // Results for any other role id leave the panel unchanged, including its leave button
        // callback.
        if (result.roleid != UEGlobal.GetHostPlayerID())
            return;

        if (itemMainNum != null)
            itemMainNum.text = result.item_num1.ToString();
        if (itemSeconaryNum != null)
            itemSeconaryNum.text = result.item_num2.ToString();
        if (itemMainRemaining != null)
            itemMainRemaining.text = result.item_remain_num1.ToString();
        if (LeaveBtn != null)
            LeaveBtn.SetOnClickCallback(LeaveBtnOnClick);
        if (RankLabel != null)
            RankLabel.text = string.Format(UEGlobal.GetString("CHAOS_WAR_RESULT_LOSE"), result.rank);
        if (WinRoot != null && LoseRoot != null)
        {
            WinRoot.SetActive(result.rank == WinRank);
            LoseRoot.SetActive(!(result.rank == WinRank));
        }
        if (UEGlobal.GetDungeon() != null)
        {
            // Rank 1 passes a fixed value to SetCounterInfo. Other ranks use stayTime, and a
            // stayTime of 0 or less starts no counter.
            if (result.rank == WinRank)
                UEGlobal.GetDungeon().SetCounterInfo(true, 7250);
            else if (stayTime > 0)
                UEGlobal.GetDungeon().SetCounterInfoByTime(true, (uint)stayTime);

        }
    }
    public void SetCounterInfo(string strInfo)
    {
        if (CountDownLabel != null)
            CountDownLabel.text = strInfo;
    }
    void LeaveBtnOnClick()
    {
        UEHostPlayer mpTHostPlayer = UEGlobal.GetHostPlayer();
        if (mpTHostPlayer != null)
            mpTHostPlayer.UNSelectTarget();

        // The leave command is sent before the local dungeon is ended.
        UEC2SCmd.CmdLeaveInstance();
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null)
        {
            dungeon.EndDungeon();
        }
    }
}
