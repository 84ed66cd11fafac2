/*
 * Fills the hover's "how to get" and "how to use" lists from the item's UI data and, for
 * equipment, offers property and skill preview buttons. Init binds the two grid views to the cell
 * callbacks, and the cell callbacks read mItemData. Selecting a cell hands a link type from that
 * data, with the item's tid, to the link operation manager. The preview buttons open
 * DlgEquipHoverPropPreview with the props or skills of the refine-preview entry whose id matches
 * the item's tid.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgItemHoverLink : DlgChild
{
    public DlgSimpleGridView GetWayView;
    public DlgSimpleGridView UseWayWiew;
    public DlgButton PropPreviewBtn;
    public DlgButton SkillPreviewBtn;
    public GameObject PreviewObj;
    private UIDataIvtrItem mItemData;
    private UIDataEquipRefinePreview mEquipPreviewData;

    public DlgItemHoverLink()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        if (this.PropPreviewBtn != null)
        {
            this.PropPreviewBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.PropPreviewBtnOnClick));
        }
        if (this.SkillPreviewBtn != null)
        {
            this.SkillPreviewBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.SkillPreviewBtnBtnOnClick));
        }
    }

    private void PropPreviewBtnOnClick()
    {
        if (this.mEquipPreviewData != null)
        {
            DlgEquipHoverPropPreview dlgEquipHoverPropPreview = UEGlobal.GetUIMan().OpenDialog<DlgEquipHoverPropPreview>(false);
            if (dlgEquipHoverPropPreview != null)
            {
                dlgEquipHoverPropPreview.ShowProps(this.mEquipPreviewData.GetProps());
            }
        }
    }

    private void SkillPreviewBtnBtnOnClick()
    {
        if (this.mEquipPreviewData != null)
        {
            DlgEquipHoverPropPreview dlgEquipHoverPropPreview = UEGlobal.GetUIMan().OpenDialog<DlgEquipHoverPropPreview>(false);
            if (dlgEquipHoverPropPreview != null)
            {
                dlgEquipHoverPropPreview.ShowSkills(this.mEquipPreviewData.GetSkills());
            }
        }
    }

    public void Init(UEIvtrItem item, UIDataIvtrItem itemData)
    {
        this.mItemData = itemData;
        // Reset each time so a previous item's preview data never carries over.
        this.mEquipPreviewData = null;
        if (this.GetWayView != null)
        {
            // Both lists are hidden when the item has no UI data, and their grids are only
            // initialised when it does, so the cell callbacks can read mItemData.
            this.GetWayView.Show(itemData != null);
        }
        if (this.UseWayWiew != null)
        {
            this.UseWayWiew.Show(itemData != null);
        }
        if (itemData != null)
        {
            if (this.GetWayView != null)
            {
                this.GetWayView.Init(new DlgGridViewBase.DelegateCellEvent(this.OnInitGetWayCell), new DlgGridViewBase.DelegateCellEvent(this.OnSelectGetWayCell));
            }
            if (this.UseWayWiew != null)
            {
                this.UseWayWiew.Init(new DlgGridViewBase.DelegateCellEvent(this.OnInitUseWayCell), new DlgGridViewBase.DelegateCellEvent(this.OnSelectUseWayCell));
            }
        }
        // Preview widgets are only touched for equipment; for other items they keep whatever state
        // they had.
        if (item != null && item.IsEquipment())
        {
            List<UIDataEquipRefinePreview> lstEquipRefinePreview = UIDataUtil.GetLstEquipRefinePreview();
            if (lstEquipRefinePreview != null)
            {
                for (int i = 0; i < lstEquipRefinePreview.Count; i++)
                {
                    // First matching entry is used; the tid is widened to long to compare with the
                    // list id.
                    if (lstEquipRefinePreview[i] != null && lstEquipRefinePreview[i].id == (long)((ulong)item.Tid))
                    {
                        this.mEquipPreviewData = lstEquipRefinePreview[i];
                        break;
                    }
                }
            }
            bool hasProps = false;
            bool hasSkills = false;
            if (this.mEquipPreviewData != null)
            {
                hasProps = (this.mEquipPreviewData.GetProps() != null && this.mEquipPreviewData.GetProps().Count > 0);
                hasSkills = (this.mEquipPreviewData.GetSkills() != null && this.mEquipPreviewData.GetSkills().Count > 0);
            }
            // The preview area shows if either list is non-empty, and each button only when its
            // own list has entries.
            if (hasProps || hasSkills)
            {
                if (this.PreviewObj != null)
                {
                    this.PreviewObj.SetActive(true);
                }
                if (this.PropPreviewBtn != null)
                {
                    this.PropPreviewBtn.Show(hasProps);
                }
                if (this.SkillPreviewBtn != null)
                {
                    this.SkillPreviewBtn.Show(hasSkills);
                }
            }
            else
            {
                if (this.PreviewObj != null)
                {
                    this.PreviewObj.SetActive(false);
                }
                if (this.SkillPreviewBtn != null)
                {
                    this.SkillPreviewBtn.Show(false);
                }
                if (this.PropPreviewBtn != null)
                {
                    this.PropPreviewBtn.Show(false);
                }
            }
        }
    }

    private void OnInitGetWayCell(DlgGridCell cell, int index)
    {
        UILabel cellComponent = cell.GetCellComponent<UILabel>(0);
        if (cellComponent == null)
        {
            return;
        }
        // Up to four get-way slots map to getWayDesc1..4; other indexes leave the label text
        // unchanged.
        if (index == 0)
        {
            cellComponent.text = this.mItemData.getWayDesc1;
        }
        else if (index == 1)
        {
            cellComponent.text = this.mItemData.getWayDesc2;
        }
        else if (index == 2)
        {
            cellComponent.text = this.mItemData.getWayDesc3;
        }
        else if (index == 3)
        {
            cellComponent.text = this.mItemData.getWayDesc4;
        }
        // Cells whose text is empty or contains "null" are hidden.
        cell.Show(!string.IsNullOrEmpty(cellComponent.text) && !cellComponent.text.Contains("null"));
    }

    private void OnSelectGetWayCell(DlgGridCell cell, int index)
    {
        // Links are refused with an error notice while the host is inside an instance.
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_CHILD"), DlgTipMan.MessageType.ERROR, false);
        }
        else
        {
            // Stays -1 for an index outside the four slots and is passed on as is.
            int linkType = -1;
            if (index == 0)
            {
                linkType = this.mItemData.getWay1;
            }
            else if (index == 1)
            {
                linkType = this.mItemData.getWay2;
            }
            else if (index == 2)
            {
                linkType = this.mItemData.getWay3;
            }
            else if (index == 3)
            {
                linkType = this.mItemData.getWay4;
            }
            if (UEGlobal.GetLinkOperateMan() != null)
            {
                UEGlobal.GetLinkOperateMan().LinkOperate(linkType, this.mItemData.tid.ToString());
            }
        }
    }

    private void OnInitUseWayCell(DlgGridCell cell, int index)
    {
        UILabel cellComponent = cell.GetCellComponent<UILabel>(0);
        if (cellComponent == null)
        {
            return;
        }
        // Only two use-way slots exist, mapping to useWayDesc1 and useWayDesc2.
        if (index == 0)
        {
            cellComponent.text = this.mItemData.useWayDesc1;
        }
        else if (index == 1)
        {
            cellComponent.text = this.mItemData.useWayDesc2;
        }
        cell.Show(!string.IsNullOrEmpty(cellComponent.text) && !cellComponent.text.Contains("null"));
    }

    private void OnSelectUseWayCell(DlgGridCell cell, int index)
    {
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_CHILD"), DlgTipMan.MessageType.ERROR, false);
        }
        else
        {
            // Same flow as the get-way handler, but reading useWay1 and useWay2.
            int linkType = -1;
            if (index == 0)
            {
                linkType = this.mItemData.useWay1;
            }
            else if (index == 1)
            {
                linkType = this.mItemData.useWay2;
            }
            if (UEGlobal.GetLinkOperateMan() != null)
            {
                UEGlobal.GetLinkOperateMan().LinkOperate(linkType, this.mItemData.tid.ToString());
            }
        }
    }
}
