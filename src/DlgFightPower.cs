/*
 * Animates the shown combat power rolling from an old value to a new one, then reveals the gain
 * and closes itself. SetPower records the start, the target and a signed per-second step, and
 * starts a tween. Tick then moves the shown value each frame and advances mPeriod through the
 * PERIOD stages. Near the end of rolling, tween group 1 shows the increment labels and icons. Once
 * the value has held still for _waitTime seconds, tween group 2 plays and its callback OnTweenOver
 * closes the panel. A new SetPower during rolling or closing keeps rolling on from the value
 * currently shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgFightPower : DlgPanel, UETipTweenMan.ITipTween
{
    public UILabel _lab;
    public UILabel _addLabel;
    // 战斗力增加数值让他变成tween播放
    public UILabel _incValTweenLabel;
    // 战斗力增加特效菱角图片数组
    public List<UISprite> Icons;
    private enum PERIOD
    {
        PERIOD_DEFAULT = 0, // 稳定期
        PERIOD_ZERO, // 加速期
        PERIOD_FIRST, // 战力增加，发送loop特效命令
        PERIOD_SECOND,
    }
    public float NextTipTime = 1.0f; //飞行菱角时间
    public float _MaxTime = 2.0f;  // 最大滚动时间
    public float _normalStep = 4.0f; // 正常滚动时间
    public float _waitTime = 3.0f; // 停留滚动时间
    /// <summary>
    /// Signed units per second that Tick adds to mPrePower.
    /// </summary>
    private float mCurStep   = 0.0f; // 当前滚动时间
    /// <summary>
    /// Value currently displayed; Tick moves it toward mCurPower.
    /// </summary>
    private float mPrePower  = 0.0f; // 上一个战斗力
    /// <summary>
    /// Power at the start of the current run; both increment labels show mCurPower minus this.
    /// </summary>
    private float mPreBegin  = 0.0f;
    private int mCurPower   = 0; // 当前战斗力
    private bool mPowerAdd   = false;
    private float mWaiteTime = 0.0f;
    private float mLastTime  = 0.0f;
    private PERIOD mPeriod  = PERIOD.PERIOD_DEFAULT;


    public void SetPower(int prePower, int curPower)
    {
        if (prePower == curPower)
        {
            return;
        }
        if (curPower > prePower)
        {
            mPowerAdd = true;
        }
        else
        {
            mPowerAdd = false;
        }
        Show();
        mWaiteTime = 0.0f;
        mLastTime = 0.0f;
        if (mPeriod == PERIOD.PERIOD_DEFAULT)
        {
            mPrePower = prePower;  // 记录之前的值
            mCurPower = curPower; // 记录当前战斗力
            mPreBegin = prePower; // 记录初始战斗力
            mPeriod = PERIOD.PERIOD_ZERO;
            UEUITools.PlayTween(gameObject, 0, true, false);
        }
        else if (mPeriod == PERIOD.PERIOD_FIRST)
        {
            mPrePower = prePower; // 记录之前的值
            mCurPower = curPower; // 记录当前战斗力
            mPreBegin = prePower; // 记录初始战斗力
            mPeriod = PERIOD.PERIOD_ZERO;
            UEUITools.PlayTween(_lab, 0, true, null, false);
        }
        else
        {
            // In the rolling or closing stage only the target changes. mPrePower keeps the value
            // now shown and mPreBegin keeps the first start, so the increment text keeps counting
            // from that start.
            mCurPower = curPower;
            mPeriod = PERIOD.PERIOD_ZERO;
            UEUITools.PlayTween(_lab, 0, true, null, false);
        }
        if (_addLabel != null)
        {
            _addLabel.gameObject.SetActive(false);
            _addLabel.text = (mCurPower - mPreBegin).ToString();
        }
        if (_incValTweenLabel != null)
        {
            _incValTweenLabel.gameObject.SetActive(false);
            _incValTweenLabel.text = (mCurPower - mPreBegin).ToString();
        }
        for (int i = 0; i < Icons.Count; i++)
        {
            if (Icons[i] != null)
            {
                Icons[i].gameObject.SetActive(false);
            }
        }

        // This is how long the roll would take at _normalStep units per second; a longer roll is
        // sped up to finish in _MaxTime. With the defaults, a gain of 100 gives 25 s, so the step
        // becomes 100 / 2 = 50 per second. A gain of 6 gives 1.5 s and keeps the step at 4.
        float allTime = Mathf.Abs((mCurPower - mPrePower) / _normalStep);
        if (allTime > _MaxTime)
        {
            mCurStep = (mCurPower - mPrePower) / _MaxTime;
        }
        else
        {
            if (mPowerAdd)
            {
                mCurStep = Mathf.Abs(_normalStep);
            }
            else
            {
                mCurStep = -Mathf.Abs(_normalStep);
            }
        }	
    }

    override protected void Tick()
    {
        base.Tick();
        if (mPrePower != mCurPower)
        {
            mPrePower += mCurStep * Time.deltaTime;

            // Clamping to the target makes mPrePower equal mCurPower exactly, which is what lets
            // the else branch below start the hold timer.
            if (mPowerAdd)
            {
                mPrePower = (mPrePower > mCurPower) ? mCurPower : mPrePower;
            }
            else
            {
                mPrePower = (mPrePower < mCurPower) ? mCurPower : mPrePower;
            }
            _lab.text = ((int)mPrePower).ToString();

            // This timer counts only while the value is rolling. A roll that ends in less than
            // about _MaxTime - 0.5 seconds never reaches the reveal below.
            mLastTime += Time.deltaTime;
            if (mLastTime > _MaxTime - 0.5f&& mPeriod != PERIOD.PERIOD_FIRST)
            {
                _incValTweenLabel.gameObject.SetActive(true);
                _addLabel.gameObject.SetActive(true);
                for (int i = 0; i < Icons.Count; i++)
                {
                    if (Icons[i] != null)
                    {
                        Icons[i].gameObject.SetActive(true);
                    }
                }
                mPeriod = PERIOD.PERIOD_FIRST;
                UEUITools.ResetTween(gameObject, 1, true, false);
                UEUITools.PlayTween(gameObject, 1, true, false);
            }
        }
        else
        {
            mWaiteTime += Time.deltaTime;
            // SetPower resets mWaiteTime, so each new change restarts the hold. The SECOND check
            // keeps tween group 2 from starting again every frame.
            if (mWaiteTime > _waitTime && mPeriod != PERIOD.PERIOD_SECOND)
            {
                mPeriod = PERIOD.PERIOD_SECOND;
                UEUITools.PlayTween(this, 2, true, "OnTweenOver", false);    
            }

        }
    }

    public void OnTweenOver()
    {
        Close();
    }

    public float GetNextTipTime()
    {
       return NextTipTime;
    }
}
