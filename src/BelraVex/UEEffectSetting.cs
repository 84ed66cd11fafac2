using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Setting carried by an effect prefab. With AutoDestory the effect ends by itself LifeTime
    /// seconds after Init: OnDestroyHandler is then called once (the effect hands itself back).
    /// </summary>
    public class UEEffectSetting : MonoBehaviour
    {
        public bool AutoDestory = false;

        /// <summary>
        /// Seconds an auto-destroying effect lives; 0 or less never ends by itself.
        /// </summary>
        public float LifeTime = 0f;

        public Action OnDestroyHandler;

        private float mElapsed;
        private bool mEnded;

        public EffectLV Level { get; private set; }

        /// <summary>
        /// Starts (or restarts) the effect at the given level.
        /// </summary>
        public void Init(EffectLV lv)
        {
            Level = lv;
            mElapsed = 0f;
            mEnded = false;
        }

        void Update()
        {
            if (!AutoDestory || mEnded || LifeTime <= 0f)
            {
                return;
            }
            mElapsed += Time.deltaTime;
            if (mElapsed >= LifeTime)
            {
                mEnded = true;
                if (OnDestroyHandler != null)
                {
                    OnDestroyHandler();
                }
            }
        }
    }
}
