using System;
using UnityEngine;

/// <summary>
/// 按钮,所有可点击ui对象的父类
/// NGUI's UICamera sends OnClick and OnPress to the collider's object; the button turns them into
/// its callbacks and reports each gesture to UIManager (help hints listen there).
/// </summary>
public class DlgButton : DlgObject
{
    public delegate void ButtonDelegate();
    public delegate void ButtonPressUpDelegate(bool isOnBtn);

    /// <summary>
    /// Badge kinds. UERedPointMan merges several checks on one button by keeping the larger value,
    /// so the order is the priority.
    /// </summary>
    public enum RedPointType
    {
        Red,
        Yellow,
        TimeLimit,
        New,

        Count
    }

    /// <summary>
    /// How a button locked by UIUnlockMan looks; the number comes from the lockType column of
    /// UnLock.xml.
    /// </summary>
    public enum LockType
    {
        Normal,     // stays visible, a click runs the lock callback
        Hide,       // hidden while locked
    }

    /// <summary>
    /// One node per RedPointType, indexed by its value; only the node of the current type shows.
    /// </summary>
    public GameObject[] _redPointNodes;
    /// <summary>
    /// Effect around the button, shown by help hints to point at it.
    /// </summary>
    public GameObject _surroundEffect;
    /// <summary>
    /// Sound played through UIManager on every click; empty plays nothing.
    /// </summary>
    public string _clickSound;
    /// <summary>
    /// Seconds the button must be held before the long-press callback runs.
    /// </summary>
    public float _longPressTime = 0.5f;
    /// <summary>
    /// Once held for _longPressTime, the keep-press callback runs every this many seconds.
    /// </summary>
    public float _keepPressInterval = 0.1f;

    /// <summary>
    /// The effect node currently shown on the button (the surround effect while it is on);
    /// DlgGridCell hides it while the cell is out of view.
    /// </summary>
    protected GameObject mEffectNode;

    protected ButtonDelegate mOnClick;
    protected ButtonDelegate mOnPressDown;
    protected ButtonDelegate mOnPressUp;
    protected ButtonPressUpDelegate mOnPressUpOnBtn;
    protected ButtonDelegate mOnLongPress;
    protected ButtonDelegate mOnKeepPressTick;
    protected Action<object> mOnClickLock;
    protected object mClickLockData;

    protected bool mIsLocked = false;
    protected LockType mLockType = LockType.Normal;

    protected bool mIsRedPointShow = false;
    protected RedPointType mRedPointType = RedPointType.Red;

    protected bool mIsPressed = false;
    protected float mPressTime = 0f;
    protected bool mIsLongPressed = false;
    protected float mNextKeepPressTime = 0f;
    protected bool mIsKeepPressed = false;

    #region callbacks
    public void SetOnClickCallback(ButtonDelegate callback)
    {
        mOnClick = callback;
    }

    public void SetOnPressDownCallback(ButtonDelegate callback)
    {
        mOnPressDown = callback;
    }

    public void SetOnPressUpCallback(ButtonDelegate callback)
    {
        mOnPressUp = callback;
    }

    /// <summary>
    /// isOnBtn tells whether the touch was released over the button itself.
    /// </summary>
    public void SetOnPressUpCallback(ButtonPressUpDelegate callback)
    {
        mOnPressUpOnBtn = callback;
    }

    public void SetOnLongPressCallback(ButtonDelegate callback)
    {
        mOnLongPress = callback;
    }

    /// <summary>
    /// Repeats while the button is held, from _longPressTime on, every _keepPressInterval seconds;
    /// a quick tap only clicks.
    /// </summary>
    public void SetKeepPressTickCallback(ButtonDelegate callback)
    {
        mOnKeepPressTick = callback;
    }

    /// <summary>
    /// Runs with data instead of the click callback while the button is locked.
    /// </summary>
    public void SetOnClickLockCallback(Action<object> callback, object data)
    {
        mOnClickLock = callback;
        mClickLockData = data;
    }
    #endregion

    #region lock
    /// <summary>
    /// Locks the button: clicks go to the lock callback and no other callback runs.
    /// </summary>
    public void LockClick(bool setGray, LockType type)
    {
        mIsLocked = true;
        mLockType = type;
        if (setGray)
        {
            SetGray(true);
        }
        if (mLockType == LockType.Hide)
        {
            Hide();
        }
    }

    public void UnlockClick(bool setGray)
    {
        bool wasHidden = mIsLocked && mLockType == LockType.Hide;
        mIsLocked = false;
        SetGray(setGray);
        if (wasHidden)
        {
            Show();
        }
    }

