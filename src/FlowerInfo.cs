/*
 * Prices flowers from the special-ID config. GetPrice multiplies the flower count by a per-item
 * price. GetCostAfterDiscount scales a cost by a per-position discount factor. Both return a
 * fallback when no config is loaded.
 */
using UnityEngine;
using BelraVex;

public class FlowerInfo
{
    public int flowerNum;

    public FlowerInfo()
    {

    }

    /// <summary>
    /// 产生总的价格
    /// </summary>
    public int GetPrice()
    {
        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if (config == null)
        {
            return 0;
        }

        return flowerNum * config.flower_item_price;
    }

    /// <summary>
    /// 第几朵花 折扣计算
    /// </summary>
    public static int GetCostAfterDiscount(int index, int costCash)
    {
        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if (config == null)
        {
            return costCash;
        }
        // index selects the factor from the config's discount array, so it must lie within that
        // array's bounds; the scaled cost goes through UEMathUtil.Ceil.
        return UEMathUtil.Ceil(costCash * config.senf_flower_discount[index]);
    }
}
