/*
 * Drives the 3V3 arena pre-battle panel. UpdataInfo receives the battle entries and a countdown,
 * splits the entries into the host's side and the opposing side, and fills the name and head-icon
 * slots. Tick compares the dungeon's remaining seconds with the config's last_seconds to switch
 * between the waiting view, a countdown number and the start view, and then closes the panel.
 * Nothing visible changes until UpdataInfo has set isSetPlayerInfo, except closing, which can
 * happen as soon as the dungeon and config exist.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DlgArena3V3Start : DlgPanel 
{
    public GameObject Wating;
    public GameObject Start;
    public UILabel TimeLabel;
    public UILabel[] MemberNames;
    public UISprite[] MemberIcons;
    public UILabel[] EnemyNames;
    public UISprite[] EnemyIcons;

    /// <summary>
    /// Dungeon config for the 3V3 instance. It is loaded in OnInit and loaded again in Tick while
    /// it is still null.
    /// </summary>
    private DYNAMIC_INSTANCE_CONFIG mConfig = null;
    private bool isSetPlayerInfo = false;
    private int mCountDownTime = 0;
    /// <summary>
    /// Seconds the start view stays up before last_seconds is reached. It is also subtracted from
    /// the countdown number.
    /// </summary>
    private int mPlayTime = 2;//显示accept的时间

    public override void OnInit()
    {
        base.OnInit();
        if (null != Wating)
        {
            Wating.SetActive(true);
        }
        if (null != Start)
        {
            Start.SetActive(false);
        }
        if (null != TimeLabel)
        {
            TimeLabel.gameObject.SetActive(false);
        }
        mConfig = UEDataUtil.GetDungeonConfig(UEArenaMan.ARENA3V3_INSTANCEID);
        isSetPlayerInfo = false;
    }

    //初始化战斗信息
    public void UpdataInfo(UEGSS2CArenaStart.battle_info[] info, int cutDown)
    {
        mCountDownTime = cutDown;
        //将红白方区分开
        List<UEGSS2CArenaStart.battle_info> memInfo = new List<UEGSS2CArenaStart.battle_info>();
        List<UEGSS2CArenaStart.battle_info> enemyInfo = new List<UEGSS2CArenaStart.battle_info>();

        // If the host's role ID is not in the array, myFaction stays 0, so entries with faction 0
        // are treated as the host's side.
        byte myFaction = 0;
        for (int i = 0; i < info.Length; i++)
        {
            if (info[i].roleId == UEGlobal.GetHostPlayerID())
            {
                myFaction = info[i].battle_faction;
                break;
            }
        }
        for (int i = 0; i < info.Length; i++)
        {
            if (info[i].battle_faction == myFaction)
            {
                memInfo.Add(info[i]);
            }
            else
            {
                enemyInfo.Add(info[i]);
            }
        }

        SetInfo(memInfo, MemberNames, MemberIcons);
        SetInfo(enemyInfo, EnemyNames, EnemyIcons);
        isSetPlayerInfo = true;
    }

    //设置一方的信息
    private void SetInfo(List<UEGSS2CArenaStart.battle_info> Info, UILabel[] labels, UISprite[] Icons)
    {
        UEServerMan servMan = UEGlobal.GetServerListMan();
        if (null == servMan || null == labels || null == Icons || null == Info)
            return;
        // The label array drives the slots: entries past labels.Length are not shown, and an icon
        // is touched only when the icon array has that slot. Slots without an entry are hidden.
        for (int i = 0; i < labels.Length; i++)
        {
            if (i < Info.Count)
            {
                UEServerInfo servInfo = null;
                if (servMan != null)
                {
                    int servNum = (int)(Info[i].roleId & 0xffff);
                    servInfo = servMan.GetServerInfoByOriginalClusterID(servNum, false);
                }

                // The name is written only when the server lookup succeeds. The format string
                // receives the server name and then the player name.
                if (null != labels[i] && servInfo != null)
                {
                    labels[i].gameObject.SetActive(true);
                    //服务器 名字
                    labels[i].text = string.Format(UEGlobal.GetString("ARENA_MEMBER_NAME"),servInfo.ServerName,Info[i].name);
                }
                if (i < Icons.Length && null != Icons[i])
                {
                    Icons[i].gameObject.SetActive(true);
                    Icons[i].spriteName = UEPlayerUtil.GetHeadIcon(Info[i].prof, Info[i].gender);
                }
            }
            else
            {
                if (null != labels[i])
                {
                    //仅仅将名字隐藏
                    labels[i].gameObject.SetActive(false);
                }
                if (i < Icons.Length && null != Icons[i])
                {
                    Icons[i].gameObject.SetActive(false);
                }
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (null != dungeon)
        {
            if (null == mConfig)
            {
                mConfig = UEDataUtil.GetDungeonConfig(UEArenaMan.ARENA3V3_INSTANCEID);
            }
            if (null != mConfig)
            {
                // Remaining seconds. The checks below go from the smallest threshold up, so the
                // first match wins. Example with last_seconds 10, mPlayTime 2 and a countdown of
                // 5: at 10 or less the panel closes, at 11 or 12 the start view shows, at 13 to 15
                // the label shows 1 to 3, and above 15 the waiting view stays as OnInit set it.
                int time = (int)dungeon.CountDownTime - (int)dungeon.UsedTime;
                if (time <= mConfig.last_seconds)
                {
                    Close();
                    return;
                }

                // Closing is checked before this guard, so the panel still closes even if no
                // player info ever arrived.
                if(!isSetPlayerInfo)
                    return;

                if (time <= mConfig.last_seconds + mPlayTime)//显示开始战斗的时间
                {
                    if (null != Wating)
                    {
                        Wating.SetActive(false);
                    }
                    if (null != Start)
                    {
                        Start.SetActive(true);
                    }
                    if (null != TimeLabel)
                    {
                        TimeLabel.gameObject.SetActive(false);
                    }
                    return;
                }

                if (time <= mConfig.last_seconds + mCountDownTime)
                {
                    if (null != Wating)
                    {
                        Wating.SetActive(false);
                    }
                    if (null != Start)
                    {
                        Start.SetActive(false);
                    }

                    if (null != TimeLabel)
                    {
                        TimeLabel.gameObject.SetActive(true);
                        TimeLabel.text = (time - mConfig.last_seconds - mPlayTime).ToString();
                    }
                    return;
                }
            }
        }
    }
}
