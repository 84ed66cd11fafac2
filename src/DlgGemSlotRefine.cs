/*
 * Lets the player refine the gem slots of one piece of equipment. Worn equipment is listed in
 * EquipView, and pack equipment that passes a filter is listed in a sorted PackView. Picking a
 * cell in either list sets the shared selection (mSelectPackType, mSelectIndex, mSelectIvtrEquip),
 * then RefreshUI redraws the name, material counts and views and RefreshSlotUI redraws the slot
 * groups. The refine button runs CanRefine and may ask the player to confirm first.
 * DoRefineConfirm then checks the selection again against the live inventory before it sends
 * RefineEquip. The server's answer comes back through RefineResult, which redraws the changed cell
 * and plays the slot tween.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DlgGemSlotRefine : DlgPanel
{
    public DlgSimpleGridView    EquipView;
    public DlgGemEquipItem      SelectEquipItem;
    public DlgButton            SelectEquipBtn;

    public UILabel              NameLabel;
    public GameObject           RefineRoot;
    public DlgButton            ChangeBtn;
    public UILabel              NotRefineTip;

    public DlgGemSlotGroups[]   Slots;

    public GameObject           MaterialRoot;
    public DlgInventoryItem     MaterialItem;
    public DlgButton            MaterialBtn;

    public UILabel              HaveLabel;
    public UILabel              NeedLabel;

    public DlgButton            AddBtn;
    public DlgButton            RefineBtn;

    public GameObject           PackRoot;
    public DlgScrollView        PackView;
    public GameObject           NoPackEquipFlag;
    public DlgButton            PackBtn;

    public GameObject           NoEquipRoot;

    /// <summary>
    /// Slot index inside the pack named by mSelectPackType; for pack equipment this is the item's
    /// inventory slot, not its position in the sorted list.
    /// </summary>
    int                     mSelectIndex = 1;
    /// <summary>
    /// Equipment from the pack that passed GetMatchEquips, sorted by Compare; PackView cell indices
    /// index into this list.
    /// </summary>
    List<PackEquipType>     mPackEquip;
    IVTR_TYPE               mSelectPackType;
    UEIvtrEquip             mSelectIvtrEquip;

    /// <summary>
    /// Chooses between the pack list and the refine view; RefreshUI reads it, and ShowPackEquip and
    /// ShowRefineRoot set it.
    /// </summary>
    bool                    isShowPackView;
    /// <summary>
    /// Keeps each equipment's original pack slot beside it, because sorting reorders the list while
    /// requests need the real slot.
    /// </summary>
    public struct PackEquipType
    {
        public UEIvtrEquip  IvtrEquip;
        public int          index;
    }
  
    /// <summary>
    /// Wires every button, then builds both lists once with UpDateAllItem.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        if (ChangeBtn != null)
        {
            ChangeBtn.SetOnClickCallback(ShowPackEquip);
        }

        if (PackBtn != null)
        {
            PackBtn.SetOnClickCallback(ShowRefineRoot);
        }

        if (RefineBtn != null)
        {
            RefineBtn.SetOnClickCallback(RefineClickHandler);
        }

        if (SelectEquipBtn != null)
        {
            SelectEquipBtn.SetOnClickCallback(SelectEquipHover);
        }
        if (MaterialBtn != null)
        {
            MaterialBtn.SetOnClickCallback(MaterialHover);
        }
        UpDateAllItem();
    }

    /// <summary>
    /// Rebuilds both lists. DoRefineConfirm also calls this after it finds the inventory changed.
    /// If no pack equipment matches, the empty-pack flag is shown and PackView is hidden.
    /// </summary>
    void UpDateAllItem()
    {
        if (EquipView != null)
        {
            EquipView.Init(EquipmentCellCreate, EquipmentCellSelect);
            EquipView.UpdateView();
        }

        UEInventory equips = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        if (equips != null && PackView != null)
        {
            mPackEquip = GetMatchEquips(equips.GetAllSlotItems());
            if (mPackEquip.Count == 0)
            {
                if (NoPackEquipFlag != null)
                {
                    NoPackEquipFlag.SetActive(true);
                }
                PackView.Show(false);
            }
            else
            {
                if (NoPackEquipFlag != null)
                {
                    NoPackEquipFlag.SetActive(false);
                }
                PackView.Show(true);
                // Sorting must happen before PackView.Init, so that cell index i maps to
                // mPackEquip[i].
                mPackEquip.Sort(Compare);
                PackView.Init(mPackEquip.Count, PackCellCreate, PackCellSelect);
                PackView.UpdateView();
            }
        }
    }

    /// <summary>
    /// Here the cell index is used directly as the slot index in the worn-equipment pack.
    /// </summary>
    void EquipmentCellCreate(DlgGridCell cell, int index)
    {
        UEInventory equips = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIPMENT);
        DlgGemEquipItem item = cell.GetComponent<DlgGemEquipItem>();
        if (item != null && equips != null)
        {
            UEIvtrItem ivtrItem = equips.GetItem(index);
            item.SetItem(ivtrItem);
        }
    }

    /// <summary>
    /// Clears any PackView selection so only one list shows a selected cell. An item that is not
    /// UEIvtrEquip gives a null selection, and RefreshUI then shows NoEquipRoot.
    /// </summary>
    void EquipmentCellSelect(DlgGridCell cell, int index)
    {
        UEInventory equips = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIPMENT);
        mSelectPackType = IVTR_TYPE.IVTR_EQUIPMENT;
        mSelectIndex = index;
        mSelectIvtrEquip = equips.GetItem(index) as UEIvtrEquip;
        if (PackView != null)
        {
            PackView.UnSelectCell();
        }

        isShowPackView = false;
        RefreshUI();
        RefreshSlotUI();
    }

    void PackCellCreate(DlgGridCell cell, int index)
    {
        DlgGemEquipItem equipItem = cell.GetComponent<DlgGemEquipItem>();
        // Guards against cell indices outside the current list, for example after the list has
        // shrunk.
        if (equipItem != null && mPackEquip != null && mPackEquip.Count > index && index >= 0)
        {
            equipItem.SetItem(mPackEquip[index].IvtrEquip);
        }
    }

    void PackCellSelect(DlgGridCell cell, int index)
    {
        if (mPackEquip == null || mPackEquip.Count <= index)
        {
            return;
        }

        mSelectPackType = IVTR_TYPE.IVTR_EQUIP_PACK;
        // Uses the stored pack slot: list position 0 after sorting may be, for example, pack slot
        // 7.
        mSelectIndex = mPackEquip[index].index;
        mSelectIvtrEquip = mPackEquip[index].IvtrEquip;
        if (EquipView != null)
        {
            EquipView.UnSelectCell();
        }

        isShowPackView = false;
        RefreshUI();
        RefreshSlotUI();
    }

    /// <summary>
    /// Shows the pack list or the refine view from isShowPackView. When GetRefineIndex(64) returns
    /// -1 it shows the not-refinable tip and hides the material section; otherwise it fills in the
    /// material icon and the have and need counts.
    /// </summary>
    void RefreshUI()
    {
        if(NameLabel != null)
        {
            NameLabel.text = mSelectIvtrEquip == null ? string.Empty : mSelectIvtrEquip.Name;
        }

        if (SelectEquipItem != null)
        {
            SelectEquipItem.SetItem(mSelectIvtrEquip);
        }

        if (PackRoot != null)
        {
            PackRoot.SetActive(isShowPackView);
        }

        if (ChangeBtn != null)
        {
        	ChangeBtn.Show(!isShowPackView);
        }

        if (RefineRoot != null)
        {
            RefineRoot.SetActive(!isShowPackView);
        }

        if (mSelectIvtrEquip != null)
        {
            if (NoEquipRoot != null)
            {
                NoEquipRoot.SetActive(false);
            }

            int index = mSelectIvtrEquip.GetRefineIndex(64);
            if(index == -1)
            {
                if(NotRefineTip != null)
                {
                    NotRefineTip.gameObject.SetActive(true);
                }
                if(MaterialRoot != null)
                {
                    MaterialRoot.SetActive(false);
                }
            }
            else
            {
                if(NotRefineTip != null)
                {
                    NotRefineTip.gameObject.SetActive(false);
                }
                if(MaterialRoot != null)
                {
                    MaterialRoot.SetActive(true);
                }

                if (mSelectIvtrEquip.DBEssence != null)
                {
                    uint materialTid = mSelectIvtrEquip.DBEssence.refine_slot_id;
                    // Counts as 0 when there is no host pack set.
                    int matDisplayNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum(materialTid, true);
                    if(MaterialItem != null)
                    {
                        MaterialItem.SetItem(materialTid);
                    }

                    if (HaveLabel != null)
                    {
                        HaveLabel.text = matDisplayNum.ToString();
                    }
                    if (NeedLabel != null)
                    {
                        NeedLabel.text = mSelectIvtrEquip.DBEssence.refine_slot_num.ToString();
                        // For example, having 3 against a need of 2 turns the label green, and
                        // having 1 turns it red.
                        if (matDisplayNum >= mSelectIvtrEquip.DBEssence.refine_slot_num)
                        {
                            NeedLabel.color = Color.green;
                        }
                        else
                        {
                            NeedLabel.color = Color.red;
                        }
                    }

                }
            }
        }
        else
        {
            // With nothing selected, this overrides the earlier
            // RefineRoot.SetActive(!isShowPackView) and hides the refine view.
            if (NoEquipRoot != null)
            {
                NoEquipRoot.SetActive(true);
            }
            if (RefineRoot != null)
            {
                RefineRoot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows only the slot group at index MaxGemSlotNum - 1: with MaxGemSlotNum 3, only Slots[2] is
    /// shown, with the current slot count. If that index is outside the array, no group is shown.
    /// playTween is true only when called from RefineResult.
    /// </summary>
    void RefreshSlotUI(bool playTween = false)
    {
        if(mSelectIvtrEquip == null || Slots == null)
        {
            return;
        }

        int index = mSelectIvtrEquip.GetRefineIndex(64);
        if (index == -1)
        {
            if(Slots != null)
            {
                for (int i = 0; i < Slots.Length; i++)
                {
                    if (Slots[i] != null)
                    {
                        Slots[i].Show(false);
                    }
                }
            }
        }
        else
        {
            if (Slots != null)
            {
                for (int i = 0; i < Slots.Length; i++)
                {
                    if (Slots[i] != null)
                    {
                        if (i == mSelectIvtrEquip.MaxGemSlotNum - 1)
                        {
                            Slots[i].Show(true);
                            Slots[i].SetSlotNum(mSelectIvtrEquip.GetSlotNum(), playTween);
                        }
                        else
                        {
                            Slots[i].Show(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Switches to the pack list without touching the selection, so ShowRefineRoot can return to
    /// it.
    /// </summary>
    void ShowPackEquip()
    {
        isShowPackView = true;
        if (RefineRoot != null)
        {
            RefineRoot.SetActive(false);
        }
        if (PackRoot != null)
        {
            PackRoot.SetActive(true);
        }
        if (ChangeBtn != null)
        {
            ChangeBtn.Show(false);
        }
        if (NoEquipRoot != null)
        {
            NoEquipRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Returns to the refine view; NoEquipRoot and RefineRoot follow whether there is a selection.
    /// </summary>
    void ShowRefineRoot()
    {
        isShowPackView = false;
        if (PackRoot != null)
        {
            PackRoot.SetActive(false);
        }
        if (ChangeBtn != null)
        {
            ChangeBtn.Show(true);
        }
        if (NoEquipRoot != null)
        {
            NoEquipRoot.SetActive(mSelectIvtrEquip == null);
        }
        if (RefineRoot != null)
        {
            RefineRoot.SetActive(mSelectIvtrEquip != null);
        }       
    }

    /// <summary>
    /// Keeps equipment the host can equip that also has a refine index of 0 or more, and stores
    /// each item's position in the source list as its slot. A null input gives an empty list.
    /// </summary>
    List<PackEquipType> GetMatchEquips(List<UEIvtrItem> items)
    {
        List<PackEquipType> equipBag = new List<PackEquipType>();
        if (items == null)
        {
            return equipBag;
        }
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null && items[i] is UEIvtrEquip)
            {
                UEIvtrEquip equip = items[i] as UEIvtrEquip;
                if(!equip.CanEquippedToHost())//过滤非武器职业装备
                {
                	continue;
                }
                int index = equip.GetRefineIndex(64);
                if (index >= 0)
                {
                    PackEquipType equipType = new PackEquipType();
                    equipType.IvtrEquip = equip;
                    equipType.index = i;
                    equipBag.Add(equipType);
                }
            }
        }
        return equipBag;
    }

    /// <summary>
    /// Sorts by equipment level from high to low, then by quality from high to low; a null item
    /// compares as equal.
    /// </summary>
    int Compare(PackEquipType equipType1, PackEquipType equipType2)
    {
        UEIvtrEquip equip1 = equipType1.IvtrEquip;
        UEIvtrEquip equip2 = equipType2.IvtrEquip;
        if(equip1 == null || equip2 == null)
        {
            return 0; 
        }
        if (equip1.GetEquipmentLevel() > equip2.GetEquipmentLevel())
        {
            return -1;
        }
        if (equip1.GetEquipmentLevel() < equip2.GetEquipmentLevel())
        {
            return 1;
        }
        if (equip1.Quality > equip2.Quality)
        {
            return -1;
        }
        if (equip1.Quality < equip2.Quality)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// CanRefine runs first. If gems are inlaid, the player is asked to go to the inlay dialog
    /// instead of refining. Otherwise, if the item is unbound, a binding confirm is shown; only
    /// bound items refine at once.
    /// </summary>
    void RefineClickHandler()
    {
        if (mSelectIvtrEquip != null)
        {
            if (!CanRefine())
            {
                return;
            }

            int nowGemNum = mSelectIvtrEquip.GetNowGemNum();
            if (nowGemNum > 0)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("GEM_REFINE_UNLAY"), UEGlobal.GetString("GEM_REFINE_TITLE"),
                                    UnlayConfirm, mSelectIndex);
            }
            else if (!mSelectIvtrEquip.IsBind())//装备绑定突出装备绑定地提示
            {
                // Sends the pack type and slot along with the message box, so the confirm can tell
                // whether the selection changed while the box was open.
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("GEM_REFINE_BIND"), UEGlobal.GetString("GEM_REFINE_TITLE"),
                                    RefineBindConfirm, mSelectPackType, mSelectIndex);
            }
            else
            {
                DoRefineConfirm();
            }
        }
    }

    /// <summary>
    /// info1 holds the mSelectIndex passed in at popup time. OK switches the main gem dialog to its
    /// inlay child and selects that slot there.
    /// </summary>
    void UnlayConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            int index = (int)info1;
            DlgGemMain gemMainDlg = UEGlobal.GetUIMan().GetDialog<DlgGemMain>();
            if (gemMainDlg != null)
            {
                gemMainDlg.ShowChild(DlgGemMain.GEM_CHILD.GEM_INLAY);
            }
    
            DlgGemInlay gemInlayDlg = UEGlobal.GetUIMan().GetDialog<DlgGemInlay>();
            if(gemInlayDlg != null)
            {
                gemInlayDlg.SelectEquip(index);
            }
        }
    }

    void RefineBindConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            IVTR_TYPE type = (IVTR_TYPE)(int)info1;
            int slot = (int)info2;
            // If the player picked another item while the box was open, the confirm does nothing.
            if (type == mSelectPackType && slot == mSelectIndex)
            {
                DoRefineConfirm();
            }
        }
    }

    /// <summary>
    /// Runs CanRefine again, then reads the item back from the host pack at the stored slot. If the
    /// item is gone, or its Tid or refine index differs from the selection, the player gets an
    /// error and the lists are rebuilt; in that case no request is sent.
    /// </summary>
    void DoRefineConfirm()
    {
        if (!CanRefine())
        {
            return;
        }

        int index = mSelectIvtrEquip.GetRefineIndex(64);
        if (index >= 0)
        {
            UEInventory items = UEGlobal.GetHostPack(mSelectPackType);
            UEIvtrEquip equip = items == null ? null : items.GetItem(mSelectIndex) as UEIvtrEquip;
            if(equip == null || mSelectIvtrEquip == null || equip.Tid != mSelectIvtrEquip.Tid || equip.GetRefineIndex(64) != index)//incase something changed before send the refine equip request
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("GEM_REFINE_ERRO_DIRTY"), DlgTipMan.MessageType.ERROR);
                UpDateAllItem();
                return;
            }
            // Sends the pack type, the inventory slot and the refine index that was just checked.
            UEC2SCmd.RefineEquip(mSelectPackType, mSelectIndex, index);
        }
    }

    /// <summary>
    /// Returns false without a message when there is no selection or no DBEssence. It shows an
    /// error when the item can't be refined, when its slot count has reached MaxGemSlotNum, or when
    /// material is short, for example a need of 5 against 4 held.
    /// </summary>
    bool CanRefine()
    {
        if (mSelectIvtrEquip == null)
        {
            return false;
        }
        if(mSelectIvtrEquip.DBEssence == null)
        {
            return false;
        }

        int index = mSelectIvtrEquip.GetRefineIndex(64);
        if (index == -1)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("GEM_REFINE_NO_RFEINE"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        //装备打孔达到最大限制
        if (mSelectIvtrEquip.GetSlotNum() >= mSelectIvtrEquip.MaxGemSlotNum)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("GEM_REFINE_MAX_SLOT"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        uint materialTid = mSelectIvtrEquip.DBEssence.refine_slot_id;
        int matHaveNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum(materialTid, true);

        int needMatNum = (int)mSelectIvtrEquip.DBEssence.refine_slot_num;
        if (needMatNum > matHaveNum)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("GEM_REFINE_NOTENOUGH_MATERIAL"), DlgTipMan.MessageType.ERROR);
            return false;
        }

        return true;
    }

    /// <summary>
    /// When packType is 1, the pack list is searched for entries whose stored slot equals
    /// cmd.index, and those cells are redrawn from the cached equipment object. When packType is 3,
    /// the item is read again from the worn-equipment pack at cmd.index and EquipView's cell at
    /// that index is redrawn. Both refresh calls then run, with the slot tween.
    /// </summary>
    public void RefineResult(UEGSS2CRefineResult cmd)
    {
        if (cmd.packType == 1 && mPackEquip != null && PackView != null)
        {
            for (int i = 0; i < mPackEquip.Count; i++)
            {
                if (mPackEquip[i].index == cmd.index)
                {
                    DlgGridCell cell = PackView.GetCell(i);
                    if (cell != null)
                    {
                        var equipItem = cell.GetComponent<DlgGemEquipItem>();
                        if (equipItem != null)
                        {
                            equipItem.SetItem(mPackEquip[i].IvtrEquip);
                        }
                    }
                }
            }
        }
        if (cmd.packType == 3)
        {
            UEInventory equipPack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIPMENT);
            UEIvtrItem equip = equipPack != null ? equipPack.GetItem((int)cmd.index) : null;
            if(EquipView != null)
            {
                var cell = EquipView.GetCell((int)cmd.index);
                if(cell != null)
                {
                    var equipItem = cell.GetComponent<DlgGemEquipItem>();
                    if(equipItem != null)
                    {
                        equipItem.SetItem(equip);
                    }
                }
            }
        }
        RefreshUI();
        RefreshSlotUI(true);
    }

    private void SelectEquipHover()
    {
        if(mSelectIvtrEquip == null)
        {
            return;
        }
        UIUtility.ShowIvtrItemHover(mSelectIvtrEquip, DlgEquipHover.From.Other);
    }

    /// <summary>
    /// Shows the hover for the material template this equipment's refine needs, not for an item
    /// held in the inventory.
    /// </summary>
    private void MaterialHover()
    {
        if (mSelectIvtrEquip == null)
        {
            return;
        }
        if(mSelectIvtrEquip.DBEssence == null)
        {
            return;
        }
        uint materialTid = mSelectIvtrEquip.DBEssence.refine_slot_id;
        UIUtility.ShowIvtrItemHover(materialTid, DlgEquipHover.From.Other);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Releases the filtered list when the panel is destroyed.
        mPackEquip = null;
    }
}
