/*
 * Drives the engagement-stage wedding panel. A tab view picks a wedding option, and Refresh shows
 * buy, upgrade or GotFlag controls according to the couple's wedding_index; once the marriage
 * state is REMOVE_ENGAGED, it shows the sender or receiver view of a pending engagement removal
 * instead. OnShow fills the config, host player and marriage references, and Refresh and
 * SetForceInfo do nothing while any of them is null. Buy and upgrade clicks open a yes/no box
 * whose extra arguments carry cost, cost type and tab index through DelegateMsgBox into
 * SelectWedding, which checks funds before sending the request. Tick feeds elapsed milliseconds to
 * a counter and re-runs SetForceInfo each time it fires during removal.
 */
using UnityEngine;

public class DlgMarriageInfoEngagedWedding : DlgPanel
{
    public DlgSimpleTabView TabView;

    public GameObject NormalRoot;

    public GameObject RemoveSendRoot;

    public GameObject RemoveRecRoot;

    public DlgButton RemoveEngagedBtn;

    public DlgButton RevokeRemoveBtn;

    public DlgButton ForceRemoveBtn;

    public UILabel SenderForceLabel;

    public DlgButton AgreeRemoveBtn;

    public UILabel ReceiverForceLabel;

    public DlgButton BuyBtn;

    public UISprite BuyCostIcon;

    public UILabel BuyCostLabel;

    public DlgButton UpBtn;

    public UISprite UpCostIcon;

    public UILabel UpCostLabel;

    public GameObject GotFlag;

    public DlgButton NextPageBtn;

    /// <summary>
    /// These three references are filled in OnShow; while any is null, Refresh and SetForceInfo
    /// return without touching the UI, and Tick skips its work.
    /// </summary>
    UEHostMarry mHostMarry = null;

    UEHostPlayer mHostPlayer = null;

    MARRIED_CONFIG mMarryConfig = null;

    /// <summary>
    /// Cost type and amount last computed by Refresh for the visible buy or upgrade button;
    /// mCostNum is set to 0 in branches that show neither button.
    /// </summary>
    CostType mCostType = CostType.None;

    int mCostNum = 0;


    /// <summary>
    /// Index of the selected tab, also used as the index into mMarryConfig.weddings; it stays -1
    /// until OnTabSelect runs, and the range checks then make GetCost return 0 and GetCostType
    /// return None.
    /// </summary>
    int mCurSelectIndex = -1;

    /// <summary>
    /// Created in OnInit; Tick only advances it while the host is in REMOVE_ENGAGED.
    /// </summary>
    UECounter mCounter = null;

    public override void OnInit()
    {
        base.OnInit();

        if (TabView != null)
        {
            // OnTabInit hands each spec cell its tab index, and OnTabSelect records the chosen
            // index and redraws the panel.
            TabView.Init(OnTabInit, OnTabSelect);
            TabView.UpdateView();
        }

        if (BuyBtn != null)
        {
            BuyBtn.SetOnClickCallback(OnBuyClick);
        }

        if (UpBtn != null)
        {
            UpBtn.SetOnClickCallback(OnUpClick);
        }

        if (NextPageBtn != null)
        {
            NextPageBtn.SetOnClickCallback(OnNextPageClick);
        }

        if (RemoveEngagedBtn != null)
        {
            RemoveEngagedBtn.SetOnClickCallback(OnRemoveEngagedClick);
        }
        if (RevokeRemoveBtn != null)
        {
            RevokeRemoveBtn.SetOnClickCallback(OnRevokeClick);
        }
        if (ForceRemoveBtn != null)
        {
            ForceRemoveBtn.SetOnClickCallback(OnForceClick);
        }
        if (AgreeRemoveBtn != null)
        {
            AgreeRemoveBtn.SetOnClickCallback(OnAgreeClick);
        }

        // Tick passes elapsed milliseconds to IncCounter, so this period of 1000 is in
        // milliseconds.
        mCounter = new UECounter();
        mCounter.period = 1000;
    }

    public override void OnShow()
    {
        base.OnShow();
        // Fetched on every show, so Refresh reads the current config and marriage data rather than
        // values cached at init.
        mMarryConfig = UEDataUtil.GetMarryConfig();
        mHostPlayer = UEGlobal.GetHostPlayer();
        mHostMarry = UEGlobal.GetHostMerry();
        Refresh();
    }

