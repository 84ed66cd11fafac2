/*
 * Shows the revive choice after the host player dies: a free revive that unlocks after a
 * countdown, and a paid revive that uses an item or cash. SetTimes fills the panel from the
 * resurrect-time config entry for the current revive count and starts a countdown counter. Tick
 * runs that counter, updates the seconds label and enables the free button when time runs out.
 * Either button sends a resurrect request to the server. OnHide writes the revive count and the
 * remaining whole seconds back onto the host player.
 */
using UnityEngine;

public class DlgRevive : DlgPanel
{
    /// <summary>
    /// Config id of the resurrect-time record that SetTimes reads.
    /// </summary>
    private const uint ConfID = 2583;
    private const string IconBlueDiamond = "common_ico_diamond_blue";
    private const string IconGoldDiamond = "common_ico_diamond_gold";
    #region old
    public DlgButton FreeBtn;
    public DlgButton PayBtn;
    public UILabel TimeLabel;
    public UILabel HpLabel1;
    public UILabel DiamondLabel;
    public UILabel HpLabel2;
    public UILabel TitleLabel;
    public UISprite GoldSprite;
    public UISprite ItemSprite;
    private string mTitleName;
    private int mValue;
    private int mTimes;
    private int mDelay;
    private UECounter mCounter;
    /// <summary>
    /// Decides the final pay-button state in SetTimes; several checks there can set it to false.
    /// </summary>
    private bool CanPayUse = true;

    public DlgRevive()
    {

    }

    public override void OnInit()
    {
        base.OnInit();
        FreeBtn.SetOnClickCallback(OnFreeBtnClick);
        PayBtn.SetOnClickCallback(OnPayBtnClick);

        // The free revive stays disabled until SetTimes finds a zero delay or the countdown in
        // Tick ends.
        FreeBtn.SetEnable(false, true);
    }

    public void OnFreeBtnClick()
    {
        // Argument 1 asks the server for the free revive; OnPayBtnClick sends 0 for the paid one.
        UEC2SCmd.UEGSC2SRessurect(1);
    }

    public void OnPayBtnClick()
    {
        UEC2SCmd.UEGSC2SRessurect(0);
    }

    public void SetName(string title)
    {
        mTitleName = title;
        // The localized REVIVE_KILLER format receives the name as {0}.
        TitleLabel.text = string.Format(UEGlobal.GetString("REVIVE_KILLER"), mTitleName);
    }

    public override void OnHide()
    {
        base.OnHide();

        if (null == UEGlobal.GetHostPlayer())
            return;

        // Stores the unclamped count, so a value above 10 reaches the host player unchanged.
        UEGlobal.GetHostPlayer().Revive_Times = mTimes;
        int remaindTime = 0;
        if (mCounter != null && (int)(mCounter.period - mCounter.counter) > 0)
        {
            // Integer division truncates to whole seconds, e.g. period 5000 with counter 2300
            // gives 2.
            remaindTime = (int)((mCounter.period - mCounter.counter) / 1000);
        }

        UEGlobal.GetHostPlayer().Revive_Delay = remaindTime;
    }

