/*
 * Shows a short-lived kill notice for chaos war, battle and arena kill messages, then closes
 * itself. Refresh formats the killer and victim text from the message, fills the labels and head
 * icons, copies the text to the battle chat channel, and restarts the open tween and both
 * counters. Tick then counts the still period. When it elapses, CloseStart plays the close tween
 * and arms the close counter, and when that counter expires Close is called. A new Refresh during
 * the close sequence cancels it and starts the display over.
 */
using System;
using UnityEngine;

public class DlgChaosBattleKill : DlgPanel
{
    public UILabel killLabel;
    public UILabel rankLabel;
    public UISprite killHead;
    public UISprite victimHead;
    public int openGroupID;
    public int closeGroupID = 1;
    /// <summary>
    /// Format strings whose {0} receives a player name inside rich-text markup; SetColor picks
    /// attackNameColor for true and defenceNameColor for false.
    /// </summary>
    public string attackNameColor = "[c50000][b]{0}[/b][ffffff]";
    public string defenceNameColor = "[52b1e7][b]{0}[/b][ffffff]";
    /// <summary>
    /// Period of mCloseCounter, which is counted only once CloseStart has run.
    /// </summary>
    public int animationClosetime = 400;
    private bool isCloseStart = false;
    /// <summary>
    /// Period of mStillConter, which sets how long the notice stays before CloseStart. With the
    /// defaults, closing starts after 3000 of accumulated tick time and Close follows 400 later.
    /// </summary>
    public int playTime = 3000;
    private UECounter mStillConter;
    UECounter mCloseCounter;

    public override void OnInit()
    {
        base.OnInit();
        // Refresh calls Reset on both counters without a null check, so it needs OnInit to have
        // run first.
        mCloseCounter = new UECounter();
        mCloseCounter.period = (UInt32)animationClosetime;
        mCloseCounter.Reset();

        mStillConter = new UECounter();
        mStillConter.period = (UInt32)playTime;
        mStillConter.Reset();
    }

