/*
 * Pool member: setting IsInUse both records whether the GameObject is handed out and activates or
 * deactivates it. Init starts the member unused and hidden.
 */
using UnityEngine;

public class UIRes : MonoBehaviour {
    protected UIResPool mParentPool;
    protected bool mIsInUse;

    public void Init(UIResPool parentPool) {
        mParentPool = parentPool;
        mIsInUse = false;
        Show(false);
    }

    public bool IsInUse {
        get {
            return mIsInUse;
        }

        set {
            mIsInUse = value;
            Show(mIsInUse);
        }
    }

    void Show(bool isShow) {
        if (gameObject != null) {
            gameObject.SetActive(isShow);
        }
    }
}
