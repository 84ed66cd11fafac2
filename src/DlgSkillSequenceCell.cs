/*
 * Drives one step of a skill sequence display. UpdateInfo maps UseState and isEnd onto which
 * connector lines, backgrounds, index sprites and progress sprite are shown. In the canUse state
 * it also records a start time and loads one glow effect under _effectNode. Update then drains
 * _porgress over ActiveTime seconds and asks the DlgSkillSequence dialog to hide once time runs
 * out. Callers set UseState, isEnd and ActiveTime, then call UpdateInfo. Leaving canUse, or
 * calling clear, destroys the effect.
 */
using UnityEngine;

public class DlgSkillSequenceCell : MonoBehaviour
{
    /// <summary>
    /// Four display states. UpdateInfo has one branch per value, and only canUse starts the
    /// countdown and the effect.
    /// </summary>
    public enum USE_STATE
    {
        complete,   //完成
        isUsing,    //正在使用
        canUse,     //可使用
        unUse,      //不可使用
    }

    public UISprite _finishLine;
    public UISprite _unfinishLine;
    public GameObject _skillGo;
    public GameObject _finishBg;
    public GameObject _unfinishBg;
    public UISprite _porgress;
    public UISprite _unfinishIndexSp;
    public UISprite _finishIndexSp;
    public UIPlayTween _playTween;
    public TweenPosition _hideTweenPostion;
    public GameObject _effectNode;

    /// <summary>
    /// Marks the last cell. When true, UpdateInfo hides both connector lines and no state branch
    /// turns them back on.
    /// </summary>
    public bool isEnd = false;
    public USE_STATE UseState = USE_STATE.complete;
    /// <summary>
    /// Countdown length in seconds for canUse. With 0 the progress sprite stays hidden and Update
    /// returns at once. Update sets it back to 0 after the countdown ends, but only if the dialog
    /// was found.
    /// </summary>
    public float ActiveTime = 0f;
    /// <summary>
    /// Millisecond timestamp taken by UpdateInfo in canUse; Update measures elapsed time from it.
    /// </summary>
    uint mTempTime;
    UIEffect mEffect;
    /// <summary>
    /// Set as soon as a load is requested, so repeated canUse refreshes before the callback arrives
    /// don't request a second effect.
    /// </summary>
    bool mLoadEffect = false;
    string mEffectPath = "Effect&UI&Prefabs&UI_LianXuJi_Guang";

