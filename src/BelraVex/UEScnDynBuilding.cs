/*
 * Wraps a dynamic building scene object with dissolve, fade and animation control. Load takes the
 * instance id as ID, the object's name as Name and any skill-affected animation component. The
 * dissolve and fade helpers are created on first use and then reused. Update ticks them each
 * frame, and UnLoad destroys them. OnEvent forwards skill events to the animation component when
 * power and distance allow.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Pairs a game object with a material.
    /// </summary>
    public class BuildMatParam
    {
        public GameObject Obj;
        public Material Mat;
    }

     //dynamic buildings
    public class UEScnDynBuilding : UEScnObject
    {
        private UEMaterialDissolve mDissolve;
        private UEMaterialFade mFade;
        private UEScnSkillAffectedPlayAniObj skillAni;

        public UEScnDynBuilding()
            :base(ScnObjType.SOT_DYNBUILDING)
        {
        }

        internal override void Update()
        {
            base.Update();

            if (null != mDissolve)
            {
                mDissolve.Update();
            }

            if (null != mFade)
            {
                mFade.Update();
            }
        }

        internal override void UnLoad()
        {
            base.UnLoad();
            if (null != mDissolve)
            {
                mDissolve.OnDestroy();
                mDissolve = null;
            }

            if (null != mFade)
            {
                mFade.OnDestroy();
                mFade = null;
            }
        }

        internal override void Load(GameObject obj)
        {
            base.Load(obj);

            // ID is overwritten with the Unity instance id, which is unique among live objects but
            // not stable across sessions.
            ID = (uint)obj.GetInstanceID();
            Name = obj.name;

            skillAni = obj.GetComponent<UEScnSkillAffectedPlayAniObj>();
        }

        /// <summary>
        /// effectRadius is a plain radius, squared before it is compared with the squared
        /// horizontal distance. For example, a value of 5 reaches 5 units.
        /// </summary>
        public void OnEvent(UEScnSkillAffectedObjParam param)
        {
            if (null != skillAni)
            {
                // Triggers at most once per component: an already played one, or a power below its
                // activation power, is rejected before distance is checked.
                if (param.power >= skillAni._activePower && !skillAni._isPlayed)
                {
                    float sqrDist = UEMathUtil.SqrMagnitudeH(skillAni.transform.position - param.centerPos);
                    if (sqrDist <= param.effectRadius * param.effectRadius)
                    {
                        skillAni.OnEvent(param);
                    }
                }
            }
        }

        //dissolve obj
        public bool DissolveDynBuild(DissolveParam param)
        {
            // Any running dissolve is disabled first, even when the call then fails on a null
            // param or a missing object.
            StopDissolve();

            if (null == param || null == _ScnObj)
            {
                return false;
            }
            // stage 默认不显示， 编辑器默认显示
            if (_ScnObj.activeSelf == false)
            {
                _ScnObj.SetActive(true);
                // Combines the now active object's static children into batches.
                StaticBatchingUtility.Combine(_ScnObj);
            }


            if (null == mDissolve)
            {
                mDissolve = new UEMaterialDissolve();
            }

            // The helper always works on this building's object and is marked playable before
            // Begin starts it.
            param.MatObj = _ScnObj;
            param.CanPlay = true;
            mDissolve.Begin(param);

            return true;
        }

        public void StopDissolve()
        {
            if (null != mDissolve)
            {
                mDissolve.Enable = false;
            }
        }

        /// <summary>
        /// Reuses one fade helper per building and always reports success.
        /// </summary>
        public bool FadeDynBuild(FadeParam param)
        {
            if (null == mFade)
            {
                mFade = new UEMaterialFade();
            }
            param.MatObj = _ScnObj;
            param.CanPlay = true;
            mFade.Begin(param);
            return true;
        }

        public void StopFade()
        {
            if(mFade != null)
            {
                mFade.Enable = false;
            }
        }

        /// <summary>
        /// Activates the object, then tries an Animator before a legacy Animation; returns false
        /// when neither component exists or when the object or name is missing.
        /// </summary>
        public bool PlayAnimation(string ani)
        {
            if (null == _ScnObj || string.IsNullOrEmpty(ani))
            {
                UELogMan.LogError("uescndynbuilding.PlayAnimation() dynbuilding is null or ani is: " + ani);
                return false;
            }

            _ScnObj.SetActive(true);

            var animator = _ScnObj.GetComponent<Animator>();
            if (null != animator)
            {
                animator.Play(ani);

                return true;
            }

            var anim = _ScnObj.GetComponent<Animation>();
            if (null != anim)
            {
                anim.Play(ani);

                return true;
            }

            return false;
        }

        public Transform GetLookAtTrans()
        {
            // Looks up the transform named LOOK under the building object through the helper.
            return UEGameObjectUtil.GetGameObjectTransform(_ScnObj, "LOOK");
        }

        /// <summary>
        /// Re-combines static batches after a dissolve ends, but only while the object is active in
        /// the hierarchy; a null param skips this.
        /// </summary>
        protected void OnDissolveOverCallBack(MaterialParam param)
        {
            if (null == param)
            {
                return;
            }

            if (_ScnObj.activeInHierarchy)
            {
                StaticBatchingUtility.Combine(_ScnObj);
            }
        }
        
    }
}
