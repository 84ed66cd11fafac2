/// <summary>
/// Plain inventory item of the common class, with no extra data.
/// </summary>
public class UEIvtrCommon : UEIvtrItem
{
    public UEIvtrCommon(uint tid, uint expire)
        : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_COMMON;
    }
}
