/*
 * Builds a tabbed list of people to team up with: nearby players, nearby team leaders and online
 * friends. OnInit requests mail and friend data, starts a repeating counter and creates the three
 * tabs. Picking a tab, or the counter running out, calls RefreshData. RefreshData refills
 * memberList from the player or friend managers, up to MaxPlayerNum rows, and then shows either
 * the scroll view or a label for the empty case. The scroll view calls CreateMemberCell for each
 * row, which passes the matching Near_Info to a DlgTeamNearPlayerCell. curRecommendType and
 * memberList are the shared state, and only TabCellSelect and RefreshData write them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class DlgTeamNearPlayer : DlgPanel
{
    public DlgScrollView MemberView;

    public DlgTabView TabView;

    public UILabel NoMemberLabel;

    public DlgButton BackBtn;

    /// <summary>
    /// The tab now shown. TabCellSelect sets it and RefreshData branches on it.
    /// </summary>
    private Recommend_Type curRecommendType = Recommend_Type.near_player;//当前推荐类型

    /// <summary>
    /// Cap on rows per refresh. Each branch of RefreshData stops adding once memberList holds this
    /// many, so with 20 and 35 eligible nearby players only the 20 nearest are kept.
    /// </summary>
    public int MaxPlayerNum = 20;

    /// <summary>
    /// Refresh period in milliseconds (10 * 1000 = 10 seconds). Tick feeds the counter milliseconds
    /// too, so the two units must match.
    /// </summary>
    public UInt32 RefreshTime = 10 * 1000;
    private UECounter counter;

    /// <summary>
    /// A snapshot row copied from either a map player or a friend entry. RecommendType tells the
    /// cell which button to show.
    /// </summary>
    public class Near_Info
    {
        public long RoleId;
        public string Name;
        public int Profession;
        public int Gender;
        public int Level;
        public Recommend_Type RecommendType;
    }

    /// <summary>
    /// Tab indexes follow these values. count is the number of tabs passed to TabView.Init and is
    /// not itself a tab, so any new type must go before it.
    /// </summary>
    public enum Recommend_Type
    {
        near_player = 0,
        near_team = 1,
        friend = 2,
        count  = 3,
    }

    /// <summary>
    /// Rebuilt from scratch on each RefreshData. CreateMemberCell indexes into it, so the scroll
    /// view count must come from this list's Count.
    /// </summary>
    private List<Near_Info> memberList = new List<Near_Info>();

    public override void OnInit()
    {
        base.OnInit();
        // Requested when the panel opens, before any tab reads the friend manager.
        UEC2SDlv.GetMailAndFriendData();
        counter = new UECounter();
        // The counter starts running at once with a RefreshTime period.
        counter.period = RefreshTime;
        counter.pause = false;
        TabView.Init((int)Recommend_Type.count, TabCellCreate, TabCellSelect);
        // Index 0 is near_player, which matches the starting value of curRecommendType.
        TabView.UpdateView(0);

        if (BackBtn != null)
        {
            BackBtn.SetOnClickCallback(Close);
        }
    }

    /// <summary>
    /// Sets each tab's label from its index cast to Recommend_Type. count has no case, but only
    /// indexes 0 to 2 are created.
    /// </summary>
    private void TabCellCreate(DlgGridCell cell,int index)
    {
        Recommend_Type type = (Recommend_Type)index;
        UILabel label = cell.GetCellComponent<UILabel>(0);
        if (label != null)
        {
            switch (type)
            {
                case Recommend_Type.near_player:
                    label.text = UEGlobal.GetString("RECOMMEND_NEAR_PLAYER");
                    break;
                case Recommend_Type.near_team:
                    label.text = UEGlobal.GetString("RECOMMEND_NEAR_TEAM");
                    break;
                case Recommend_Type.friend:
                    label.text = UEGlobal.GetString("RECOMMEND_FRIEND");
                    break;
            }
        }
    }

    /// <summary>
    /// Switching tabs rebuilds the list at once and restarts the countdown, so the next automatic
    /// refresh is a full RefreshTime later.
    /// </summary>
    private void TabCellSelect(DlgGridCell cell, int index)
    {
        curRecommendType = (Recommend_Type)index;
        RefreshData();
        if (counter != null)
        {
            counter.Reset(false);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // Converts seconds to milliseconds. For example, a 0.0167 s frame gives 16, and the
        // fraction is dropped.
        UInt32 tickDelta = (UInt32)(Time.deltaTime * 1000);
        // When IncCounter reports that the period has passed, the list is rebuilt and the counter
        // reset, so this repeats every RefreshTime.
        if (counter != null && counter.IncCounter(tickDelta))
        {
            RefreshData();
            counter.Reset(false);
        }
    }


    /// <summary>
    /// Rebuilds memberList for the current tab and switches the view between the list and the empty
    /// label. With no host player it returns before clearing, so the old rows and view stay as they
    /// were.
    /// </summary>
    private void RefreshData()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null) return;

        memberList.Clear();
        switch (curRecommendType)
        {
            // Non-friend map players, nearest first. Members of the host's team are skipped, and
            // team leaders are skipped too because they belong to the near_team tab.
            case Recommend_Type.near_player:
                List<UEElsePlayer> curMapNotFriendPlayer = GetMapNotFriendPlayer();
                curMapNotFriendPlayer.Sort(ComparePlayer);
                for (int i = 0; i < curMapNotFriendPlayer.Count;i++ )
                {
                    // The cap is checked before filtering, so skipped players do not count toward
                    // MaxPlayerNum.
                    if (memberList.Count >= MaxPlayerNum)
                    {
                        break;
                    }
                    if (host.Team != null && host.Team.IsContainMember(curMapNotFriendPlayer[i].CID))
                        continue;

                    if (curMapNotFriendPlayer[i] != null && curMapNotFriendPlayer[i].TeamState != UEElsePlayer.ELSEPLAYER_TEAMSTATE.INTEAM_STATE_LEADER)
                    {
                        Near_Info info = new Near_Info();
                        info.RoleId = curMapNotFriendPlayer[i].CID;
                        info.Name = curMapNotFriendPlayer[i].Name;
                        info.Level = curMapNotFriendPlayer[i].Level;
                        info.Gender = curMapNotFriendPlayer[i].Gender;
                        info.Profession = curMapNotFriendPlayer[i].Profession;
                        info.RecommendType = curRecommendType;
                        memberList.Add(info);
                    }
                }
                break;
            // Uses the same source as near_player but keeps only team leaders, leaving out the
            // leader of the host's own team.
            case Recommend_Type.near_team:
                List<UEElsePlayer> curNearTeamPlayer = GetMapNotFriendPlayer();
                curNearTeamPlayer.Sort(ComparePlayer);
                for (int i = 0; i < curNearTeamPlayer.Count; i++)
                {
                    if (memberList.Count >= MaxPlayerNum)
                    {
                        break;
                    }

                    if (curNearTeamPlayer[i] != null && curNearTeamPlayer[i].TeamState == UEElsePlayer.ELSEPLAYER_TEAMSTATE.INTEAM_STATE_LEADER)
                    {
                        if (host.Team != null && host.Team.GetLeaderId() == curNearTeamPlayer[i].CID)
                            continue;

                        Near_Info info = new Near_Info();
                        info.RoleId = curNearTeamPlayer[i].CID;
                        info.Name = curNearTeamPlayer[i].Name;
                        info.Level = curNearTeamPlayer[i].Level;
                        info.Gender = curNearTeamPlayer[i].Gender;
                        info.Profession = curNearTeamPlayer[i].Profession;
                        info.RecommendType = curRecommendType;

                        memberList.Add(info);
                    }
                }
                break;
            // Online friends who are not already in the host's team, in friend-manager order and
            // not sorted by distance. If there is no friend manager, the list stays empty and the
            // empty label shows.
            case Recommend_Type.friend:
                UEFriendMan friendMan = UEGlobal.GetFriendMan();
                if (friendMan != null)
                {
                    List<UEFriendMan.FRIEND> curFriendList = friendMan.GetFriendList();
                    for (int i = 0; i < curFriendList.Count; i++)
                    {
                        if (memberList.Count >= MaxPlayerNum)
                        {
                            break;
                        }

                        if (!curFriendList[i].isOnLine)
                            continue;

                        if (host.Team != null && host.Team.IsContainMember(curFriendList[i].id))
                            continue;

                        Near_Info info = new Near_Info();
                        info.RoleId = curFriendList[i].id;
                        info.Name = curFriendList[i].GetName();
                        info.Level = curFriendList[i].level;
                        info.Gender = curFriendList[i].gender;
                        info.Profession = curFriendList[i].profession;
                        info.RecommendType = curRecommendType;
                        memberList.Add(info);
                    }
                }
                break;
        }

   
        // An empty result hides the scroll view and shows a message chosen by the current tab.
        if (memberList.Count == 0)
        {
            if (MemberView != null)
            {
                MemberView.gameObject.SetActive(false);
            }

            if (NoMemberLabel != null)
            {
                NoMemberLabel.gameObject.SetActive(true);

                switch (curRecommendType)
                {
                    case Recommend_Type.near_player:           
                        NoMemberLabel.text = UEGlobal.GetString("NO_NEAR_PLAYER");
                        break;
                    case Recommend_Type.near_team:
                        NoMemberLabel.text = UEGlobal.GetString("NO_NEAR_TEAM");
                        break;
                    case Recommend_Type.friend:
                        NoMemberLabel.text = UEGlobal.GetString("NO_NEAR_FRIEND");
                        break;
                }
            }
        }
        else
        {
            if (MemberView != null)
            {
                MemberView.gameObject.SetActive(true);
                // The view is set up again with the new count on every refresh, and each visible
                // cell is filled through CreateMemberCell.
                MemberView.Init(memberList.Count,CreateMemberCell);
                MemberView.UpdateView();
            }

            if (NoMemberLabel != null)
            {
                NoMemberLabel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Orders rows by the distance of the live players looked up by RoleId. A row whose player is
    /// not found sorts after one that is found (null against found returns 1), and two missing
    /// players compare equal.
    /// </summary>
    private int CompareInfo(Near_Info info1, Near_Info info2)
    {
        UEElsePlayer player1 = UEGlobal.GetElsePlayer(info1.RoleId);
        UEElsePlayer player2 = UEGlobal.GetElsePlayer(info2.RoleId);
        if (player1 == null && player2 == null)
        {
            return 0;
        }

        if (player1 == null && player2 != null)
        {
            return 1;
        }

        if (player1 != null && player2 == null)
        {
            return -1;
        }

        if (player1 != null && player2 != null)
        {
            return ComparePlayer(player1, player2);
        }

        return 0;
    }

    /// <summary>
    /// Ascending DistToHost, so List.Sort puts the nearest player first. Equal distances return 0,
    /// and List.Sort does not keep their order.
    /// </summary>
    private int ComparePlayer(UEElsePlayer player1, UEElsePlayer player2)
    {
        if (player1.DistToHost > player2.DistToHost)
            return 1;
        else if (player1.DistToHost < player2.DistToHost)
            return -1;
        return 0;
    }

    /// <summary>
    /// Expects every cell in MemberView to be a DlgTeamNearPlayerCell, and passes 0 as setData's
    /// type argument.
    /// </summary>
    private void CreateMemberCell(DlgGridCell cell, int index)
    {
        DlgTeamNearPlayerCell playerCell = cell as DlgTeamNearPlayerCell;
        playerCell.setData(memberList[index],0);
    }

    /// <summary>
    /// Returns map players above level 1 who are not friends. A level 1 player is always left out.
    /// If either manager is missing, the list is empty.
    /// </summary>
    private List<UEElsePlayer> GetMapNotFriendPlayer()
    {
        List<UEElsePlayer> listp = new List<UEElsePlayer>();
        
        UEPlayerMan playMan = UEGlobal.GetPlayerMan();
        UEFriendMan friendMan = UEGlobal.GetFriendMan();

        if (playMan != null && friendMan != null)
        {
            List<UEElsePlayer> mapPlayers = playMan.GetMapPlayer();
            for (int i = 0; i < mapPlayers.Count; i++)
            {
                if (mapPlayers[i].Level > 1 && !friendMan.isFriend(mapPlayers[i].CID))
                {
                    listp.Add(mapPlayers[i]);
                }
            }
        }

        return listp;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        memberList = null;
    }
}
