/*
 * Lottery item type; its constructor only sets the lottery class id.
 */
using BelraVex;
public class UEIvtrLottery : UEIvtrItem
{
    public UEIvtrLottery(uint tid, uint expire)
        : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_LOTTERY;
    }
}
