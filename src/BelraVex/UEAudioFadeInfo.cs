/*
 * Runs one volume fade for a UEAudioParam by writing its VolumeScale from a two-key AnimationCurve
 * measured in real time. BeginFade builds the curve and records the start. The owning clip calls
 * Update each frame, and IsFadeOut reports when the fade is done. StopFade detaches the parameters
 * and resets the state, so later Update calls change nothing.
 */
namespace BelraVex
{
    /**inner use*/
    public class UEAudioFadeInfo
    {
        public UEAudioFadeInfo(UEAudioParam param)
        {
            mParam = param;
        }

        /// <summary>
        /// NONE before a fade starts or after StopFade, FADEOUT or FADDIN while it runs, and
        /// FINISHED once it is over.
        /// </summary>
        public AUDIO_FADE_TYPE mFadeType;

        /// <summary>
        /// True when a fade has completed in either direction, not only for fade-outs.
        /// </summary>
        public bool IsFadeOut()
        {
            return mFadeType == AUDIO_FADE_TYPE.FINISHED;
        }

        public float FadeBeginVolum
        {
            get;
            set;
        }

        public float FadeEndVolum
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing for a non-positive time or equal volumes. Otherwise the scale jumps to
        /// beginvolum at once and the curve spans 0 to fadetime seconds. Time.realtimeSinceStartup
        /// ignores Time.timeScale, so a fade keeps going when time scale is zero.
        /// </summary>
        public void BeginFade(float fadetime, float beginvolum, float endvolum)
        {
            if (fadetime <= 0 || beginvolum == endvolum)
            {
                return;
            }

            FadeBeginVolum = beginvolum;
            FadeEndVolum = endvolum;

            mParam.VolumeScale = beginvolum;

            mFadeCurve = new UnityEngine.AnimationCurve();
            mFadeCurve.AddKey(0.0f, beginvolum);
            mFadeCurve.AddKey(fadetime, endvolum);
            mBeingTime = UnityEngine.Time.realtimeSinceStartup;
            if (beginvolum > endvolum)
            {
                mFadeType = AUDIO_FADE_TYPE.FADEOUT;
            }
            else
            {
                mFadeType = AUDIO_FADE_TYPE.FADDIN;
            }
        }

        public void StopFade()
        {
            mParam = null;
            mFadeCurve = null;
            mBeingTime = 0;
            mFadeType = AUDIO_FADE_TYPE.NONE;
        }

        public void Update()
        {
            if (mFadeType == AUDIO_FADE_TYPE.NONE || mFadeType == AUDIO_FADE_TYPE.FINISHED)
            {
                return ;
            }

            if (mParam == null)
            {
                return;
            }

            // Real time elapsed since BeginFade selects the point on the curve.
            mParam.VolumeScale = mFadeCurve.Evaluate(UnityEngine.Time.realtimeSinceStartup - mBeingTime);

            if (IsFadeOver(UnityEngine.Time.realtimeSinceStartup))
            {
                mFadeType = AUDIO_FADE_TYPE.FINISHED;
            }
        }

        /// <summary>
        /// Done 0.1 s after the last key. Example: a 2 s fade finishes once 2.1 s have passed.
        /// </summary>
        bool IsFadeOver(float time)
        {
            if (mFadeCurve == null)
            {
                return false;
            }

            float endtime = 0.0f;
            if (mFadeCurve.keys.Length > 0)
            {
                endtime = mFadeCurve.keys[mFadeCurve.keys.Length - 1].time + 0.1f;
            }

            if ((time - mBeingTime) >= endtime)
            {
                return true;
            }
            return false;
        }

        UnityEngine.AnimationCurve mFadeCurve = new UnityEngine.AnimationCurve();
        float mBeingTime = 0.0f;
        UEAudioParam mParam = null;
    }
}