    public void SetTimes(int count, int delay)
    {
        // A count below 1 leaves the panel untouched, because the config list is indexed with
        // count - 1.
        if (count < 1)
            return;

        // Without a SetName call, a generic death title is shown.
        if (mTitleName == null)
            TitleLabel.text = string.Format(UEGlobal.GetString("REVIVE_DEAD"));

        mTimes = count;
        mDelay = delay;

        if (count >= 10)
            count = 10;

        DataMan DM = UEGlobal.GetGame() != null ? UEGlobal.GetDataMan() : null;
        if (DM == null)
            return;

        DATA_TYPE dataType;
        RESURRECT_TIME_CONFIG conf = (RESURRECT_TIME_CONFIG)DM.GetData(ConfID, ID_SPACE.ID_SPACE_CONFIG, out dataType);
        if (dataType != DATA_TYPE.DT_RESURRECT_TIME_CONFIG || conf == null)
            return;

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
            return;

        TimeLabel.text = string.Format("({0})", mDelay);
        if (mDelay == 0)
        {
            FreeBtn.SetEnable(true, true);
        }
        else
        {
            FreeBtn.SetEnable(false, true);
        }

        // Free-revive HP is MaxHP times the config ratio, e.g. 2000 and 0.3 give "600(30%)".
        HpLabel1.text = string.Format("{0}({1}%)", (int)(host.MaxHP * conf.resurrect_free_hp_recover), (int)(conf.resurrect_free_hp_recover * 100));

        //set diamond
        int heldNum = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemTotalNum(conf.ResurrectList[count - 1].resurrect_item_tid);
        // If the pack holds enough of the configured item, the paid revive shows that item and its
        // count instead of a cash price.
        if (heldNum >= conf.ResurrectList[count - 1].resurrect_item_num)
        {
            string itemName = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetAllItemsByTid(conf.ResurrectList[count - 1].resurrect_item_tid)[0].Name;
            DiamondLabel.text = string.Format("{0}", conf.ResurrectList[count - 1].resurrect_item_num);
            DATA_TYPE itemDataType;
            DATA_ESSENCE dataEssence = UEGlobal.GetDataMan().GetData(conf.ResurrectList[count - 1].resurrect_item_tid, ID_SPACE.ID_SPACE_ESSENCE, out itemDataType) as DATA_ESSENCE;
            ItemSprite.spriteName = UIUtility.GetIconName(dataEssence.item_prop.icon_path);
            CanPayUse = true;
            ItemSprite.gameObject.SetActive(true);
            GoldSprite.gameObject.SetActive(false);
        }
        else
        {
            // Not enough items, so a cash price is shown with a diamond icon.
            ItemSprite.gameObject.SetActive(false);
            GoldSprite.gameObject.SetActive(true);
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            // With no treasure data, the method returns here, before the pay button, the second HP
            // label and the countdown are set.
            if (treasure == null)
                return;

            long balance = 0;
            if (treasure.CheckCash(conf.ResurrectList[count - 1].resurrect_cash_price, ref balance, true))
            {
                CanPayUse = true;
                // A blue diamond shows that bound cash alone covers the price; otherwise the gold
                // icon is used.
                if (treasure.BindCash >= conf.ResurrectList[count - 1].resurrect_cash_price)
                {
                    GoldSprite.spriteName = IconBlueDiamond;
                }
                else
                {
                    GoldSprite.spriteName = IconGoldDiamond;
                }
                DiamondLabel.color = Color.white;
            }
            else
            {
                // Cash is short: gold icon, red price and a disabled pay button.
                GoldSprite.spriteName = IconGoldDiamond;
                DiamondLabel.color = Color.red;
                CanPayUse = false;
            }
            DiamondLabel.text = string.Format("{0}", conf.ResurrectList[count - 1].resurrect_cash_price);
        }
		
		if (UEGlobal.IsServerCentral())
		{
			// In a server-central battle dungeon, the paid revive is always disabled, whatever the
			// player holds.
			if( UEGlobal.GetDungeon() != null &&
				UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
			{
				CanPayUse = false;
			}
		}
		
        if (CanPayUse)
        {
            PayBtn.SetEnable(true, false);
        }
        else
        {
            PayBtn.SetEnable(false, true);
        }

        HpLabel2.text = string.Format("{0}({1}%)", (int)(host.MaxHP * conf.ResurrectList[count - 1].resurrect_hp_recover), (int)(conf.ResurrectList[count - 1].resurrect_hp_recover * 100));

        // update delay
        mCounter = new UECounter();
        // The delay counts in seconds and the counter in thousandths of that, so a 5-second delay
        // gives a period of 5000.
        mCounter.period = (uint)(mDelay * 1000);
        mCounter.Reset(false);
    }

    protected override void Tick()
    {
        base.Tick();
        if (mCounter == null)
            return;

        // While the counter runs, the label shows whole seconds left; once it is full, the free
        // button is enabled.
        if (!mCounter.IsFull())
        {
            mCounter.IncCounter(UEGlobal.GetTickTime());
            int tempTime = (int)((mCounter.period - mCounter.counter) / 1000);
            TimeLabel.text = string.Format("({0})", tempTime);

            if (tempTime <= -1)
            {
                FreeBtn.SetEnable(true, true);
            }
        }
        else
        {
            FreeBtn.SetEnable(true, true);
            TimeLabel.text = string.Format("(0)", 0);

            UERobot rob = UEGlobal.GetRobot();
            // Auto revive clicks the free button only when the robot is running and the autoReborn
            // setting is on.
            if (rob != null && (UEGlobal.GetConfig().GameSet.autoReborn && rob.IsRunning()))
            {
                FreeBtn.SimulateClick();
            }
        }
    }

    #endregion
}
