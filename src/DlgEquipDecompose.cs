/*
 * Lists the decomposable equipment in the host's equip pack and lets the player tick items by hand
 * or through four filter checkboxes. It sums the expected material ranges and coin cost of the
 * ticked items, then sends a decompose command. Whether a bag cell is ticked lives only in the
 * active state of its first UISprite: cell i stands for mEquiplist[i], whose pack slot is
 * mEquipIndex[i]. Every tick change goes through AddMatrial or ReduceMatrial, which keep
 * mMaterialDic and mNeedMoney in step, and RefreshMatrial then copies the dictionary into the
 * material grid.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 装备分解界面
/// </summary>
public class DlgEquipDecompose : DlgPanel
{
    public DlgGridView _bagGridView;
    public DlgGridView _materialGridView;
    public DlgCheckBox _professionCheckBox;
    public DlgCheckBox _greenCheckBox;
    public DlgCheckBox _blueCheckBox;
    public DlgCheckBox _purpleCheckBox;
    public DlgButton _decomposeBtn;

    List<UEIvtrEquip> mEquiplist = new List<UEIvtrEquip>();//能够熔炼的装备
    /// <summary>
    /// Kept parallel to mEquiplist: entry i is the pack slot of mEquiplist[i], and it is sent as
    /// the slot index in the decompose command.
    /// </summary>
    List<int> mEquipIndex = new List<int>();//对应装备在背包中的Index
    /// <summary>
    /// Sum of money_decompose over the ticked equipment; it grows and shrinks with AddMatrial and
    /// ReduceMatrial and is checked against the host's money before sending.
    /// </summary>
    private int mNeedMoney = 0;
    //选择条件
    bool[] checkCondition = new bool[4];

    //展示的装备分解获得的产物列表
    List<MaterialData> mCurMaterialList = new List<MaterialData>();

    //装备分解获得的产物列表
    Dictionary<int, MaterialData> mMaterialDic = new Dictionary<int, MaterialData>();

    public override void OnInit()
    {
        base.OnInit();

        _professionCheckBox.SetOnCheckCallback(ProfessionCheck);
        _greenCheckBox.SetOnCheckCallback(GreenCheck);
        _blueCheckBox.SetOnCheckCallback(BlueCheck);
        _purpleCheckBox.SetOnCheckCallback(PurpleCheck);
        _decomposeBtn.SetOnClickCallback(DecomposeHandler);

        // Filter slots as read by CheckCondition: 0 is bound gear not for the host's profession, 1
        // is green, 2 is blue and 3 is purple; all start enabled except purple.
        checkCondition[0] = true;
        checkCondition[1] = true;
        checkCondition[2] = true;
        checkCondition[3] = false;
    }

    /// <summary>
    /// Order matters: the equipment list and grid are rebuilt first so CheckAllEquipCheck finds
    /// matching cell and item counts. The last RefreshMatrial still updates the material grid when
    /// CheckAllEquipCheck returns early.
    /// </summary>
    public void RefreshData()
    {
        RefreshEquip();
        CheckAllEquipCheck();
        RefreshMatrial();
    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshData();
        // The boxes are set from checkCondition after RefreshData, so they show the filters that
        // were just applied.
        _professionCheckBox.SetChecked(checkCondition[0]);
        _greenCheckBox.SetChecked(checkCondition[1]);
        _blueCheckBox.SetChecked(checkCondition[2]);
        _purpleCheckBox.SetChecked(checkCondition[3]);
    }

    void RefreshEquip()
    {
        GetDecomposeEquip();

        _bagGridView.Init(mEquiplist.Count, EquipCellCreate, EquipCellSelect);
        _bagGridView.SetOnLongPressCallback(EquipCellLongPress);
        _bagGridView.UpdateView();
    }

    void EquipCellCreate(DlgGridCell cell, int index)
    {
        DlgInventoryItem equipItem = cell.gameObject.GetComponent<DlgInventoryItem>();
        equipItem.SetItem(mEquiplist[index]);
    }

    void EquipCellSelect(DlgGridCell cell, int index)
    {
        UISprite cellSprite = cell.GetCellComponent<UISprite>(0);
        if (cellSprite == null)
        {
            return;
        }

        // A click toggles the selection sprite, and the state before the toggle decides whether
        // the item's outputs are added or removed, so a second click on the same cell undoes the
        // first.
        bool isActiveFlag = cellSprite.gameObject.activeSelf;
        cellSprite.gameObject.SetActive(!isActiveFlag);

        //正选
        if (!isActiveFlag)
        {
            AddMatrial(mEquiplist[index]);
        }
        else//反选
        {
            ReduceMatrial(mEquiplist[index]);
        }

        RefreshMatrial();
    }

    void EquipCellLongPress(DlgGridCell cell, int index)
    {
        if (index >= 0 && index < mEquiplist.Count)
        {
            UIUtility.ShowIvtrItemHover(mEquiplist[index], DlgEquipHover.From.Other);
        }
    }

    //从外部设置选择装备
    public void SelectEquip(UEIvtrEquip equip)
    {
        // Matches by reference, so only this exact item instance is ticked, not others with the
        // same template.
        for (int i = 0; i < mEquiplist.Count; i++)
        {
            if (mEquiplist[i] == equip)
            {
                DlgGridCell cell = _bagGridView.GetCell(i);
                if (cell == null)
                {
                    return;
                }

                UISprite cellSprite = cell.GetCellComponent<UISprite>(0);
                if (cellSprite == null)
                {
                    return;
                }

                bool isActiveFlag = cellSprite.gameObject.activeSelf;
                // Only an unticked cell is ticked, so calling this twice for the same item does
                // not count its outputs twice.
                if (!isActiveFlag)
                {
                    cellSprite.gameObject.SetActive(true);
                    AddMatrial(equip);
                    RefreshMatrial();
                }

                break;
            }
        }
    }

    void ProfessionCheck(bool b)
    {
        checkCondition[0] = b;
        CheckAllEquipCheck();
    }

    void GreenCheck(bool b)
    {
        checkCondition[1] = b;
        CheckAllEquipCheck();
    }

    void BlueCheck(bool b)
    {
        checkCondition[2] = b;
        CheckAllEquipCheck();
    }

    void PurpleCheck(bool b)
    {
        checkCondition[3] = b;
        CheckAllEquipCheck();
    }

    /// <summary>
    /// Rebuilds the selection from scratch: it clears the totals, ticks every cell whose item
    /// passes CheckCondition and unticks the rest, so ticks made by hand are discarded. It does
    /// nothing when the grid's cells don't line up one to one with mEquiplist.
    /// </summary>
    void CheckAllEquipCheck()
    {
        List<DlgGridCell> cellList = _bagGridView.GetCellList();
        if (cellList == null || mEquiplist == null || cellList.Count != mEquiplist.Count)
        {
            return;
        }

        mMaterialDic.Clear();
        mNeedMoney = 0;

        for (int i = 0; i < cellList.Count; i++)
        {
            UISprite cellSprite = cellList[i].GetCellComponent<UISprite>(0);
            bool condition = CheckCondition(mEquiplist[i]);
            cellSprite.gameObject.SetActive(condition);
            if (condition)
            {
                AddMatrial(mEquiplist[i]);
            }
        }

        RefreshMatrial();
    }

    //加上
    void AddMatrial(UEIvtrEquip equipItem)
    {
        // Adds each output's min and max counts into a per-item-id entry, creating the entry at
        // zero on first sight. Example: an output of 1 to 3 of one item, added for two equips,
        // gives MinCount 2 and MaxCount 6, shown as "2~6". An item with no config adds nothing,
        // not even its coin cost.
        DATA_TYPE retType;
        EQUIPMENT_DECOMPOSE_CONFIG equipDecomposeConf = UEGlobal.GetGame().DataMan.GetData(equipItem.DBEssence.decompose_conf_id, ID_SPACE.ID_SPACE_CONFIG, out retType) as EQUIPMENT_DECOMPOSE_CONFIG;
        if (equipDecomposeConf == null)
        {
            return;
        }

        MaterialData material = null;
        for (int i = 0; i < equipDecomposeConf.output_items.Length; i++)
        {
            // Non-positive ids mark unused output slots and are skipped.
            if (equipDecomposeConf.output_items[i].item_id <= 0)
            {
                continue;
            }

            if (!mMaterialDic.TryGetValue(equipDecomposeConf.output_items[i].item_id, out material))
            {
                material = new MaterialData();
                material.itemId = (uint)equipDecomposeConf.output_items[i].item_id;
                material.MaxCount = 0;
                material.MinCount = 0;

                mMaterialDic.Add(equipDecomposeConf.output_items[i].item_id, material);
            }

            material.MaxCount += equipDecomposeConf.output_items[i].item_count_max;
            material.MinCount += equipDecomposeConf.output_items[i].item_count_min;
            // isBind takes the is_bind of whichever config was added last for this item id.
            material.isBind = equipDecomposeConf.is_bind == 1;
        }

        mNeedMoney += (int)equipItem.DBEssence.money_decompose;
    }

    //减去
    void ReduceMatrial(UEIvtrEquip equipItem)
    {
        // Mirrors AddMatrial: it subtracts each output's counts and drops the entry once MaxCount
        // reaches zero or below. Example: MaxCount 6 minus 3 keeps the entry at 3, and a second
        // removal brings it to 0 and removes it. Outputs with no entry are skipped, and a missing
        // config leaves the cost unchanged.
        DATA_TYPE retType;
        EQUIPMENT_DECOMPOSE_CONFIG equipDecomposeConf = UEGlobal.GetGame().DataMan.GetData(equipItem.DBEssence.decompose_conf_id, ID_SPACE.ID_SPACE_CONFIG, out retType) as EQUIPMENT_DECOMPOSE_CONFIG;
        if (equipDecomposeConf == null)
        {
            return;
        }

        MaterialData material = null;
        for (int i = 0; i < equipDecomposeConf.output_items.Length; i++)
        {
            if (equipDecomposeConf.output_items[i].item_id <= 0)
            {
                continue;
            }
            if (mMaterialDic.TryGetValue(equipDecomposeConf.output_items[i].item_id, out material))
            {
                material.MaxCount -= equipDecomposeConf.output_items[i].item_count_max;
                material.MinCount -= equipDecomposeConf.output_items[i].item_count_min;
                if (material.MaxCount <= 0)
                {
                    mMaterialDic.Remove(equipDecomposeConf.output_items[i].item_id);
                }
            }
        }

        mNeedMoney -= (int)equipItem.DBEssence.money_decompose;
    }

    //获得的产物列表
    void RefreshMatrial()
    {
        // Copies the dictionary values in its enumeration order; index i here is material grid
        // cell i, which MaterialCreate, MaterialSelect and DeComposeResult rely on.
        mCurMaterialList.Clear();

        Dictionary<int, MaterialData>.Enumerator itr = mMaterialDic.GetEnumerator();
        while (itr.MoveNext())
        {
            mCurMaterialList.Add(itr.Current.Value);
        }

        _materialGridView.Init(mCurMaterialList.Count, MaterialCreate, MaterialSelect);
        _materialGridView.UpdateView();
    }

    void MaterialCreate(DlgGridCell cell, int index)
    {
        DlgInventoryItem materialItem = cell.GetComponent<DlgInventoryItem>();
        if (materialItem != null)
        {
            // Builds a display item from the id only to show its icon and bind state; the count
            // label shows the expected range as min~max.
            UEIvtrItem ivtrItem = UEIvtrItem.CreateItem(mCurMaterialList[index].itemId, 0);
            ivtrItem.SetBind(mCurMaterialList[index].isBind);
            materialItem.SetItem(ivtrItem);
            StringBuilder material = new StringBuilder();
            material.Append(mCurMaterialList[index].MinCount);
            material.Append("~");
            material.Append(mCurMaterialList[index].MaxCount);
            if (materialItem._countLabel != null)
            {
                materialItem._countLabel.text = material.ToString();
            }
        }
    }

    void MaterialSelect(DlgGridCell cell, int index)
    {
        if (index < 0 || index >= mCurMaterialList.Count)
        {
            return;
        }

        UIUtility.ShowIvtrItemHover(mCurMaterialList[index].itemId, DlgEquipHover.From.Other);
    }

    void GetDecomposeEquip()
    {
        // Scans every slot of the equip pack and keeps non-empty equipment whose CanDecompose is
        // true, recording each slot in step with its item.
        mEquiplist.Clear();
        mEquipIndex.Clear();

        UEInventory rep = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        int size = rep.GetSize();
        for (int i = 0; i < size; ++i)
        {
            UEIvtrItem item = rep.GetItem(i);
            if (null == item)
            {
                continue;
            }

            UEIvtrEquip equip = item as UEIvtrEquip;
            if (equip != null && equip.CanDecompose())
            {
                mEquiplist.Add(equip);
                mEquipIndex.Add(i);
            }
        }
    }

    //装备选择条件
    bool CheckCondition(UEIvtrEquip equip)
    {
        // The filters are OR'ed: an item is ticked when any enabled filter matches, so with only
        // green and blue on, a bound purple off-profession item stays unticked.
        if (checkCondition[0] && CheckPrefession(equip))
        {
            return true;
        }
        if (checkCondition[1] && CheckQuality(equip, DataDef.QUALITY_GREEN))
        {
            return true;
        }
        if (checkCondition[2] && CheckQuality(equip, DataDef.QUALITY_BLUE))
        {
            return true;
        }
        if (checkCondition[3] && CheckQuality(equip, DataDef.QUALITY_PURPLE))
        {
            return true;
        }
        return false;
    }

    //不是本职业
    bool CheckPrefession(UEIvtrEquip equip)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        // True only for bound gear whose profession mask lacks the host's bit. Example: with
        // Profession 3 the bit is 8, and a ProfReq of 5 gives 5 & 8 = 0, so a bound item qualifies
        // while an unbound one does not.
        long p = equip.ProfReq & (1 << player.Profession);
        if (p == 0 && equip.IsBind())
        {
            return true;
        }
        return false;
    }

    //品质为:
    bool CheckQuality(UEIvtrEquip equip, int quality)
    {
        return equip.Quality == quality;
    }

    void DecomposeHandler()
    {
        // Collects the ticked cells as entries of template id and pack slot. Nothing is sent when
        // none are ticked, when more than 120 are ticked (an error notice shows instead) or when
        // the money check on mNeedMoney fails; otherwise the list is copied into an array and
        // sent.
        List<DlgGridCell> cellList = _bagGridView.GetCellList();

        List<UEGSC2SDecomposeEquip.EQUIP> equipList = new List<UEGSC2SDecomposeEquip.EQUIP>();
        for (int i = 0; i < cellList.Count; i++)
        {
            UISprite cellSprite = cellList[i].GetCellComponent<UISprite>(0);
            if (cellSprite != null && cellSprite.gameObject.activeSelf)
            {
                UEGSC2SDecomposeEquip.EQUIP equip;
                equip = new UEGSC2SDecomposeEquip.EQUIP();
                equip.tid = mEquiplist[i].Tid;
                equip.index = (short)mEquipIndex[i];
                equipList.Add(equip);
            }
        }

        if (equipList.Count == 0)
        {
            return;
        }

        if (equipList.Count > 120)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DECOMPOSE_TOOMUCH"), 120), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (UEGlobal.GetHostTreasure() == null || !UEGlobal.GetHostTreasure().CheckMoney(mNeedMoney, true))
        {
            return;
        }

        UEGSC2SDecomposeEquip.EQUIP[] equipParam = new UEGSC2SDecomposeEquip.EQUIP[equipList.Count];
        for (int i = 0; i < equipList.Count; i++)
        {
            equipParam[i] = equipList[i];
        }

        UEC2SCmd.CmdEquipDeCompose(equipParam);
    }

    /// <summary>
    /// One row of the material list; the counts are totals over all ticked equipment.
    /// </summary>
    private class MaterialData
    {
        public uint itemId;
        public int MaxCount;
        public int MinCount;
        public bool isBind;
    }

    /// <summary>
    /// Rebuilds the equipment list from the pack, then unticks all boxes and cells. Each material
    /// cell's range text is replaced with the actual count received for its item id. Cell i is
    /// matched through mCurMaterialList[i], because the material grid still holds the previous
    /// selection; it shows the received counts until the next refresh.
    /// </summary>
    public void DeComposeResult(UEGSS2CEquipDecompose.PRODUCT[] products)
    {
        RefreshEquip();

        _professionCheckBox.SetChecked(false);
        _greenCheckBox.SetChecked(false);
        _blueCheckBox.SetChecked(false);
        _purpleCheckBox.SetChecked(false);

        List<DlgGridCell> cellList = _bagGridView.GetCellList();
        for (int i = 0; i < cellList.Count; i++)
        {
            UISprite cellSprite = cellList[i].GetCellComponent<UISprite>(0);
            if (cellSprite != null)
            {
                cellSprite.gameObject.SetActive(false);
            }
        }

        List<DlgGridCell> materialCellList = _materialGridView.GetCellList();
        for (int i = 0; i < materialCellList.Count; i++)
        {
            DlgInventoryItem materialItem = materialCellList[i].GetComponent<DlgInventoryItem>();
            if (materialItem == null || materialItem._countLabel == null)
            {
                continue;
            }

            for (int j = 0; j < products.Length; j++)
            {
                if (products[j].tid == mCurMaterialList[i].itemId)
                {
                    materialItem._countLabel.text = products[j].count.ToString();
                }
            }
        }

        // Clears the totals after the labels are written, so the next selection starts from zero.
        // mNeedMoney is reset here as well.
        mMaterialDic.Clear();
        mNeedMoney = 0;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mEquiplist = null;
        mEquipIndex = null;
        mCurMaterialList = null;
        mMaterialDic = null;
    }
}
