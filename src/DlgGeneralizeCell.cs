/*
 * Fills one scroll-list row for a spread member: name, level, remaining time, the level reward, a
 * strip of VIP tier rewards, and the friend, chat and team buttons. SetData is the single entry
 * point. It stores the member in mData, which the click handlers read later, so it must run before
 * any button is pressed. Config rows are fetched in sequence, and a null one ends SetData early,
 * leaving every later section as it was. The VIP strip is driven by the award_status bits
 * collected into OverVipList and by the Vip_Data rows of the promotion award config.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BelraVex;
using LANRAREL.Rpcdata;

/// <summary>
/// 特权仆役
/// </summary>
public class DlgGeneralizeCell : DlgScrollCell
{
    public UILabel PlayerNameLabel;              //玩家名字
    public UILabel LeftTimeLabel;                //倒计时
    public UILabel LevelLabel;                   //等级
    public UILabel FollowerNameLabel;            //仆役名字
    public GameObject BeforeAwardRoot;           //未达成显示
    public GameObject AfterAwardRoot;            //已达成显示
    public UILabel StaticLabel;                  //等级
    public UISprite[] VipIcon;                   //VIP图标
    public GameObject[] VipBeforeAwardRoot;      //未达成显示
    public GameObject[] VipAfterAwardRoot;
    public UILabel[] VipDiamondValueLabel;       //钻石数量
    public UILabel[] ReputationLabel;            //声望数量
    public GameObject[] VipRoot;
    public DlgButton ObserveBtn;                 //查看
    public DlgButton ChatBtn;                    //密聊
    public DlgButton FriendBtn;                  //加好友
    public DlgButton TeamBtn;                    //组队
    public DlgButton ItemBtn;                    //物品详情
    public GameObject OnlineRoot;                //在线

    /// <summary>
    /// Member shown by this row; set by SetData and read by every click handler.
    /// </summary>
    private SpreadMember mData;

    /// <summary>
    /// Holds i + 1 for each award mask entry i whose bit is set in award_status; rebuilt on each
    /// SetData call.
    /// </summary>
    private List<int> OverVipList = new List<int>();

    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="member"></param>
    /// <param name="bOnline"></param>
    public void SetData(SpreadMember member, bool bOnline)
    {
        mData = member;

        // Cleared so that entries from an earlier SetData call don't carry over.
        OverVipList.Clear();
        for (int i = 0; i < UESpreadDef.SPREAD_AWARD_MASK_ARRAY.Length; i++)
        {
            // Example: if award_status matches mask entries 0 and 2, OverVipList becomes [1, 3].
            if ((member.award_status & UESpreadDef.SPREAD_AWARD_MASK_ARRAY[i]) > 0)
            {
                OverVipList.Add(i + 1);
            }
        }

        // Callbacks are registered again on every SetData call; each button is optional and is
        // skipped when unassigned.
        if (ObserveBtn != null)
        {
            ObserveBtn.SetOnClickCallback(ObserveOnClicked);
        }

        if (ChatBtn != null)
        {
            ChatBtn.SetOnClickCallback(ChatOnClicked);
        }

        if (FriendBtn != null)
        {
            FriendBtn.SetOnClickCallback(FriendOnClicked);
        }

        if (TeamBtn != null)
        {
            TeamBtn.SetOnClickCallback(TeamOnClicked);
        }

        if (OnlineRoot != null)
        {
            OnlineRoot.SetActive(bOnline);
        }

        if (PlayerNameLabel != null)
        {
            PlayerNameLabel.text = member.name.getString("UNICODE");
        }
        if (LevelLabel != null)
        {
            LevelLabel.text = string.Format("Lv.{0}", member.level);
        }

        // Difference between the member's timeout and the server time, passed to ClampFloor with 0
        // before formatting; e.g. timeout 1000 at server time 1200 gives -200 before clamping.
        int TimeDis = member.timeout - UEGlobal.GetGame().GetServGMTTime();
        UEMathUtil.ClampFloor(ref TimeDis, 0);
        if (LeftTimeLabel != null)
        {
            LeftTimeLabel.text = string.Format(UEGlobal.GetString("GENERALIZE_EXPIRATION_DAY"), UIUtility.TimeLengthToString(TimeDis));
        }

        SPECIAL_ID_CONFIG ConfigRow = UEDataUtil.GetSpecialIDConfig();
        if (ConfigRow == null)
        {
            // If this returns, the award and VIP sections, the friend buttons and the gray state
            // below are not updated.
            return;
        }

        VIP_CONFIG VipConfigRow = UEDataUtil.GetVipConfig();
        if (VipConfigRow == null)
        {
            return;
        }

        if (StaticLabel != null)
        {
            StaticLabel.text = string.Format("Lv.{0}", ConfigRow.spread_award_level);
        }
        // Example: spread_award_level 30 with member level 32 shows AfterAwardRoot; member level
        // 29 shows BeforeAwardRoot with the reward item.
        if (ConfigRow.spread_award_level <= member.level) //满足条件
        {
            if (BeforeAwardRoot != null)
            {
                BeforeAwardRoot.SetActive(false);
            }
            if (AfterAwardRoot != null)
            {
                AfterAwardRoot.SetActive(true);
            }
        }
        else
        {
            if (BeforeAwardRoot != null)
            {
                BeforeAwardRoot.SetActive(true);
            }
            if (AfterAwardRoot != null)
            {
                AfterAwardRoot.SetActive(false);
            }
            // The reward preview item is looked up among BeforeAwardRoot's children and filled
            // with the configured item id and count.
            DlgInventoryItem Item = BeforeAwardRoot.GetComponentInChildren<DlgInventoryItem>();
            if (Item != null)
            {
                Item.SetItem((uint)ConfigRow.spread_award_tid);

                if (Item._countLabel != null)
                {
                    Item._countLabel.text = ConfigRow.spread_award_count.ToString();
                }
            }

            // The item detail button is wired only in this not-yet-reached branch.
            if (ItemBtn != null)
            {
                ItemBtn.SetOnClickCallback(OnClickItemBtn);
            }
        }

        PROMOTION_AWARD_CONFIG AwardConfigRow = UEDataUtil.GetPromotionAwardConfig();
        if (AwardConfigRow == null)
        {
            return;
        }

        // index counts only tiers with cash > 0, so the Vip* arrays are packed: the nth paying
        // tier goes to slot n. Each of those arrays needs at least as many entries as there are
        // paying tiers.
        int index = 0;
        for (int i = 0; i < AwardConfigRow.Vip_Data.Length; i++)
        {
            if (AwardConfigRow.Vip_Data[i].cash > 0)
            {
                // A tier shows as claimed when its Vip_Data index is in OverVipList; only
                // unclaimed tiers get their diamond and reputation text.
                if (OverVipList.Contains(i))
                {
                    VipBeforeAwardRoot[index].SetActive(false);
                    VipAfterAwardRoot[index].SetActive(true);
                }
                else
                {
                    VipBeforeAwardRoot[index].SetActive(true);
                    VipAfterAwardRoot[index].SetActive(false);
                    VipDiamondValueLabel[index].text = AwardConfigRow.Vip_Data[i].cash.ToString();
                    ReputationLabel[index].text = AwardConfigRow.Vip_Data[i].reverence_num.ToString();
                }
                // The icon reads level_conf at the Vip_Data index i, not at the packed slot, so
                // level_conf must be at least as long as Vip_Data.
                VipIcon[index].spriteName = UIUtility.GetIconName((uint)VipConfigRow.level_conf[i].portrait_path);

                index++;
            }
        }

        // ShowVipIndex counts the paying tiers that come before the Vip_Data index equal to
        // OverVipList[0]. Example: cash [0, 10, 20] with OverVipList[0] = 2 skips index 0, counts
        // index 1, and matches at 2, giving ShowVipIndex 1 and bCanShow true.
        int ShowVipIndex = 0;
        bool bCanShow = false;
        if (OverVipList.Count > 0)
        {
            for (int i = 0; i < AwardConfigRow.Vip_Data.Length; i++)
            {
                if (AwardConfigRow.Vip_Data[i].cash > 0)
                {
                    if (OverVipList[0] == i)
                    {
                        bCanShow = true;
                        break;
                    }
                    ShowVipIndex++;
                }
            }
        }

        // Five fixed slots. With a match, the slots before ShowVipIndex are hidden and the rest
        // are shown; without one, all five are shown. VipRoot needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            if (bCanShow)
            {
                if (i < ShowVipIndex)
                {
                    VipRoot[i].SetActive(false);
                }
                else
                {
                    VipRoot[i].SetActive(true);
                }
            }
            else
            {
                VipRoot[i].SetActive(true);
            }
        }

        UEFriendMan FriendMan = UEGlobal.GetFriendMan();
        if (FriendMan == null)
        {
            return;
        }

        // Friends get the chat button; everyone else gets the add-friend button instead.
        if (FriendMan.isFriend(member.roleid))
        {
            if (ChatBtn != null)
            {
                ChatBtn.gameObject.SetActive(true);
            }

            if (FriendBtn != null)
            {
                FriendBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            if (ChatBtn != null)
            {
                ChatBtn.gameObject.SetActive(false);
            }

            if (FriendBtn != null)
            {
                FriendBtn.gameObject.SetActive(true);
            }
        }

        // Offline members have their name, level and follower labels grayed.
        if (bOnline)
        {
            if (PlayerNameLabel != null)
            {
                PlayerNameLabel.SetGray(false);
            }

            if (LevelLabel != null)
            {
                LevelLabel.SetGray(false);
            }

            if (FollowerNameLabel != null)
            {
                FollowerNameLabel.SetGray(false);
            }
        }
        else
        {
            if (PlayerNameLabel != null)
            {
                PlayerNameLabel.SetGray(true);
            }

            if (LevelLabel != null)
            {
                LevelLabel.SetGray(true);
            }

            if (FollowerNameLabel != null)
            {
                FollowerNameLabel.SetGray(true);
            }
        }
    }

    /// <summary>
    /// Stores the member's name and role id on the observe manager, then requests that player's
    /// equipment details from the server.
    /// </summary>
    public void ObserveOnClicked()
    {
        UEObserveMan.Get().Name = mData.name.getString("UNICODE");
        UEObserveMan.Get().ObservePlayerId = mData.roleid;
        UEC2SCmd.CmdPlayerEquipDetail(mData.roleid);
    }

    /// <summary>
    /// Role ids of 0 or below do nothing. For a friend, chat opens directly; otherwise a friend
    /// request is sent and the role id is kept on the chat manager as WaitToPrivateChatRoleID.
    /// </summary>
    public void ChatOnClicked()
    {
        if (mData.roleid > 0)
        {
            if (UEGlobal.GetFriendMan() != null && UEGlobal.GetFriendMan().GetFriendByID(mData.roleid) != null)
            {
                DlgChatMain.ChatWithFriend(mData.roleid);
            }
            else
            {
                UEC2SDlv.AddFriend(mData.roleid);

                if (UEGlobal.GetChatMan() != null)
                {
                    UEGlobal.GetChatMan().WaitToPrivateChatRoleID = mData.roleid;
                }
            }
        }
    }

    /// <summary>
    /// Sends a friend request for mData's role id.
    /// </summary>
    public void FriendOnClicked()
    {
        UEC2SDlv.AddFriend(mData.roleid);
    }

    /// <summary>
    /// On a central server the invite is refused with the ARENA_FORBID notice; otherwise a team
    /// invite is sent.
    /// </summary>
    public void TeamOnClicked()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        UEC2SDlv.TeamInvite(mData.roleid);
    }

    /// <summary>
    /// 物品详情
    /// </summary>
    public void OnClickItemBtn()
    {
        // The config is read again here; if the row is null, no hover is shown.
        SPECIAL_ID_CONFIG ConfigRow = UEDataUtil.GetSpecialIDConfig();
        if (ConfigRow == null)
        {
            return;
        }

        UIUtility.ShowIvtrItemHover((uint)ConfigRow.spread_award_tid, DlgEquipHover.From.Other);
    }
}
