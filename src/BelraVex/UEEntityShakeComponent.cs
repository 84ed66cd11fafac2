/*
 * Runs a shake on the entity's game object as a component. BeginShake creates a UEShakeAlgorithm
 * for that object on first use and starts it; Update advances it each frame and turns the
 * component off once the shake reports itself disabled; disabling or destroying the component
 * stops and drops the algorithm.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEEntityShakeComponent : UEEntityComponent
    {
        private UEShakeAlgorithm mShake;

        internal void BeginShake(uint time, Vector3 oneside, Vector3 weakvalue)
        {
            Enable = true;
            if (mShake == null)
            {
                // Without a game object no shake can be built, so the component turns itself back
                // off and a later call must retry.
                if (null == Entity.GameObject)
                {
                    Enable = false;
                    return;
                }
                mShake = new UEShakeAlgorithm(Entity.GameObject);
            }

            mShake.BeginShake(time, oneside, weakvalue);
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            if (mShake != null)
            {
                mShake.StopShake();
                // Dropped so the next BeginShake builds a fresh algorithm.
                mShake = null;
            }
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            if (mShake != null)
            {
                mShake.OnDestroy();
            }
            mShake = null;
        }

        internal override void Update()
        {
            if (mShake == null || !Enable)
            {
                return;
            }
            mShake.Update();

            if (!mShake.Enable)
            {
                // Once the shake finishes the component stops updating but keeps mShake for the
                // next BeginShake.
                mEnable = false;
            }
        }
    }
}
