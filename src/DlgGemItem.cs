/*
 * Gem inventory cell that shows either a can-inlay or a cannot-inlay marker in inlay mode, or
 * neither outside it.
 */
using UnityEngine;

public class DlgGemItem : DlgInventoryItem
{
    public GameObject CanInlayTip;
    public GameObject CanNotInlayTip;

    public void ShowInlayUI(bool canInlay)
    {
        if (CanInlayTip != null)
        {
            CanInlayTip.SetActive(canInlay);
        }
        if (CanNotInlayTip != null)
        {
            CanNotInlayTip.SetActive(!canInlay);
        }
    }

    public void HideInlayUI()
    {
        if (CanInlayTip != null)
        {
            CanInlayTip.SetActive(false);
        }
        if (CanNotInlayTip != null)
        {
            CanNotInlayTip.SetActive(false);
        }
    }
}
