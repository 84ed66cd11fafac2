using UnityEngine;

/// <summary>
/// 复选框. A click first runs the button's click callback, then, while isClickSetCheck is set,
/// flips the checked state and notifies the check callback with the new state.
/// </summary>
public class DlgCheckBox : DlgButton
{
    public delegate void CheckDelegate(bool isChecked);

    /// <summary>
    /// Shown while checked, hidden otherwise.
    /// </summary>
    public GameObject _checkedNode;
    /// <summary>
    /// Shown while unchecked, hidden otherwise; may be left empty.
    /// </summary>
    public GameObject _uncheckedNode;
    /// <summary>
    /// State SetDefaultChecked returns to.
    /// </summary>
    public bool _defaultChecked = false;
    /// <summary>
    /// When false a click leaves the state alone; the click callback then decides it.
    /// </summary>
    public bool isClickSetCheck = true;

    protected bool mIsChecked = false;
    protected CheckDelegate mOnCheck;

    protected override void Awake()
    {
        base.Awake();
        mIsChecked = _defaultChecked;
        RefreshCheckNodes();
    }

    public void SetOnCheckCallback(CheckDelegate callback)
    {
        mOnCheck = callback;
    }

    public bool IsChecked()
    {
        return mIsChecked;
    }

    /// <summary>
    /// With notify the check callback runs, but only when the state really changes.
    /// </summary>
    public void SetChecked(bool isChecked, bool notify = false)
    {
        bool changed = mIsChecked != isChecked;
        mIsChecked = isChecked;
        RefreshCheckNodes();

        if (notify && changed && mOnCheck != null)
        {
            mOnCheck(mIsChecked);
        }
    }

    public void SetDefaultChecked()
    {
        SetChecked(_defaultChecked, false);
    }

    protected override void OnClick()
    {
        base.OnClick();

        if (mIsLocked)
        {
            return;
        }

        if (isClickSetCheck)
        {
            SetChecked(!mIsChecked, true);
        }
    }

    protected void RefreshCheckNodes()
    {
        if (_checkedNode != null && _checkedNode.activeSelf != mIsChecked)
        {
            _checkedNode.SetActive(mIsChecked);
        }
        if (_uncheckedNode != null && _uncheckedNode.activeSelf == mIsChecked)
        {
            _uncheckedNode.SetActive(!mIsChecked);
        }
    }
}
