/*
 * Plays an experience-gain sequence: a label counts up, a star effect then flies along a Bezier
 * curve to the experience bar, and the bar fills by the gained amount, rolling over levels from
 * the level table, before the dialog hides. PlayTween starts it. Tick advances it through a chain
 * of flags (label counting, waiting, flying, progress filling), each stage setting the next. Tween
 * group callbacks call EffectFly and FinishPlay by name. GetNextTipTime exposes NextTipTime
 * through UETipTweenMan.ITipTween.
 */
using UnityEngine;


public class DlgLargeExp : DlgChild ,UETipTweenMan.ITipTween
{
   
    /// <summary>
    /// Tween group ids: the first plays when PlayTween starts, the second before the flight, and
    /// the third once the bar has finished filling.
    /// </summary>
    public int TweenGroupTaskExp = 30;
    public int TweenGroupExpHide = 31;
    public int TweenGroupHide = 32;

    public float _labelIncDuration;

    public GameObject _bottomAnchor;

    public Transform _positionLoad;
    public TweenPosition _labelSlideHide;

    public UILabel _expLabel;
    public UIPanel _expPanel;
    public Transform _bgLoad;
    public float _bezierDuration;
    public float _progressIncDuration;
    /// <summary>
    /// The bar slider, taken from DlgExpProgress the first time PlayTween finds it.
    /// </summary>
    private UISlider mExpProgress;

    public GameObject _effectStartLoad;
    public GameObject _effectEndLoad;

    public string _effectStars;

    /// <summary>
    /// increase level up table.
    /// </summary>
    private PLAYER_LEVELEXP_CONFIG mLevelUpExp;
    private DATA_TYPE mDataType;

    public float NextTipTime = 1.0f;

	public DlgLargeExp() {
        mDelExp = 0;
        mCurExp = 0;
        IsPlaying = false;
        mLabeNeedTick = false;
        mStart = 0;
        mEnd = 0;
        mStep = 0;
        mProgressTick = false;
        mStartExp = 0;
        mStepExp = 0;
        CurLevelNeedExp = 0;
        mLevel = 0;
        mFlying = false;
        mIsRight = true;
        mIsPlaying31Group = false;
        mWaitBegin = false;
        mCurWaitTime = UETimeUtil.GetMilliSecond();
	}

    public float _waitTime;
    private long mCurWaitTime;
    private uint mFlyBegin;
    private bool mFlying;
    private bool mProgressTick;
    /// <summary>
    /// Experience added to the bar so far, and the fill rate per second.
    /// </summary>
    private float mStartExp;
    private float mStepExp;
    private Vector3 mFrontLoc;

    private float mDelExp;
    private float mCurExp;
    public long CurLevelNeedExp;

    public bool IsPlaying;
    private bool mIsPlaying31Group;
    private bool mLabeNeedTick;
    private bool mIsRight;
    /// <summary>
    /// Label counter state: current value, target and step per second.
    /// </summary>
    private float mStart;
    private float mEnd;
    private float mStep;
    private bool mWaitBegin;


    private int mLevel;

    private IncExp mCurCmd;

    public override void OnInit()
    {
        base.OnInit();
        base.Hide();
        // Loads the level table from config data and records its type for the check in
        // GetCurLevelNeedExp.
        mLevelUpExp = (PLAYER_LEVELEXP_CONFIG)UEGlobal.GetDataMan().GetData(385u, ID_SPACE.ID_SPACE_CONFIG, out mDataType);
        mFlyBegin = UETimeUtil.GetMilliSecond();
        //Handle effect.
        UIManager man = UEGlobal.GetUIMan();
        if (man != null) {
            if (_effectStars != null && _effectStartLoad != null) {
                // Attaches the star effect under the start anchor, then keeps it inactive until
                // the flight.
                man.AddEffect(_effectStars, _effectStartLoad.transform, null);
            }            
        }
        _effectStartLoad.SetActive(false);
        
    }

    public override void OnShow()
    {
        base.OnShow();
        _effectStartLoad.SetActive(false);
    }
    public void GetCurLevelNeedExp(int level)
    {
        if (mLevelUpExp != null && mDataType == DATA_TYPE.DT_PLAYER_LEVELEXP_CONFIG)
        {
            // Indexes the table by level; if the table is missing, the previous CurLevelNeedExp is
            // kept.
            CurLevelNeedExp = mLevelUpExp.player_levels[level].need_exp;
        }
    }

    public void PlayTween(IncExp inc, Vector3 pos)
    {
        IsPlaying = true;
        mCurCmd = inc;
        mLevel = inc.curLevel;
        mCurExp = inc.curExp;
        mDelExp = inc.expInc;
        
        UEUITools.PlayTween(this, TweenGroupTaskExp, true, null, false);

        // The label counts from half the gain to the full gain; with a gain of 200 over 1 second
        // it runs 100 to 200 at 100 per second.
        LabelBeginInc(mCurCmd.expInc / 2, mCurCmd.expInc, _labelIncDuration); //half time to start inc.        
        GetCurLevelNeedExp(mLevel);
        if (mExpProgress == null) {
            DlgExpProgress expProgress = UEGlobal.GetUIMan().GetDialog<DlgExpProgress>();
            if (expProgress != null) {
                mExpProgress = expProgress.ExpProgress;
            }
        }
        if (mExpProgress != null) {
            // The bar jumps to the starting fill, for example 300 of 1000 gives 0.3.
            float value = mCurExp / CurLevelNeedExp;
            mExpProgress.value = value;
        }
        
    }
    public void LabelBeginInc(float start, float end, float times)
    {
        mStart = start;
        mEnd = end;
        // The step is units per second because Tick multiplies it by Time.deltaTime.
        mStep = (end - start) / times;
        mLabeNeedTick = true;
    }

