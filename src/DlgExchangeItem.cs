/*
 * Builds one entry of an exchange shop and gates its exchange button. SetData binds the button
 * callbacks and stores the shop data and config. It then rebuilds CostList in this order: money,
 * cash, reputation, then items. It shows the reward item, fills CostView from CostList, and calls
 * RefreshBtn. CheckCondition and CheckTask decide both which button is visible (showNotify false)
 * and whether a click sends the exchange command (showNotify true). Refresh re-evaluates buttons
 * and cost label colours without rebuilding the list. DlgExchangeRandomItem differs only in where
 * the store id comes from.
 */
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;
using LANRAREL.Rpcdata;

public class DlgExchangeItem : DlgChild
{
    /// <summary>
    /// Kind of cost. It chooses the cost cell's icon and background colour, and how availability is
    /// checked and coloured.
    /// </summary>
    private enum COST_TYPE
    {
		MONEY,
		CASH,
		ITEM,
		REPU,
    }

    /// <summary>
    /// itemId is set only for ITEM costs. The other kinds carry just a count.
    /// </summary>
    private struct CostData
    {
        public COST_TYPE type;
        public uint itemId;
        public int count;
    }

    public DlgButton InventoryBtn;
    public DlgInventoryItem InventoryItem;
    public UILabel ExChangeNumLabel;
    public DlgGridView CostView;
    public GameObject SatisfyBg;
    public GameObject NoSatisfyBg;
    public DlgButton UnExchangeBtn;
    public DlgButton ExchangeBtn;
    public DlgButton GoBtn;

    /// <summary>
    /// Indices match CostView cell indices, and the grid callbacks index into it directly.
    /// </summary>
    private List<CostData> CostList = new List<CostData>();
    private ITEM_EXCHANGE_CONFIG mConfig;
		private UIDataExchange mShopData;

    /// <summary>
    /// Costs of zero or less are skipped. For example, cost_money 100, cost_cash 0 and cost_items
    /// [{id 5, count 2}, {id 0, count 3}] give two entries: MONEY 100, then ITEM 5 x2.
    /// </summary>
    public void SetData(UIDataExchange shopData, ITEM_EXCHANGE_CONFIG config)
    {
        if(ExchangeBtn != null)
        {
            ExchangeBtn.SetOnClickCallback(ExchangeClickHandler);
        }
        if (UnExchangeBtn != null)
        {
            // UnExchangeBtn shares the exchange handler. A click runs CheckExchange(true), which
            // stops at the first unmet requirement and shows its notify.
            UnExchangeBtn.SetOnClickCallback(ExchangeClickHandler);
        }
        if(InventoryBtn != null)
        {
            InventoryBtn.SetOnClickCallback(InventoryClickHandler);
        }
        if (GoBtn != null)
        {
            GoBtn.SetOnClickCallback(GoBtnClickHandler);
        }
				mShopData = shopData;

        mConfig = config;
        // Cleared first, so calling SetData again on a reused row does not append to the old
        // costs.
        CostList.Clear();
        if(config.cost_money > 0)
        {
            CostData cost = new CostData();
            cost.type = COST_TYPE.MONEY;
            cost.count = config.cost_money;
            CostList.Add(cost);
        }
        if(config.cost_cash > 0)
        {
            CostData cost = new CostData();
            cost.type = COST_TYPE.CASH;
            cost.count = config.cost_cash;
            CostList.Add(cost);
        }
        if (config.cost_repu_value > 0)
        {
            CostData cost = new CostData();
            cost.type = COST_TYPE.REPU;
            cost.count = config.cost_repu_value;
            CostList.Add(cost);
        }
        for(int i = 0; i < config.cost_items.Length; i++)
        {
            if (config.cost_items[i].id > 0 && config.cost_items[i].count > 0)
            {
                CostData cost = new CostData();
                cost.type = COST_TYPE.ITEM;
                cost.itemId = config.cost_items[i].id;
                cost.count = config.cost_items[i].count;
                CostList.Add(cost);
            }
        }

        // If CreateItem returns null, InventoryItem is left showing whatever it held before.
        UEIvtrItem item = UEIvtrItem.CreateItem(config.item_id, 0, config.item_count);
        if (item != null)
        {
            item.SetBind(config.is_bind == 1);
            if (InventoryItem != null)
            {
                InventoryItem.SetItem(item, -1);
            }
        }

        if(CostView != null)
        {
            // The grid is sized to CostList. CostViewCreate builds each cell and CostViewSelect
            // handles taps.
            CostView.Init(CostList.Count, CostViewCreate, CostViewSelect);
            CostView.UpdateView();
        }

        RefreshBtn();
    }

