/*
 * Base class for dialog objects that a UEHeadDlgMan holds. Each one wraps a single GameObject that
 * a subclass assigns to mDlgObj. IsShow, SetLocalPos and Show act on that object and do nothing
 * while it is null. SetColor, SetAlpha, GetHeight, Tick and clear are empty hooks for subclasses
 * to override.
 */
using UnityEngine;
using BelraVex;

public class UEHeadDlgBase {

    public UEHeadDlgMan HeadDlgMan;

    protected GameObject mDlgObj;

    public UEHeadDlgBase(UEHeadDlgMan headDlgMan) {
        HeadDlgMan = headDlgMan;
    }

    public virtual bool IsShow() {
        if (mDlgObj != null) {
            return mDlgObj.activeSelf;
        }
        return false;
    }

    public virtual void SetLocalPos(Vector3 localPos) {
        if (mDlgObj != null) {
            mDlgObj.transform.localPosition = localPos;
        }
    }

    public virtual void SetColor(Color color) {
    }

    public virtual void SetAlpha(float alpha) {

    }

    public virtual void Show(bool isShow) {
        if (mDlgObj != null) {
            // Comparing first means SetActive is only called when the state actually changes.
            if (mDlgObj.activeSelf != isShow) {
                mDlgObj.SetActive(isShow);
            }
        }
    }

    public virtual float GetHeight() {
        // Returns zero unless overridden; UEHeadDlgBuff returns 46.
        return 0;
    }

    public virtual void Tick() {

    }

    public virtual void clear() {

    }
}