    void OnTabInit(DlgGridCell cell, int index)
    {
        DlgMarrySpecCell specCell = cell as DlgMarrySpecCell;
        if (specCell != null)
        {
            specCell.SetWedSpecIndex(index);
        }
    }

    void OnTabSelect(DlgGridCell cell, int index)
    {
        // The selected index drives the cost lookup and the wedding_index branches in Refresh, so
        // the panel is redrawn at once.
        mCurSelectIndex = index;
        Refresh();
    }
    public void Refresh()
    {
        // CoupleInfo is required because both state branches read its fields.
        if (mMarryConfig == null || mHostPlayer == null || mHostMarry == null || mHostMarry.CoupleInfo == null)
        {
            return;
        }

        if (TabView != null)
        {
            // Every spec cell redraws itself, keeping each option's display in step with the
            // couple data.
            for (int i = 0; i < TabView.GetCellCount(); ++i)
            {
                var cell = TabView.GetCell(i) as DlgMarrySpecCell;
                if (cell != null)
                {
                    cell.Refresh();
                }
            }
        }

        // Only the ENGAGEMENT and REMOVE_ENGAGED states change the UI; any other state leaves the
        // panel as it was.
        if (mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT)
        {
            if (NormalRoot != null)
            {
                NormalRoot.SetActive(true);
            }

            if (RemoveSendRoot != null)
            {
                RemoveSendRoot.SetActive(false);
            }

            if (RemoveRecRoot != null)
            {
                RemoveRecRoot.SetActive(false);
            }

            // With -1 the buy button is shown. With 0, tab 0 shows GotFlag and tab 1 shows the
            // upgrade button. With 1, both buttons are hidden and GotFlag appears only on tab 1.
            // Other values match no case and leave the buttons unchanged.
            switch (mHostMarry.CoupleInfo.wedding_index)
            {
                case -1:
                    {
                        if (BuyBtn != null)
                        {
                            BuyBtn.Show(true);
                        }

                        if (GotFlag != null)
                        {
                            GotFlag.SetActive(false);
                        }

                        if (UpBtn != null)
                        {
                            UpBtn.Show(false);
                        }

                        // Cost type and amount come from the selected tab's cost_type and
                        // cost_num; for example, a cost_type of 3 gives Diamond and the
                        // gold-diamond sprite.
                        mCostType = GetCostType(false);

                        if (BuyCostIcon != null)
                        {
                            BuyCostIcon.spriteName = GetCostSp(mCostType);
                        }

                        mCostNum = GetCost(false);
                        if (BuyCostLabel != null)
                        {
                            BuyCostLabel.text = mCostNum.ToString();
                        }
                    }

                    break;
                case 0:
                    {
                        // With wedding_index 0 and a tab other than 0 or 1 selected, such as the
                        // initial -1, neither branch runs and the buttons keep their previous
                        // state.
                        if (mCurSelectIndex == 0)
                        {
                            if (BuyBtn != null)
                            {
                                BuyBtn.Show(false);
                            }
                            if (GotFlag != null)
                            {
                                GotFlag.SetActive(true);
                            }
                            if (UpBtn != null)
                            {
                                UpBtn.Show(false);
                            }
                            mCostNum = 0;

                        }
                        else if (mCurSelectIndex == 1)
                        {
                            if (BuyBtn != null)
                            {
                                BuyBtn.Show(false);
                            }
                            if (GotFlag != null)
                            {
                                GotFlag.SetActive(false);
                            }
                            if (UpBtn != null)
                            {
                                UpBtn.Show(true);
                            }
                            // Upgrading reads upgrade_type and upgrade_num instead of cost_type
                            // and cost_num.
                            mCostType = GetCostType(true);

                            if (UpCostIcon != null)
                            {
                                UpCostIcon.spriteName = GetCostSp(mCostType);
                            }

                            mCostNum = GetCost(true);
                            if (UpCostLabel != null)
                            {
                                UpCostLabel.text = mCostNum.ToString();
                            }
                        }
                    }

                    break;
                case 1:
                    {
                        if (BuyBtn != null)
                        {
                            BuyBtn.Show(false);
                        }

                        if (UpBtn != null)
                        {
                            UpBtn.Show(false);
                        }

                        if (GotFlag != null)
                        {
                            GotFlag.SetActive(mCurSelectIndex == 1);
                        }
                        mCostNum = 0;
                    }

                    break;
            }
        }
        else if (mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED)
        {
            if (NormalRoot != null)
            {
                NormalRoot.SetActive(false);
            }

            // The host is the sender when the couple's remove_eng_sponser equals the host CID;
            // exactly one of the sender and receiver roots is then active.
            bool isSender = false;
            if (mHostMarry.CoupleInfo != null && mHostMarry.CoupleInfo.remove_eng_sponser == mHostPlayer.CID)
            {
                isSender = true;
            }
            if (RemoveSendRoot != null)
            {
                RemoveSendRoot.SetActive(isSender);
            }

            if (RemoveRecRoot != null)
            {
                RemoveRecRoot.SetActive(!isSender);
            }

            // Fills the countdown label or force button of whichever root was just activated.
            SetForceInfo();
        }
    }

