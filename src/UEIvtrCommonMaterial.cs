/// <summary>
/// Material item whose template essence is looked up by template id in the data manager; the
/// essence supplies the shared item properties and the name. The copy constructor takes the
/// source's essence, which Clone relies on.
/// </summary>
public class UEIvtrCommonMaterial : UEIvtrItem
{
    public COMMON_MATERIAL_ESSENCE DBEssence { get; set; }

    public UEIvtrCommonMaterial(UEIvtrCommonMaterial ivtrCommon)
        : base(ivtrCommon)
    {
        DBEssence = ivtrCommon.DBEssence;
    }

    public UEIvtrCommonMaterial(uint tid, uint expire)
        : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_MATERIAL;

        DATA_TYPE eType;
        DBEssence = (COMMON_MATERIAL_ESSENCE)UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out eType);

        InitItemCommonData(DBEssence.item_prop);
        Name = DBEssence.name;
    }

    public override UEIvtrItem Clone()
    {
        return new UEIvtrCommonMaterial(this);
    }
}
