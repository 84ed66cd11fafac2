/*
 * Base for red points. Subclasses decide visibility in CanShow and name their buttons through
 * AddBtn inside SetRedPointBtns. The base returns Red unless overridden.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class UERedPointBase
{
    private List<DlgButton> mRelatedBtns;

    public UERedPointBase()
    {
        mRelatedBtns = new List<DlgButton>();
    }

    public abstract bool CanShow();
    protected abstract void SetRedPointBtns();

    
    public List<DlgButton> GetRedPointBtns()
    {
        // The same list instance is cleared and refilled on every call, so a caller that keeps the
        // list sees it change.
        mRelatedBtns.Clear();
        SetRedPointBtns();
        return mRelatedBtns;
    }

    protected void AddBtn(DlgButton btn)
    {
        // Buttons that are null or not shown in the hierarchy are dropped.
        if (mRelatedBtns != null && btn != null && btn.IsShowInHierarchy())
        {
            mRelatedBtns.Add(btn);
        }
    }

    public virtual DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Red;
    }
}