    void SetForceInfo()
    {
        if (mMarryConfig == null || mHostPlayer == null || mHostMarry == null || mHostMarry.CoupleInfo == null)
        {
            return;
        }

        if (mHostPlayer.MarriageState != UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED)
        {
            return;
        }

        bool isSender = false;
        if (mHostMarry.CoupleInfo.remove_eng_sponser == mHostPlayer.CID)
        {
            isSender = true;
        }

        // Remaining time is the removal timeout minus server time. For example, timeout 5000 and
        // server time 4400 give 600, which is formatted by TimeLengthToString, while server time
        // 5100 gives -100.
        int leftTime = (int)mHostMarry.CoupleInfo.remove_eng_timeout - UEGlobal.GetGame().GetServGMTTime();
        string timeStr = UIUtility.TimeLengthToString(leftTime);
        // Once the remainder is negative, the sender's countdown label is replaced by the force
        // button; the receiver's label is simply hidden and no button appears.
        if (isSender)
        {
            if (leftTime < 0)
            {
                if (ForceRemoveBtn != null)
                {
                    ForceRemoveBtn.Show(true);
                }
                if (SenderForceLabel != null)
                {
                    SenderForceLabel.gameObject.SetActive(false);
                }
            }
            else
            {
                if (ForceRemoveBtn != null)
                {
                    ForceRemoveBtn.Show(false);
                }
                if (SenderForceLabel != null)
                {
                    SenderForceLabel.gameObject.SetActive(true);
                    SenderForceLabel.text = string.Format(UEGlobal.GetString("ENGAGE_REMOVE_SENDER_TIME"), timeStr);
                }
            }
        }
        else
        {
            if (leftTime < 0)
            {
                if (ReceiverForceLabel != null)
                {
                    ReceiverForceLabel.gameObject.SetActive(false);
                }
            }
            else
            {
                if (ReceiverForceLabel != null)
                {
                    ReceiverForceLabel.gameObject.SetActive(true);
                    ReceiverForceLabel.text = string.Format(UEGlobal.GetString("ENGAGE_REMOVE_RECEIVE_TIME"), timeStr);
                }
            }
        }
    }
    protected override void Tick()
    {
        base.Tick();
        if (mCounter != null && mHostPlayer != null && mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED)
        {
            // Time.deltaTime is in seconds, so multiplying by 1000 gives the milliseconds the
            // counter period uses.
            uint delta = (uint)(Time.deltaTime * 1000);
            if (mCounter.IncCounter(delta))
            {
                // Each time the counter fires, it is reset and the countdown text is redrawn.
                mCounter.Reset(false);
                SetForceInfo();
            }
        }
    }
    CostType GetCostType(bool isUp)
    {
        if (mMarryConfig == null)
        {
            return CostType.None;
        }
        // Out-of-range indexes, including the initial -1, give None, for which GetCostSp returns
        // an empty sprite name.
        if (mCurSelectIndex >= 0 && mCurSelectIndex < mMarryConfig.weddings.Length)
        {
            int type = 0;
            if (isUp == true)
            {
                type = mMarryConfig.weddings[mCurSelectIndex].upgrade_type;
            }
            else
            {
                type = mMarryConfig.weddings[mCurSelectIndex].cost_type;
            }

            // The stored int is cast to CostType, so 1, 2 and 3 map to Gold, BindDiamond and
            // Diamond; other values pass through without matching any named member.
            return (CostType)type;
        }
        return CostType.None;
    }

