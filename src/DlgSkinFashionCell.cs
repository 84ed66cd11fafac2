/*
 * One purchasable unlock option in the skin panel: a needed item, its owned/needed count, the
 * duration label and an unlock button. SetInit fixes the skin id, the config and the duration, and
 * with them the needed item id and count. Refresh is called repeatedly by the owning panel. It
 * chooses the button state from the forever-unlock flag, the owned count and, for cash unlock
 * types 3 and 4, whether the missing items can be paid for through CashEnough. Clicking unlock
 * opens a yes/no box. Its callback, UnLockByItem or UnLockByCash, sends the unlock request with
 * this config's unlock type and the stored duration.
 */
using System;

using UnityEngine;

public class DlgSkinFashionCell : DlgGridCell
{
    public DlgInventoryItem InventoryItem;
    public UILabel numLabel;
    public DlgButton ItemHoverBtn;
    public UILabel UnlockLabel;
    public DlgButton UnlockBtn;
    public UILabel UnlockTypeLabel;
    public UISprite CashSp;

    private SKIN_CONFIG mConfig = null;
    /// <summary>
    /// Skin template id that gets unlocked. Clicks do nothing while it is 0.
    /// </summary>
    private UInt32 mUnlockTid = 0;
    /// <summary>
    /// Item id and count that this cell's duration consumes.
    /// </summary>
    private UInt32 mNeedTid = 0;
    private int mNeedNum = 0;
    private UEHostUserSkin.UNLOCK_TIME_LIMIT mLimitType;
    /// <summary>
    /// Pack set cached by SetInit. Refresh and the unlock handlers do nothing until it is set.
    /// </summary>
    private UEHostPackSet mHostPackSet = null;

    /// <summary>
    /// With a null config, the needed item stays 0 and the count keeps its previous value, but the
    /// duration and click handlers are still set.
    /// </summary>
    public void SetInit(UInt32 unlockTid, SKIN_CONFIG baseConfig, UEHostUserSkin.UNLOCK_TIME_LIMIT limitType)
    {
        mUnlockTid = unlockTid;
        mConfig = baseConfig;

        if (mConfig != null)
        {
            mNeedTid = mConfig.unlock_item_id;

            // Only the branch matching limitType runs. It decides both the item count and the
            // duration caption.
            if (limitType == UEHostUserSkin.UNLOCK_TIME_LIMIT.SEVEN)
            {
                mNeedNum = (int)mConfig.unlock_item_num_seven;
                if (UnlockTypeLabel != null)
                {
                    UnlockTypeLabel.text = UEGlobal.GetString("SKIN_UNLOCK_SEVEN");
                }
            }
            if (limitType == UEHostUserSkin.UNLOCK_TIME_LIMIT.THIRTY)
            {
                mNeedNum = (int)mConfig.unlock_item_num_thirty;
                if (UnlockTypeLabel != null)
                {
                    UnlockTypeLabel.text = UEGlobal.GetString("SKIN_UNLOCK_THIRTY");
                }
            }
            if (limitType == UEHostUserSkin.UNLOCK_TIME_LIMIT.FOREVER)
            {
                mNeedNum = (int)mConfig.unlock_item_num_forever;
                if (UnlockTypeLabel != null)
                {
                    UnlockTypeLabel.text = UEGlobal.GetString("SKIN_UNLOCK_FOREVER");
                }
            }

            // The currency icon follows unlock_type: 3 shows the blue diamond sprite, 4 the gold
            // one, and any other type hides the icon.
            if (CashSp != null)
            {
                if (mConfig.unlock_type == 3)
                {
                    CashSp.gameObject.SetActive(true);
                    CashSp.spriteName = "common_ico_diamond_blue";
                }
                else if (mConfig.unlock_type == 4)
                {
                    CashSp.gameObject.SetActive(true);
                    CashSp.spriteName = "common_ico_diamond_gold";
                }
                else
                {
                    CashSp.gameObject.SetActive(false);
                }
            }
        }

        mLimitType = limitType;

        if (InventoryItem != null)
        {
            InventoryItem.SetItem(mNeedTid);
        }

        if (ItemHoverBtn != null)
        {
            ItemHoverBtn.SetOnClickCallback(OnItemHoverClick);
        }

        if (UnlockBtn != null)
        {
            UnlockBtn.SetOnClickCallback(OnUnlockClick);
        }
        mHostPackSet = UEGlobal.GetHostPackSet();
    }

