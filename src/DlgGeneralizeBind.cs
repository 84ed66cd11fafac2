/*
 * Runs the panel where a player enters someone's invite code to bind to them as a follower.
 * UpdateUI picks one of two views: when the spread info holds a leader other than the player, it
 * shows that leader's portrait, name, profession, level, VIP icon, friend state and time left;
 * otherwise it shows the bind form and lists the rewards of the configured spread gift in a grid.
 * GetAward checks the player's level and the input before sending the bind and asking for fresh
 * spread info. The leader buttons act only on the leader stored by the bound view.
 */
using LANRAREL;
using LANRAREL.Rpcdata;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgGeneralizeBind : DlgPanel
{
    public UIInput CodeInput;
    public DlgButton GetAwardBtn;
    public GameObject GotAwardRoot;
    public GameObject NotGotAwardRoot;
    public DlgGridView GridView;

    public UISprite HeadIco;//头像
    public UILabel NameLabel;//姓名
    public UILabel ProfLabel;//职业
    public UISprite VipIco;//vip
    public DlgButton ViewBtn;//查看
    public DlgButton ChatBtn;//聊天
    public DlgButton FriendBtn;//加好友
    public DlgButton TeamBtn;//组队
    public UILabel LeftTimeLabel;//剩余时间
    public UILabel LevelLabel;//等级

    /// <summary>
    /// Set only in UpdateUI's bound branch; stays null until a leader has been shown.
    /// </summary>
    SpreadMember LeaderData;

    /// <summary>
    /// Rewards listed in the grid, rebuilt by the unbound branch of UpdateUI and indexed by
    /// OnCreateAwardCell.
    /// </summary>
    List<AwardData> mAwardList = new List<AwardData>();
    
    /// <summary>
    /// Holds one reward slot: id picks the kind of reward in OnCreateAwardCell, num is the amount
    /// shown.
    /// </summary>
    public class AwardData
    {
        public int id;
        public int num;
    }

    public override void OnInit()
    {
        base.OnInit();
        if (GetAwardBtn != null) GetAwardBtn.SetOnClickCallback(GetAward);
        if (ViewBtn != null) ViewBtn.SetOnClickCallback(ObserveOnClicked);
        if (ChatBtn != null) ChatBtn.SetOnClickCallback(ChatOnClicked);
        if (FriendBtn != null) FriendBtn.SetOnClickCallback(FriendOnClicked);
        if (TeamBtn != null) TeamBtn.SetOnClickCallback(TeamOnClicked);
        UpdateUI();
    }

    //绑定邀请码
    private void GetAward()
    {
        SPECIAL_ID_CONFIG specialData = UEDataUtil.GetSpecialIDConfig();
        if (specialData == null) return;

        int playerlevel = UEGlobal.GetHostPlayerLevel();
        // Players above spread_follower_level_max are turned away before the input is read, with a
        // reject event and an error notice.
        if (playerlevel > specialData.spread_follower_level_max)
        {
            UEGrowthyMan.SendGrowthySocialEvent(GROWTHY_SOCIAL_RSN.TRAINEE_REJECT, string.Empty);
            UEGlobal.ShowNotify(UEGlobal.GetString("GENERALIZE_LEVELLIMIT"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        string strInput = string.Empty;
        if (CodeInput != null)
        {
            // Line breaks are stripped so a pasted code with a newline is sent as one line.
            strInput = UEUITools.RemoveNewLine(CodeInput.value);
        }

        UeHostSpread spreadData = UEGlobal.GetSpreadInfo();
        if (spreadData == null) return;
        // An empty code after stripping is rejected the same way as the level limit.
        if (string.IsNullOrEmpty(strInput))
        {
            UEGrowthyMan.SendGrowthySocialEvent(GROWTHY_SOCIAL_RSN.TRAINEE_REJECT, string.Empty);
            UEGlobal.ShowNotify(UEGlobal.GetString("GENERALIZE_INPUT_NULL"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        spreadData.BindSpreadCode(strInput);
        // The view switches to the bound root right after sending, before any reply; RequestInfo
        // then asks for the spread info again.
        if (GotAwardRoot != null) GotAwardRoot.SetActive(true);
        if (NotGotAwardRoot != null) NotGotAwardRoot.SetActive(false);

        spreadData.RequestInfo();
    }
    //刷新
    public void UpdateUI()
    {
        UeHostSpread spreadData = UEGlobal.GetSpreadInfo();
        if (spreadData == null) return;

        UEHostPlayer hostPlayerData = UEGlobal.GetHostPlayer();
        if (hostPlayerData == null) return;

        // Bound only when there is a leader whose roleid is neither the player's own CID nor 0.
        if (spreadData.mInfo != null && spreadData.mInfo.leader != null && spreadData.mInfo.leader.roleid != hostPlayerData.CID && spreadData.mInfo.leader.roleid != 0)
        {
            LeaderData = spreadData.mInfo.leader;
            if (GotAwardRoot != null) GotAwardRoot.SetActive(true);
            if (NotGotAwardRoot != null) NotGotAwardRoot.SetActive(false);

            if (HeadIco != null) HeadIco.spriteName = UEPlayerUtil.GetProfIconNew(LeaderData.prof, LeaderData.gender);
            if (NameLabel != null) NameLabel.text = LeaderData.name.getString("UNICODE");
            if (ProfLabel != null) ProfLabel.text = UEPlayerUtil.GetProfessionName(LeaderData.prof);
            if (LevelLabel != null) LevelLabel.text = LeaderData.level.ToString();
            if (VipIco != null)
            {
                VIP_CONFIG vipdata = UEDataUtil.GetVipConfig();
                if (vipdata == null) return;
                // The VIP config level table is indexed by the leader's vip_level to get the
                // portrait icon.
                VipIco.spriteName = UIUtility.GetIconName((uint)vipdata.level_conf[LeaderData.vip_level].portrait_path);
            }

            UEFriendMan FriendData = UEGlobal.GetFriendMan();
            if (FriendData == null) return;

            // A friend gets the chat button; anyone else gets the add-friend button in its place.
            if (FriendData.isFriend(LeaderData.roleid))
            {
                if (ChatBtn != null) ChatBtn.gameObject.SetActive(true);
                if (FriendBtn != null) FriendBtn.gameObject.SetActive(false);
            }
            else
            {
                if (ChatBtn != null) ChatBtn.gameObject.SetActive(false);
                if (FriendBtn != null) FriendBtn.gameObject.SetActive(true);
            }

            // Time left is the leader's timeout minus server GMT time, floored at 0; e.g. timeout
            // 1000 and server time 1200 give -200, shown as 0.
            int leftTime = (LeaderData.timeout - UEGlobal.GetGame().GetServGMTTime());
            BelraVex.UEMathUtil.ClampFloor<int>(ref leftTime, 0);
            if (LeftTimeLabel != null) LeftTimeLabel.text = string.Format(UEGlobal.GetString("GENERALIZE_EXPIRATION_DAY"), 
                UIUtility.TimeLengthToString(leftTime));
        }
        else
        {
            
            if (GotAwardRoot != null) GotAwardRoot.SetActive(false);
            if (NotGotAwardRoot != null) NotGotAwardRoot.SetActive(true);

            SPECIAL_ID_CONFIG specialData = UEDataUtil.GetSpecialIDConfig();
            if (specialData == null) return;

            UIDataBatchAward batchAward = new UIDataBatchAward();
            List<UIDataBatchAward> lstBatchAward = UIDataUtil.GetLstBatchAward();
            for (int i = 0; i < lstBatchAward.Count; i++)
            {
                // Takes the first batch award whose id matches spread_gift_id; with no match the
                // empty award made above is kept.
                if (lstBatchAward[i].id == specialData.spread_gift_id)
                {
                    batchAward = lstBatchAward[i];
                    break;
                }
            }
            if (batchAward != null)
            {
                mAwardList.Clear();
                // Each of the five slots is added only if its id is non-zero and its amount is
                // positive, so the grid may have 0 to 5 cells.
                if (batchAward.award_id1 != 0 && batchAward.award_mount1 > 0)
                {
                    AwardData data1 = new AwardData();
                    data1.id = batchAward.award_id1;
                    data1.num = batchAward.award_mount1;
                    mAwardList.Add(data1);
                }
                if (batchAward.award_id2 != 0 && batchAward.award_mount2 > 0)
                {
                    AwardData data2 = new AwardData();
                    data2.id = batchAward.award_id2;
                    data2.num = batchAward.award_mount2;
                    mAwardList.Add(data2);
                }
                if (batchAward.award_id3 != 0 && batchAward.award_mount3 > 0)
                {
                    AwardData data3 = new AwardData();
                    data3.id = batchAward.award_id3;
                    data3.num = batchAward.award_mount3;
                    mAwardList.Add(data3);
                }
                if (batchAward.award_id4 != 0 && batchAward.award_mount4 > 0)
                {
                    AwardData data4 = new AwardData();
                    data4.id = batchAward.award_id4;
                    data4.num = batchAward.award_mount4;
                    mAwardList.Add(data4);
                }
                if (batchAward.award_id5 != 0 && batchAward.award_mount5 > 0)
                {
                    AwardData data5 = new AwardData();
                    data5.id = batchAward.award_id5;
                    data5.num = batchAward.award_mount5;
                    mAwardList.Add(data5);
                }
            }

            if (GridView != null)
            {
                GridView.Init(mAwardList.Count, OnCreateAwardCell);
                GridView.UpdateView();
            }
        }
    }

    public void OnCreateAwardCell(DlgGridCell item, int index)
    {
        DlgAwardCell cell = item.GetComponent<DlgAwardCell>();
        if (cell != null && mAwardList[index] != null)
        {
            AwardType type = AwardType.None;
            // Id -2 shows as money, -1 as bind cash, any positive id as an item; any other id
            // stays None.
            if (mAwardList[index].id == -2)
                type = AwardType.Money;
            else if (mAwardList[index].id == -1)
                type = AwardType.BindCash;
            else if (mAwardList[index].id > 0)
                type = AwardType.Item;

            cell.InitAward(type, mAwardList[index].num, (uint)mAwardList[index].id);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mAwardList = null;
    }

    /// <summary>
    /// LeaderData is set only on the bound path of UpdateUI. Until then these handlers do nothing.
    /// </summary>
    public void ObserveOnClicked()
    {
        if (LeaderData == null) return;
        UEObserveMan.Get().Name = LeaderData.name.getString("UNICODE");
        UEObserveMan.Get().ObservePlayerId = LeaderData.roleid;
        // Name and role id go on the observe manager before the equipment detail request for that
        // role is sent.
        UEC2SCmd.CmdPlayerEquipDetail(LeaderData.roleid);
    }

    public void ChatOnClicked()
    {
        // A friend opens chat at once; otherwise a friend request is sent and the leader's id is
        // stored as WaitToPrivateChatRoleID on the chat manager.
        if (LeaderData != null && LeaderData.roleid > 0)
        {
            if (UEGlobal.GetFriendMan() != null && UEGlobal.GetFriendMan().GetFriendByID(LeaderData.roleid) != null)
            {
                DlgChatMain.ChatWithFriend(LeaderData.roleid);
            }
            else
            {
                UEC2SDlv.AddFriend(LeaderData.roleid);
                if (UEGlobal.GetChatMan() != null)
                {
                    UEGlobal.GetChatMan().WaitToPrivateChatRoleID = LeaderData.roleid;
                }
            }
        }
    }

    public void FriendOnClicked()
    {
        if (LeaderData == null) return;
        UEC2SDlv.AddFriend(LeaderData.roleid);
    }

    public void TeamOnClicked()
    {
        //跨服不让组队
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);

            return;
        }

        if (LeaderData == null) return;
        UEC2SDlv.TeamInvite(LeaderData.roleid);
    }
}
