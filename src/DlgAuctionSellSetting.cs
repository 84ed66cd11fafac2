/*
 * Drives the panel for listing an item at auction. SetAuctionItem loads the item's price limits
 * and per-unit deposit fee, picks defaults and sets up every control. After that, the price and
 * count buttons, the text inputs and the slider each change only mPrice or mSellCount and then
 * call ResetPriceOrCount, which redraws all fields and labels from those two values. The panel
 * handles both a first listing from a bag slot (DoAuction re-checks the slot and sends
 * AuctionOpen) and a relisting identified by a mail id, where count editing is locked and
 * ReAuctionHandler or PutBagHandler sends the command. The handlers depend on the item and limits
 * that SetAuctionItem stores.
 */
using UnityEngine;

public class DlgAuctionSellSetting : DlgPanel
{
    // 物品图标
    public DlgInventoryItem InventoryItem;
    // 物品图标
    public DlgButton ItemBtn = null;

    // 降价
    public DlgButton PriceReduceBtn;
    // 售价输入
    public UIInput PriceInput;
    // 加价
    public DlgButton PriceAddBtn;

    // 减少数目
    public DlgButton CountReduceBtn;
    // 数目输入
    public UIInput CountInput;
    // 增加数目
    public DlgButton CountAddBtn;

    // 取最低价
    public DlgButton PriceMinBtn;
    // 取最高价
    public DlgButton PriceMaxBtn;
    // 滑动条
    public UISlider PriceSlider;

    // 手续费，比如3%
    public UILabel CostPercentLabel;
    // 手续费，物品总价*3%的那个值
    public UILabel CostNumLabel;
    // 代保管费
    public UILabel SellCostLabel;
    // 拍卖节点
    public GameObject AuctionNode;
    // 拍卖按钮
    public DlgButton AuctionBtn;
    // 拍卖总价
    public UILabel TotalPriceLabel;
    // 二次上架节点
    public GameObject ReAuctionNode;
    // 二次上架按钮
    public DlgButton ReAuctionBtn;
    // 取回物品按钮
    public DlgButton PutBagBtn;
    // 二次上架总价
    public UILabel ReTotalPriceLabel;

    /// <summary>
    /// Currency icons. OnInit gives each non-null entry the main atlas and a blue or gold diamond
    /// sprite, chosen by the district's auction currency setting.
    /// </summary>
    public UISprite[] diamonds;

    private uint mPriceTopLimit; // 售价上限
    private uint mPriceLowLimit; // 售价下线
    /// <summary>
    /// Upper limit minus lower limit, set in SetAuctionItem. It maps the slider's 0 to 1 value onto
    /// prices and back.
    /// </summary>
    private uint mPriceSection; // 售价区间
    private UEIvtrItem mItem;
    /// <summary>
    /// Bag slot and bag index the item came from. DoAuction uses them to look the item up again
    /// before sending.
    /// </summary>
    private int mItemSlot;
    private int mBagIndex;
    /// <summary>
    /// Number of units to list. The count handlers keep it at 1 or more and, once an item is
    /// loaded, no higher than the stack size.
    /// </summary>
    private int mSellCount;
    private uint mPrice;
    /// <summary>
    /// Per-unit deposit fee looked up from the item's quality. The deposit label and DoAuction's
    /// funds check multiply it by mSellCount.
    /// </summary>
    private int mSellCost; // 手续费
    /// <summary>
    /// Identifies a relisted item. Only the relist and take-back commands send it.
    /// </summary>
    private ushort mMailId;
    private const uint HOUR_72_TIME = 3 * 24 * 3600; // 3个整天的秒数

