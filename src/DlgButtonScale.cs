/*
 * Plays a chain of scale tweens on a target while the button is pressed and snaps it back on
 * release. A press starts the chain at step zero, and each TweenScale step calls PlayNext when it
 * finishes, which plays the next step until the array runs out. Every step scales relative to the
 * size read in Start, and EndAnim raises a stop flag so that late callbacks play nothing more.
 */
using UnityEngine;

public class DlgButtonScale : MonoBehaviour
{
    public Transform tweenTarget;

    public Process[] processes;

    Vector3 mScale;
    bool mStarted = false;
    TweenScale tweenScale;
    int _curIndex;
    bool _isStop = false;
    /// <summary>
    /// Size that each step multiplies; it is re-read on every Start call, unlike mScale, which the
    /// mStarted guard captures once.
    /// </summary>
    Vector3 _oriScale;

    void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            if (tweenTarget == null)
            {
                tweenTarget = this.transform;
            }

            mScale = tweenTarget.localScale;
        }

        _oriScale = tweenTarget.localScale;
    }

    void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenScale tweenScale = tweenTarget.GetComponent<TweenScale>();
            if (tweenScale != null)
            {
                tweenScale.value = mScale;
                tweenScale.enabled = false;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            // Lets a press that arrives before Unity's Start still find the target and sizes.
            if (!mStarted)
                Start();

            if (isPressed)
            {
                StatAnim();
            }
            else
            {
                EndAnim();
            }
        }
    }


    public void StatAnim()
    {
        _isStop = false;
        if (processes != null && processes.Length > 0)
        {
            _curIndex = 0;
            PlayProcess(_curIndex);
        }
    }

    public void EndAnim()
    {
        _isStop = true;
        tweenTarget.localScale = _oriScale;
        
        if (tweenScale != null)
            tweenScale.enabled = false;
        _curIndex = -1;
    }
    void PlayProcess(int index)
    {
        // Keeps a tween that finishes after release from starting the next step.
        if (_isStop)
            return;
        if (index < processes.Length)
        {
            PlayProcess(processes[index]);
        }
    }

    void PlayProcess(Process process)
    {
        SetScaleAnim(tweenTarget.gameObject, process.toScale, process.time);
    }

    [System.Serializable]
    public class Process
    {
        public float toScale;
        public float time;
    }

    public void SetScaleAnim(GameObject go, float toScale, float playTime)
    {
        tweenScale = UEMonoTools.GetOrAddComponent<TweenScale>(go);
        tweenScale.tweenGroup = -1;
        tweenScale.enabled = true;

        tweenScale.method = UITweener.Method.EaseOut;
        tweenScale.from = go.transform.localScale;
        // Scales from wherever the target is now toward a multiple of the original size: with an
        // original of 1 and a toScale of 1.2, the target is 1.2, even if an earlier step left it
        // at 0.9.
        tweenScale.to = _oriScale * toScale;
        tweenScale.delay = 0;
        tweenScale.duration = playTime;
        tweenScale.eventReceiver = gameObject;
        tweenScale.SetOnFinished(PlayNext);
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
    }

    public void PlayNext()
    {
        _curIndex++;
        PlayProcess(_curIndex);
    }
}
