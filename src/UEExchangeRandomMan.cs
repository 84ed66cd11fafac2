/*
 * Manages the random exchange store. Init caches the store config whose id comes from the client
 * special config, and each RANDOM_STORE_DATA message replaces the cached server data. The item
 * list, refresh price and refresh timing are read from these and from the special-id config.
 */
using System.Collections.Generic;
using UnityEngine;
public class UEExchangeRandomMan
{
    private EXCHANGE_STORE_CONFIG mStoreConfig;
    private UEGSS2CRandomStoreData mServerData;
    //-------------------------------------------------------------------------------------------------
    public UEExchangeRandomMan()
    {

    }//end of constructor

    //-------------------------------------------------------------------------------------------------
    public bool Init()
    {
        DataMan dataMan = UEGlobal.GetDataMan();
        DATA_TYPE dataType;
        int storeId = GetRandomStroeID();
        DATA_BASE dataBase = dataMan.GetData((uint)storeId, ID_SPACE.ID_SPACE_CONFIG, out dataType);
        this.mStoreConfig = dataBase as EXCHANGE_STORE_CONFIG;

        return true;
    }//end of Init

    //-------------------------------------------------------------------------------------------------
    public void Tick(uint deltime)
    {

    }//end of Tick

    /// <summary>
    /// Manual refresh price from the cached config, or 0 if Init found none.
    /// </summary>
    public int GetRefreshCostCash()
    {
        if (this.mStoreConfig != null)
        {
            return mStoreConfig.mannual_reset_privce;
        }
        return 0;
    }
    /// <summary>
    /// Returns 0 when no client special config is loaded, and Init then looks up id 0.
    /// </summary>
    public int GetRandomStroeID()
    {
        if (UEGlobal.GetClientSpecialConf() != null)
        {
            return UEGlobal.GetClientSpecialConf().RandomStoreID;
        }

        return 0;
    }
    public void On_GSCmd_RANDOM_STORE_DATA(UEGSS2CRandomStoreData cmd)
    {
        this.mServerData = cmd;

        //新随机道具提示
        List<int> newItems = this.GetRandomStoreItems();
        // The red point shows only when the data lists items and was not sent by a timed refresh,
        // that is isTimeUpRefresh is 0.
        if (newItems != null && newItems.Count > 0 && this.mServerData.isTimeUpRefresh == 0 && UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.RandomShop, true);
        }
    }

    /// <summary>
    /// Copies the items of the first store whose id matches; returns an empty list, never null,
    /// when none matches.
    /// </summary>
    public List<int> GetRandomStoreItems()
    {
        List<int> rst = new List<int>();

        if (this.mServerData != null && this.mServerData.stores != null)
        {
            for (int i = 0; i < this.mServerData.stores.Length; i++)
            {
                if (this.mServerData.stores[i] != null && this.mServerData.stores[i].store_id == GetRandomStroeID() && this.mServerData.stores[i].store_items != null)
                {
                    for (int j = 0; j < this.mServerData.stores[i].store_items.Length; ++j)
                    {
                        rst.Add((int)this.mServerData.stores[i].store_items[j]);
                    }
                    break;
                }
            }
        }

        return rst;
    }
    /// <summary>
    /// Seconds until refresh number index: with an interval of 21600 and index 2 the target is
    /// 43200, so at 36000 seconds into the day 7200 remain. A refresh already passed gives a
    /// negative value.
    /// </summary>
    public int GetLeftSecond(int index)
    {
        int curSecond = UETimeUtil.GetTodayPassSeconds(true);
        int refreshSecond = GetRefreshInternal() * index;

        return refreshSecond - curSecond;
    }

    public int GetRefreshInternal()
    {
        if (UEDataUtil.GetSpecialIDConfig() != null)
        {
            return UEDataUtil.GetSpecialIDConfig().random_store_refresh_interval;
        }

        return 0;
    }
}//end of UEExchangeRandomMan