    /// <summary>
    /// go to progress vertical center, x change with number back and forth.
    /// </summary>
    Vector3 GetEffectLocalPos()
    {
        // A bar value of 0.5 puts the effect above the anchor's x, and value 0 or 1 puts it half
        // the foreground width to the left or right.
        if (mExpProgress != null)
        {
            return new Vector3((mExpProgress.value - 0.5f) * mExpProgress.foregroundWidget.width + _bottomAnchor.transform.localPosition.x, _bottomAnchor.transform.localPosition.y + mExpProgress.transform.localPosition.y, 0);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// fly: from task pos --> mExpProgress pos.
    /// </summary>
    public void EffectFly()
    {
        //move down and back forth.
        _effectStartLoad.SetActive(true);
        _effectStartLoad.transform.position = _positionLoad.position;
        _effectEndLoad.transform.localPosition = GetEffectLocalPos();
        // A zero position means no bar was found, so the effect stays hidden.
        if (GetEffectLocalPos() == Vector3.zero) {
            _effectStartLoad.SetActive(false);
        }
        Vector3 startPos = _effectStartLoad.transform.position;
        Vector3 endPos = _effectEndLoad.transform.position;
        Vector3 subPos = endPos - startPos;
        // Control points lie halfway in x at the start height and at the end x halfway up, which
        // bends the path.
        Vector3 random1 = new Vector3(0.5f*subPos.x + startPos.x, startPos.y, 0);
        Vector3 random2 = new Vector3(endPos.x, startPos.y + 0.5f * subPos.y, 0);
        UEUITools.MoveOnRandomBezier(_effectStartLoad, startPos, endPos, random1, random2, _bezierDuration);
        // Tick treats the flight as done once _bezierDuration seconds have passed since this time.
        mFlyBegin = UETimeUtil.GetMilliSecond();
        mFlying = true;
        
        // Stops pinning the effect to _positionLoad so the Bezier move can move it.
        mIsPlaying31Group = false;
    }
    public void StartProgressInc()
    {
        GetCurLevelNeedExp(mLevel);
        // The fill rate spreads the whole gain over _progressIncDuration seconds.
        mStepExp = mDelExp / _progressIncDuration;
        mProgressTick = true;
    }
    protected override void Tick()
    {
        base.Tick();
        if (mLabeNeedTick) {
            if (_labelSlideHide == null || _effectStartLoad == null || _effectEndLoad == null || _labelSlideHide == null) {
                return;
            }
            // The label value stops at mEnd; the tick after that starts the wait before the
            // flight.
            if (mStart < mEnd) {
                mStart += mStep * Time.deltaTime;                
                if (mStart > mEnd) {
                    mStart = mEnd;
                }
            } else {
                mLabeNeedTick = false;
                mWaitBegin = true;
                mCurWaitTime = UETimeUtil.GetMilliSecond();
            }
            _expLabel.text = "EXP+" + ((int)mStart).ToString();
        }
        // _waitTime is in seconds and the clock is in milliseconds.
        if (UETimeUtil.GetMilliSecond() - mCurWaitTime > _waitTime * 1000 && mWaitBegin) {
            mWaitBegin = false;
            _effectStartLoad.transform.position = _positionLoad.position;
            _effectStartLoad.SetActive(true);
            UEUITools.PlayTween(this, TweenGroupExpHide, true, "EffectFly", false);
            mIsPlaying31Group = true;
        }
        if ((UETimeUtil.GetMilliSecond() - mFlyBegin) > _bezierDuration*1000 && mFlying) {
            StartProgressInc();
            mFlying = false;
        }
        if (mProgressTick) {
            if (mExpProgress == null)
            {
                FinishPlay();
                return;
            }
            // Fills until the whole gain is added. Example: need 1000, current 990, a tick adding
            // 30 gives 1020, which rolls over to 20 at the next level with its need loaded again.
            if (mStartExp < mDelExp && mCurExp < CurLevelNeedExp)
            {
                mStartExp += mStepExp * Time.deltaTime;
                mCurExp += mStepExp * Time.deltaTime;
                if (mStartExp > mDelExp)
                {
                    // Takes back the overshoot so the total added equals mDelExp exactly.
                    mCurExp = mCurExp - mStartExp + mDelExp;
                }
                if (mCurExp >= CurLevelNeedExp)
                {
                    mCurExp = mCurExp - CurLevelNeedExp;
                    mLevel++;
                    GetCurLevelNeedExp(mLevel);
                }
            } else {

                mProgressTick = false;

                // Cleared so the next play starts counting from zero.
                mStartExp = 0;//next inc.
                UEUITools.PlayTween(this, TweenGroupHide, true, "FinishPlay", false);
            }
            // Keeps the effect at the bar's filling tip.
            _effectStartLoad.transform.localPosition = GetEffectLocalPos();
            float value = mCurExp / CurLevelNeedExp;
            
            mExpProgress.value = value;
        }
        // While the pre-flight group plays, the effect stays at the start anchor.
        if (mIsPlaying31Group) {
            _effectStartLoad.transform.position = _positionLoad.position;
        }
    }
    /// <summary>
    /// Reached through the final tween group's callback, or straight from Tick when there is no
    /// bar.
    /// </summary>
    public void FinishPlay()
    {
        IsPlaying = false;
        _effectStartLoad.SetActive(false);
        Hide();
        UEGlobal.GetUIMan().HideDialog<DlgCommonExp>();
    }

    #region ITipTween 成员

    public float GetNextTipTime()
    {
        return NextTipTime;
    }

    #endregion
}