    /// <summary>
    /// Checks are made in order. A forever unlock always disables the button. Enough items enable
    /// it. Otherwise the result depends on unlock_type: 2 allows items only, 3 buys the shortfall
    /// with bind cash, and 4 with unbind cash.
    /// </summary>
    public void Refresh(bool mIsUnlockfover)
    {
        if (mHostPackSet == null || mConfig == null)
        {
            return;
        }
        // Example: owning 2 of 5 needed items shows "2/5" in red and, for cash types, prices the 3
        // missing items.
        int ownNum = mHostPackSet.GetItemNum(mNeedTid, true);

        if (numLabel != null)
        {
            numLabel.text = ownNum + "/" + mNeedNum;
        }
        if (ownNum >= mNeedNum)
        {
            if (numLabel != null)
            {
                numLabel.color = UnityEngine.Color.green;
            }
        }
        else
        {
            if (numLabel != null)
            {
                numLabel.color = UnityEngine.Color.red;
            }
        }

        // The parameter is the panel's forever-unlock flag, not a field of this cell.
        if (mIsUnlockfover)
        {
            if (UnlockLabel != null)
            {
                UnlockLabel.text = UEGlobal.GetString("SKIN_LOCK_STATE_1");
                UnlockLabel.color = UnityEngine.Color.green;
            }
            if (UnlockBtn != null)
            {
                UnlockBtn.SetEnable(false, true);
                UnlockBtn.SetGray(true);
            }
        }
        else if (ownNum >= mNeedNum)
        {
            if (UnlockLabel != null)
            {
                UnlockLabel.text = UEGlobal.GetString("SKIN_LOCK_STATE_2");
                UnlockLabel.color = UnityEngine.Color.green;
            }
            if (UnlockBtn != null)
            {
                UnlockBtn.SetEnable(true, true);
                UnlockBtn.SetGray(false);
            }
        }
        else
        {
            if (mConfig.unlock_type == 2)
            {
                if (UnlockLabel != null)
                {
                    UnlockLabel.text = UEGlobal.GetString("SKIN_LOCK_STATE_3");
                    UnlockLabel.color = UnityEngine.Color.red;
                }
                if (UnlockBtn != null)
                {
                    UnlockBtn.SetEnable(false, true);
                    UnlockBtn.SetGray(true);
                }
            }
            else if (mConfig.unlock_type == 3)
            {
                Int64 tp = 0, cashCost = 0;
                // tp receives the total price of the shortfall even when cash is short, so the
                // label below always shows the cost.
                if (CashEnough(mNeedNum - ownNum, true, ref tp, ref cashCost))
                {
                    if (UnlockLabel != null)
                    {
                        UnlockLabel.color = UnityEngine.Color.green;
                    }
                    if (UnlockBtn != null)
                    {
                        UnlockBtn.SetEnable(true, true);
                        UnlockBtn.SetGray(false);
                    }
                }
                else
                {
                    if (UnlockLabel != null)
                    {
                        UnlockLabel.color = UnityEngine.Color.red;
                    }
                    if (UnlockBtn != null)
                    {
                        UnlockBtn.SetEnable(false, true);
                        UnlockBtn.SetGray(true);
                    }
                }
                if (UnlockLabel != null)
                {
                    // Text is set after the color branch, so both cash outcomes show the same cost
                    // string.
                    UnlockLabel.text = string.Format(UEGlobal.GetString("SKIN_LOCK_STATE_4"), tp);
                }
            }
            else if (mConfig.unlock_type == 4)
            {
                Int64 tp = 0, cashCost = 0;
                if (CashEnough(mNeedNum - ownNum, false, ref tp, ref cashCost))
                {
                    if (UnlockLabel != null)
                    {
                        UnlockLabel.color = UnityEngine.Color.green;
                    }
                    if (UnlockBtn != null)
                    {
                        UnlockBtn.SetEnable(true, true);
                        UnlockBtn.SetGray(false);
                    }
                }
                else
                {
                    if (UnlockLabel != null)
                    {
                        UnlockLabel.color = UnityEngine.Color.red;
                    }
                    if (UnlockBtn != null)
                    {
                        UnlockBtn.SetEnable(false, true);
                        UnlockBtn.SetGray(true);
                    }
                }
                if (UnlockLabel != null)
                {
                    UnlockLabel.text = string.Format(UEGlobal.GetString("SKIN_LOCK_STATE_5"), tp);
                }
            }

        }
    }
    /// <summary>
    /// Prices itemNum of the needed item and asks the treasure whether that much cash is available.
    /// Any missing service, or a price of 0, counts as not enough. totalCash always receives the
    /// price. unbindCash receives whatever CheckCash writes back.
    /// </summary>
    private bool CashEnough(int itemNum, bool bindCash, ref Int64 totalCash, ref Int64 unbindCash)
    {
        if (mConfig == null)
        {
            return false;
        }

        var hostTreasure = UEGlobal.GetHostTreasure();
        var priceConf = UEGlobal.GetItemPriceConf();
        if (hostTreasure == null || priceConf == null)
        {
            return false;
        }

        int price = priceConf.GetPrice((int)mNeedTid);
        if (price == 0)
        {
            return false;
        }

        // Example: price 20 and itemNum 3 give totalCash 60.
        totalCash = price * itemNum;

        if (hostTreasure.CheckCash(totalCash, ref unbindCash, bindCash, false))
        {
            return true;
        }
        return false;
    }
    private void OnItemHoverClick()
    {
        UIUtility.ShowIvtrItemHover(mNeedTid, DlgEquipHover.From.Other);
    }