    /// <summary>
    /// Builds the cost phrase for the confirmation text by appending localized unit strings to the
    /// amount; None and unknown types give an empty string.
    /// </summary>
    string GetCostTypeStr(CostType type, long cost)
    {
        if (type == CostType.Gold)
        {
            return cost.ToString() + UEGlobal.GetString("BUY_WEDDING_COST_GOLD");
        }
        else if (type == CostType.BindDiamond)
        {
            UEHostTreasure treasureObj = UEGlobal.GetHostTreasure();
            if (treasureObj == null)
            {
                return string.Empty;
            }
            // When bound currency can't cover the cost but some exists, the phrase splits the
            // price: cost 100 with BindCash 30 reads as 30 in bound units plus 70 in diamonds.
            // With no bound currency at all, the whole cost is shown in diamonds.
            if (!treasureObj.CheckBindCash(cost))
            {
                if (treasureObj.BindCash > 0)
                {
                    long diamond = cost - treasureObj.BindCash;
                    return treasureObj.BindCash + UEGlobal.GetString("BUY_WEDDING_COST_BLUE") + diamond + UEGlobal.GetString("BUY_WEDDING_COST_DIAMOND");
                }
                return cost.ToString() + UEGlobal.GetString("BUY_WEDDING_COST_DIAMOND");
            }
            else
            {
                return cost.ToString() + UEGlobal.GetString("BUY_WEDDING_COST_BLUE");
            }

        }
        else if (type == CostType.Diamond)
        {
            return cost.ToString() + UEGlobal.GetString("BUY_WEDDING_COST_DIAMOND");
        }
        return string.Empty;
    }

    string GetCostSp(CostType type)
    {
        if (type == CostType.Gold)
        {
            return "common_ico_gold";
        }
        else if (type == CostType.Diamond)
        {
            return "common_ico_diamond_gold";
        }
        else if (type == CostType.BindDiamond)
        {
            return "common_ico_diamond_blue";
        }
        return string.Empty;
    }

    int GetCost(bool isUp)
    {
        if (mMarryConfig == null)
        {
            return 0;
        }
        if (mCurSelectIndex >= 0 && mCurSelectIndex < mMarryConfig.weddings.Length)
        {
            if (isUp == true)
            {
                return mMarryConfig.weddings[mCurSelectIndex].upgrade_num;
            }
            return mMarryConfig.weddings[mCurSelectIndex].cost_num;
        }
        return 0;
    }

    void OnBuyClick()
    {
        // Same range check as GetCost, so a click with no valid tab selected does nothing.
        if (mCurSelectIndex < 0 || mMarryConfig == null || mCurSelectIndex >= mMarryConfig.weddings.Length)
        {
            return;
        }
        string str = string.Empty;
        string title = UEGlobal.GetString("BUY_WEDDING_TITLE");
        int cost = mMarryConfig.weddings[mCurSelectIndex].cost_num;
        int type = mMarryConfig.weddings[mCurSelectIndex].cost_type;
        // Only tabs 0 and 1 have their own message keys; any other index leaves str empty.
        if (mCurSelectIndex == 0)
        {
            str = string.Format(UEGlobal.GetString("BUY_WEDDING_TYPE0"), GetCostTypeStr((CostType)type, cost), (string.Empty));
        }
        else if (mCurSelectIndex == 1)
        {
            str = string.Format(UEGlobal.GetString("BUY_WEDDING_TYPE1"), GetCostTypeStr((CostType)type, cost), (string.Empty));
        }
        // The cost, type and index captured here travel as the box's extra arguments, so
        // DelegateMsgBox acts on the values shown to the player even if the tab changes before
        // confirming.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, str, title, DelegateMsgBox, cost, type, mCurSelectIndex);
    }

