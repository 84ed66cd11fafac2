/*
 * Keyword search panel: the user picks item-name or seller-name mode with two check boxes that act
 * as one radio group, then types a keyword. Ok hands that keyword and mode to the auction manager,
 * starts a search from the first page and closes the search dialog.
 */
using UnityEngine;

/// <summary>
/// 拍卖品关键字搜索逻辑
/// </summary>
public class DlgAuctionKeySearch : DlgChild
{
#region 控件,与prefab紧耦合，禁止修改此控件名称
    public DlgButton CancelBtn;
    public DlgButton OkBtn;

    public DlgCheckBox ItemCheck;
    public DlgCheckBox SellerCheck;

    public UIInput ItemInput;
    public UIInput SellerInput;
#endregion

    /// <summary>
    /// Stays -1 until a check handler runs, then 0 means item name and 1 means seller; while it is
    /// -1, Ok starts no search and only closes.
    /// </summary>
    private int mCurSearchType = -1;

    public override void OnInit()
    {
        base.OnInit();

        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelClickHandler);
        }
        if (OkBtn != null)
        {
            OkBtn.SetOnClickCallback(OkClickHandler);
        }

        if (ItemCheck != null)
        {
            ItemCheck.SetOnCheckCallback(ItemCheckHandler);
            ItemCheck.SetChecked(true);
        }
        if (SellerCheck != null)
        {
            SellerCheck.SetOnCheckCallback(SellerCheckHandler);
            SellerCheck.SetChecked(false);
        }

        if (ItemInput != null)
        {
            ItemInput.onChange.Add(new EventDelegate(ItemInputChange));
        }

        if (SellerInput != null)
        {
            SellerInput.onChange.Add(new EventDelegate(SellerInputChange));
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        // When no mode has been recorded yet, the item box is checked again using the two-argument
        // form.
        if (mCurSearchType < 0 && ItemCheck != null )
        {
            ItemCheck.SetChecked(true, true);
        }
    }

    //item keywold change
    private void ItemInputChange()
    {
        // Typing a keyword selects that field's mode if its box is not already checked.
        if (ItemCheck != null && !ItemCheck.IsChecked())
        {
            ItemCheck.SetChecked(true, true);
        }
    }

    //seller keywold change
    private void SellerInputChange()
    {
        if (SellerCheck != null && !SellerCheck.IsChecked())
        {
            SellerCheck.SetChecked(true, true);
        }
    }

    private void CancelClickHandler()
    {
        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSearch>();
    }

    private void OkClickHandler()
    {
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (man == null)
        {
            return;
        }

        // At most one branch runs, since the mode is either 0 or 1.
        if (mCurSearchType == 0 && ItemInput != null)
        {
            man.CurPage = 0;
            man.CurItemKeyworld = ItemInput.value;
            man.CurSearchType = UEAuctionMan.SearchType.ItemName;
            man.AuctionSearch();
        }

        if (mCurSearchType == 1 && SellerInput != null)
        {
            man.CurPage = 0;
            man.CurSellerKeyworld = SellerInput.value;
            man.CurSearchType = UEAuctionMan.SearchType.SellerName;
            man.AuctionSearch();
        } 

        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSearch>();
    }

    //item select handler
    private void ItemCheckHandler(bool isCheck)
    {
        // Forces this box on and the other off whatever isCheck says, so clicking the box that is
        // already checked cannot clear it.
        ItemCheck.SetChecked(true);
        if (SellerCheck != null)
        {
            SellerCheck.SetChecked(false);
        }
        mCurSearchType = 0;
    }

    //seller select handler
    private void SellerCheckHandler(bool isCheck)
    {
        // Mirror of ItemCheckHandler for seller mode.
        SellerCheck.SetChecked(true);
        if (ItemCheck != null)
        {
            ItemCheck.SetChecked(false);
        }
        mCurSearchType = 1;
    }
}
