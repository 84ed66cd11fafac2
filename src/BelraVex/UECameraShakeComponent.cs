/*
 * Shakes the owning camera's GameObject through UEShakeAlgorithm. BeginShake builds the algorithm
 * on first use, and Update advances it each tick; when a run ends, Update either restarts it with
 * the saved parameters or switches the component off. Disabling or destroying the component stops
 * or disposes the algorithm and drops it, so the next BeginShake builds a fresh one.
 */
using System;

using UnityEngine;
namespace BelraVex
{
    public struct UECameraShakeParam
    {
        public UInt32 Time;
        public Vector3 OneSize;
        public Vector3 WeakValue;
        public bool Loop;

        public UECameraShakeParam(bool loop = false)
        {
            Time = 0;
            OneSize = Vector3.zero;
            WeakValue = Vector3.zero;
            Loop = loop;
        }
    }

	public class UECameraShakeComponent : UECameraComponent
	{
	    private UEShakeAlgorithm mShake = null;
	    private UECameraShakeParam _LastParam;

        public UECameraShakeComponent()
		{
		}

        internal void BeginShake(UECameraShakeParam param)
        {
            Enable = true;
            if (mShake == null)
            {
				// With no camera there is nothing to shake, so the component turns itself back
				// off.
				if(null == UECamera.Camera)
				{
					Enable = false;
					return;
				}
                mShake = new UEShakeAlgorithm(UECamera.Camera.gameObject);
            }
            _LastParam = param;
            
            mShake.BeginShake(param.Time, param.OneSize, param.WeakValue);
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            if (mShake != null)
            {
                mShake.StopShake();
                mShake = null;
            }
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            if (mShake != null)
            {
                mShake.OnDestroy();
                mShake = null;
            }
        }

        internal override void  Update()
        {
            if(mShake == null || !Enable) return;
            mShake.Update();
            if(!mShake.Enable)
            {
                // Looping replays the same Time, OneSize and WeakValue each time the previous run
                // ends.
                if(_LastParam.Loop)
                {   
                    BeginShake(_LastParam);
                }
                else
                {   
                    mEnable = false;
                }
            }
        }
    }
}
