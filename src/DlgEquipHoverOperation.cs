/*
 * Wires the action buttons under an equipment hover: previous and next browsing through the
 * equipment pack, decompose, put on, compare switch and auction. SetEquipPackSlot records which
 * pack slot and equipment slot the hover is showing. Navigation, the put-on check and the put-on
 * call all read those values, so SetEquipPackSlot must be called before any of them. The Show
 * methods choose which buttons are visible, and UpdateBtn then enables only the visible ones that
 * can act. The item to put on comes from the sibling DlgEquipHoverCompare dialog's CurItem.
 */
using UnityEngine;
using BelraVex;

public class DlgEquipHoverOperation : DlgChild
{
    public DlgButton PreviousBtn;
    public DlgButton NextBtn;
    /// <summary>
    /// 分解按钮
    /// </summary>
    public DlgButton DecompseBtn;
    public DlgButton PutOnBtn;
    public DlgButton SwitchBtn;
    public DlgButton AuctionBtn;

    /// <summary>
    /// Pack slot of the item being shown, -1 until SetEquipPackSlot runs. While it stays negative,
    /// put-on is refused and logged.
    /// </summary>
    private int mEquipPackSlot = -1;
    /// <summary>
    /// Equipment slot passed to Use when putting the item on; -1 until set.
    /// </summary>
    private int mEquipmentSlot = -1;

    public DlgEquipHoverOperation()
    { }

    public override void OnInit()
    {
        base.OnInit();
        if (PreviousBtn != null)
        {
            PreviousBtn.SetOnClickCallback(PreviousBtnOnClick);
        }
        if (NextBtn != null)
        {
            NextBtn.SetOnClickCallback(NextBtnOnClick);
        }
        if (DecompseBtn != null)
        {
            DecompseBtn.SetOnClickCallback(DecompseBtnOnClick);
        }
        if (PutOnBtn != null)
        {
            PutOnBtn.SetOnClickCallback(PutOnBtnOnClick);
        }
        if (SwitchBtn != null)
        {
            SwitchBtn.SetOnClickCallback(SwitchBtnOnClick);
        }
        if (AuctionBtn != null)
        {
            AuctionBtn.SetOnClickCallback(AuctionBtnOnClick);
        }
    }

    /// <summary>
    /// Before moving, resets the switch checkbox to its default and toggles the compare dialog, the
    /// same steps NextBtnOnClick takes.
    /// </summary>
    private void PreviousBtnOnClick()
    {
        if (SwitchBtn != null)
        {
            SwitchBtn.GetComponent<DlgCheckBox>().SetDefaultChecked();
        }
        DlgEquipHoverCompare dlgCompare = ParentPanel.GetDialog<DlgEquipHoverCompare>();
        if (dlgCompare != null)
        {
            //Show or Hide
            dlgCompare.ToggleShow();
        }

        ChooseNearItem(false);
    }
    private void NextBtnOnClick()
    {
        if (SwitchBtn != null)
        {
            SwitchBtn.GetComponent<DlgCheckBox>().SetDefaultChecked();
        }
        DlgEquipHoverCompare dlgCompare = ParentPanel.GetDialog<DlgEquipHoverCompare>();
        if (dlgCompare != null)
        {
            //Show or Hide
            dlgCompare.ToggleShow();
        }

        ChooseNearItem(true);
    }

    public void SetEquipPackSlot(int slot, int slotEquipment)
    {
        mEquipPackSlot = slot;
        mEquipmentSlot = slotEquipment;
    }