    // 初始化
    public override void OnInit()
    {
        base.OnInit();

        for (int i = 0; i < diamonds.Length; i++)
        {
            if (diamonds[i] != null)
            {
                diamonds[i].atlas = UEGlobal.GetAtlasMan().GetAltas(UIAtlasMan.AtlasType.Main);
                if (UEDistrictConf.IsAuctionGetBindCash())
                {
                    diamonds[i].spriteName = "common_ico_diamond_blue";
                }
                else
                {
                    diamonds[i].spriteName = "common_ico_diamond_gold";
                }
            }
        }

        // 降价
        if (PriceReduceBtn != null)
        {
            // The same handler is registered for click and for the keep-press tick, so a tap moves
            // the price by one and holding the button keeps stepping.
            PriceReduceBtn.SetKeepPressTickCallback(PriceReduceHandler);
            PriceReduceBtn.SetOnClickCallback(PriceReduceHandler);
        }
        // 加价
        if (PriceAddBtn != null)
        {
            PriceAddBtn.SetKeepPressTickCallback(PriceAddHandler);
            PriceAddBtn.SetOnClickCallback(PriceAddHandler);
        }
        if (CountAddBtn != null)
        {
            CountAddBtn.SetKeepPressTickCallback(CountAddHandler);
            CountAddBtn.SetOnClickCallback(CountAddHandler);
        }
        if (CountReduceBtn != null)
        {
            CountReduceBtn.SetKeepPressTickCallback(CountReduceHandler);
            CountReduceBtn.SetOnClickCallback(CountReduceHandler);
        }
        if (PriceMinBtn != null)
        {
            PriceMinBtn.SetOnClickCallback(PriceMinHandler);
        }
        if (PriceMaxBtn != null)
        {
            PriceMaxBtn.SetOnClickCallback(PriceMaxHandler);
        }
        if (PriceInput != null)
        {
            // Typed text goes through PriceInputHandler, which clamps the value and writes it back
            // through ResetPriceOrCount.
            PriceInput.onChange.Add(new EventDelegate(PriceInputHandler));
        }
        if (CountInput != null)
        {
            CountInput.onChange.Add(new EventDelegate(CountInputHandler));
        }
        if (AuctionBtn != null)
        {
            AuctionBtn.SetOnClickCallback(DoAuction);
        }
        if (PriceSlider != null)
        {
            PriceSlider.onChange.Add(new EventDelegate(PriceSliderChange));
        }
        if (ReAuctionBtn != null)
        {
            ReAuctionBtn.SetOnClickCallback(ReAuctionHandler);
        }
        if (PutBagBtn != null)
        {
            PutBagBtn.SetOnClickCallback(PutBagHandler);
        }
        if (ItemBtn != null)
        {
            ItemBtn.SetOnClickCallback(ShowHoverHandler);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        if (CostPercentLabel != null && UEGlobal.GetAuctionMan() != null)
        {
            // GetTax is used as a fraction here, so a tax of 0.03 is shown as 3%.
            CostPercentLabel.text = (UEGlobal.GetAuctionMan().GetTax() * 100).ToString() + "%";
        }
    }

    // 设置拍卖物品
    public void SetAuctionItem(UEIvtrItem item, int bagIndex = 0, int slot = 0, bool isReOpen = false, ushort mailId = 0)
    {
        mItem = item;
        mItemSlot = slot;
        mBagIndex = bagIndex;
        mMailId = mailId;

        if (InventoryItem != null)
        {
            InventoryItem.SetItem(item, -1);
        }

        uint expire_date = item.ExpireDate;

        DATA_TYPE dataType;
        // Price limits come from the item's essence template. If no essence is found, the limits
        // from the previously shown item stay in place.
        DATA_ESSENCE essence = (UEGlobal.GetGame().DataMan.GetData(item.Tid, ID_SPACE.ID_SPACE_ESSENCE, out dataType) as DATA_ESSENCE);
        if (essence != null)
        {
            mPriceTopLimit = essence.item_prop.auction_price_max;
            mPriceLowLimit = essence.item_prop.auction_price_min;
            // Computed in uint; a min of 100 and a max of 200 give a section of 100.
            mPriceSection = mPriceTopLimit - mPriceLowLimit;
        }


        SPECIAL_ID_CONFIG cfg = UEDataUtil.GetSpecialIDConfig();
        if (cfg != null)
        {
            // The deposit fee table in the special-ID config is indexed by item quality.
            mSellCost = cfg.auction_deposit_fee[item.Quality];
        }

        // A new listing starts with the whole stack at the lowest allowed price.
        mSellCount = item.Count;
        mPrice = mPriceLowLimit;

        // Pushes these defaults into the inputs, slider and labels before the buttons are used.
        ResetPriceOrCount();

        if (AuctionNode != null)
        {
            // A first listing shows the auction button group; a relist shows the relist and
            // take-back group instead.
            AuctionNode.SetActive(!isReOpen);
        }
        if (ReAuctionNode != null)
        {
            ReAuctionNode.SetActive(isReOpen);
        }

        // 如果是二次上架，则不可修改数量
        if (isReOpen)
        {
            if (CountAddBtn != null)
            {
                CountAddBtn.SetEnable(false, true);
            }
            if (CountReduceBtn != null)
            {
                CountReduceBtn.SetEnable(false, true);
            }
            if (CountInput != null)
            {
                CountInput.enabled = false;
            }
        }
        else
        {
            // Count editing is re-enabled for a first listing, because a relist shown earlier on
            // the same panel leaves these controls disabled.
            if (CountAddBtn != null)
            {
                CountAddBtn.SetEnable(true, true);
            }
            if (CountReduceBtn != null)
            {
                CountReduceBtn.SetEnable(true, true);
            }
            if (CountInput != null)
            {
                CountInput.enabled = true;
            }
        }
    }

    // 拍卖
    public void DoAuction()
    {
        // PriceInputHandler only caps the upper bound, so a typed price below the minimum is
        // rejected here.
        if (mPrice < mPriceLowLimit || mPrice > mPriceTopLimit)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("AUCTION_PRICE_SECTION"), mPriceLowLimit, mPriceTopLimit), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        // 代保管费
        int cost = mSellCost * mSellCount;

        // The deposit required is fee times count: a fee of 10 for 5 units needs 50. If the host
        // has no treasure or CheckMoney fails, nothing is sent.
        if (UEGlobal.GetHostTreasure() == null ||
            !UEGlobal.GetHostTreasure().CheckMoney(cost, true))
        {
            return;
        }

        // 重新检查物品
        UEInventory pack = UEGlobal.GetHostPack((IVTR_TYPE)mBagIndex);
        // The slot is read again when submitting. A missing item, a different template id or fewer
        // units than mSellCount shows an error and closes the panel instead of sending.
        UEIvtrItem tmpItem = pack == null ? null : pack.GetItem(mItemSlot);
        if (tmpItem == null || tmpItem.Tid != mItem.Tid || tmpItem.Count < mSellCount)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PACK_ERRO"), DlgTipMan.MessageType.ERROR, false);
            Close();
            return;
        }

