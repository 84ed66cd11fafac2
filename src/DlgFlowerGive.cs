/*
 * Lets the player send flowers to another player; each grid cell is one entry of the configured
 * flower list, with its count and discounted price. Choosing a cell counts the flower items in the
 * pack and the cash needed to cover the rest, then asks for confirmation. On OK, the entry's
 * flower count is sent to the target set by SetTarget. PlaySuccessTween plays the success tween
 * and closes the panel after CloseDelayTime. Tick keeps the shown flower item count current.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgFlowerGive : DlgPanel
{
    public const int SUCCESS_TWEEN_ID = 4; // 赠送成功tweenID

    public UILabel Flowers; //显示当前鲜花
    public DlgSimpleGridView SendFlowersView; //赠送鲜花  gridview
    public UILabel PlayerName; //赠送者名字
    private long mTargetPlayerID; 
    private List<FlowerInfo> mFlowerInfos; //鲜花信息
    public float CloseDelayTime = 1f; // 赠送成功自动关闭时间
    public override void OnInit ()
    {
        base.OnInit ();
        mFlowerInfos = UEDataUtil.GetFlowerInfos();
 
        // Without the special-ID config the grid is never initialised, so no cells appear.
        if (UEDataUtil.GetSpecialIDConfig() == null)
        {
            return;
        }

        if (SendFlowersView != null)
        {
            SendFlowersView.Init(OnInitCell, OnSelectCell);
            SendFlowersView.UpdateView(-1);
        }
    }

    // 设置赠送信息
    public void SetTarget(long targetPlayerID, string playerName)
    {
        mTargetPlayerID = targetPlayerID;
        if (PlayerName != null)
        {
            PlayerName.text = playerName;
        }
    }

    private void OnInitCell(DlgGridCell cell, int index)
    {
        if (mFlowerInfos != null && index >= 0 && index < mFlowerInfos.Count &&
            mFlowerInfos[index] != null)
        {
            UILabel flowerLabel = cell.GetCellComponent<UILabel>(0);
            if (flowerLabel != null)
            {
                flowerLabel.text = mFlowerInfos[index].flowerNum.ToString();
            }
            UILabel priceLabel = cell.GetCellComponent<UILabel>(1);
            if (priceLabel != null)
            {
                // Components 0 and 1 of the cell are the count and price labels. The price shown
                // is the entry's price after the per-index discount.
                priceLabel.text = FlowerInfo.GetCostAfterDiscount(index, mFlowerInfos[index].GetPrice()).ToString();
            }
        }
    }

    private void OnSelectCell(DlgGridCell cell, int index)
    {
		if (UEGlobal.IsServerCentral()) 
		{
			UEGlobal.ShowNotify (UEGlobal.GetString ("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
			return;
		}

        // Nothing happens until SetTarget has given a positive player ID.
        if (mFlowerInfos != null && index >= 0 && index < mFlowerInfos.Count &&
            mFlowerInfos[index] != null && mTargetPlayerID > 0)
        {
            UEInventory inventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
            SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
            if (inventory != null && config != null)
            {
                int flowerCount = inventory.GetItemTotalNum((uint)config.flower_item_id);
                // Integer division gives the number of flower items the price equals. E.g. a price
                // of 990 at 10 per item needs 99 items; holding 30 leaves 69 to buy, costing 690
                // before the discount. When the pack holds enough, the amount passed to the
                // discount is zero or negative, and the result is not used.
                int neededItemCount = mFlowerInfos[index].GetPrice() / config.flower_item_price;
                int neededCash = FlowerInfo.GetCostAfterDiscount(index, (neededItemCount - flowerCount) * config.flower_item_price);
                if(neededItemCount <= flowerCount)
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("SEND_FLOWER_BUY_ITEM"), neededItemCount), string.Empty, CallbackBuy, index);
                }
                else
                {
                    UEHostTreasure treasure = UEGlobal.GetHostTreasure();
                    if (treasure == null) return ;
                    // 物品不够
                    if (flowerCount > 0)
                    {
                        long needCash = 0;
                        // The confirmation box appears only if CheckCash passes for the discounted
                        // cash.
                        if (treasure.CheckCash(neededCash, ref needCash, false, true))
                        {
                            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("SEND_FLOWER_BUY_ITEM_CASH"), flowerCount, neededCash), string.Empty, CallbackBuy, index);
                        }
                    }
                    else // 一个物品都没有
                    {
                        long needCash = 0;
                        if (treasure.CheckCash(neededCash, ref needCash, false, true))
                        {
                            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("SEND_FLOWER_BUY_CASH"), neededCash), string.Empty, CallbackBuy, index);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// info1 carries the cell index passed to PopupMsgBox. The target ID is read at this point, so
    /// it is whichever one SetTarget set last.
    /// </summary>
    private void CallbackBuy(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if(whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            int index = (int)info1;
            UEC2SCmd.SendFlowers(mTargetPlayerID, mFlowerInfos[index].flowerNum);
        }
    }

    // 成功赠送
    public void PlaySuccessTween()
    {
        UEUITools.PlayTween(this, SUCCESS_TWEEN_ID, true, null, false);
        if (CloseDelayTime > 0)
        {
            // CancelInvoke drops any pending Close so only the latest delay applies. A delay of 0
            // or less closes the panel at once.
            CancelInvoke();
            Invoke("Close", CloseDelayTime);
        }
        else
        {
            Close();
        }
    }

    protected override void Tick()
    {
        base.Tick();

        // Re-reads the flower item count from the normal pack every frame.
        if(Flowers != null && UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK) != null && UEDataUtil.GetSpecialIDConfig() != null)
        {
            Flowers.text = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemTotalNum((uint)UEDataUtil.GetSpecialIDConfig().flower_item_id).ToString();
        }
    }

	protected override void OnDestroy()
	{
		base.OnDestroy ();
        mFlowerInfos = null;
	}
}