    void DelegateMsgBox(DlgMsgBox.MB_BUTTON whichBtn, object costObj = null, object costTypeObj = null, object indexObj = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // The arguments are unboxed as int, matching the int values boxed in OnBuyClick and
            // OnUpClick; boxing any other type there would make these casts throw
            // InvalidCastException.
            int cost = (int)costObj;
            int costType = (int)costTypeObj;
            int selectIndex = (int)indexObj;
            SelectWedding(cost, costType, selectIndex);
        }
    }

    void OnUpClick()
    {
        if (mCurSelectIndex < 0 || mMarryConfig == null || mCurSelectIndex >= mMarryConfig.weddings.Length)
        {
            return;
        }
        string str = string.Empty;
        string title = UEGlobal.GetString("BUY_WEDDING_TITLE");
        int cost = mMarryConfig.weddings[mCurSelectIndex].upgrade_num;
        int type = mMarryConfig.weddings[mCurSelectIndex].upgrade_type;
        str = string.Format(UEGlobal.GetString("UP_WEDDING_TYPE"), GetCostTypeStr((CostType)type, cost), (string.Empty));

        // Upgrading shares the box and callback used for buying, so SelectWedding handles both
        // paths.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, str, title, DelegateMsgBox, cost, type, mCurSelectIndex);
    }

    /// <summary>
    /// Values match the cost_type and upgrade_type integers in the config, and the literals 1 and 2
    /// tested in SelectWedding.
    /// </summary>
    enum CostType
    {
        None = 0,
        Gold = 1,
        BindDiamond = 2,
        Diamond = 3,
    }

    void SelectWedding(int cost, int costType, int index)
    {
        if (mMarryConfig == null || mHostMarry == null || mHostMarry.CoupleInfo == null)
        {
            return;
        }
        // With no treasure object, the funds check is skipped and the request is still sent.
        UEHostTreasure treasureObj = UEGlobal.GetHostTreasure();
        if (treasureObj != null)
        {
            // Type 1 (Gold) is checked with CheckMoney; every other type goes through CheckCash,
            // with bound currency tried first only for type 2 (BindDiamond). A failed check
            // returns before anything is sent.
            if (costType == 1)
            {
                if (!treasureObj.CheckMoney(cost))
                {
                    return;
                }
            }
            else
            {
                bool useBindFirst = costType == 2;
                long bindNum = 0;
                if (!treasureObj.CheckCash(cost, ref bindNum, useBindFirst, true))
                {
                    return;
                }
            }
        }
        // Sends the couple's current wedding_index together with the chosen tab index.
        UEC2SCmd.SelectWedding(mHostMarry.CoupleInfo.wedding_index, index);
    }

    void OnNextPageClick()
    {
        DlgMarriageInfoEngagedMain mainDlg = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedMain>();
        if (mainDlg != null)
        {
            // Switches the parent dialog to its dress tab; nothing happens if that dialog is not
            // found.
            mainDlg.TabSelect(DlgMarriageInfoEngagedMain.ENGAGED_MAIN_CHILD.EngagedDress);
        }
    }

    void OnRemoveEngagedClick()
    {
        // Starting a removal needs confirmation; RemoveEngagedHandler then sends code 0.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("ENGAGE_REMOVE_POPUP"), string.Empty, RemoveEngagedHandler);
    }

    void RemoveEngagedHandler(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SDlv.RemoveEngagedMent(0);
        }
    }

    void OnRevokeClick()
    {
        // Revoking sends code 1 directly, without a confirmation box.
        UEC2SDlv.RemoveEngagedMent(1);
    }

    void OnForceClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("ENGAGE_REMOVE_FORCE_POPUP"), string.Empty, ForceRemoveEngagedHandler);
    }

    void ForceRemoveEngagedHandler(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // A confirmed force removal sends code 2.
            UEC2SDlv.RemoveEngagedMent(2);
        }
    }

    void OnAgreeClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("ENGAGE_REMOVE_AGREE_POPUP"), string.Empty, AgreeRemoveEngagedHandler);
    }

    void AgreeRemoveEngagedHandler(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // A confirmed agreement also sends code 2.
            UEC2SDlv.RemoveEngagedMent(2);
        }
    }
}