    /// <summary>
    /// Recolours only the cells that already exist. A changed config needs SetData so that CostList
    /// and the grid are rebuilt.
    /// </summary>
    public void Refresh()
    {
        RefreshBtn();
        if (CostView != null)
        {
            for(int i = 0; i < CostView.GetCellCount(); ++i)
            {
                RefreshCostLabel(CostView.GetCell(i), i);
            }
        }
    }

    private void RefreshBtn()
    {
        if (ExChangeNumLabel != null)
        {
            // Starts at the full limit, which is what is shown when the cooldown map has no entry
            // for this config id.
            uint leftNum = mConfig.is_limited;
            if (mConfig != null && (UEGlobal.GetCoolTimeMan() != null) && (UEGlobal.GetCoolTimeMan().LongCoolDownMap != null) && UEGlobal.GetCoolTimeMan().LongCoolDownMap.ContainsKey((int)mConfig.id))
            {
                // leftNum is unsigned, so the subtraction is guarded. With is_limited 5 and
                // Exchange_Count 2 it shows 3; with Exchange_Count 7 it shows 0 rather than
                // wrapping.
                if (mConfig.is_limited >= UEGlobal.GetCoolTimeMan().LongCoolDownMap[(int)mConfig.id].Exchange_Count)
                {
                    leftNum = mConfig.is_limited - UEGlobal.GetCoolTimeMan().LongCoolDownMap[(int)mConfig.id].Exchange_Count;
                }
                else
                {
                    leftNum = 0;
                }
            }
            if (mConfig != null) 
            {
                // reset_type chooses the format string key. Values other than 0 to 3 leave the
                // label text unchanged.
                if (mConfig.reset_type == 0)
                {
                    ExChangeNumLabel.text = string.Format(UEGlobal.GetString("EXCHANGE_NUM_FORVER"), leftNum);
                }
                else if(mConfig.reset_type == 1)
                {
                    ExChangeNumLabel.text = string.Format(UEGlobal.GetString("EXCHANGE_NUM"), leftNum);
                }
                else if (mConfig.reset_type == 2)
                {
                    ExChangeNumLabel.text = string.Format(UEGlobal.GetString("EXCHANGE_NUM_WEEK"), leftNum);
                }
                else if (mConfig.reset_type == 3)
                {
                    ExChangeNumLabel.text = string.Format(UEGlobal.GetString("EXCHANGE_NUM_MONTH"), leftNum);
                }
            }
        }

        // Three outcomes. If both checks pass, the exchange button and satisfied background show.
        // If only the task check fails, the go button shows. If the conditions fail, the
        // unexchange button shows.
        if (CheckCondition(false) && CheckTask(false))
        {
            if (ExchangeBtn != null)
            {
                ExchangeBtn.Show(true);
            }
            if (UnExchangeBtn != null)
            {
                UnExchangeBtn.Show(false);
            }
            if (SatisfyBg != null)
            {
                SatisfyBg.SetActive(true);
            }
            if (NoSatisfyBg != null)
            {
                NoSatisfyBg.SetActive(false);
            }
            if (GoBtn != null)
            {
                GoBtn.Show(false);
            }
        }
        else
        {
            if (ExchangeBtn != null)
            {
                ExchangeBtn.Show(false);
            }
            if (SatisfyBg != null)
            {
                SatisfyBg.SetActive(false);
            }
            if (NoSatisfyBg != null)
            {
                NoSatisfyBg.SetActive(true);
            }

            if (CheckCondition(false))
            {
                if (UnExchangeBtn != null)
                {
                    UnExchangeBtn.Show(false);
                }
                if (GoBtn != null)
                {
                    GoBtn.Show(true);
                }
            }
            else
            {
                if (UnExchangeBtn != null)
                {
                    UnExchangeBtn.Show(true);
                }
                if (GoBtn != null)
                {
                    GoBtn.Show(false);
                }
            }
        }
    }

    
    /// <summary>
    /// Cell components are looked up by slot: 0 is the icon, 1 is the background, 2 is the count
    /// label. The text set here is overwritten by RefreshCostLabel for every type except
    /// reputation.
    /// </summary>
    private void CostViewCreate(DlgGridCell cell, int index)
    {
        UISprite icon = cell.GetCellComponent<UISprite>(0);
        UISprite bg = cell.GetCellComponent<UISprite>(1);
        UILabel name = cell.GetCellComponent<UILabel>(2);

        CostData config = CostList[index];
        if(name != null)
        {
            name.text = config.count.ToString();
        }
        switch(config.type)
        {
            case COST_TYPE.CASH:
                if (icon != null)
                {
                    icon.spriteName = "Item_Diamond_Blue";
                }
                if (bg != null)
                {
					bg.color = new Color32(170, 85, 255, 255);
                }
                break;
            case COST_TYPE.MONEY:
                if (icon != null)
                {
					icon.spriteName = "Gold";
                }
                if (bg != null)
                {
					bg.color = new Color32(54, 140, 253, 255);
                }
                break;
            case COST_TYPE.ITEM:
                // A temporary item is created only to read its icon name and quality colour. If
                // creation fails, the icon and background keep their previous values.
                UEIvtrItem item = UEIvtrItem.CreateItem(config.itemId, 0, config.count);
                if (item != null && icon != null)
                {
                    icon.spriteName = item.GetIconName();
                }
                if(item != null && bg != null)
                {
                    bg.color = UEUtility.GetQualityColor32(item.Quality);
                }
                break;
				case COST_TYPE.REPU:
			            if (icon != null)
			            {
			                icon.spriteName = UIShareRes.icon_league_contri;
			            }
			            if (bg != null)
			            {
				            bg.color = new Color32(54, 140, 253, 255);
			            }
				        break;
        }

        RefreshCostLabel(cell, index);
    }