        // Sends template id, bag, slot, count and unit price. The panel is not closed after
        // sending.
        UEC2SCmd.AuctionOpen(mItem.Tid, mBagIndex, (uint)mItemSlot, (uint)mSellCount, mPrice);

    }

    // 售价输入框值改变
    private void PriceInputHandler()
    {
        uint tmpPrice;
        // A failed parse leaves tmpPrice at 0. Nothing here rejects that; only the lower-limit
        // check on submit does.
        uint.TryParse(PriceInput.value, out tmpPrice);

        if (tmpPrice > mPriceTopLimit)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PRICE_LIMIT"), DlgTipMan.MessageType.ERROR, false);
            tmpPrice = mPriceTopLimit;
        }

        mPrice = tmpPrice;

        // Writes the clamped value back to the field, so typing 999 with a max of 200 shows 200.
        ResetPriceOrCount();
    }

    // 数目输入框值改变
    private void CountInputHandler()
    {
        int tmpCount;
        // Empty or non-numeric text parses as 0 and becomes 1. With a stack of 5, typing 9 becomes
        // 5.
        int.TryParse(CountInput.value, out tmpCount);

        if (tmpCount < 1)
        {
            tmpCount = 1;
        }

        // With no item loaded there is no upper cap.
        if (mItem != null && tmpCount > mItem.Count)
        {
            tmpCount = mItem.Count;
        }

        mSellCount = tmpCount;

        ResetPriceOrCount();
    }

    // 降价
    private void PriceReduceHandler()
    {
        // Stops at the lower limit, so the uint price never steps below it.
        if (mPrice <= mPriceLowLimit)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PRICE_LIMIT"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        mPrice--;

        ResetPriceOrCount();
    }

    // 加价
    private void PriceAddHandler()
    {
        // Stops at the upper limit and shows the same notice as stepping down.
        if (mPrice >= mPriceTopLimit)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PRICE_LIMIT"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        mPrice++;

        ResetPriceOrCount();
    }

    // 增加数目
    private void CountAddHandler()
    {
        // Stops at the stack size. Without a loaded item the count can rise without limit.
        if (mItem != null && mSellCount >= mItem.Count)
        {
            return;
        }

        mSellCount++;

        ResetPriceOrCount();
    }

    // 减少数目
    private void CountReduceHandler()
    {
        // Keeps at least one unit.
        if (mSellCount <= 1)
        {
            return;
        }

        mSellCount--;

        ResetPriceOrCount();
    }

    // 取最低价
    private void PriceMinHandler()
    {
        mPrice = mPriceLowLimit;

        ResetPriceOrCount();
    }

    // 取最高价
    private void PriceMaxHandler()
    {
        // Only applies once an item has been set.
        if (mItem != null)
        {
            mPrice = mPriceTopLimit;

            ResetPriceOrCount();
        }
    }

    // 滑动条
    private void PriceSliderChange()
    {
        // Maps the slider linearly onto the limits and rounds by adding 0.5 before the cast. For
        // example, min 100, section 100 and slider 0.333 give 100 + 33.3 + 0.5 = 133.8, which
        // becomes 133.
        mPrice = (uint)(mPriceLowLimit + mPriceSection * PriceSlider.value + 0.5f);
        ResetPriceOrCount();
    }

    // 不触发输入框的change回调，重置拍卖时的价格和数目
    private void ResetPriceOrCount()
    {
        if (CountInput != null)
        {
            // Writes without callbacks, because the input handlers themselves call this method.
            CountInput.SetValueNotCallBack(mSellCount.ToString());
        }
        if (PriceInput != null)
        {
            PriceInput.SetValueNotCallBack(mPrice.ToString());
        }
        if (mItem != null)
        {
            if (PriceSlider != null)
            {
                float tmpPrecent = 0;
                // A price below the minimum, which typing can produce, puts the slider at its left
                // end.
                if (mPrice < mPriceLowLimit)
                {
                    tmpPrecent = 0;
                }
                else
                {
                    tmpPrecent = mPrice - mPriceLowLimit;
                }

                // When the limits are equal, the slider is left where it is. Otherwise, for
                // example, price 150 with min 100 and section 100 puts it at 0.5.
                if (mPriceSection != 0)
                {
                    PriceSlider.SetValueNotCallBack(tmpPrecent / mPriceSection);
                }
            }
        }
        if (TotalPriceLabel != null)
        {
            // An int multiplied by a uint is computed as long in C#, so this total is not wrapped
            // at 32 bits.
            TotalPriceLabel.text = (mSellCount * mPrice).ToString();
        }
        if (ReTotalPriceLabel != null)
        {
            ReTotalPriceLabel.text = (mSellCount * mPrice).ToString();
        }

        int tmpTax = 0;
        if (UEGlobal.GetAuctionMan() != null && CostNumLabel != null)
        {
            // The tax is truncated to an int: 3 units at 100 with a rate of 0.03 gives 9.
            tmpTax = (int)(mSellCount * mPrice * UEGlobal.GetAuctionMan().GetTax());
            CostNumLabel.text = tmpTax.ToString();

        }

        if (SellCostLabel != null)
        {
            // The deposit shown is the per-unit fee times the count, the same amount DoAuction
            // checks.
            SellCostLabel.text = (mSellCount * mSellCost).ToString();
        }
    }

    // 二次上架
    private void ReAuctionHandler()
    {
        // Same price range check as DoAuction.
        if (mPrice < mPriceLowLimit || mPrice > mPriceTopLimit)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("AUCTION_PRICE_SECTION"), mPriceLowLimit, mPriceTopLimit), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        // For a relist, the funds check uses mSellCost on its own rather than fee times count, and
        // the command is sent with the mail id.
        if (UEGlobal.GetHostTreasure() != null && 
            UEGlobal.GetHostTreasure().CheckMoney(mSellCost, true))
        {
            UEC2SCmd.AuctionReOpen(mMailId, mItem.Tid, (uint)mSellCount, mPrice);
        }
    }

    // 取回物品
    private void PutBagHandler()
    {
        // Sends the take-back command for this mail id. The panel is not closed here.
        UEC2SCmd.AuctionPutBag(mMailId);
    }

    private void ShowHoverHandler()
    {
        if (mItem != null)
        {
            // Clicking the item icon opens its detail hover once an item is set.
            UIUtility.ShowIvtrItemHover(mItem, DlgEquipHover.From.Other);
        }
    }
}