    /// <summary>
    /// Checks the count again at click time rather than trusting the state from the last Refresh.
    /// </summary>
    private void OnUnlockClick()
    {
        if (mHostPackSet != null && mUnlockTid > 0)
        {
            int ownNum = mHostPackSet.GetItemNum(mNeedTid, true);
            if (ownNum >= mNeedNum)
            {
                string msg = "";
                string sName = UEDataUtil.GetItemName(mUnlockTid);

                if (mLimitType == UEHostUserSkin.UNLOCK_TIME_LIMIT.SEVEN)
                {
                    msg = string.Format(UEGlobal.GetString("SKIN_BUY7"), sName);
                }
                else if (mLimitType == UEHostUserSkin.UNLOCK_TIME_LIMIT.THIRTY)
                {
                    msg = string.Format(UEGlobal.GetString("SKIN_BUY30"), sName);
                }
                else if (mLimitType == UEHostUserSkin.UNLOCK_TIME_LIMIT.FOREVER)
                {
                    msg = string.Format(UEGlobal.GetString("SKIN_BUY_FOVER"), sName);
                }

                // The ids and the count are passed as boxed arguments and come back to
                // UnLockByItem.
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, msg, UEGlobal.GetString("SKIN_BUY_TITLE"), UnLockByItem, mUnlockTid, mNeedTid, mNeedNum);
            }
            else
            {
                if (mConfig == null)
                {
                    return;
                }

                // Only types 3 and 4 can make up a shortfall with cash. Every other type gets the
                // buy-error notice.
                if (mConfig.unlock_type == 4 || mConfig.unlock_type == 3)
                {
                    bool bindCash = mConfig.unlock_type == 3 ? true : false;
                    Int64 totalCash = 0, cashCost = 0;
                    if (CashEnough(mNeedNum - ownNum, bindCash, ref totalCash, ref cashCost))
                    {
                        string notify = "";
                        // Unbind purchases, or bind purchases where cashCost equals the whole
                        // total, use the single-currency message. A partial cashCost shows a
                        // split: total 60 with cashCost 20 shows 20 and 40. A cashCost of 0 uses
                        // the plain cash message.
                        if (!bindCash || cashCost == totalCash)
                        {
                            notify = string.Format(UEGlobal.GetString("SKIN_UNLOCK_UNBIND_CASH"), totalCash);
                        }
                        else if (cashCost > 0)
                        {
                            notify = string.Format(UEGlobal.GetString("SKIN_UNLOCK_MIX_CASH"), cashCost, totalCash - cashCost);
                        }
                        else
                        {
                            notify = string.Format(UEGlobal.GetString("SKIN_UNLOCK_CASH"), totalCash);
                        }
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, notify, UEGlobal.GetString("SKIN_BUY_TITLE"), UnLockByCash, mUnlockTid, mNeedTid, mNeedNum);
                    }
                    else
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("SKIN_BUY_ERROR"), DlgTipMan.MessageType.ERROR);
                    }
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("SKIN_BUY_ERROR"), DlgTipMan.MessageType.ERROR);
                }
            }
        }
    }

    /// <summary>
    /// Confirmation callback: acts only on OK. The boxed arguments must be exactly UInt32, UInt32
    /// and int, or the unboxing casts throw.
    /// </summary>
    public void UnLockByItem(DlgMsgBox.MB_BUTTON btn, object UnLockTid = null, object NeedTid = null, object needNum = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            if (mHostPackSet == null)
            {
                return;
            }

            UInt32 unLockTid = (UInt32)UnLockTid;
            UInt32 needTid = (UInt32)NeedTid;
            int numNeed = (int)needNum;

            // Items can be used up while the box is open, so the count is checked again before the
            // request is sent.
            int ownNum = mHostPackSet.GetItemNum(needTid, true);
            if (numNeed <= ownNum)
            {
                UEC2SCmd.CmdPlayerUnlockSkin((UInt16)unLockTid, (byte)mConfig.unlock_type, (byte)(int)(mLimitType));
            }
        }
    }
    /// <summary>
    /// Sends the unlock request on OK without checking items or cash again. Only the skin id is
    /// read from the boxed arguments.
    /// </summary>
    public void UnLockByCash(DlgMsgBox.MB_BUTTON btn, object UnLockTid = null, object NeedTid = null, object needNum = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            if (mHostPackSet == null)
            {
                return;
            }

            UInt32 unLockTid = (UInt32)UnLockTid;
            UEC2SCmd.CmdPlayerUnlockSkin((UInt16)unLockTid, (byte)mConfig.unlock_type, (byte)(int)(mLimitType));
        }
    }
}