    public bool IsLocked()
    {
        return mIsLocked;
    }
    #endregion

    #region red point
    public void ShowRedPoint(bool isShow, RedPointType type = RedPointType.Red)
    {
        mIsRedPointShow = isShow;
        mRedPointType = type;

        if (_redPointNodes != null)
        {
            for (int i = 0; i < _redPointNodes.Length; i++)
            {
                if (_redPointNodes[i] != null)
                {
                    bool active = isShow && i == (int)type;
                    if (_redPointNodes[i].activeSelf != active)
                    {
                        _redPointNodes[i].SetActive(active);
                    }
                }
            }
        }
    }

    public RedPointType GetRedPointType()
    {
        return mRedPointType;
    }

    /// <summary>
    /// True when the node of the current type is really on screen.
    /// </summary>
    public bool IsRedPointNodeShow()
    {
        if (!mIsRedPointShow || _redPointNodes == null)
        {
            return false;
        }
        int index = (int)mRedPointType;
        if (index < 0 || index >= _redPointNodes.Length || _redPointNodes[index] == null)
        {
            return false;
        }
        return _redPointNodes[index].activeInHierarchy;
    }
    #endregion

    public void ShowSurroundEffect(bool isShow)
    {
        if (_surroundEffect == null)
        {
            return;
        }
        _surroundEffect.SetActive(isShow);
        mEffectNode = isShow ? _surroundEffect : null;
    }

    #region simulate
    public void SimulateClick()
    {
        OnClick();
    }

    public void SimulatePressDown()
    {
        OnPress(true);
    }

    public void SimulatePressUp()
    {
        OnPress(false);
    }
    #endregion

    #region NGUI events
    /// <summary>
    /// NGUI点击事件. A click that ends a long press or a run of keep-press ticks is swallowed, so a
    /// held button does not also click on release.
    /// </summary>
    protected virtual void OnClick()
    {
        bool endsHold = (mIsLongPressed && mOnLongPress != null) || mIsKeepPressed;
        mIsLongPressed = false;
        mIsKeepPressed = false;
        if (endsHold)
        {
            return;
        }

        UIManager.Instance.SendButtonEvent(UIManager.UIGestureType.Click, this);

        if (mIsLocked)
        {
            if (mOnClickLock != null)
            {
                mOnClickLock(mClickLockData);
            }
            return;
        }

        if (!string.IsNullOrEmpty(_clickSound))
        {
            UIManager.Instance.PlaySound(_clickSound);
        }

        if (mOnClick != null)
        {
            mOnClick();
        }
    }

    /// <summary>
    /// NGUI按下/抬起事件
    /// </summary>
    protected virtual void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mIsPressed = true;
            mIsLongPressed = false;
            mIsKeepPressed = false;
            mPressTime = Time.realtimeSinceStartup;
            mNextKeepPressTime = mPressTime + _longPressTime;

            UIManager.Instance.SendButtonEvent(UIManager.UIGestureType.PressDown, this);
            if (mIsLocked)
            {
                return;
            }

            if (mOnPressDown != null)
            {
                mOnPressDown();
            }
        }
        else
        {
            if (!mIsPressed)
            {
                return;
            }
            mIsPressed = false;

            UIManager.Instance.SendButtonEvent(UIManager.UIGestureType.PressUp, this);
            if (mIsLocked)
            {
                return;
            }

            if (mOnPressUp != null)
            {
                mOnPressUp();
            }
            if (mOnPressUpOnBtn != null)
            {
                mOnPressUpOnBtn(UICamera.hoveredObject == gameObject);
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();

        if (!mIsPressed || mIsLocked)
        {
            return;
        }

        float now = Time.realtimeSinceStartup;
        if (!mIsLongPressed && now - mPressTime >= _longPressTime)
        {
            mIsLongPressed = true;
            UIManager.Instance.SendButtonEvent(UIManager.UIGestureType.LongPress, this);
            if (mOnLongPress != null)
            {
                mOnLongPress();
            }
        }

        if (mOnKeepPressTick != null && now >= mNextKeepPressTime)
        {
            mNextKeepPressTime = now + _keepPressInterval;
            mIsKeepPressed = true;
            UIManager.Instance.SendButtonEvent(UIManager.UIGestureType.KeepPressTick, this);
            mOnKeepPressTick();
        }
    }

    /// <summary>
    /// A button hidden while held would never get its release, so the press ends here.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        mIsPressed = false;
        mIsLongPressed = false;
        mIsKeepPressed = false;
    }
    #endregion
}
