/*
 * Keeps a pool of clones of one GameObject under a shared parent. The constructor pre-creates the
 * requested count. GetRes hands out and activates the first clone not in use, growing the pool by
 * one clone when all are taken, and ReleaseRes deactivates a clone and reparents it. Each clone's
 * UIRes.IsInUse is the only record of availability; ReleasePool destroys all clones.
 */
using UnityEngine;

public class UIResPool {
    protected GameObject mParent;
    protected GameObject mOriObj;
    protected UIRes[] mArrRes;
    protected int mNum = 1;

    public UIResPool(GameObject parent, GameObject oriObj, int num) {
        mParent = parent;
        mNum = num;
        mOriObj = oriObj;
        mArrRes = InitRes(num, oriObj);
    }

    protected UIRes[] InitRes(int num, GameObject oriObj) {
        UIRes[] arrRes = new UIRes[num];

        for (int i = 0; i < arrRes.Length; i++) {
            arrRes[i] = CreateNewRes(oriObj);
        }

        return arrRes;
    }

    /// <summary>
    /// Init hides the clone, so fresh clones stay inactive until handed out. A failed instantiate
    /// yields null, which later searches skip.
    /// </summary>
    protected UIRes CreateNewRes(GameObject oriObj) {
        GameObject clone = UEMonoTools.Instantiate(oriObj) as GameObject;

        if (clone != null) {
            UIRes res = clone.AddComponent<UIRes>();
            res.Init(this);
            clone.transform.parent = mParent.transform;

            return res;
        }

        return null;
    }

    public GameObject GetRes() {
        UIRes res = GetUIRes();

        if (res != null) {
            return res.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Objects without a UIRes component are ignored; reparenting undoes any move made while the
    /// clone was in use.
    /// </summary>
    public void ReleaseRes(GameObject obj) {
        UIRes res = obj.GetComponent<UIRes>();

        if (res != null)
        {
            res.IsInUse = false;

            if (mParent != null)
                obj.transform.parent = mParent.transform;
        }
    }

    public void ReleasePool() {
        if (mArrRes != null) {
            for (int i = 0; i < mArrRes.Length; i++) {
                if (mArrRes[i] != null)
                    UEMonoTools.Destroy(mArrRes[i].gameObject);
            }
        }
    }

    protected UIRes GetUIRes() {
        UIRes res = null;

        // 找到未使用的结构
        for (int i = 0; i < mArrRes.Length; i++) {
            if (mArrRes[i] != null && !mArrRes[i].IsInUse) {
                res = mArrRes[i];
                break;
            }
        }

        // 自动扩展结构
        if (res == null) {
            // Example: three clones all in use give a four-slot array with the new clone in the
            // last slot.
            UIRes[] tmpArray = new UIRes[mArrRes.Length + 1];

            for (int i = 0; i < mArrRes.Length; i++) {
                tmpArray[i] = mArrRes[i];
            }

            res = CreateNewRes(mOriObj);

            tmpArray[tmpArray.Length - 1] = res;
            mArrRes = tmpArray;
        }

        if (res != null) {
            res.IsInUse = true;
        }

        return res;
    }

    /// <summary>
    /// Returns the count given to the constructor, not the size after growth.
    /// </summary>
    public int GetResNum() {
        return mNum;
    }
}
