/*
 * Wraps one Unity AudioSource that plays one clip, and tracks its play state, volume fades and
 * ducking. UEAudioParam carries the wanted settings. Whenever its Dirty flag is set, Play or
 * Update copies them onto the AudioSource through SetSouceInfo. A fade is a UEAudioFadeInfo that
 * writes Param.VolumeScale over time, which marks the parameters dirty so the next Update applies
 * the new volume. Play moves the state to PLAYING. Update moves it to FINISHED when the source is
 * gone, the clip has stopped, or a fade-out ends. Stop releases the clip asset and destroys the
 * source.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAudioClip
    {
        public string ClipName { get; private set; }

        public UEAudioParam Param { get; private set; }

        AudioClip mLastClip = null;

        public AudioSource AudioSource { get; set; }

        /// <summary>
        /// When set, Stop destroys this whole object rather than just the AudioSource component.
        /// </summary>
        public GameObject AudioSourceObj { get; set; }

        public AUDIO_PLAY_TYPE PlayType { get; set; }

        /// <summary>
        /// True while the reduced volume from BeginSurrpress is in effect; EndSurrpress and Stop
        /// clear it.
        /// </summary>
        public bool Surrpress { get; set; }

        /// <summary>
        /// audioSource must not be null, because rolloffMode is set on it straight away.
        /// </summary>
        public UEAudioClip(AudioSource audioSource, string clipname, UEAudioParam param)
        {
            ClipName = clipname;
            Param = param;
            AudioSource = audioSource;
            AudioSource.rolloffMode = AudioRolloffMode.Linear;
            PlayType = AUDIO_PLAY_TYPE.NONE;
        }

        internal void UnityMute(bool mute)
        {
            if (null != AudioSource)
            {
                AudioSource.mute = mute;
            }
        }

        /// <summary>
        /// Ducks the clip by fading VolumeScale from 1.0 down to 0.25. It is skipped when already
        /// ducked or fading out. Any running fade is stopped first, since BeginFade will not start
        /// while one exists, and the scale jumps to 1.0 at once. Example: Volume 0.8 with
        /// VolumeScaleOuter 1 ends at a real volume of 0.2.
        /// </summary>
        internal void BeginSurrpress(float time)
        {
            if (Surrpress == true || PlayType == AUDIO_PLAY_TYPE.FADEINGOUT)
            {
                UELogMan.LogMsg("clip begin surrpress is surrpress or is fadeout: " + ClipName + " Surrpress: " + Surrpress + " playtype: " + PlayType, LoggerFile.LF_DEFAULT);
                return;
            }
            Surrpress = true;
            if (mFade != null)
            {
                StopFade();
            }
            BeginFade(time, 1.0f, 0.25f);
            UELogMan.LogMsg("clipbegin surrpress: " + ClipName, LoggerFile.LF_DEFAULT);
        }

        /// <summary>
        /// Undoes the duck, fading the scale from 0.25 back to 1.0; it does nothing when the clip
        /// is not ducked.
        /// </summary>
        internal void EndSurrpress(float time)
        {
            if (Surrpress == false)
            {
                return;
            }
            Surrpress = false;
            if (mFade != null)
            {
                StopFade();
            }
            BeginFade(time, 0.25f, 1.0f);
            UELogMan.LogMsg("clip EndSurrpress : " + ClipName + " playtype: " + PlayType, LoggerFile.LF_DEFAULT);
        }

        /// <summary>
        /// Ignored while another fade exists, for zero duration, or for equal volumes, so a caller
        /// that wants to replace a fade calls StopFade first, as the ducking methods do.
        /// </summary>
        public void BeginFade(float fadetime, float beginvolum, float endvolum)
        {
            if (mFade != null || fadetime == 0 || beginvolum == endvolum)
            {
                return ;
            }
            mFade = new UEAudioFadeInfo(Param);
            mFade.BeginFade(fadetime, beginvolum, endvolum);
        }

        public void StopFade()
        {
            if (mFade == null)
            {
                return;
            }
            mFade.StopFade();
            mFade = null;
        }

        /// <summary>
        /// Runs only while PLAYING or FADEINGOUT. A fade that ends during FADEINGOUT finishes the
        /// clip even if the source is still playing.
        /// </summary>
        public void Update()
        {
            if (PlayType != AUDIO_PLAY_TYPE.PLAYING && PlayType != AUDIO_PLAY_TYPE.FADEINGOUT)
            {
                return;
            }

            if (mFade != null)
            {
                mFade.Update();
                if (mFade.IsFadeOut())
                {
                    StopFade();
                    if (PlayType == AUDIO_PLAY_TYPE.FADEINGOUT)
                    {
                        PlayType = AUDIO_PLAY_TYPE.FINISHED;
                    }
                }
            }

            // Picks up changes made by the fade or by outside callers since the last frame.
            if (Param != null && Param.Dirty)
            {
                SetSouceInfo();
            }
            if (null == AudioSource)
            {
                PlayType = AUDIO_PLAY_TYPE.FINISHED;
                return;
            }
            if (!IsClipPlaying())
            {
                PlayType = AUDIO_PLAY_TYPE.FINISHED;
                return;
            }
        }

        public void OnDestroy()
        {
            Stop();
        }

        //inner use
        public void Play(AudioClip clip, Vector3 pos)
        {
            // A missing source or clip finishes the clip at once. Dirty parameters are applied
            // before Play so playback starts with them, and a zero pos leaves the source where it
            // is. If the state was BEFORE_FADEIN, the fade set up on Param starts now.
            if (null == AudioSource || null == clip)
            {
                PlayType = AUDIO_PLAY_TYPE.FINISHED;
                return;
            }
            //这个时候需要保证参数已经被运行了
            SetSouceInfo();
            AudioSource.clip = clip;
            AudioSource.gameObject.SetActive(true);
            AudioSource.enabled = true;
            AudioSource.Play();
            if (pos != Vector3.zero)
            {
                AudioSource.transform.position = pos;
            }
            mLastClip = clip;
            if (PlayType == AUDIO_PLAY_TYPE.BEFORE_FADEIN)
            {
                BeginFade(Param.FadeTime, Param.FadeBeginVolum, Param.FadeEndVolum);
            }
            PlayType = AUDIO_PLAY_TYPE.PLAYING;
        }

        /// <summary>
        /// Vector3.zero counts as no position and is ignored, the same as in Play.
        /// </summary>
        public void SetAudioSourcePos(Vector3 pos)
        {
            if (null == AudioSource || pos == Vector3.zero)
            {
                return;
            }
            AudioSource.transform.position = pos;
        }

        /// <summary>
        /// Releases the asset before the source is destroyed, because ReleaseAsset only acts while
        /// AudioSource and its clip still exist.
        /// </summary>
        public void Stop()
        {
            StopFade();
            Surrpress = false;
            PlayType = AUDIO_PLAY_TYPE.FINISHED;
            ReleaseAsset();
            if (null != AudioSourceObj)
            {
                UEGameObjectUtil.Destroy(AudioSourceObj, false);
            }
            else if (null != AudioSource)
            {
                AudioSource.enabled = false;

                AudioSource.mute = false;

                //AudioSource 没有父亲
                UEGameObjectUtil.Destroy(AudioSource, false);
            }

            AudioSource = null;
            AudioSourceObj = null;
            mLastClip = null;
        }

        /// <summary>
        /// Dirty is cleared before the source is checked, so changes made while there is no
        /// AudioSource are dropped without being applied. Each property is written only when it
        /// differs. Volume uses RealVolume, the product of Volume, VolumeScale and
        /// VolumeScaleOuter.
        /// </summary>
        protected void SetSouceInfo()
        {
            if (Param == null || !Param.Dirty)
            {
                return;
            }
            Param.Dirty = false;
            if (null == AudioSource)
            {
                return;
            }
            if (AudioSource.loop != Param.Loop)
            {
                AudioSource.loop = Param.Loop;
            }
            if (AudioSource.pitch != Param.Pitch)
            {
                AudioSource.pitch = Param.Pitch;
            }
            if (AudioSource.volume != Param.RealVolume)
            {
                AudioSource.volume = Param.RealVolume;
            }
            if (AudioSource.panLevel != Param.Level3D)
            {
                AudioSource.panLevel = Param.Level3D;
            }
            if (AudioSource.priority != Param.Priority)
            {
                AudioSource.priority = Param.Priority;
            }
            if (AudioSource.minDistance != Param.MinDistance)
            {
                AudioSource.minDistance = Param.MinDistance;
            }
            if (AudioSource.maxDistance != Param.MaxDistance)
            {
                AudioSource.maxDistance = Param.MaxDistance;
            }
            if (AudioSource.mute != Param.Mute)
            {
                AudioSource.mute = Param.Mute;
            }
        }

        /// <summary>
        /// Releases by ClipName, and only when the source has a clip assigned.
        /// </summary>
        protected void ReleaseAsset()
        {
            if (null == AudioSource)
            {
                return;
            }
            if (null == AudioSource.clip)
            {
                return;
            }

            BelraVexRoot.ResMgrImp.ReleaseAsset(ClipName, false);
        }

        /// <summary>
        /// Unity's bool conversion is false for a destroyed AudioSource as well as for null.
        /// </summary>
        public bool IsClipPlaying()
        {
            return AudioSource && AudioSource.isPlaying;
        }

        /// <summary>
        /// The current fade, or null; UEAudioClip runs at most one at a time.
        /// </summary>
        UEAudioFadeInfo mFade = null;
    }
}
