/*
 * Renders one VIP gift row: its state objects, original and sale prices, title and up to five
 * reward entries in a grid, plus the buy button. Init maps the row index to config level index +
 * 1, finds the batch award whose id matches, and collects its non-empty award slots into
 * mAwardList. OnCreateAwardCell then reads mAwardList for each grid cell. OnBuyGiftClick checks
 * the price against the player's cash and sends the purchase for that level, optionally after a
 * confirmation box.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgVipGiftCell : DlgGridCell
{
    public class AwardData
    {
        public int id;
        public int num;
    }

    public UILabel TitleLabel;

    public UISprite ItemSprite;
	public GameObject UnReachObj;
    public GameObject BuyObj;
    public GameObject FinishObj;
    public DlgGridView GridView;
    public DlgButton BuyGiftBtn;
    public UILabel PriceLabel;
    public UILabel PriceOnSaleLabel;

    UEHostVip mVip;
    int mCellIndex;
    List<AwardData> mAwardList = new List<AwardData>();

    public void Init(int id, int index, DlgVIPGift.CellState state)
    {
        // The list is cleared before the early returns, so mAwardList never keeps entries from an
        // earlier Init, even when this call returns early.
        mAwardList.Clear();
        mCellIndex = index;

        UEHostUser user = UEGlobal.GetHostUser();

        if (user == null)
        {
            return;
        }

        mVip = user.VipInfo;
        if (mVip == null)
        {
            return;
        }

        
        // For each state value, exactly one of the three state objects is active.
        if (state == DlgVIPGift.CellState.State_Buy)
        {
			UnReachObj.SetActive(false);
            BuyObj.SetActive(true);
            FinishObj.SetActive(false);
        }
        else if (state == DlgVIPGift.CellState.State_Done)
        {
			UnReachObj.SetActive(false);
            BuyObj.SetActive(false);
            FinishObj.SetActive(true);
        }
        else if (state == DlgVIPGift.CellState.State_Todo)
        {
			UnReachObj.SetActive(true);
            BuyObj.SetActive(false);
            FinishObj.SetActive(false);
        }

        VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
        if (vipConfig == null)
        {
            return;
        }
        if(PriceLabel != null)
        {
            // Row index 0 reads level_conf[1], matching the parent list, which skips level 0.
            PriceLabel.text = vipConfig.level_conf[mCellIndex + 1].award_gift_original_price.ToString();
        }
        if (PriceOnSaleLabel != null)
        {
            PriceOnSaleLabel.text = vipConfig.level_conf[mCellIndex + 1].award_gift_price.ToString();
        }
        UIDataBatchAward batch = new UIDataBatchAward();

        // If no entry matches id, batch stays the freshly created instance, and its title and
        // award slots are read as they are.
        List<UIDataBatchAward> lstbatch = UIDataUtil.GetLstBatchAward();
        for (int i = 0; i < lstbatch.Count; i++)
        {
            if (lstbatch[i].id == id)
            {
                batch = lstbatch[i];
                break;
            }
        }

        if (batch != null)
        {
            // A slot is kept only when its id is non-zero and its amount is positive. Kept slots
            // stay in slot order.
            if (batch.award_id1 != 0 && batch.award_mount1 > 0)
            {
                AwardData info = new AwardData();
                info.id = batch.award_id1;
                info.num = batch.award_mount1;
                mAwardList.Add(info);
            }

            if (batch.award_id2 != 0 && batch.award_mount2 > 0)
            {
                AwardData info = new AwardData();
                info.id = batch.award_id2;
                info.num = batch.award_mount2;
                mAwardList.Add(info);
            }

            if (batch.award_id3 != 0 && batch.award_mount3 > 0)
            {
                AwardData info = new AwardData();
                info.id = batch.award_id3;
                info.num = batch.award_mount3;
                mAwardList.Add(info);
            }

            if (batch.award_id4 != 0 && batch.award_mount4 > 0)
            {
                AwardData info = new AwardData();
                info.id = batch.award_id4;
                info.num = batch.award_mount4;
                mAwardList.Add(info);
            }

            if (batch.award_id5 != 0 && batch.award_mount5 > 0)
            {
                AwardData info = new AwardData();
                info.id = batch.award_id5;
                info.num = batch.award_mount5;
                mAwardList.Add(info);
            }

            if (TitleLabel != null)
            {
                TitleLabel.text = batch.name;
            }
        }

        if (GridView != null)
        {
            GridView.Init(mAwardList.Count, OnCreateAwardCell);
            GridView.UpdateView();
        }

        if (BuyGiftBtn != null)
        {
            BuyGiftBtn.SetOnClickCallback(OnBuyGiftClick);
        }
    }

    public void OnCreateAwardCell(DlgGridCell item, int index)
    {
        DlgAwardCell cell = item.GetComponent<DlgAwardCell>();
        if (cell != null && mAwardList[index] != null)
        {
            AwardType type = AwardType.None;
            // Per this mapping, -2 becomes Money, -1 becomes BindCash, positive ids become Item,
            // and anything else stays None. The id is then cast to uint for InitAward.
            if (mAwardList[index].id == -2)
            {
                type = AwardType.Money;
            }
            else if (mAwardList[index].id == -1)
            {
                type = AwardType.BindCash;
            }
            else if (mAwardList[index].id > 0)
            {
                type = AwardType.Item;
            }

            cell.InitAward(type, mAwardList[index].num, (uint)mAwardList[index].id);
        }
    }

    public void OnBuyGiftClick()
    {
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            return;
        }

        VIP_CONFIG vipConfig = UEDataUtil.GetVipConfig();
        if (vipConfig == null)
        {
            return;
        }

        long curNumber = 0;
        // CheckCash fills curNumber through ref. When the price is not covered, an error tip is
        // shown and nothing is sent.
        if (false == hostTreasure.CheckCash(vipConfig.level_conf[mCellIndex + 1].award_gift_price, ref curNumber))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("VIPGIFT_LACK_MONEY"),
                DlgTipMan.MessageType.ERROR);
            return;
        }

        if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
        {
            string wishID = string.Format(UEGlobal.GetString("VIPGIFT_CASH_PAY_CONFIRM"),
                        vipConfig.level_conf[mCellIndex + 1].award_gift_price);

            // The level number travels as info1 of the message box and is cast back to byte in the
            // callback. Only the OK button sends the purchase.
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, wishID, string.Empty, delegate(DlgMsgBox.MB_BUTTON witchbth, object info1, object info2, object info3)
            {
                if (witchbth == DlgMsgBox.MB_BUTTON.OK)
                {
                    UEC2SCmd.BuyVipGift((byte)info1);
                }
            }, (byte)(mCellIndex + 1));
        }
        else
        {
            // Without the double-check switch, the purchase is sent at once for level mCellIndex +
            // 1.
            UEC2SCmd.BuyVipGift((byte)(mCellIndex + 1));
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mAwardList = null;
    }
}
