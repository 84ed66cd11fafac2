/// <summary>
/// Represents an enhancement material item: a new item looks up its essence record by template id
/// in the global data manager and fills its common data and name from it, while Clone copies the
/// essence over.
/// </summary>
public class UEIvtrEnhanceMaterial : UEIvtrItem
{
	public UEIvtrEnhanceMaterial(UEIvtrEnhanceMaterial ivtrEnhance)
		: base(ivtrEnhance)
	{
		DBEssence = ivtrEnhance.DBEssence;
	}

	public UEIvtrEnhanceMaterial(uint tid, uint expire)
		: base(tid, expire)
	{
		ClassID = IVTR_ITEMCLASS.ICID_MATERIAL;
		DATA_TYPE dT;
		// The reported data type in dT is not read; the cast relies on tid naming an enhance item
		// essence record.
		DBEssence = (ENHANCE_ITEM_ESSENCE)UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out dT);
		InitItemCommonData(DBEssence.item_prop);
		Name = DBEssence.name;
	}

	public ENHANCE_ITEM_ESSENCE DBEssence { get; set; }

	public override UEIvtrItem Clone()
	{
		return new UEIvtrEnhanceMaterial(this);
	}
}
