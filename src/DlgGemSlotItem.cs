/*
 * Shows one gem slot: the gem's template id is held in mGemTid, where 0 means the slot is empty.
 * SetGemId updates the icon, the remove and hover buttons and the inlay flag together. The owning
 * dialog calls Init to fix the slot index and SetUnlayClickHandler to receive that index when the
 * remove button is clicked.
 */
using UnityEngine;

public class DlgGemSlotItem : DlgInventoryItem
{
    public DlgButton    RemoveBtn;
    public DlgButton    ShowHoverBtn;
    public GameObject   InlayFlag;

    /// <summary>
    /// Set by the owner through SetUnlayClickHandler and called with mSlot when the remove button
    /// is clicked.
    /// </summary>
    System.Action<int>  UnlayHandler;
    uint    mGemTid;
    int     mSlot;

    /// <summary>
    /// Must run before any clicks, because the stored slot is what UnlayClickHandler reports back.
    /// </summary>
    public void Init(int slot)
    {
        mSlot = slot;
        if (RemoveBtn != null)
        {
            RemoveBtn.SetOnClickCallback(UnlayClickHandler);
        }
        if (ShowHoverBtn != null)
        {
            ShowHoverBtn.SetOnClickCallback(ShowHoverClickHandler);
        }
    }

    /// <summary>
    /// A tid of 0 clears the icon and hides both buttons; any other tid shows them.
    /// </summary>
    public void SetGemId(uint tid)
    {  
        mGemTid = tid;
        if (tid == 0)
        {
            SetItem(null);
            if (RemoveBtn != null)
            {
                RemoveBtn.Show(false);
            }
            if (ShowHoverBtn != null)
            {
                ShowHoverBtn.Show(false);
            }
        }
        else
        {
            SetItem(tid);
            if (RemoveBtn != null)
            {
                RemoveBtn.Show(true);
            }
            if (ShowHoverBtn != null)
            {
                ShowHoverBtn.Show(true);
            }
        }
        // mGemTid is already updated at this point, so the flag appears only when tid is 0.
        SetInlayFlag(true);
    }

    public void SetUnlayClickHandler(System.Action<int> auction)
    {
        UnlayHandler = auction;
    }

    void UnlayClickHandler()
    {
        if(UnlayHandler != null)
        {
            UnlayHandler(mSlot);
        }
    }

    void ShowHoverClickHandler()
    {   
        UIUtility.ShowIvtrItemHover(mGemTid, DlgEquipHover.From.Other);
    }

    public bool IsNull()
    {
        return mGemTid == 0;
    }

    public uint GetGemId()
    {
        return mGemTid;
    }

    /// <summary>
    /// When a gem is set, the flag stays hidden whatever isShow is; isShow only matters for an
    /// empty slot.
    /// </summary>
    public void SetInlayFlag(bool isShow)
    {
        if (InlayFlag == null)
        {
            return;
        }
        if (mGemTid != 0)
        {
            InlayFlag.SetActive(false);  
        }
        else
        {
            InlayFlag.SetActive(isShow);
        }
    }

    /// <summary>
    /// Drops the owner's callback so a destroyed cell can no longer call back into it.
    /// </summary>
    void OnDestroy()
    {
        UnlayHandler = null;
    }
}
