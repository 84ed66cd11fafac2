/*
 * Buys a counted number of one item for cash. InitData, or OperateCall, which parses the item id
 * from a string, looks up the unit price and closes the dialog when no positive price exists. Tick
 * refreshes the balance labels and the total cost about twice a second, and UpdateUI computes that
 * total as count times price. ClickSureBtn checks funds and pack room and asks for confirmation.
 * CallbackBuy checks cash again before sending the purchase command.
 */
using UnityEngine;

public class DlgGeneralItemBuy : DlgItemCountSetBase
{
    public UILabel _unboundCash;    //勧目崙師
    public UILabel _boundCash;      //綾隙崙師
    public UILabel _money;          //勧軸
    public UILabel _vital;          //飛塰
    public UILabel _costAmount;     //嶄泣
    public UISprite _costIcon;     //嶄泣峪兜

    private int mCostCount = 0;     //嶄泣蝕肢
    private int mPrice = 0;
    private UEItemPriceConf mPriceConf = null;
    private UECounter mCntFreshInfo;

    public override void OnInit()
    {
        base.OnInit();

        //秤彜蓑朕俐醤議io圭隈音
        mCntFreshInfo = new UECounter();
        mCntFreshInfo.period = 10000;
        mCntFreshInfo.Reset(false);
    }

    public override void InitData(uint id, int maxValue = -1)
    {
        base.InitData(id, maxValue);
        mPriceConf = UEGlobal.GetItemPriceConf();
        if (mPriceConf != null)
            mPrice = mPriceConf.GetPrice((int)id);
        // This covers both a missing price config and a price of 0 or less; for example, GetPrice
        // returning 0 closes the dialog at once.
        if (mPrice <= 0)
        {
            Close();
        }
    }

    protected override void ClickSureBtn()
    {
        base.ClickSureBtn();
        UEHostTreasure hostTrea = UEGlobal.GetHostTreasure();
        if (hostTrea == null)
            return;
        UEHostPackSet hostPack = UEGlobal.GetHostPackSet();
        if (hostPack == null)
            return;
        long needUnCash = 0;
        // mCostCount comes from the last UpdateUI, so the cost checked here is count times price
        // as of the latest refresh.
        if (hostTrea.CheckCash(mCostCount, ref needUnCash) && hostPack.CheckPackRoom(1, 1, 1) && ItemCount > 0 && mItemTid > 0)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("CONFIRM_BUY_ITEM"), mCostCount), string.Empty, CallbackBuy, mItemTid, ItemCount, mCostCount);
        }
    }

    protected void CallbackBuy(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEHostTreasure hostTrea = UEGlobal.GetHostTreasure();
            if (hostTrea == null)
                return;
            // Cash is checked again because the balance may have changed while the box was open.
            // These casts unbox, so the values given to PopupMsgBox must have been boxed as uint,
            // int and int.
            int costCount = (int)info3;
            long needUnCash = 0;
            if (hostTrea.CheckCash(costCount, ref needUnCash))
            {
                UEC2SCmd.CmdFastShopping((uint)info1, (int)info2);
            }
        }
    }

    public void BuySucceed()
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("BUY_SUCCEED"), DlgTipMan.MessageType.ERROR);
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCntFreshInfo != null)
        {
            // 鷹syscounter欺頭sec嘸勣IncCounter
            int psec = (int)(Time.deltaTime * 1000);
            mCntFreshInfo.IncCounter((uint)psec);

            // 絃了審連百剽蛭
            if (mCntFreshInfo.counter > 500)
            {
                UpdateUI();
                mCntFreshInfo.Reset(false);
            }
        }
    }

    protected override void UpdateUI()
    {
        base.UpdateUI();
        UEHostTreasure hostTrea = UEGlobal.GetHostTreasure();
        if (hostTrea == null)
            return;

        if (_boundCash != null)
        {
            _boundCash.text = hostTrea.GetBindCashStr();
        }

        if (_unboundCash != null)
        {
            _unboundCash.text = hostTrea.GetCashStr();
        }

        if (_money != null)
        {
            _money.text = hostTrea.GetMoneyStr();
        }

        if (_vital != null)
        {
            _vital.text = hostTrea.GetVitalStr();
        }

        if (_costIcon != null)
        {
            // Any bound cash above 0 shows the blue icon; 0 shows the gold one.
            _costIcon.spriteName = hostTrea.BindCash > 0 ? "common_ico_diamond_blue" : "common_ico_diamond_gold";
        }

        // Example: 3 items at a price of 20 give 60. This runs only when the treasure exists,
        // because of the early return above.
        mCostCount = ItemCount * mPrice;
        if (_costAmount != null)
        {
            _costAmount.text = mCostCount.ToString();
        }
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        // uint.Parse throws on a non-numeric or negative string.
        uint id = uint.Parse(str);
        InitData(id);
    }
}
