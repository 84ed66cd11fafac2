/*
 * Holds the host player's currency balances and vital count, formats them for display, and checks
 * whether a price can be paid. Balances start at -1 until they are set through the property
 * setters. The Check methods log an error when they find a negative balance, but they still do the
 * comparison. CheckCash spends bound cash before plain cash and returns the plain-cash share
 * through its ref argument. When cash runs short it may open a yes/no box whose callback,
 * CallbackGoTo, opens the charge dialog.
 */
using System.Text;
using BelraVex;

public class UEHostTreasure
{
    /// <summary>
    /// -1 marks a balance that has not been set yet; the Check methods log any negative balance as
    /// an error.
    /// </summary>
    private long mMoney = -1;
    private long mMoneyCapacity = -1;
    private long mCash = -1;
    private long mBindCash = -1;
    public UEHostTreasure()
    {
        
    }

    public long Money
    {
        get { return mMoney; }
        set { mMoney = value; }
    }

    public long MoneyCapacity
    {
        get { return mMoneyCapacity; }
        set { mMoneyCapacity = value; }
    }

    public long BindCash
    {
        get { return mBindCash; }
        set { mBindCash = value; }
    }

    public long Cash
    {
        get { return mCash; }
        set { mCash = value; }
    }

    public int CurVital { get; set; }

    public int VitalBuyTimes { get; set; }

    /// <summary>
    /// Adds the signed amount to Money first, then returns false if the new balance is below 0 or
    /// above MoneyCapacity; Money 500, capacity 1000 and amount 600 give 1100 and false.
    /// </summary>
    public bool MoneyDeal(long money)
    {
        Money += money;
        if (Money < 0 || Money > MoneyCapacity)
            return false;
        return true;
    }

    public long GetTotalCash(bool includebind = true)
    {
        if (includebind)
            return Cash + BindCash;
        else
            return Cash;
    }

    public string GetMoneyStr()
    {
        // From 1000000 upward, the value is divided by 10000 and passed to the MATH_MILLION format
        // string; 1234567 passes 123, because integer division drops the remainder. Smaller
        // values, including -1, print as plain numbers.
        if (Money >= 1000000)
            return string.Format(UEGlobal.GetString("MATH_MILLION"), Money / 10000);
        else
            return Money.ToString();
    }

    public string GetBindCashStr()
    {
        if (BindCash >= 1000000)
            return string.Format(UEGlobal.GetString("MATH_MILLION"), BindCash / 10000);
        else
            return BindCash.ToString();
    }

    public string GetCashStr()
    {
        if (Cash >= 1000000)
            return string.Format(UEGlobal.GetString("MATH_MILLION"), Cash / 10000);
        else
            return Cash.ToString();
    }

    public string GetTotalCashStr()
    {
        long totalCash = GetTotalCash();

        if (totalCash >= 1000000)
            return string.Format(UEGlobal.GetString("MATH_MILLION"), totalCash / 10000);
        else
            return totalCash.ToString();
    }

    /// <summary>
    /// With onlycur, only the current value is shown; otherwise the text is "cur/max", with max
    /// read from max_vital at index player level minus one.
    /// </summary>
    public string GetVitalStr(bool onlycur = false)
    {
        if (onlycur)
            return CurVital.ToString();

        LEVEL_VITAL_MAX_CONFIG config = UEDataUtil.GetVitalMaxConfig();
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (config != null && player != null)
        {
            // Level 1 reads max_vital[0]; a level of 0, or one past the end of the array, gives a
            // max of 0 instead of throwing.
            int maxVital = ((player.Level - 1) >= 0 && (player.Level - 1) < config.max_vital.Length) ? config.max_vital[player.Level - 1] : 0;
            return string.Format("{0}/{1}", CurVital, maxVital);
        }
        else
        {
            return "-/-";
        }
    }

    public bool CheckMoney(long money, bool notify = false)
    {
        if (Money < 0)
        {
            UELogMan.LogError("Fatal Error !!! CheckMoney Error, Money < 0, Money == " + Money);
        }

        bool result = true;
        if (Money < money)
        {
            result = false;
            if (notify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_MONEY"), DlgTipMan.MessageType.ERROR);
            }
        }

        return result;
    }
    /// <summary>
    /// unbindcost receives the part of the price that must come from plain cash. With includebind,
    /// price 100, BindCash 30 and Cash 200 pass the second test (230 &gt;= 100) and set unbindcost
    /// to 70. Without includebind, the whole price is charged to Cash.
    /// </summary>
    public bool CheckCash(long cash, ref long unbindcost, bool includebind = true, bool notify = false)
    {
        if (BindCash < 0)
        {
            UELogMan.LogError("Fatal Error !!! CheckBindCash Error, BindCash < 0, BindCash == " + BindCash);
        }

        if (Cash < 0)
        {
            UELogMan.LogError("Fatal Error !!! CheckBindCash Error, Cash < 0, Cash == " + Cash);
        }

        // Reset up front so that every false return leaves unbindcost at 0.
        unbindcost = 0;

        if (includebind)
        {
            if (BindCash >= cash)
            {
                unbindcost = 0;
                return true;
            }
            else if (Cash + BindCash >= cash)
            {
                unbindcost = cash - BindCash;
                return true;
            }
            else
            {
                // With the charge switch off, a plain error tip is shown; with it on, a yes/no box
                // offers to open charging through CallbackGoTo.
                if (notify)
                {
                    if(!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_CASH"), DlgTipMan.MessageType.ERROR);
                    }
                    else
                    {
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                            string.Format(UEGlobal.GetString("NORMAL_GOLD_AND_BIND_NOT_ENOUGH")), string.Empty,
                            CallbackGoTo, null, null, null);
                    }
                }
            }
        }
        else
        {
            if (Cash >= cash)
            {
                unbindcost = cash;
                return true;
            }
            else
            {
                if (notify)
                {
                    if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_CASH"), DlgTipMan.MessageType.ERROR);
                    }
                    else
                    {
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                        string.Format(UEGlobal.GetString("NORMAL_GOLD_NOT_ENOUGH")), string.Empty,
                        CallbackGoTo, null, null, null);
                    }
                }
            }
        }

        return false;
    }

    public bool CheckBindCash(long bindcash)
    {
        if (BindCash < 0)
        {
            UELogMan.LogError("Fatal Error !!! CheckBindCash Error, BindCash < 0, BindCash == " + BindCash);
        }

        if (BindCash < bindcash)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Checks the charge switch again when a button is pressed, so the dialog stays closed if
    /// charging was switched off after the box appeared; only OK opens DlgChargeMain on its CHARGE
    /// tab.
    /// </summary>
    protected void CallbackGoTo(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
        {
            return;
        }

        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            
            DlgChargeMain dlgCharge = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>();
            if (dlgCharge != null)
            {
                dlgCharge.ClickTab(DlgChargeMain.ChargeTab.CHARGE);
            }
            
        }
    }
}
