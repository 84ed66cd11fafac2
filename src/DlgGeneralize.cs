/*
 * Drives the invite panel for the host player: their invite code, spread reputation, and a
 * scrolling list of invited followers, with one toggle button switching between the welfare/code
 * view and that list. OnInit wires every button and then calls UpdateUI. UpdateUI takes the
 * followers from the cached spread data, has FormatFollowers split them into online and offline
 * groups and then into VIP, level and ready buckets, sorts each bucket by timeout and rebuilds the
 * followers list in display order. The scroll view's cell callback reads that rebuilt list by
 * index, and IsOnline checks each follower against the same cached spread data.
 */
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DlgGeneralize : DlgPanel
{
    /// <summary>
    /// Passed to the link operate manager by DetailOnClicked; the three IDs after it go to the
    /// matching adventure name buttons, each call with an empty argument.
    /// </summary>
    public const int LinkID = 137;
    public const int LinkAdventureNameID1 = 138;
    public const int LinkAdventureNameID2 = 139;
    public const int LinkAdventureNameID3 = 140;

    public GameObject WelfareRoot;
    public DlgScrollView ScrollView;
    public UILabel CodeLabel;
    public DlgButton GotoLeaderOrFollowesBtn;
    public UILabel GotoLeaderLabel;
    public UILabel GotoFollowersLabel;
    public DlgButton HelpBtn;
    public DlgButton CopyBtn;
    public DlgButton DetailBtn;
    public UILabel ReputationSpreadLabel;
    public UILabel NoOneTipLabel;

    public DlgButton AdventureNameBtn1;
    public DlgButton AdventureNameBtn2;
    public DlgButton AdventureNameBtn3;

    public GameObject NoCodeRoot;
    public GameObject MyCodeRoot;
    public DlgButton ShareBtn;

    /// <summary>
    /// Cached by UpdateUI and read by IsOnline, so IsOnline only works after UpdateUI has got past
    /// its spread-info check.
    /// </summary>
    UeHostSpread hostSpread = null;
    SpreadMember leader = null;

    public UILabel ShowFllowersNumLabel;

    /// <summary>
    /// View state: 0 means the welfare/code view is shown with the followers label, 1 means the
    /// scroll list is shown with the leader label; GotoLeaderOrFollowers flips it.
    /// </summary>
    int GotoLeaderOrFollowersNum = 0;

    /// <summary>
    /// After UpdateUI this holds followers in display order, and OnCreateScrollCell maps a cell
    /// index straight onto it.
    /// </summary>
    RpcDataVector<SpreadMember> followers = new RpcDataVector<SpreadMember>();

    /// <summary>
    /// Refilled by FormatFollowers on each call: first the online/offline split, then each side's
    /// three buckets below.
    /// </summary>
    RpcDataVector<SpreadMember> followersOnline = new RpcDataVector<SpreadMember>();
    RpcDataVector<SpreadMember> followersOffline = new RpcDataVector<SpreadMember>();

    RpcDataVector<SpreadMember> okFollowers_Online = new RpcDataVector<SpreadMember>();
    RpcDataVector<SpreadMember> LevelNotOkFollowers_Online = new RpcDataVector<SpreadMember>();
    RpcDataVector<SpreadMember> VipNotOkFollowers_Online = new RpcDataVector<SpreadMember>();
    RpcDataVector<SpreadMember> okFollowers_Offline = new RpcDataVector<SpreadMember>();
    RpcDataVector<SpreadMember> LevelNotOkFollowers_Offline = new RpcDataVector<SpreadMember>();
    RpcDataVector<SpreadMember> VipNotOkFollowers_Offline = new RpcDataVector<SpreadMember>();

    /// <summary>
    /// Orders followers by ascending timeout. Equal timeouts compare as 0 and keep no stable
    /// order.
    /// </summary>
    public class InfoComparer : IComparer
    {
        public InfoComparer()
        {
        }

        int IComparer.Compare(object i, object j)
        {
            if (((SpreadMember)i).timeout > ((SpreadMember)j).timeout)
                return 1;
            else if (((SpreadMember)i).timeout < ((SpreadMember)j).timeout)
                return -1;
            else
                return 0;
        }
    }//InfoComparer

    public override void OnInit()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null) return;

        // Below level 35 only the no-code root is shown; from 35 up the root holding the player's
        // own code is shown.
        if (hostPlayer.Level < 35)
        {
            NoCodeRoot.SetActive(true);
            MyCodeRoot.SetActive(false);
        }
        else
        {
            NoCodeRoot.SetActive(false);
            MyCodeRoot.SetActive(true);
        }
        
		//查看永久分享及好友情况
        if (GotoLeaderOrFollowesBtn != null) GotoLeaderOrFollowesBtn.SetOnClickCallback(GotoLeaderOrFollowers);

        //规则说明
        if (HelpBtn != null) HelpBtn.SetOnClickCallback(HelpOnClicked);

        //复制邀请码
        if (CopyBtn != null) CopyBtn.SetOnClickCallback(CopyOnClicked);

        //详情
        if (DetailBtn != null) DetailBtn.SetOnClickCallback(DetailOnClicked);

        if (AdventureNameBtn1 != null) AdventureNameBtn1.SetOnClickCallback(AdventureNameOnClick1);
        if (AdventureNameBtn2 != null) AdventureNameBtn2.SetOnClickCallback(AdventureNameOnClick2);
        if (AdventureNameBtn3 != null) AdventureNameBtn3.SetOnClickCallback(AdventureNameOnClick3);
        //分享
        if (ShareBtn != null) ShareBtn.SetOnClickCallback(OnShareClicked);
        // Runs only after every callback above is set, so the first render already has working
        // buttons.
        UpdateUI();
    }

    public void UpdateUI()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null) return;
        
        //显示邀请声望
        if (ReputationSpreadLabel != null) ReputationSpreadLabel.text = hostPlayer.GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_SPREAD).ToString();
        
        // If spread info is missing, only the reputation label has been filled; code, list and
        // labels keep their earlier state.
        hostSpread = UEGlobal.GetSpreadInfo();
        if (hostSpread == null) return;

		//显示邀请码
        if (CodeLabel != null) CodeLabel.text = hostPlayer.CID.ToString();

        SPECIAL_ID_CONFIG specialData = UEDataUtil.GetSpecialIDConfig();
        if (specialData == null) return;

        //显示邀请好友数
        followers = hostSpread.GetFollowers();
        // With no followers the welfare view is forced and the count reads 0 out of
        // spread_follower_count_max.
        if (followers == null || followers.Count == 0)
        {
            if (WelfareRoot != null) WelfareRoot.SetActive(true);
            if (ScrollView != null) ScrollView.gameObject.SetActive(false);
            GotoLeaderOrFollowersNum = 0;
            NoOneTipLabel.gameObject.SetActive(false);
            if (ShowFllowersNumLabel != null)
                ShowFllowersNumLabel.text = string.Format(UEGlobal.GetString("GENERALIZE_FOLLOWERS"), 0, specialData.spread_follower_count_max);
        }
        else
        {
            //格式化排序
            FormatFollowers();
            // Each bucket is sorted alone, so timeout order holds only within a bucket, not across
            // the whole list.
            InfoComparer comparer = new InfoComparer();
            VipNotOkFollowers_Online.Sort(comparer);
            LevelNotOkFollowers_Online.Sort(comparer);
            okFollowers_Online.Sort(comparer);
            VipNotOkFollowers_Offline.Sort(comparer);
            LevelNotOkFollowers_Offline.Sort(comparer);
            okFollowers_Offline.Sort(comparer);
            // Final order: online VIP-short, online level-short, online ready, then the same three
            // for offline; e.g. an online follower short on level still comes before an offline
            // one short on VIP.
            followers.Clear();
            followers.AddRange(VipNotOkFollowers_Online);
            followers.AddRange(LevelNotOkFollowers_Online);
            followers.AddRange(okFollowers_Online);
            followers.AddRange(VipNotOkFollowers_Offline);
            followers.AddRange(LevelNotOkFollowers_Offline);
            followers.AddRange(okFollowers_Offline);

            if (WelfareRoot != null) WelfareRoot.SetActive(false);
            if (ScrollView != null) ScrollView.gameObject.SetActive(true);
            if (ScrollView != null) 
            {
                // Cleared before Init so cells from the last list are not reused with the new
                // count.
                ScrollView.Clear();
                ScrollView.Init(followers.Count, OnCreateScrollCell);
                ScrollView.UpdateView();
            }
            // Having followers forces the list view, which is why the toggle labels below show the
            // leader label.
            GotoLeaderOrFollowersNum = 1;
            NoOneTipLabel.gameObject.SetActive(false);
            if (ShowFllowersNumLabel != null)
                ShowFllowersNumLabel.text = string.Format(UEGlobal.GetString("GENERALIZE_FOLLOWERS"), followers.Count, specialData.spread_follower_count_max);
        }

        if (GotoLeaderOrFollowersNum == 0)
        {
            if (GotoLeaderLabel != null)
                GotoLeaderLabel.gameObject.SetActive(false);
            if (GotoFollowersLabel != null)
                GotoFollowersLabel.gameObject.SetActive(true);
        }
        else if(GotoLeaderOrFollowersNum == 1)
        {
            if (GotoLeaderLabel != null)
                GotoLeaderLabel.gameObject.SetActive(true);
            if (GotoFollowersLabel != null)
                GotoFollowersLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The index is a position in the sorted followers list, and online status is checked again
    /// here for each cell.
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgGeneralizeCell cell = item.GetComponent<DlgGeneralizeCell>();
        if (cell != null)
        {
            SpreadMember member = followers[index] as SpreadMember;
            bool bOnline = IsOnline(member.roleid);
            cell.SetData(member, bOnline);
        }
    }

    /// <summary>
    /// Only switches the two roots; it leaves GotoLeaderOrFollowersNum and the toggle labels as
    /// they are.
    /// </summary>
    public void GotoLeader()
    {
        //邀请码等
        if (WelfareRoot != null) WelfareRoot.SetActive(true);
        //小伙伴
        if (ScrollView != null) ScrollView.gameObject.SetActive(false);
    }

    public void GotoLeaderOrFollowers()
    {
        if (GotoLeaderOrFollowersNum == 0)
        {
            GotoLeaderOrFollowersNum = 1;
            if (GotoLeaderLabel != null)
                GotoLeaderLabel.gameObject.SetActive(true);

            if (GotoFollowersLabel != null)
                GotoFollowersLabel.gameObject.SetActive(false);
            //邀请码等
            if (WelfareRoot != null) WelfareRoot.SetActive(false);
            //小伙伴
            if (ScrollView != null)
            {
                ScrollView.gameObject.SetActive(true);
                // With no followers the list is set up with zero cells and the empty tip is shown
                // below.
                if (followers == null || followers.Count == 0)
                {
                    ScrollView.Init(0, OnCreateScrollCell);
                }
                else
                {
                    ScrollView.Clear();
                    ScrollView.Init(followers.Count, OnCreateScrollCell);
                }
                
                ScrollView.UpdateView();
            }

            if (followers == null || followers.Count == 0)
                NoOneTipLabel.gameObject.SetActive(true);
            else
                NoOneTipLabel.gameObject.SetActive(false);
        }
        else if (GotoLeaderOrFollowersNum == 1)
        {
            // Going back to the welfare view always hides the empty tip.
            GotoLeaderOrFollowersNum = 0;
            if (GotoLeaderLabel != null)
                GotoLeaderLabel.gameObject.SetActive(false);

            if (GotoFollowersLabel != null)
                GotoFollowersLabel.gameObject.SetActive(true);
            //邀请码等
            if (WelfareRoot != null) WelfareRoot.SetActive(true);
            //小伙伴
            if (ScrollView != null) ScrollView.gameObject.SetActive(false);

            NoOneTipLabel.gameObject.SetActive(false);
        }
    }

    public void HelpOnClicked()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgGeneralizeHelp>(false);
    }

    public void CopyOnClicked()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null) return;
        UEUITools.CopyText(hostPlayer.CID.ToString());
    }

    public void DetailOnClicked()
    {
        if (UEGlobal.GetLinkOperateMan() != null)
            UEGlobal.GetLinkOperateMan().LinkOperate(LinkID, string.Empty);
    }

    public void AdventureNameOnClick1()
    {
        if (UEGlobal.GetLinkOperateMan() != null)
            UEGlobal.GetLinkOperateMan().LinkOperate(LinkAdventureNameID1, string.Empty);
    }
    public void AdventureNameOnClick2()
    {
        if (UEGlobal.GetLinkOperateMan() != null)
            UEGlobal.GetLinkOperateMan().LinkOperate(LinkAdventureNameID2, string.Empty);
    }
    public void AdventureNameOnClick3()
    {
        if (UEGlobal.GetLinkOperateMan() != null)
            UEGlobal.GetLinkOperateMan().LinkOperate(LinkAdventureNameID3, string.Empty);
    }

    /// <summary>
    /// Must run after followers has been set and hostSpread cached, since IsOnline reads it for
    /// each member.
    /// </summary>
    public void FormatFollowers()
    {
        VipNotOkFollowers_Online.Clear();
        LevelNotOkFollowers_Online.Clear();
        okFollowers_Online.Clear();
        VipNotOkFollowers_Offline.Clear();
        LevelNotOkFollowers_Offline.Clear();
        okFollowers_Offline.Clear();
        followersOnline.Clear();
        followersOffline.Clear();

        int VipTarget = 0;
        // VipTarget is the highest Vip_Data index with positive cash; e.g. cash values 0, 0, 5, 0,
        // 8 give indices 2 and 4, so VipTarget is 4, and 0 if none qualify.
        List<int> arrVip = GetVipTarget();
        if (arrVip.Count > 0)
            VipTarget = arrVip[arrVip.Count - 1];
        SPECIAL_ID_CONFIG data = UEDataUtil.GetSpecialIDConfig();
        if (data == null) return;

        for (int i = 0; i < followers.Count; i++)
        {
            SpreadMember member = followers[i] as SpreadMember;
            if (IsOnline(member.roleid))
                followersOnline.Add(member);
            else
                followersOffline.Add(member);
        }

        for (int i = 0; i < followersOnline.Count; i++)
        {
            SpreadMember member = followersOnline[i] as SpreadMember;
            // VIP is tested first, so a follower short on both VIP level and level goes only in
            // the VIP bucket; reaching spread_award_level and VipTarget together makes a follower
            // ready.
            if (member.vip_level < VipTarget)
                VipNotOkFollowers_Online.Add(member);
            else if (member.level < data.spread_award_level)
                LevelNotOkFollowers_Online.Add(member);
            else
                okFollowers_Online.Add(member);
        }

        for (int i = 0; i < followersOffline.Count; i++)
        {
            SpreadMember member = followersOffline[i] as SpreadMember;
            if (member.vip_level < VipTarget)
                VipNotOkFollowers_Offline.Add(member);
            else if (member.level < data.spread_award_level)
                LevelNotOkFollowers_Offline.Add(member);
            else
                okFollowers_Offline.Add(member);
        }
    }

    /// <summary>
    /// Returns the Vip_Data indices whose cash is above zero, in ascending order, so the last item
    /// is the largest.
    /// </summary>
    List<int> GetVipTarget()
    {
        List<int> arrVip = new List<int>();
        PROMOTION_AWARD_CONFIG data = UEDataUtil.GetPromotionAwardConfig();
        if (data == null) return null;

        for (int i = 0; i < data.Vip_Data.Length; i++)
        {
            if (data.Vip_Data[i].cash > 0)
                arrVip.Add(i);
        }
        return arrVip;
    }

	//是否在线
    bool IsOnline(long roleID)
    {
        bool bOnline = false;
        // Linear scan of the online member list, cast to long, stopping at the first match; a role
        // not found counts as offline.
        for (int i = 0; i < hostSpread.GetOnlineMember().Count; i++)
        {
            if ((long)hostSpread.GetOnlineMember()[i] == roleID)
            {
                bOnline = true;
                break;
            }
        }
        return bOnline;
    }

    protected override void OnDestroy()
    {
        // Lists are dropped after the base teardown runs.
        base.OnDestroy();
        followers = null;
        VipNotOkFollowers_Online = null;
        LevelNotOkFollowers_Online = null;
        okFollowers_Online = null;
        VipNotOkFollowers_Offline = null;
        LevelNotOkFollowers_Offline = null;
        okFollowers_Offline = null;
        followersOnline = null;
        followersOffline = null;
    }

    private void OnShareClicked()
    {
        // Takes a screen capture with the watermark screenshot type.
        UEUITools.CaptureScreenByWay(UEConfig.ScreenShotType.SST_WATERMARK);
    }
}
