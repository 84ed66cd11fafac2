using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// The engine clock, updated once a frame: RealTime is the real time since start (seconds),
    /// DeltaTime the real time the last frame took, and FPS the frame rate measured over the
    /// last half second.
    /// </summary>
    public class UERealtime : IUERealtime
    {
        private const float FPS_INTERVAL = 0.5f;

        private float mRealTime;
        private float mDeltaTime;
        private float mFPS;
        private float mFPSStart;
        private int mFPSFrames;

        public UERealtime()
        {
            mRealTime = Time.realtimeSinceStartup;
            mFPSStart = mRealTime;
        }

        public float DeltaTime
        {
            get { return mDeltaTime; }
        }

        public float RealTime
        {
            get { return mRealTime; }
        }

        public float FPS
        {
            get { return mFPS; }
        }

        public void Update()
        {
            float now = Time.realtimeSinceStartup;
            mDeltaTime = now - mRealTime;
            mRealTime = now;

            ++mFPSFrames;
            float elapsed = now - mFPSStart;
            if (elapsed >= FPS_INTERVAL)
            {
                mFPS = mFPSFrames / elapsed;
                mFPSFrames = 0;
                mFPSStart = now;
            }
        }
    }
}
