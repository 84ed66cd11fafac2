/*
 * Shows the player's three inventory packs as tabs, each split into pages of 24 cells, and keeps a
 * separate page, size and selected cell for each pack. Tab, page and drag callbacks set
 * CurPackType or CurPage, and UpdateShow then refills all 24 cells from the host pack, marking
 * slots past its size as locked. Selecting a cell behaves differently depending on SelectFrom: it
 * shows a hover, adds the item to chat or adds it to mail. Selecting a locked cell instead opens
 * the unlock dialog. GetCellByID switches pack and page to reveal an item by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgInventory : DlgPanel
{
#region variable
    /// <summary>
    /// Number of pack tabs; GetIvtrTypeByIndex maps tabs 0 to 2 to equip, minion and normal packs.
    /// </summary>
    public const int       PACK_NUM = 3;
    public const int       PAGE_ITEM_NUM = 24;
    /// <summary>
    /// Set in OnInit by integer division, e.g. max_pack_size 72 gives 3 pages and 80 also gives 3.
    /// </summary>
    public int PACK_PAGE_NUM=0;
    public DlgButton        _arrangeBtn;
    public DlgButton        _useBtn;
    public DlgGridView      _girdView;
    public DlgSimpleTabView _curPageView;
    public DlgGridView      _tabView;
    public UIDragRelease    _dragRelease;
    public DlgButton        _decompseBtn;

    /// <summary>
    /// Chooses what OnCellSelect does with an occupied cell and what the back button does.
    /// </summary>
    public SelectItemFrom   SelectFrom;
    public IVTR_TYPE        CurPackType;
#endregion
#region inner class

    public enum SelectItemFrom
    {
        Normal,
        Chatting,
        SendMail,
    }

    /// <summary>
    /// Per-pack view state; a selection index of -1 means no cell is selected.
    /// </summary>
    public class CurPackInfo
    {
        public int currentPage;
        public int maxStorage;
        public int currentSelectItemIndex;
        public CurPackInfo()
        {
            currentPage = 0;
            maxStorage = 0;
            currentSelectItemIndex = -1;
        }
    }
#endregion
    /// <summary>
    /// Filled by OnCellCreate; UpdateShow writes to all 24 entries, so the grid must be created
    /// first.
    /// </summary>
    private DlgInventoryItem[] mItemCells = new DlgInventoryItem[PAGE_ITEM_NUM];

    //代替静态变量保存每个包裹的状态
    private Dictionary<IVTR_TYPE, CurPackInfo> mCurPackInfos;

    /// <summary>
    /// This property and the two below read and write the entry for CurPackType and return -1 when
    /// the pack has none, so each pack remembers its own page.
    /// </summary>
    public int CurPage
    {
        get
        {
            CurPackInfo tCurPackInfo = GetCurPackInfo(CurPackType);
            if (tCurPackInfo != null)
                return tCurPackInfo.currentPage;
            return -1;
        }
        set
        {
            CurPackInfo tCurPackInfo = GetCurPackInfo(CurPackType);
            if (tCurPackInfo != null)
                tCurPackInfo.currentPage = value;
        }
    }

    public int MaxStorage
    {
        get
        {
            CurPackInfo tCurPackInfo = GetCurPackInfo(CurPackType);
            if (tCurPackInfo != null)
            {
                return tCurPackInfo.maxStorage;
            }

            return -1;
        }
        set
        {
            CurPackInfo tCurPackInfo = GetCurPackInfo(CurPackType);
            if (tCurPackInfo != null)
            {
                tCurPackInfo.maxStorage = value;
            }
        }
    }

    public int CurSelectIndex
    {
        get
        {
            CurPackInfo tCurPackInfo = GetCurPackInfo(CurPackType);
            if (tCurPackInfo != null)
            {
                return tCurPackInfo.currentSelectItemIndex;
            }

            return -1;
        }
        set
        {
            CurPackInfo tCurPackInfo = GetCurPackInfo(CurPackType);
            if (tCurPackInfo != null)
            {
                tCurPackInfo.currentSelectItemIndex = value;
            }
        }
    }

    public override void OnInit()
    {
        base.OnInit();

        SPECIAL_ID_CONFIG cfg=UEDataUtil.GetSpecialIDConfig();
        if (cfg!=null)
        {
            PACK_PAGE_NUM= cfg.max_pack_size / PAGE_ITEM_NUM;
        }

        // The dictionary must exist before the grids are initialised, because their callbacks go
        // through the per-pack properties.
        InitCurPackInfo();
        //static data init

        
        CurPackType = IVTR_TYPE.IVTR_EQUIP_PACK;
       

        //ui callback bind
        _arrangeBtn.SetOnClickCallback(OnArrangeBtnClick);
        _useBtn.SetOnClickCallback(OnUseBtnClick);
        _decompseBtn.SetOnClickCallback(OnDecomposeClick);
        _dragRelease._callback += DragReleaseCallback;

        _girdView.Init(PAGE_ITEM_NUM, OnCellCreate, OnCellSelect);

        _girdView.UpdateView(-1);

        _tabView.Init(PACK_NUM, OnCreatedTabCell, OnSelectedTabCell);
        _tabView.UpdateView(0);

        _curPageView.Init(OnSelectPageCallback);
        _curPageView.UpdateView(0);
    }

    public override void OnShow()
    {
        base.OnShow();

        RefreshItemNum();
    }

    // set current page index
    private void OnSelectPageCallback(DlgGridCell cell,int index)
    {
        // Out-of-range indexes are clamped, e.g. 5 with 3 pages gives page 2.
        if (index >= PACK_PAGE_NUM)
        {
            CurPage = PACK_PAGE_NUM - 1;
        }
        else if (index < 0)
        {
            CurPage = 0;
        }
        else
        {
            CurPage = index;
        }
        UpdateShow();
    }

    private void OnCreatedTabCell(DlgGridCell cell,int index)
    {
        UILabel lb = cell.GetCellComponent<UILabel>(0);
        if (lb != null)
        {
            lb.text = UEGlobal.GetString("PACK_TAB" + (index + 1));
        }
    }

    private void OnSelectedTabCell(DlgGridCell cell,int index)
    {
        CurPackType = GetIvtrTypeByIndex(index);
        // A pack switch sends the page view back to cell 0.
        _curPageView.ForceSelectCell(0, true);
    }

    private IVTR_TYPE GetIvtrTypeByIndex(int index)
    {
        if (index == 0)
        {
            return IVTR_TYPE.IVTR_EQUIP_PACK;
        }
        else if (index == 1)
        {
            return IVTR_TYPE.IVTR_MINION_PACK;
        }
        else if (index == 2)
        {
            return IVTR_TYPE.IVTR_NORMAL_PACK;
        }
        // Any other tab index gives IVTR_INVALID, for which the per-pack properties return -1.
        return IVTR_TYPE.IVTR_INVALID;
    }

    /// <summary>
    /// Inverse of GetIvtrTypeByIndex; unknown packs give -1.
    /// </summary>
    public int GetIndexByIvtrType(IVTR_TYPE type)
    {
        if (type == IVTR_TYPE.IVTR_EQUIP_PACK)
        {
            return 0;
        }
        else if (type == IVTR_TYPE.IVTR_MINION_PACK)
        {
            return 1;
        }
        else if (type == IVTR_TYPE.IVTR_NORMAL_PACK)
        {
            return 2;
        }
        return -1;
    }

    private void DragReleaseCallback(UIDragRelease.Direction dir)
    {
        if (dir == UIDragRelease.Direction.Left)
        {
            // Adding PACK_PAGE_NUM before the modulo keeps the result non-negative and wraps
            // around: with 3 pages, left from page 2 gives (2+3+1)%3 = 0 and right from page 0
            // gives (0+3-1)%3 = 2.
            CurPage = (CurPage + PACK_PAGE_NUM + 1) % PACK_PAGE_NUM;
            UpdateShow();
        }
        else if (dir == UIDragRelease.Direction.Right)
        {
            CurPage = (CurPage + PACK_PAGE_NUM - 1) % PACK_PAGE_NUM;
            UpdateShow();
        }
    }

    /**
     * @brief   Use arrange command to re-order all item in the current pack.
     */
    private void OnArrangeBtnClick()
    {
        if (UEGlobal.GetHostPackSet() != null)
        {
            UEGlobal.GetHostPackSet().ArrangeInventory(CurPackType);
        }
    }

    // Arranging is disabled while it is cooling down.
    protected override void Tick()
    {
        base.Tick();

        if (_arrangeBtn != null && UEGlobal.GetHostPackSet() != null)
        {
            bool enable = !UEGlobal.GetHostPackSet().IsArrangeCoolingdown();
            // The button is only changed when its state differs, so a tick with no change makes no
            // call.
            if (_arrangeBtn.IsEnable() != enable)
            {
                _arrangeBtn.SetEnable(enable, true);
            }
        }
    }

    /**
     * @brief   Use item in the current pack.
     */
    private void OnUseBtnClick()
    {
        // The page offset turns a cell index into a pack slot, e.g. cell 5 on page 1 is slot 29;
        // -1 is passed through unchanged.
        int slotIndex = CurSelectIndex < 0 ? CurSelectIndex : CurSelectIndex + CurPage * PAGE_ITEM_NUM;
        UEIvtrItem item = UEGlobal.GetPackItem(CurPackType, slotIndex);
        if (item != null)
        {
            item.Use(CurPackType, slotIndex);
        }
    }

    private void OnDecomposeClick()
    {
        // The inventory closes first, then the equipment dialog opens on its forge child with the
        // decompose view.
        this.Close();

        DlgEquipMain equipMain = UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>(false);
        if (equipMain!=null && equipMain.IsShow())
        {
            DlgEquipForge forge = equipMain.OpenChild(DlgEquipMain.ChildPanelEnum.forge) as DlgEquipForge;
            if (forge!=null)
            {
                forge.ShowDecompose(null);
            }
        }

    }
    /*
     * @brief   Initialize the content of a grid cell.
     *          This function is called once for every cell.
     */

    private void OnCellCreate(DlgGridCell cell, int index)
    {
        DlgInventoryItem itemCell = cell.GetComponent<DlgInventoryItem>();
        mItemCells[index] = itemCell;
    }

    /*
     * @brief   Select a grid cell.
     */

    private void OnCellSelect(DlgGridCell cell, int index)
    {
        CurSelectIndex = index;

        UpdateShow();

        //calsulate current inventory slot index
        int idx = index + CurPage * PAGE_ITEM_NUM;

        SPECIAL_ID_CONFIG cfg = UEDataUtil.GetSpecialIDConfig();
        if (cfg==null)
            return;
        if (idx >= cfg.max_pack_size)
            return;
        
        if (mItemCells[index] != null)
        {
            if (mItemCells[index].IvtrItem != null)
            {
                if (SelectFrom == SelectItemFrom.Normal)
                {
                    // Normal mode clears the item's new tag, refreshes the cell and opens the
                    // hover with the pack slot index.
                    mItemCells[index].IvtrItem.ShowNewTag = false;
                    mItemCells[index].reFreshFlag();
                    UIUtility.ShowIvtrItemHover(mItemCells[index].IvtrItem, DlgEquipHover.From.EquipPack, EQUIPMENT_SLOT.INVALID, idx);

                }
                else if (SelectFrom == SelectItemFrom.Chatting)
                {
                    // Chatting mode closes the inventory and attaches the item and its slot to
                    // chat.
                    this.Close();

                    //need add some ivtr info.
                    if (UEGlobal.GetChatMan()!=null)
                    {
                        UEGlobal.GetChatMan().AddIvtrItemInfo(mItemCells[index].IvtrItem, idx, CurPackType);
                    }
                }
                else if (SelectFrom == SelectItemFrom.SendMail &&
                         UEDistrictConf.IsMailSupportAddonAndMoney())
                {
                    DlgMailEdit mail = UEGlobal.GetUIMan().GetDialog<DlgMailEdit>();
                    if (mail != null)
                    {
                        // The inventory closes only if the mail dialog accepted the item.
                        if (mail.AddIvtrItemInfo(mItemCells[index].IvtrItem, idx, CurPackType))
                        {
                            this.Close();
                        }
                    }
                }
            }
            else if (mItemCells[index].IvtrSlotState == DlgInventoryItem.State.Locked)
            {
                UEInventory pack = UEGlobal.GetHostPack(CurPackType);
                int inventory_size = (pack != null) ? pack.GetSize() : 0;
                // Unlocking is offered only while the pack is below max_pack_size; otherwise an
                // error notice is shown.
                if (cfg.max_pack_size - inventory_size > 0)
                {
                    DlgInventoryUnlock unlock = UEGlobal.GetUIMan().OpenDialog<DlgInventoryUnlock>(false);
                    if (unlock != null)
                    {
                        // CurrentBuyCell = need-buyindex 

                        int buycell = index + 1 + PAGE_ITEM_NUM * CurPage - pack.GetSize();

                        unlock.InitData(cfg.max_pack_size - inventory_size);
                        unlock.CurPackType = CurPackType;
                        unlock.setBuyCount(buycell);
                    }

                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("PACK_EXTEND_MAX_LIMIT"), DlgTipMan.MessageType.ERROR, false);
                }
            }
        }
    }

    private void InitCurPackInfo()
    {
        mCurPackInfos = new Dictionary<IVTR_TYPE, CurPackInfo>();
        mCurPackInfos.Add(IVTR_TYPE.IVTR_EQUIP_PACK, new CurPackInfo());
        mCurPackInfos.Add(IVTR_TYPE.IVTR_NORMAL_PACK, new CurPackInfo());
        mCurPackInfos.Add(IVTR_TYPE.IVTR_MINION_PACK, new CurPackInfo());
    }

    /// <summary>
    /// Returns null for pack types without an entry, or after OnDestroy.
    /// </summary>
    private CurPackInfo GetCurPackInfo(IVTR_TYPE packType)
    {
        CurPackInfo curPackInfo = null;

        if (mCurPackInfos != null)
        {
            mCurPackInfos.TryGetValue(packType, out curPackInfo);
        }
        return curPackInfo;
    }

    /*
     * @brief   update func, refresh all property, reset scene, etc.
     */
    public void UpdateShow()
    {
        UEIvtrItem item = null;

        UEInventory pack = UEGlobal.GetHostPack(CurPackType);
        int inventory_size = (pack != null) ? pack.GetSize() : 0;

        // MaxStorage records the pack size for the current pack.
        MaxStorage = inventory_size;

        //calculate current inventory slot index
        int page_start_index = CurPage * PAGE_ITEM_NUM;
        // Example: size 30 on page 1 gives slots 24 to 29 filled or empty in cells 0 to 5, and
        // cells 6 to 23 locked with slot indexes 30 to 47.
        int page_end_index = UnityEngine.Mathf.Min((CurPage + 1) * PAGE_ITEM_NUM, inventory_size);
        //fill inventory slot item
        int idx = page_start_index;
        for ( int i = 0; i < PAGE_ITEM_NUM; i++ )
		{
			if ( idx < page_end_index )
			{
				//get item use pack's property
				item = UEGlobal.GetPackItem(CurPackType, idx);
				if ( item == null )
				{
                    mItemCells[i].SetItem(idx, DlgInventoryItem.State.Empty, null);
				}
				else
				{
                    mItemCells[i].SetItem(idx, DlgInventoryItem.State.Occupied, item);
				}
			}
			else
			{
                mItemCells[i].SetItem(idx, DlgInventoryItem.State.Locked, null);
			}
			idx++;
		}

        if (_curPageView != null)
        {
            // Syncs the page indicator without raising its selection callback again.
            _curPageView.SelectCell(CurPage, false);
        }
    }

    // Switch current page to nextPage.
    public void ChangeToPage(int nextPage)
    {
        // Out-of-range pages and the page already shown are ignored.
        if (nextPage < 0 || nextPage >= PACK_PAGE_NUM ||
            CurPage == nextPage)
        {
            return;
        }

        CurPage = nextPage;
        UpdateShow();
    }

    public void ChangePack(IVTR_TYPE packType)
    {
        // Only the three tabbed packs are accepted; for any other type nothing changes.
        if (packType != IVTR_TYPE.IVTR_EQUIP_PACK &&
            packType != IVTR_TYPE.IVTR_NORMAL_PACK &&
            packType != IVTR_TYPE.IVTR_MINION_PACK)
        {
            return;
        }

        CurPackType = packType;
        UpdateShow();
    }

    public void RefreshItemNum()
    {
        List<DlgGridCell> tabCells = _tabView.GetCellList();
        if (tabCells == null)
        {
            return;
        }

        for (int i = 0; i < tabCells.Count; ++i)
        {
            UILabel curNumText = tabCells[i].GetCellComponent<UILabel>(1);
            Transform fullFlag = tabCells[i].GetCellComponent<Transform>(2);
            if (curNumText != null && fullFlag != null)
            {
                IVTR_TYPE curPackType = GetIvtrTypeByIndex(i);
                UEInventory pack = UEGlobal.GetHostPack(curPackType);
                if (pack != null)
                {
                    // Each tab label reads as used/size, e.g. 18/24, and the full marker is shown
                    // when the two are equal.
                    var s = new System.Text.StringBuilder(pack.GetNonEmptySlotNum().ToString());
                    s.Append("/");
                    s.Append(pack.GetSize().ToString());
                    curNumText.text = s.ToString();

                    fullFlag.gameObject.SetActive(pack.GetNonEmptySlotNum() == pack.GetSize());
                }
            }
        }
    }

    protected override void BackButtonOnClick()
    {
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        // New-item tags are cleared on all three packs before leaving.
        pack.RemoveAllitemNewTag();
        pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_MINION_PACK);
        pack.RemoveAllitemNewTag();
        pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        pack.RemoveAllitemNewTag();


        // Normal mode uses the base back behaviour; chat and mail pickers just close.
        if (SelectFrom == SelectItemFrom.Normal)
        {
            base.BackButtonOnClick();
        }
        else
        {
            this.Close();
        }
    }

    public void OnGoldBtnClick()
    {
        Close();
        UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);
    }

    public override DlgCellBase GetCellByID(uint id)
    {
        IVTR_TYPE packType = IVTR_TYPE.IVTR_INVALID;
        int slotIndex = -1;

        if (UEGlobal.GetHostPackSet() == null)
        {
            return null;
        }

        // find item by ID and set some values, such as packType, slotIndex, logic grid cell
        UEGlobal.GetHostPackSet().FindItem(id, out packType, out slotIndex);

        // if not found return
        if (packType == IVTR_TYPE.IVTR_INVALID)
        {
            return null;
        }

        // set current pack by packType
        ChangePack(packType);

        // set current page
        if (slotIndex >= 0)
        {
            // Example: slot 50 is cell 2 on page 2.
            int pageIndex = slotIndex / PAGE_ITEM_NUM;
            int cellIndex = slotIndex % PAGE_ITEM_NUM;
            // The page only changes while the dialog is shown, but the cell at that index on the
            // current grid is still returned.
            if (IsShow())
            {
                ChangeToPage(pageIndex);
            }
            return _girdView.GetCell(cellIndex);
        }

        return null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing both makes later property reads return -1 instead of using stale data.
        mItemCells = null;
        mCurPackInfos = null;
    }

}