    public void CloseStart()
    {
        // Resetting both groups stops any open tween still playing and rewinds the close tween
        // before it plays.
        UEUITools.ResetTween(gameObject, openGroupID);
        UEUITools.ResetTween(gameObject, closeGroupID);
        UEUITools.PlayTween(gameObject, closeGroupID);
        isCloseStart = true;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mStillConter != null && mStillConter.IncCounter(UEGlobal.GetTickTime()))
        {
            mStillConter.Reset();
            CloseStart();
        }
        // The short-circuit keeps the close counter from advancing until CloseStart has set
        // isCloseStart.
        if (isCloseStart && mCloseCounter != null && mCloseCounter.IncCounter(UEGlobal.GetTickTime()))
        {
            mCloseCounter.Reset();
            Close();
        }
    }

    public void SetHeadPic(Int64 killid, byte killProf,byte killGender,byte victimProf,byte victimGender)
    {
        if (killHead != null)
        {
            // A zero killer id hides the killer head. The victim head is shown whenever its sprite
            // is assigned.
            if (killid != 0)
            {
                killHead.gameObject.SetActive(true);
                killHead.spriteName = UEPlayerUtil.GetHeadIcon(killProf, killGender);
            }
            else
            {
                killHead.gameObject.SetActive(false);
            }
        }
        if(victimHead != null)
        {
            victimHead.gameObject.SetActive(true);
            victimHead.spriteName = UEPlayerUtil.GetHeadIcon(victimProf, victimGender);
        }
    }

    public string SetColor(string name,bool isEmeny)
    {
        string nameResult = string.Empty;
        if (isEmeny)
        {
            nameResult = string.Format(attackNameColor,name);
        }
        else
        {
            nameResult = string.Format(defenceNameColor, name);
        }

        return nameResult;
    }

    /// <summary>
    /// The switch only fills the locals and labels, and everything after it runs for every message.
    /// For a command not in the switch, the labels keep their old text while the heads and tweens
    /// still reset.
    /// </summary>
    public void Refresh(UEGSCmd warInfo)
    {
        string showText = string.Empty;
        Int64 killerID = 0;
        byte killProf = 0;
        byte killGender = 0;
        byte victimProf = 0;
        byte victimGender = 0;
        switch (warInfo.idCmd)
        {
            case UENetCmd.GS2C_CHAOS_WAR_INFO:
                UEGSS2CChaosWarInfo pInfo = warInfo as UEGSS2CChaosWarInfo;
                // Only this case checks the nested killer and victim infos for null before reading
                // them.
                if (pInfo == null || pInfo.victimInfo == null || pInfo.killerInfo == null)
                    return;

                killerID = pInfo.killerInfo.roleId;
                killProf = pInfo.killerInfo.prof;
                killGender = pInfo.killerInfo.gender;
                victimProf = pInfo.victimInfo.prof;
                victimGender = pInfo.victimInfo.gender;
                // The killer is named only when its role id is non-zero, differs from the victim's
                // and has a name. Otherwise, for example a kill where both ids are equal, the
                // accident text names only the victim.
                if (pInfo.killerInfo.roleId != 0 && pInfo.killerInfo.roleId != pInfo.victimInfo.roleId && !string.IsNullOrEmpty(pInfo.killerInfo.name))
                    showText = string.Format(UEGlobal.GetString("CHAOS_WAR_INFO_LOSE"), pInfo.killerInfo.name, pInfo.victimInfo.name);
                else
                    showText = string.Format(UEGlobal.GetString("CHAOS_WAR_INFO_LOSE_ACCIDENT"), pInfo.victimInfo.name);

                // The rank line is shown only for chaos war messages; the other cases hide it.
                if (rankLabel != null)
                {
                    string rankText = string.Format(UEGlobal.GetString("CHAOS_WAR_INFO_RANK"), pInfo.victimInfo.name, pInfo.victimInfo.rank);
                    rankLabel.gameObject.SetActive(true);
                    rankLabel.text = rankText;
                    UEGlobal.AddChatMessage(rankText, UENetDef.ChatChannel.BATTLE);
                }
                if (killLabel != null)
                {
                    killLabel.text = showText;
                    UEGlobal.AddChatMessage(showText,UENetDef.ChatChannel.BATTLE);
                }
                    
                break;
            case UENetCmd.GS2C_BATTLE_KILL_INFO:
                UEGSS2CBattleKillInfo bInfo = warInfo as UEGSS2CBattleKillInfo;
                if (bInfo == null)
                    return;

                killerID = bInfo.killerInfo.roleId;
                killProf = bInfo.killerInfo.prof;
                killGender = bInfo.killerInfo.gender;
                victimProf = bInfo.victimInfo.prof;
                victimGender = bInfo.victimInfo.gender;
                if (bInfo.killerInfo.roleId != 0 && bInfo.killerInfo.roleId != bInfo.victimInfo.roleId && !string.IsNullOrEmpty(bInfo.killerInfo.name))
                    showText = string.Format(UEGlobal.GetString("ARENA_INFO_LOSE"), SetColor(bInfo.killerInfo.name, bInfo.killerInfo.faction == 0), SetColor(bInfo.victimInfo.name, bInfo.victimInfo.faction == 0));
                else
                    showText = string.Format(UEGlobal.GetString("ARENA_INFO_LOSE_ACCIDENT"), SetColor(bInfo.victimInfo.name, bInfo.victimInfo.faction == 0));
                if (rankLabel != null)
                {
                    rankLabel.gameObject.SetActive(false);
                }
                if (killLabel != null)
                {
                    killLabel.text = showText;
                    UEGlobal.AddChatMessage(showText, UENetDef.ChatChannel.BATTLE);
                }
                break;
            case UENetCmd.GS2C_ARENA_KILL_INFO:
                UEGSS2CArenaKillInfo pInfo11 = warInfo as UEGSS2CArenaKillInfo;
                if (pInfo11 == null)
                    return;

                killerID = pInfo11.killerInfo.roleId;
                killProf = pInfo11.killerInfo.prof;
                killGender = pInfo11.killerInfo.gender;
                victimProf = pInfo11.victimInfo.prof;
                victimGender = pInfo11.victimInfo.gender;
                if (pInfo11.killerInfo.roleId != 0 && pInfo11.killerInfo.roleId != pInfo11.victimInfo.roleId && !string.IsNullOrEmpty(pInfo11.killerInfo.name))
                    showText = string.Format(UEGlobal.GetString("ARENA_INFO_LOSE"), SetColor(pInfo11.killerInfo.name, pInfo11.killerInfo.faction == 0), SetColor(pInfo11.victimInfo.name, pInfo11.victimInfo.faction == 0));
                else
                    showText = string.Format(UEGlobal.GetString("ARENA_INFO_LOSE_ACCIDENT"), pInfo11.victimInfo.name);

                if (rankLabel != null)
                {
                    rankLabel.gameObject.SetActive(false);
                }
                if (killLabel != null)
                {
                    killLabel.text = showText;
                    UEGlobal.AddChatMessage(showText, UENetDef.ChatChannel.BATTLE);
                }
                break;
        }
        // Resetting both counters and isCloseStart means a kill that arrives during closing
        // restarts the full display time.
        SetHeadPic(killerID, killProf, killGender, victimProf, victimGender);
        mCloseCounter.Reset();
        mStillConter.Reset();
        isCloseStart = false;
        UEUITools.ResetTween(gameObject, closeGroupID);
        UEUITools.ResetTween(gameObject, openGroupID);
        UEUITools.PlayTween(gameObject, openGroupID);
    }
}
