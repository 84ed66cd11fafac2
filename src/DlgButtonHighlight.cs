/*
 * Highlights the button's child sprites while it is held down: Start caches the sprites and an
 * owning DlgObject, and each press or release passes the pressed state to every cached sprite
 * except those the DlgObject lists as no-gray.
 */
using UnityEngine;

public class DlgButtonHighlight : MonoBehaviour
{
    private UIBasicSprite[] mWidgets;
    
    private DlgObject mDlgObj;

    // Use this for initialization
    void Start()
    {
        mWidgets = UEMonoTools.GetComponentsInChildren<UIBasicSprite>(gameObject, false, true);
        mDlgObj = UEMonoTools.GetComponent<DlgObject>(gameObject, true);
    }


    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            SetHighlight(isPressed);
        }
    }

    void SetHighlight(bool isHighlight)
    {
        // Nothing to do when Start found no sprites or has not run yet.
        if (mWidgets == null || mWidgets.Length == 0)
        {
            return;
        }

        for (int index = 0; index < mWidgets.Length; index++)
        {
            if (mDlgObj != null)
            {
                if (mDlgObj.NoGrayContains(mWidgets[index]))
                    continue;
            }
                
            mWidgets[index].SetHighlight(isHighlight);
        }
    }
}
