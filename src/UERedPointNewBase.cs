/*
 * Base for "New" style red points whose visibility is a stored flag set through ShowRedPoint
 * rather than computed.
 */
using UnityEngine;

public abstract class UERedPointNewBase : UERedPointBase
{
    /// <summary>
    /// Starts false, so the point stays hidden until ShowRedPoint(true).
    /// </summary>
    private bool mIsShow;

    protected UERedPointNewBase()
    {
    }

    public void ShowRedPoint(bool isShow)
    {
        this.mIsShow = isShow;
    }

    public override bool CanShow()
    {
        return this.mIsShow;
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.New;
    }
}
