/*
 * Drives the VIP privilege panel. OnInit reads the host user's VipInfo, then fills the level
 * label, the cash-gap text and the progress bar. It also picks a starting page and fills the
 * scroll view with that page's privileges. Each page is a VIP level: GetVipList turns one row of
 * the UIDataUtil VIP table into up to ten ChargeVipData entries, and the up and down buttons step
 * the page between 1 and 20 and rebuild the list. mNowUsePage and mChargeVipData are shared by the
 * buttons, OnShow and the cell callbacks, so the list is rebuilt before each view
 * re-initialization.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DlgChargeVIP : DlgPanel
{    
    public GameObject RootObj0;
    public GameObject RootObj;
    public DlgScrollView ScrollView;
    public UILabel VipLevel;
    public UIProgressBar VipProgressBar;
    public UILabel VipCash;
    public DlgButton UpBtn;
    public DlgButton DownBtn;
    /// <summary>
    /// The host user's VIP record; CheckBoughtByLevel also reassigns it on every call.
    /// </summary>
    private UEHostVip mVip;
    private List<ChargeVipData> mChargeVipData;
    /// <summary>
    /// The level whose privileges are shown. It stays 0 if OnInit returns before the scroll-view
    /// step or the user has VIP level 0.
    /// </summary>
    private int mNowUsePage;
    /// <summary>
    /// Exclusive upper bound for paging and for GetIndexForBuy's scan, so the highest reachable
    /// page is 20.
    /// </summary>
    private const int MAX_VIP_LEVEL = 21; 


    /// <summary>
    /// One privilege row prepared for a DlgChargeVIPCell. Its flags are computed from the page
    /// level, not from the row itself.
    /// </summary>
    public class ChargeVipData
    {
        public int vipLevel;
        public string vipPriName;
        public string icoRecommand;
        public string vipPriDesc;        
        /// <summary>
        /// True for every row of a page above 0; the cell uses it to choose between its two
        /// layouts.
        /// </summary>
        public bool open;
        public int linkID;
        public int isRecommand; // 0 no, 1 yes
        /// <summary>
        /// Set when the page level is at most the user's level plus one; the cell grays its
        /// background when this is false.
        /// </summary>
        public bool isGray;
        public bool isReached;
        public bool isBought;
    }

    /// <summary>
    /// Without a host user or VipInfo, the method returns before binding the buttons or filling the
    /// view, so the panel stays unpopulated.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        // 获取Vip信息
        if (UEGlobal.GetHostUser() == null)
        {
            return;
        }
        mVip = UEGlobal.GetHostUser().VipInfo;
        if (mVip == null)
        {
            return;
        }

        if(UpBtn != null)
        {
            UpBtn.SetOnClickCallback(OnUpBtnClick);
        }
        if (DownBtn != null)
        {
            DownBtn.SetOnClickCallback(OnDownBtnClick);
        }

        if(RootObj0 != null && RootObj != null)
        {
            // Level 0 users get the RootObj0 layout and no progress information.
            if (mVip.VipLevel > 0)
            {
                RootObj0.SetActive(false);
                RootObj.SetActive(true);

                // 将Vip等级显示在Label上
                if (VipLevel != null)
                {
                    string levelLabel = string.Format(UEGlobal.GetString("VIP_LEVEL"), mVip.VipLevel);
                    VipLevel.text = UIUtility.FormatVipText(levelLabel);
                }

                VIP_CONFIG conf = UEDataUtil.GetVipConfig();
                if (conf == null)
                {
                    return;
                }
                // Charge needed for the next level; it stays 0 at level 20, where it is not used.
                int nextLevel = 0;

                if (mVip.VipLevel == 1)
                {
                    UpBtn.gameObject.SetActive(false);
                }
                // 当前VIP等级 是否为最高级，是取最高级所需要的最少充值数，否则取下一级所需要的充值条件
                if (mVip.VipLevel < 20)// 20 is the max level of vip
                {
                    // Indexes level_conf by level, so a level 3 user reads entry 4 as the target.
                    nextLevel = conf.level_conf[mVip.VipLevel + 1].need_charge;
                }
                if (VipCash != null)
                {
                    if (mVip.VipLevel == 20)
                    {
                        VipCash.gameObject.SetActive(false);
                        DownBtn.gameObject.SetActive(false);

                    }
                    else
                    {
                        // The gap is the next level's requirement minus accumulated cash. With
                        // need_charge 1000 and CashAdd 400, the text shows 600 followed by the
                        // formatted next level.
                        string showString = string.Format(UEGlobal.GetString("VIP_GAP"), (nextLevel - mVip.CashAdd));
                        VipCash.text = showString + UIUtility.FormatVipText((mVip.VipLevel + 1).ToString());
                    }
                }

                // 设置进度条
                if (VipProgressBar != null)
                {
                    if (mVip.VipLevel < 20)
                    {
                        // The cast to float keeps the division from truncating: 400 of 1000 gives
                        // 0.4 instead of 0.
                        VipProgressBar.value = (float)mVip.CashAdd / nextLevel;
                    }
                    else
                    {
                        VipProgressBar.value = 1;
                    }
                }
            }
            else
            {
                RootObj0.SetActive(true);
                RootObj.SetActive(false);
            }
        }


        // 设置ScrollView
        if (ScrollView != null)
        {
            // The starting page is the lowest level whose gift is not yet bought, if it is
            // reachable. Otherwise it is the top reachable level: the user's own level at 20, or
            // the next level below 20.
            if (mVip.VipLevel == 20)
            {
                if(GetIndexForBuy() <= mVip.VipLevel && GetIndexForBuy() > 0)
                {
                    mNowUsePage = GetIndexForBuy();
                }
                else
                {
                    mNowUsePage = mVip.VipLevel;
                }

            }
            else if (mVip.VipLevel > 0)
            {
                // CheckBoughtByLevel is false for any level above the user's, so GetIndexForBuy
                // returns at most VipLevel + 1 here. A level 5 user with gifts 1 and 2 bought
                // starts on page 3; one with gifts 1 to 5 bought starts on page 6.
                if (GetIndexForBuy() <= mVip.VipLevel + 1 && GetIndexForBuy() > 0)
                {
                    mNowUsePage = GetIndexForBuy();
                }
                else
                {
                    mNowUsePage = mVip.VipLevel + 1;
                }
            }
            else
            {
                // Level 0 shows page 0, which GetVipList marks as not open.
                mNowUsePage = mVip.VipLevel;
            }

            // Button visibility mirrors the page bounds 1 and 20; the same pair of checks repeats
            // in both click handlers.
            if (mNowUsePage == 1)
            {
                UpBtn.gameObject.SetActive(false);

            }
            else
            {
                UpBtn.gameObject.SetActive(true);
            }

            if (mNowUsePage == 20)
            {
                DownBtn.gameObject.SetActive(false);
            }
            else
            {
                DownBtn.gameObject.SetActive(true);
            }

            // The list is assigned before Init because the create and select callbacks read
            // mChargeVipData by index.
            mChargeVipData = GetVipList(mNowUsePage);
            ScrollView.Init(mChargeVipData.Count,
                                   new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell),
                                    new DlgGridViewBase.DelegateCellEvent(OnSelectScrollCell));
            ScrollView.UpdateView();
        }
    }
    /// <summary>
    /// Steps back one page, never below 1, then rebuilds the list and the view.
    /// </summary>
    private void OnUpBtnClick()
    {
        if (mNowUsePage - 1 >= 1)
        {
            mNowUsePage = mNowUsePage - 1;
            if(mNowUsePage == 1)
            {
                UpBtn.gameObject.SetActive(false);

            }else
            {
                UpBtn.gameObject.SetActive(true);
            }

            if (mNowUsePage == 20)
            {
                DownBtn.gameObject.SetActive(false);
            }
            else
            {
                DownBtn.gameObject.SetActive(true);
            }
            mChargeVipData = GetVipList(mNowUsePage);
            ScrollView.Init(mChargeVipData.Count,
                                 new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell),
                                  new DlgGridViewBase.DelegateCellEvent(OnSelectScrollCell));
            ScrollView.UpdateView();
        }
    }

    /// <summary>
    /// Steps forward one page while the result stays below MAX_VIP_LEVEL, so 20 is the last page.
    /// </summary>
    private void OnDownBtnClick()
    {
      
        if (mNowUsePage + 1 < MAX_VIP_LEVEL)
        {
            mNowUsePage = mNowUsePage + 1;
            
            if (mNowUsePage == 1)
            {
                UpBtn.gameObject.SetActive(false);

            }
            else
            {
                UpBtn.gameObject.SetActive(true);
            }

            if (mNowUsePage == 20)
            {
                DownBtn.gameObject.SetActive(false);
            }
            //VIP15以下不显示15级特权
            else if (mNowUsePage == 15 && mVip.VipLevel < 15)
            {
                DownBtn.gameObject.SetActive(false);
            } 
            else
            {
                DownBtn.gameObject.SetActive(true);
            }
            mChargeVipData = GetVipList(mNowUsePage);
            ScrollView.Init(mChargeVipData.Count,
                                 new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell),
                                  new DlgGridViewBase.DelegateCellEvent(OnSelectScrollCell));
            ScrollView.UpdateView();
        }
    }

    /// <summary>
    /// Returns null when vipLevel is beyond the table. Otherwise it builds ten entries whose flags
    /// depend only on vipLevel and the user's level, then copies the ten numbered column groups of
    /// that table row into them by position.
    /// </summary>
    public List<ChargeVipData> GetVipList(int vipLevel)
    {
        List<ChargeVipData> lstData = new List<ChargeVipData>();
        List<UIDataVip> vipList = UIDataUtil.GetLstVip();
        if (vipLevel >= vipList.Count)
            return null;

        for (int i = 0; i < 10; ++i)
        {
            ChargeVipData chargeVipData = new ChargeVipData();
            if(vipLevel > 0)
            {
                chargeVipData.open = true;
            }else
            {
                chargeVipData.open = false;
            }
            // Example at user level 5: pages up to 6 get isGray true, and pages 7 and above get
            // false.
            if(vipLevel > mVip.VipLevel + 1)
            {
                chargeVipData.isGray = false;
            }else
            {
                chargeVipData.isGray = true;
            }
            // isReached holds when the page level is at or below the user's level.
            if(mVip.VipLevel < vipLevel)
            {
                chargeVipData.isReached = false;
            }else
            {
                chargeVipData.isReached = true;
            }
            // All ten entries get the same bought value; the cell shows it only on the first row.
            chargeVipData.isBought = CheckBoughtByLevel(vipLevel);
            lstData.Add(chargeVipData);
        }

        lstData[0].vipLevel = vipList[vipLevel].privilege_level1;
        lstData[1].vipLevel = vipList[vipLevel].privilege_level2;
        lstData[2].vipLevel = vipList[vipLevel].privilege_level3;
        lstData[3].vipLevel = vipList[vipLevel].privilege_level4;
        lstData[4].vipLevel = vipList[vipLevel].privilege_level5;
        lstData[5].vipLevel = vipList[vipLevel].privilege_level6;
        lstData[6].vipLevel = vipList[vipLevel].privilege_level7;
        lstData[7].vipLevel = vipList[vipLevel].privilege_level8;
        lstData[8].vipLevel = vipList[vipLevel].privilege_level9;
        lstData[9].vipLevel = vipList[vipLevel].privilege_level10;

        lstData[0].vipPriName = vipList[vipLevel].privilege_name1;
        lstData[1].vipPriName = vipList[vipLevel].privilege_name2;
        lstData[2].vipPriName = vipList[vipLevel].privilege_name3;
        lstData[3].vipPriName = vipList[vipLevel].privilege_name4;
        lstData[4].vipPriName = vipList[vipLevel].privilege_name5;
        lstData[5].vipPriName = vipList[vipLevel].privilege_name6;
        lstData[6].vipPriName = vipList[vipLevel].privilege_name7;
        lstData[7].vipPriName = vipList[vipLevel].privilege_name8;
        lstData[8].vipPriName = vipList[vipLevel].privilege_name9;
        lstData[9].vipPriName = vipList[vipLevel].privilege_name10;

        lstData[0].vipPriDesc = vipList[vipLevel].privilege_desc1;
        lstData[1].vipPriDesc = vipList[vipLevel].privilege_desc2;
        lstData[2].vipPriDesc = vipList[vipLevel].privilege_desc3;
        lstData[3].vipPriDesc = vipList[vipLevel].privilege_desc4;
        lstData[4].vipPriDesc = vipList[vipLevel].privilege_desc5;
        lstData[5].vipPriDesc = vipList[vipLevel].privilege_desc6;
        lstData[6].vipPriDesc = vipList[vipLevel].privilege_desc7;
        lstData[7].vipPriDesc = vipList[vipLevel].privilege_desc8;
        lstData[8].vipPriDesc = vipList[vipLevel].privilege_desc9;
        lstData[9].vipPriDesc = vipList[vipLevel].privilege_desc10;

        lstData[0].icoRecommand = vipList[vipLevel].privilege_ico1;
        lstData[1].icoRecommand = vipList[vipLevel].privilege_ico2;
        lstData[2].icoRecommand = vipList[vipLevel].privilege_ico3;
        lstData[3].icoRecommand = vipList[vipLevel].privilege_ico4;
        lstData[4].icoRecommand = vipList[vipLevel].privilege_ico5;
        lstData[5].icoRecommand = vipList[vipLevel].privilege_ico6;
        lstData[6].icoRecommand = vipList[vipLevel].privilege_ico7;
        lstData[7].icoRecommand = vipList[vipLevel].privilege_ico8;
        lstData[8].icoRecommand = vipList[vipLevel].privilege_ico9;
        lstData[9].icoRecommand = vipList[vipLevel].privilege_ico10;

        lstData[0].linkID = vipList[vipLevel].privilege_linkid1;
        lstData[1].linkID = vipList[vipLevel].privilege_linkid2;
        lstData[2].linkID = vipList[vipLevel].privilege_linkid3;
        lstData[3].linkID = vipList[vipLevel].privilege_linkid4;
        lstData[4].linkID = vipList[vipLevel].privilege_linkid5;
        lstData[5].linkID = vipList[vipLevel].privilege_linkid6;
        lstData[6].linkID = vipList[vipLevel].privilege_linkid7;
        lstData[7].linkID = vipList[vipLevel].privilege_linkid8;
        lstData[8].linkID = vipList[vipLevel].privilege_linkid9;
        lstData[9].linkID = vipList[vipLevel].privilege_linkid10;

        lstData[0].isRecommand = vipList[vipLevel].privilege_isrecommand1;
        lstData[1].isRecommand = vipList[vipLevel].privilege_isrecommand2;
        lstData[2].isRecommand = vipList[vipLevel].privilege_isrecommand3;
        lstData[3].isRecommand = vipList[vipLevel].privilege_isrecommand4;
        lstData[4].isRecommand = vipList[vipLevel].privilege_isrecommand5;
        lstData[5].isRecommand = vipList[vipLevel].privilege_isrecommand6;
        lstData[6].isRecommand = vipList[vipLevel].privilege_isrecommand7;
        lstData[7].isRecommand = vipList[vipLevel].privilege_isrecommand8;
        lstData[8].isRecommand = vipList[vipLevel].privilege_isrecommand9;
        lstData[9].isRecommand = vipList[vipLevel].privilege_isrecommand10;

        // Cuts the list at the first empty name, dropping that entry and everything after it.
        // Names in slots 0 to 3 and an empty slot 4 leave four entries, even if slot 5 has a name.
        for(int i = 0; i < 10; ++i)
        {
            if (string.IsNullOrEmpty(lstData[i].vipPriName))
            {
                lstData.RemoveRange(i, 10 - i);
                break;
            }
        }
        return lstData;
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgChargeVIPCell tmpCell = item.GetComponent<DlgChargeVIPCell>();
        if (tmpCell != null)
        {
            tmpCell.Init(mChargeVipData[index], index);
        }
    }

    /// <summary>
    /// Only rows with a positive linkID react; the id is handed to the link operation manager with
    /// an empty argument.
    /// </summary>
    public void OnSelectScrollCell(DlgGridCell cell, int index)
    {
        if (mChargeVipData[index] != null && mChargeVipData[index].linkID > 0)
        {
            if (UEGlobal.GetLinkOperateMan() != null)
            {
                UEGlobal.GetLinkOperateMan().LinkOperate(mChargeVipData[index].linkID, string.Empty);
            }
            return;
        }
    }


    /// <summary>
    /// Gift state is a bitmask indexed by level: level 3 tests bit 1 &lt;&lt; 3 = 8 in
    /// VipGiftReceived. Levels 0 and below, and levels above the user's, always report false. As a
    /// side effect, it refreshes mVip from the host user.
    /// </summary>
    public bool CheckBoughtByLevel(int level)
    {
        bool isBought = false;
        if (UEGlobal.GetHostUser() == null)
        {
            return false;
        }
        mVip = UEGlobal.GetHostUser().VipInfo;
        if (mVip == null)
        {
            return false;
        }
        if(level <= mVip.VipLevel && level > 0)
        {
            isBought = (mVip.VipGiftReceived & (1 << level)) > 0 ? true : false;
        }
        return isBought;
    }
    /// <summary>
    /// Rebuilds the list for the current page each time the panel is shown, so gift state changed
    /// since OnInit is picked up.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        mChargeVipData = GetVipList(mNowUsePage);
        if (ScrollView != null && mChargeVipData != null)
        {
            ScrollView.Init(mChargeVipData.Count,
                                    new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell),
                                     new DlgGridViewBase.DelegateCellEvent(OnSelectScrollCell));
            ScrollView.UpdateView();
        }
    }

    /// <summary>
    /// Scans levels 1 to 20 and returns the first whose gift is not bought, or -1 when all twenty
    /// are bought.
    /// </summary>
    public int GetIndexForBuy()
    {
        int indexLeast = -1;
        for(int i = 1; i < MAX_VIP_LEVEL; ++i)
        {
            if (!CheckBoughtByLevel(i))
            {
                return i;
            }
        }
        return indexLeast;
    }

    /// <summary>
    /// Drops the list reference when the panel is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mChargeVipData = null;
    }
}
