/*
 * Shows a timed progress bar over a head. Init sets the direction, the total and the elapsed time.
 * Tick adds deltaTime and fills the bar, or drains it when not forward, then hides it at the end.
 * Interrput plays the fade and move tweens, and TweenOver resets them and hides the bar. Show
 * restores the alpha and position captured in the constructor, because those tweens change them.
 */
using UnityEngine;

public class UEHeadDlgSkill : UEHeadDlgBase
{
    private UISlider mSlider;

    private float mTotalTime;
    private float mCurTime;

    private TweenAlpha mTweenAlpha;
    private TweenPosition mTweenPosition;

    private bool mIsForword = false; // False 递减 True 递增

    private float mDefaultAlpha;
    private Vector3 mDefaultPostion;
    public UEHeadDlgSkill(UEHeadDlgMan lableMan)
        : base(lableMan)
    {
        mSlider = lableMan.CreateDlgSkillProgress();
        mDlgObj = mSlider.gameObject;
        mTweenAlpha = mDlgObj.GetComponent<TweenAlpha>();
        mTweenPosition = mDlgObj.GetComponent<TweenPosition>();
        EventDelegate eventDel = new EventDelegate(TweenOver);
        mTweenAlpha.onFinished.Add(eventDel);
        mDefaultAlpha = mSlider.alpha;
        mDefaultPostion = mSlider.transform.localPosition;
    }

    public void Init(bool forword, float totalTime, float curTime)
    {
        mIsForword = forword;
        mTotalTime = totalTime;
        mCurTime = curTime;
    }
    public override void Tick()
    {
        base.Tick();

        mCurTime += Time.deltaTime;
        // On completion the value is set to 1 and the bar is hidden, even for a draining bar. A
        // total of 0 hides it on the first Tick.
        if (mCurTime >= mTotalTime)
        {
            mSlider.value = 1.0f;
            mDlgObj.SetActive(false);
            return;
        }
        
        if (mIsForword)
        {
            // Example: total 2 and elapsed 0.5 give 0.25 forward, or 0.75 when draining.
            mSlider.value = mCurTime / mTotalTime;
        }
        else
        {
            mSlider.value = 1.0f - mCurTime / mTotalTime;
        }
    }

    public override void Show(bool isShow)
    {
        if (isShow)
        {
            mDlgObj.SetActive(true);
            mSlider.alpha = mDefaultAlpha;
            mSlider.transform.localPosition = mDefaultPostion;
        }
        else
        {
            mDlgObj.SetActive(false);
        }
    }

    public void Interrput()
    {
        mTweenAlpha.ResetToBeginning();
        mTweenPosition.ResetToBeginning();
        mTweenAlpha.Play(true);
        mTweenPosition.Play(true);
    }

    public override float GetHeight()
    {
        // Adds no height to the head layout.
        return 0.0f;
    }

    private void TweenReSet()
    {
        mTweenAlpha.enabled = false;
        mTweenPosition.enabled = false;
        mTweenAlpha.ResetToBeginning();
        mTweenPosition.ResetToBeginning();
    }

    private void TweenOver()
    {
        TweenReSet();
        mDlgObj.gameObject.SetActive(false);
    }
}