    /// <summary>
    /// Only item costs open a hover. Taps on money, cash or reputation costs are ignored.
    /// </summary>
    private void CostViewSelect(DlgGridCell cell, int index)
    {
        CostData config = CostList[index];
        if(config.type == COST_TYPE.ITEM)
        {
            UEIvtrItem item = UEIvtrItem.CreateItem(config.itemId, 0, config.count);
            if(item != null)
            {
                UIUtility.ShowIvtrItemHover(item);
            }
        }
    }

    private void RefreshCostLabel(DlgGridCell cell, int index)
    {
        UILabel name = cell.GetCellComponent<UILabel>(2);
        // The index bound guards against grid cells that outnumber the current CostList.
        if (name != null && index < CostList.Count)
        {
            // Reputation costs match neither branch, so their label keeps the text and colour from
            // CostViewCreate.
            if (CostList[index].type != COST_TYPE.CASH && CostList[index].type != COST_TYPE.MONEY)
            {
                if (CostList[index].type == COST_TYPE.ITEM)
                {
                    int mCount = 0;
                    mCount = GetItemCountInPack(CostList[index].itemId);
                    if (mCount < CostList[index].count)
                    {
                        name.color = Color.red;
                    }
                    else
                    {
                        name.color = Color.green;
                    }
                    // For example, holding 3 of an item that costs 5 shows "3/5" in red, and
                    // holding 5 shows "5/5" in green.
                    name.text = mCount + "/" + CostList[index].count;
                }
            }
            else 
            {
                name.text = CostList[index].count.ToString();
                UEHostTreasure treasure = UEGlobal.GetHostTreasure();
                if (treasure != null)
                {
                    if (CostList[index].type == COST_TYPE.CASH)
                    {
                        long overflow = 0;
                        // The checks pass false for showNotify, so colouring the labels never pops
                        // up a notification. The overflow value is not used here.
                        if (treasure.CheckCash(CostList[index].count, ref overflow, true, false))
                        {
                            name.color = Color.green;
                        }
                        else
                        {
                            name.color = Color.red;
                        }
                    }

                    if (CostList[index].type == COST_TYPE.MONEY)
                    {
                        if (treasure.CheckMoney(CostList[index].count, false))
                        {
                            name.color = Color.green;
                        }
                        else
                        {
                            name.color = Color.red;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs every check with notifications and sends the command only when all pass. The store id
    /// comes from the virtual GetStoreID.
    /// </summary>
    private void ExchangeClickHandler()
    {
        if(CheckExchange(true))
        {
            UEC2SCmd.Exchange(GetStoreID(), (int)mConfig.id);
        }
    }

    /// <summary>
    /// Returns 0 when no shop data was given.
    /// </summary>
    protected virtual int GetStoreID()
    {
        if(mShopData != null)
        {
            return mShopData.shop_tid;
        }
        return 0;
    }

    void InventoryClickHandler()
    {
        if(mConfig != null)
        {
            // A fresh preview item is created on each tap, with the same bind flag as the reward
            // shown in SetData.
            UEIvtrItem item = UEIvtrItem.CreateItem(mConfig.item_id, 0, mConfig.item_count);
            if (item != null)
            {
                item.SetBind(mConfig.is_bind == 1);
                UIUtility.ShowIvtrItemHover(item);
            }
        }
    }

    void GoBtnClickHandler()
    {
        if (mShopData == null || mShopData.limitTaskId == 0)
        {
            return;
        }
        if (string.IsNullOrEmpty(mShopData.taskPos))
        {
            return;
        }

        // taskPos is expected as "scene|x|y|z". A field that fails to parse stays 0. For example,
        // "12|1.5|0|-3" navigates to scene 12 at (1.5, 0, -3).
        string[] posData = mShopData.taskPos.Split('|');
        if (posData.Length == 4)
        {
            int sceneId = 0;
            int.TryParse(posData[0], out sceneId);
            float x = 0;
            float.TryParse(posData[1], out x);
            float y = 0;
            float.TryParse(posData[2], out y);
            float z = 0;
            float.TryParse(posData[3], out z);

            Vector3 pos = new Vector3(x, y, z);

            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host != null)
            {
                host.NavToPos(pos, sceneId);
            }
        }
        // Runs even when taskPos does not split into four parts, so the dialogs close without any
        // navigation.
        UEGlobal.GetUIMan().CloseAllDialogBut(UIDataUtil.GetDlgsSavedOnBtnClose());
    }

    /// <summary>
    /// The conditions are checked before the task, and the first failure returns, so a failed task
    /// is reported only when every condition passed.
    /// </summary>
    bool CheckExchange(bool showNotify)
    {
        if(!CheckCondition(showNotify))
        {
            return false;
        }

        if (!CheckTask(showNotify))
        {
            return false;
        }

        return true;
    }

    bool CheckCondition(bool showNotify)
    {
        // Fails outright if the host, cooldown manager or config is missing. After that, checks
        // run in order: purchase limit, min and max level, fight power, money, cash, items,
        // reputation, league level. The first failure returns. The level range is inclusive at
        // both ends.
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEHostCoolTime coolTime = UEGlobal.GetCoolTimeMan();
        if (host == null || coolTime == null || mConfig == null)
        {
            return false;
        }

        //ÏÞ¹º
        if (coolTime.LongCoolDownMap != null && coolTime.LongCoolDownMap.ContainsKey((int)mConfig.id))
        {
            // The limit applies only when this config id has a cooldown entry and item_count is
            // above 0.
            var timelone = coolTime.LongCoolDownMap[(int)mConfig.id];
            if (mConfig.item_count > 0 && timelone.Exchange_Count >= mConfig.is_limited)
            {
                if (showNotify && mConfig != null)
                {
                    if (mConfig.reset_type == 0)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("EXCHANGE_ERRO_FORVER"), DlgTipMan.MessageType.ERROR); 
                    }
                    else if(mConfig.reset_type == 1)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("EXCHANGE_ERRO_TODAY"), DlgTipMan.MessageType.ERROR); 
                    }
                    else if (mConfig.reset_type == 2)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("EXCHANGE_ERRO_WEEK"), DlgTipMan.MessageType.ERROR);
                    }
                    else if (mConfig.reset_type == 3)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("EXCHANGE_ERRO_MONTH"), DlgTipMan.MessageType.ERROR);
                    }
                }
                return false;
            }
        }

        //µÈ¼¶ÏÞÖÆ
        if(mConfig.require_player_level_min > host.Level)
        {
            if(showNotify)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("EXCHANGE_ERRO_LEVEL"), mConfig.require_player_level_min), DlgTipMan.MessageType.ERROR); 
            }
            return false;
        }

        //µÈ¼¶ÏÞÖÆ
        if (mConfig.require_player_level_max < host.Level)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("EXCHANGE_ERRO_LEVEL_HIGH"), mConfig.require_player_level_max), DlgTipMan.MessageType.ERROR); 
            }
            return false;
        }

        //·ÉÐÐÁ¦ÏÞÖÆ
        if (mConfig.require_fight_power > host.FightPower)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("EXCHANGE_ERRO_POWER"), mConfig.require_fight_power), DlgTipMan.MessageType.ERROR); 
            }
            return false;
        }

        //½ðÇ®ÏÞÖÆ
        if (UEGlobal.GetHostTreasure() != null && !UEGlobal.GetHostTreasure().CheckMoney(mConfig.cost_money, showNotify))
        {
            // The money and cash checks are skipped entirely when there is no host treasure.
            return false;
        }

        //RMBÏÞÖÆ
        long overflow = 0;
        if (UEGlobal.GetHostTreasure() != null && !UEGlobal.GetHostTreasure().CheckCash(mConfig.cost_cash, ref overflow, true, showNotify))
        {
            return false;
        }

        //ÎïÆ·ÏÞÖÆ
        for (int i = 0; i < mConfig.cost_items.Length; i++)
        {
            // Item ids of 0 are ignored. Held counts are summed over three packs by
            // GetItemCountInPack.
            if (mConfig.cost_items[i].id > 0 && mConfig.cost_items[i].count > GetItemCountInPack(mConfig.cost_items[i].id))
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("EXCHANGE_ERRO_ITEM"), DlgTipMan.MessageType.ERROR); 
                }
                return false;
            }
        }

        //ÉùÍûÏÞÖÆ
        if (mConfig != null && UEGlobal.GetHostPlayer() != null && (UEGlobal.GetHostPlayer().GetReputaionByIndex((UEHostDef.ReputationIndex)mConfig.cost_repu) < mConfig.cost_repu_value))
        {
            // The reputation of kind cost_repu must be at least cost_repu_value.
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("EXCHANGE_ERRO_REPU"), DlgTipMan.MessageType.ERROR); 
            }
            return false;
        }

        //°ï»áµÈ¼¶ÏÞÖÆ
        if (mConfig.unlock_need_league_lvl > 0)
        {
            // A league level of 0 disables this check. Otherwise a host with no league fails.
            if (host.GetLeague() == null || mConfig.unlock_need_league_lvl > host.GetLeague().GetLevel())
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("EXCHANGE_ERRO_LEAGUE"), DlgTipMan.MessageType.ERROR); 
                }
                return false;
            }
        }

        return true;
    }

    bool CheckTask(bool showNotify)
    {
        // With no shop data, or a limitTaskId of 0, there is no task requirement.
        if (mShopData == null)
        {
            return true;
        }

        if (mShopData.limitTaskId != 0)
        {
            UEHostTask taskMan = UEGlobal.GetHostTaskMan();
            // If the task manager is missing, the check passes. It fails only when the manager
            // exists and the task is not active.
            if (taskMan != null)
            {
                UETaskDef.ActiveTask task = taskMan.GetActiveTaskByID((uint)mShopData.limitTaskId);
                if (task == null)
                {
                    if (showNotify)
                    {
                        UEGlobal.ShowNotify(mShopData.taskErro, DlgTipMan.MessageType.ERROR);
                    }
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// »ñÈ¡°üÕ¼ÓÐÎïÆ·µÄÊýÁ¿
    /// </summary>
    /// <param name="tid">ÎïÆ·id</param>
    private int GetItemCountInPack(uint tid)
    {
        // Sums the total of one item id across the normal, equip and minion packs. Each pack is
        // assumed to exist.
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        int mHaveNum = pack.GetItemTotalNum(tid);
        
        pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        mHaveNum += pack.GetItemTotalNum(tid);
        
        pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_MINION_PACK);
        mHaveNum += pack.GetItemTotalNum(tid);

        return mHaveNum;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CostList = null;
    }
}

/// <summary>
/// Behaves the same as DlgExchangeItem, but the exchange command uses the random exchange manager's
/// store id, or 0 when that manager is absent.
/// </summary>
public class DlgExchangeRandomItem : DlgExchangeItem
{
    protected override int GetStoreID()
    {
        if(UEGlobal.GetExchangeRandomMan() != null)
        {
            return UEGlobal.GetExchangeRandomMan().GetRandomStroeID();
        }
        return 0;
    }
}