    /// <summary>
    /// Set UseState, isEnd and ActiveTime before calling this.
    /// </summary>
    public void UpdateInfo()
    {
        // Lines are hidden first, and the switch touches lines only when !isEnd, so the last cell
        // never shows them.
        if (isEnd)
        {
            _finishLine.gameObject.SetActive(false);
            _unfinishLine.gameObject.SetActive(false);
        }
        switch (UseState)
        {
            case USE_STATE.complete:
                _finishBg.SetActive(true);
                _unfinishBg.SetActive(false);
                _porgress.gameObject.SetActive(false);
                _finishIndexSp.gameObject.SetActive(true);
                _unfinishIndexSp.gameObject.SetActive(false);
                if (!isEnd)
                {
                    _finishLine.gameObject.SetActive(true);
                    _unfinishLine.gameObject.SetActive(false);
                }
                break;
            // isUsing shows the finished and unfinished backgrounds and lines together.
            case USE_STATE.isUsing:
                if (!isEnd)
                {
                    _finishLine.gameObject.SetActive(true);
                    _unfinishLine.gameObject.SetActive(true);
                }
                _finishIndexSp.gameObject.SetActive(true);
                _unfinishIndexSp.gameObject.SetActive(false);
                _finishBg.SetActive(true);
                _unfinishBg.SetActive(true);
                _porgress.gameObject.SetActive(false);
                break;
            case USE_STATE.canUse:
                if (!isEnd)
                {
                    _finishLine.gameObject.SetActive(false);
                    _unfinishLine.gameObject.SetActive(true);
                }
                _finishIndexSp.gameObject.SetActive(false);
                _unfinishIndexSp.gameObject.SetActive(true);
                _finishBg.SetActive(false);
                _unfinishBg.SetActive(true);
                _porgress.gameObject.SetActive(false);
                // Every UpdateInfo call in canUse resets the start time. For example, with
                // ActiveTime 5, a refresh 3 seconds in gives the full 5 seconds again.
                mTempTime = UETimeUtil.GetMilliSecond();
                if (ActiveTime == 0)
                {
                    _porgress.gameObject.SetActive(false);
                }
                else
                {
                    _porgress.gameObject.SetActive(true);
                }
                // Old children under _effectNode are detached and destroyed before the new load.
                // The loop runs from the last index so removing a child doesn't shift the ones
                // still to visit.
                if (mEffect == null && mLoadEffect == false && _effectNode != null)
                {
                    int count = _effectNode.transform.childCount;
                    for (int i = count - 1; i >= 0; i--)
                    {
                        Transform c = _effectNode.transform.GetChild(i);
                        if (c != null)
                        {
                            c.parent = null;
                            UEMonoTools.Destroy(c.gameObject);
                        }
                    }

                    mLoadEffect = true;
                    // The loaded effect is handed back through AddUIEffectHandler, which stores it
                    // in mEffect.
                    UEGlobal.AddUIEffect(mEffectPath, _effectNode.transform, AddUIEffectHandler);
                }
                break;
            case USE_STATE.unUse:
                if (!isEnd)
                {
                    _finishLine.gameObject.SetActive(false);
                    _unfinishLine.gameObject.SetActive(true);
                }
                _finishIndexSp.gameObject.SetActive(false);
                _unfinishIndexSp.gameObject.SetActive(true);
                _finishBg.SetActive(false);
                _unfinishBg.SetActive(true);
                _porgress.gameObject.SetActive(false);
                break;
            default:
                break;
        }

        // Any state other than canUse clears the load flag and destroys the effect, so a later
        // return to canUse loads a fresh one.
        if (UseState != USE_STATE.canUse)
        {
            mLoadEffect = false;
            if (mEffect != null)
            {
                mEffect.Destory();
                mEffect = null;
            }
        }
        // Forces the widget back to full opacity on every refresh.
        UIWidget w = GetComponent<UIWidget>();
        if(w != null)
        {
            w.alpha = 1;
        }
    }

    void AddUIEffectHandler(UIEffect effect)
    {
        mEffect = effect;
    }

    /// <summary>
    /// Only the isUsing cell plays; resetOnPlay makes the tween start from its beginning each time.
    /// </summary>
    public void PlayTween()
    {
        if (UseState == USE_STATE.isUsing)
        {
            _playTween.resetOnPlay = true;
            _playTween.Play(true);
        }
    }


    /// <summary>
    /// Counts down only in canUse with a non-zero ActiveTime.
    /// </summary>
    protected void Update()
    {
        if (UseState != USE_STATE.canUse)
        {
            return;
        }
        if (ActiveTime == 0)
        {
            return;
        }
        // Elapsed seconds since UpdateInfo last entered canUse.
        float deltaTime = ((float)(UETimeUtil.GetMilliSecond() - mTempTime)) / 1000;
        // When time is up the dialog is asked to hide. ActiveTime is zeroed only if the dialog was
        // found; otherwise the check repeats next frame.
        if (deltaTime > ActiveTime)
        {
            DlgSkillSequence dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
            if (dlg != null)
            {
                dlg.playToHide();
                ActiveTime = 0;
            }
            return;
        }
        // Fill runs from 1 down to 0. For example, ActiveTime 4 with 1 second elapsed gives 0.75.
        _porgress.fillAmount = 1 - deltaTime / ActiveTime;
    }

    public void HideLine()
    {
        _finishLine.gameObject.SetActive(false);
        _unfinishLine.gameObject.SetActive(false); 
    }

    /// <summary>
    /// Drops the effect and load flag the same way leaving canUse does, and stops the tweens
    /// PlayTween started.
    /// </summary>
    public void clear()
    {
        mLoadEffect = false;
        if (mEffect != null)
        {
            mEffect.Destory();
            mEffect = null;
        }
        _playTween.StopAll();
    }

}
