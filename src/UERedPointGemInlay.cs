/*
 * Red point for gem inlaying, rechecked only when a counter fires and otherwise answered from the
 * cached static GEM_INLAY_RED. A recheck requires enough money for gem_inlay_money. It then
 * collects worn equipment with free sockets and gems in the normal pack, and lights if any pair
 * passes DlgGemInlay.CheckInlayCondition. Each early exit stores false in the cache. The point
 * marks the equip menu button and the gem tab, but no buttons while the inlay dialog is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointGemInlay : UERedPointBase
{
    /// <summary>
    /// Scratch lists are reused across rechecks and cleared before each fill.
    /// </summary>
    List<UEIvtrEquip> equipmentList = new List<UEIvtrEquip>();
    List<UEIvtrGem> gemList = new List<UEIvtrGem>();

	private UECounter counter = new UECounter();

	public UERedPointGemInlay()
	{
		// Each CanShow call advances this counter by 800 against a period of 10000; the full
		// recheck runs only on a call where IncCounter reports true.
		counter.period = 10000;
		counter.pause = false;
	}

    /// <summary>
    /// Static and public, so the cached result is shared by every instance and readable from
    /// outside this class.
    /// </summary>
    public static bool GEM_INLAY_RED = false;

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> data = UIDataUtil.GetLstRedPointLevel();
        int Level = UEGlobal.GetHostPlayerLevel();
        // The limit check comes before the counter, so a limited player gets false without
        // advancing it.
        if (data != null && data.Count > 0 && UEGlobal.IsLimited(data[0].gem_inlay)) return false;

		// When the counter fires it is reset and the full check runs; otherwise the last cached
		// result is returned.
		if (counter.IncCounter(800))
			counter.Reset(false);
		else
			return GEM_INLAY_RED;

        SPECIAL_ID_CONFIG specConfig = UEDataUtil.GetSpecialIDConfig();
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        // The money check is skipped when the config or the treasure object is missing.
        if (specConfig != null && treasure != null && !treasure.CheckMoney(specConfig.gem_inlay_money, false))
        {
            GEM_INLAY_RED = false;
            return GEM_INLAY_RED;
        }
        // 查找战士身上是否有可镶嵌的宝石
        equipmentList.Clear();
        UEInventory equipBag = UEGlobal.GetHostEquipment();
        if (equipBag != null)
        {
            UEIvtrEquip equipment = null;
            for (int i = 0; i < equipBag.GetSize(); i++)
            {
                equipment = equipBag.GetItem(i, false) as UEIvtrEquip;
                if (equipment != null)
                {
                    // Only equipment with a free socket qualifies: 3 slots with 2 gems is kept, 2
                    // slots with 2 gems is not.
                    if (equipment.GetSlotNum() > equipment.GetNowGemNum())
                    {
                        equipmentList.Add(equipment);
                    }
                }
            }
        }
        if (equipmentList.Count == 0)
        {
            GEM_INLAY_RED = false;
            return GEM_INLAY_RED;
        }
        // 查找包裹看是否有可镶嵌的宝石
        gemList.Clear();
        // The same variable now holds the normal pack rather than the worn equipment.
        equipBag = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (equipBag != null)
        {
            UEIvtrItem item = null;
            for (int i = 0; i < equipBag.GetSize(); i++)
            {
                item = equipBag.GetItem(i, false);
                if (item != null && item is UEIvtrGem)
                {
                    gemList.Add(item as UEIvtrGem);
                }
            }
        }
        if (gemList.Count == 0)
        {
            GEM_INLAY_RED = false;
            return GEM_INLAY_RED;
        }
        for (int i = 0; i < equipmentList.Count; i++)
        {
            for (int j = 0; j < gemList.Count; j++)
            {
                // Every pair is tried, equipment by gem, until the first pass.
                if (DlgGemInlay.CheckInlayCondition(equipmentList[i], gemList[j], false))
                {
                    GEM_INLAY_RED = true;
                    return GEM_INLAY_RED;
                }
            }
        }
        GEM_INLAY_RED = false;
        return GEM_INLAY_RED;
    }

    protected override void SetRedPointBtns()
    {
        DlgGemInlay dlgGem = UEGlobal.GetUIMan().GetDialog<DlgGemInlay>();
        // While the inlay dialog is shown, no buttons are added, so the point is not placed on its
        // entry buttons.
        if (dlgGem != null && dlgGem.IsShow())
        {
            return;
        }
        DlgMainMenu dlgMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlgMenu != null)
        {
            this.AddBtn(dlgMenu._equipButton);
        }
        DlgEquipMain dlg = UEGlobal.GetUIMan().GetDialog<DlgEquipMain>();
        if (dlg != null)
        {
            this.AddBtn(dlg.GetTabCell(DlgEquipMain.ChildPanelEnum.gem));
        }
    }
}
