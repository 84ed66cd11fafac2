/*
 * Holds the settings for one playing sound and sets Dirty whenever a setter actually changes a
 * value. UEAudioClip reads Dirty to decide when to copy the settings onto its AudioSource. Volume
 * has three factors: Volume, VolumeScale (written by fades) and VolumeScaleOuter, and RealVolume
 * multiplies all three. The fade fields are only stored here; the clip reads them when it starts
 * playing in its BEFORE_FADEIN state.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAudioParam
    {
        protected bool mLoop = false;
        private bool mMute = false;
        protected float mPitch = 1.0f;
        protected float mVolume = 1.0f;
        protected float mVolumeScale = 1.0f;
        protected float mVolumeScaleOuter = 1.0f;
        protected float mLevel3D = 1.0f;
        /// <summary>
        /// Copied to the AudioSource's minDistance; mMaxDistance likewise goes to maxDistance.
        /// </summary>
        protected float mMinDistance = 10.0f;
        protected float mMaxDistance = 30.0f;
        /// <summary>
        /// Unity AudioSource priority, where 0 is highest and 256 lowest.
        /// </summary>
        protected int mPriority = 128;

        public UEAudioParam()
        {

        }

        /// <summary>
        /// Set by setters on a real change and cleared by UEAudioClip.SetSouceInfo when it applies
        /// the values.
        /// </summary>
        public bool Dirty
        {
            get;
            set;
        }

        public float FadeTime { get; set; }

        public float FadeBeginVolum { get; set; }

        public float FadeEndVolum { get; set; }

        public bool Mute
        {
            get
            {
                return mMute;
            }
            set
            {
                // The comparison means that assigning the current value leaves Dirty untouched;
                // every setter below follows the same pattern.
                if(mMute != value)
                {
                    mMute = value;
                    Dirty = true;
                }
            }
        }

        public bool Loop
        {
            get
            {
                return mLoop;
            }
            set
            {
                if (mLoop != value)
                {
                    mLoop = value;
                    Dirty = true;
                }
            }
        }

        public float Pitch
        {
            get
            {
                return mPitch;
            }
            set
            {
                if (mPitch != value)
                {
                    mPitch = value;
                    Dirty = true;
                }
            }
        }

        public float Volume
        {
            get
            {
                return mVolume;
            }
            set
            {
                if (mVolume != value)
                {
                    mVolume = value;
                    Dirty = true;
                }
            }
        }

        /// <summary>
        /// Written every frame by a running UEAudioFadeInfo; ducking moves it between 1.0 and 0.25.
        /// </summary>
        public float VolumeScale
        {
            get
            {
                return mVolumeScale;
            }
            set
            {
                if (mVolumeScale != value)
                {
                    mVolumeScale = value;
                    Dirty = true;
                }
            }
        }

        /// <summary>
        /// Third volume factor, which fades do not touch.
        /// </summary>
        public float VolumeScaleOuter
        {
            get
            {
                return mVolumeScaleOuter;
            }
            set
            {
                if (mVolumeScaleOuter != value)
                {
                    mVolumeScaleOuter = value;
                    Dirty = true;
                }
            }
        }

        /// <summary>
        /// Volume without the outer factor. Example: Volume 0.8 and VolumeScale 0.5 give 0.4, and
        /// with VolumeScaleOuter 0.5 RealVolume is 0.2.
        /// </summary>
        internal float InnerVolume
        {
            get
            {
                return mVolume * mVolumeScale;
            }
        }

        internal float RealVolume
        {
            get
            {
                return mVolume * mVolumeScale * mVolumeScaleOuter;
            }
        }

        /// <summary>
        /// Copied to AudioSource.panLevel; UESoundParam sets it to 1 or 0 from its 3D flag.
        /// </summary>
        public float Level3D
        {
            get
            {
                return mLevel3D;
            }
            set
            {
                if (mLevel3D != value)
                {
                    mLevel3D = value;
                    Dirty = true;
                }
            }
        }

        public int Priority
        {
            get
            {
                return mPriority;
            }
            set
            {
                if (mPriority != value)
                {
                    mPriority = value;
                    Dirty = true;
                }
            }
        }

        public float MinDistance
        {
            get
            {
                return mMinDistance;
            }
            set
            {
                if (mMinDistance != value)
                {
                    mMinDistance = value;
                    Dirty = true;
                }
            }
        }

        public float MaxDistance
        {
            get
            {
                return mMaxDistance;
            }
            set
            {
                if (mMaxDistance != value)
                {
                    mMaxDistance = value;
                    Dirty = true;
                }
            }
        }

        /// <summary>
        /// Assigns the backing fields directly, so Dirty is not set and a clip using this instance
        /// keeps its current source settings until a later setter change. Level3D becomes 0 here,
        /// while its field starts at 1.
        /// </summary>
        public void Reset()
        {
            mLoop = false;
            mPitch = 1.0f;
            mVolume = 1.0f;
            mVolumeScale = 1.0f;
            mVolumeScaleOuter = 1.0f;
            mLevel3D = 0.0f;
            mMinDistance = 10.0f;
            mMaxDistance = 30.0f;
            mPriority = 128;
            mMute = false;
        }
    }


    /// <summary>
    /// Integer category codes; only their values are defined here.
    /// </summary>
    public class AudioType
    {
        public const int AUDIO_TYPE_SCENE   = 10;
        public const int AUDIO_TYPE_UI      = 20;
        public const int AUDIO_TYPE_ACT     = 30;
    }
}