    /// <summary>
    /// Asks the equipment pack for the item next to mEquipPackSlot in the chosen direction. An
    /// equipment neighbour re-initialises the open DlgEquipHover with that item, its equip slot and
    /// the neighbour's pack slot. Any other item closes the equipment hover and opens the generic
    /// item hover for it instead. Nothing happens if no hover is open, the pack is missing or there
    /// is no neighbour.
    /// </summary>
    private void ChooseNearItem(bool isNext)
    {
        DlgEquipHover dlgEquipHover = UEGlobal.GetUIMan().GetDialog<DlgEquipHover>();
        if (dlgEquipHover != null)
        {
            UEInventory packEquip = UEGlobal.GetHostEquipPack();
            if (packEquip != null)
            {
                int nearSlot;
                UEIvtrItem nearItem = packEquip.GetNearItemBySlot(mEquipPackSlot, isNext, out nearSlot);
                if (nearItem != null)
                {
                    if (nearItem.IsEquipment())
                    {
                        UEIvtrEquip equip = nearItem as UEIvtrEquip;
                        if (equip != null)
                        {
                            EQUIPMENT_SLOT slot = equip.GetEquipSlot();
                            dlgEquipHover.Init(equip, DlgEquipHover.From.EquipPack, slot, nearSlot);
                        }
                    }
                    else
                    {
                        UEGlobal.GetUIMan().CloseDialog<DlgEquipHover>();
                        UIUtility.ShowIvtrItemHover(nearItem, DlgEquipHover.From.EquipPack, EQUIPMENT_SLOT.INVALID, nearSlot);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 获取求邻近物品
    /// </summary>
    /// <param name="isNext">true:下一个|false:上一个</param>
    /// <returns></returns>
    private UEIvtrItem GetNearItem(bool isNext)
    {
        // Runs the same lookup as ChooseNearItem without acting on the result. UpdateBtn uses it
        // to enable the browsing buttons only when a neighbour exists. Returns null when the hover
        // dialog or the pack is missing.
        DlgEquipHover dlgEquipHover = UEGlobal.GetUIMan().GetDialog<DlgEquipHover>();
        if (dlgEquipHover != null)
        {
            UEInventory packEquip = UEGlobal.GetHostEquipPack();
            if (packEquip != null)
            {
                int nearSlot;
                return packEquip.GetNearItemBySlot(mEquipPackSlot, isNext, out nearSlot);
            }
        }

        return null;
    }

    /// <summary>
    /// Buttons hidden by the Show methods are skipped, so this belongs after a layout is chosen.
    /// PreviousBtn and NextBtn are enabled only when a neighbour exists, and PutOnBtn only when
    /// CanPutOn passes.
    /// </summary>
    public void UpdateBtn()
    {
        if (PreviousBtn != null && PreviousBtn.IsShow())
        {
            PreviousBtn.SetEnable(GetNearItem(false) != null);
        }
        if (NextBtn != null && NextBtn.IsShow())
        {
            NextBtn.SetEnable(GetNearItem(true) != null);
        }
        if (PutOnBtn != null && PutOnBtn.IsShow())
        {
            PutOnBtn.SetEnable(CanPutOn());
        }
    }

    /// <summary>
    /// 仅显示穿戴和切换按钮
    /// </summary>
    public void ShowPutOn()
    {
        if (PreviousBtn != null)
        {
            PreviousBtn.Show(false);
        }
        if (NextBtn != null)
        {
            NextBtn.Show(false);
        }
        if (DecompseBtn != null)
        {
            DecompseBtn.Show(false);
        }
        if (SwitchBtn != null)
        {
            SwitchBtn.Show(true);
        }
        if (PutOnBtn != null)
        {
            PutOnBtn.Show(true);
        }
        if (AuctionBtn != null)
        {
            AuctionBtn.Show(false);
        }
    }
    /// <summary>
    /// Leaves only the switch button visible.
    /// </summary>
    public void ShowSwitch()
    {
        if (PreviousBtn != null)
        {
            PreviousBtn.Show(false);
        }
        if (NextBtn != null)
        {
            NextBtn.Show(false);
        }
        if (DecompseBtn != null)
        {
            DecompseBtn.Show(false);
        }
        if (PutOnBtn != null)
        {
            PutOnBtn.Show(false);
        }
        if (SwitchBtn != null)
        {
            SwitchBtn.Show(true);
        }
        if (AuctionBtn != null)
        {
            AuctionBtn.Show(false);
        }
    }
    /// <summary>
    /// Shows all six buttons, auction included. ShowAllButAuction differs only in hiding the
    /// auction button.
    /// </summary>
    public void ShowAll()
    {
        if (PreviousBtn != null)
        {
            PreviousBtn.Show(true);
        }
        if (NextBtn != null)
        {
            NextBtn.Show(true);
        }
        if (DecompseBtn != null)
        {
            DecompseBtn.Show(true);
        }
        if (PutOnBtn != null)
        {
            PutOnBtn.Show(true);
        }
        if (SwitchBtn != null)
        {
            SwitchBtn.Show(true);
        }
        if (AuctionBtn != null)
        {
            AuctionBtn.Show(true);
        }
    }
    public void ShowAllButAuction()
    {
        if (PreviousBtn != null)
        {
            PreviousBtn.Show(true);
        }
        if (NextBtn != null)
        {
            NextBtn.Show(true);
        }
        if (DecompseBtn != null)
        {
            DecompseBtn.Show(true);
        }
        if (PutOnBtn != null)
        {
            PutOnBtn.Show(true);
        }
        if (SwitchBtn != null)
        {
            SwitchBtn.Show(true);
        }
        if (AuctionBtn != null)
        {
            AuctionBtn.Show(false);
        }
    }
    /// <summary>
    /// Shows decompose, put on and switch, and hides the browsing and auction buttons.
    /// </summary>
    public void ShowPutOnAndDecompse()
    {
        if (PreviousBtn != null)
        {
            PreviousBtn.Show(false);
        }
        if (NextBtn != null)
        {
            NextBtn.Show(false);
        }
        if (DecompseBtn != null)
        {
            DecompseBtn.Show(true);
        }
        if (PutOnBtn != null)
        {
            PutOnBtn.Show(true);
        }
        if (AuctionBtn != null)
        {
            AuctionBtn.Show(false);
        }
        if (SwitchBtn != null)
        {
            SwitchBtn.Show(true);
        }
    }

    /// <summary>
    /// Proceeds only when the link-operation manager exists and LinkOperate accepts the decompose
    /// link. The hover dialog reference is fetched before the dialog is closed, and its CurEquip is
    /// then handed to the forge dialog's decompose view.
    /// </summary>
    private void DecompseBtnOnClick()
    {
        if (UEGlobal.GetLinkOperateMan() != null &&
            UEGlobal.GetLinkOperateMan().LinkOperate(UELinkOperateMan.LinkID.Decompose))
        {
            DlgEquipHover dlgEquip = UEGlobal.GetUIMan().GetDialog<DlgEquipHover>();
            UEGlobal.GetUIMan().CloseDialog<DlgEquipHover>();

            DlgEquipForge dlgForge = UEGlobal.GetUIMan().GetDialog<DlgEquipForge>();
            if (dlgForge != null)
            {
                dlgForge.ShowDecompose(dlgEquip.CurEquip);
            }
        }
    }

    /// <summary>
    /// True only when the compare dialog holds an equipment item, the pack slot has been set, and
    /// CanEquipPutOnBase(false) accepts the item.
    /// </summary>
    private bool CanPutOn()
    {
        DlgEquipHoverCompare dlgCompare = ParentPanel.GetDialog<DlgEquipHoverCompare>();
        if (dlgCompare != null &&  dlgCompare.CurItem != null && mEquipPackSlot >= 0)
        {
            if (dlgCompare.CurItem.IsEquipment())
            {
                UEIvtrEquip eqp = dlgCompare.CurItem;
                if (eqp != null)
                {
                    return eqp.CanEquipPutOnBase(false);
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Uses the compared item from the equipment pack at mEquipPackSlot into mEquipmentSlot, and
    /// closes the hover only when Use returns true. A negative pack slot is logged instead of being
    /// used.
    /// </summary>
    private void PutOnBtnOnClick()
    {
        DlgEquipHoverCompare dlgCompare = ParentPanel.GetDialog<DlgEquipHoverCompare>();
        if (dlgCompare != null && dlgCompare.CurItem != null)
        {
            if (mEquipPackSlot >= 0)
            {
                if (dlgCompare.CurItem.Use(IVTR_TYPE.IVTR_EQUIP_PACK, mEquipPackSlot, mEquipmentSlot))
                {
                    UEGlobal.GetUIMan().CloseDialog<DlgEquipHover>();
                }
            }
            else
            {
                UELogMan.LogError("mEquipPackSlot == " + mEquipPackSlot);
            }
        }
    }
    /// <summary>
    /// Toggles the compare dialog and the item link dialog together.
    /// </summary>
    private void SwitchBtnOnClick()
    {
        DlgEquipHoverCompare dlgCompare = ParentPanel.GetDialog<DlgEquipHoverCompare>();
        if (dlgCompare != null)
        {
            //Show or Hide
            dlgCompare.ToggleShow();
        }

        DlgItemHoverLink link = ParentPanel.GetDialog<DlgItemHoverLink>();
        if (link != null)
        {
            link.ToggleShow();
        }
    }

    /// <summary>
    /// Opens the auction main dialog and calls SelectTabView(true) on it.
    /// </summary>
    private void AuctionBtnOnClick()
    {
        DlgAuctionMain dlgAuction = UEGlobal.GetUIMan().OpenDialog<DlgAuctionMain>(false);
        if (dlgAuction != null)
        {
            dlgAuction.SelectTabView(true);
        }
    }
}
